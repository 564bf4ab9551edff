/*
 * xUnit tests for saving regions through the HTML plug-in and for loading a worksheet with
 * CanvasControl.OpenXML. Each test writes into a new folder with a random name in the temp
 * directory. Tests that change shared settings (GlobalParams.DecimalSymbol,
 * GlobalParams.autoReCalc and Environment.CurrentDirectory) restore them in a finally block, so
 * the next test starts from the defaults.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Xunit;
using TalviMex.Control;
using TalviMex.Manager;

public class CanvasTests {
	static string TempFolder() {
		string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(folder);
		return folder;
	}

	static IPluginSaveFileTypes Plugin() {
		IPlugin plugin = new HTMLFileType.SavePageToHTML();
		plugin.Initialize();
		// This checks the extensions of the first handled type, in this order.
		Assert.Equal(new[] { ".htm", ".html" }, ((IPluginHandleFileTypes)plugin).FileTypesHandled[0].Extensions);
		return (IPluginSaveFileTypes)plugin;
	}

	[Fact]
	public void HtmlSaveWritesADivPerRegionAndAPngPerImageRegion() {
		TextControl text = new TextControl();
		text.Text = "Radius r < 5 & r > 0";
		text.Location = new Point(8, 8);
		Store store = new Store();
		MathControl math = new MathControl(Converter.ToTerms("2*3"));
		math.Location = new Point(8, 40);
		math.Recalculate(store);
		PictureControl picture = new PictureControl();
		picture.Image = new Bitmap(30, 20);
		List<CommonControl> regions = new List<CommonControl> { text, math, new PlotControl(), picture };

		string folder = TempFolder();
		string page = Path.Combine(folder, "page.html");
		using (FileStream stream = new FileStream(page, FileMode.Create)) {
			Assert.True(Plugin().SaveFileType(page, stream, regions));
		}
		string html = File.ReadAllText(page);
		// Splitting gives one more piece than there are matches, so 5 pieces means four divs, one
		// for each region.
		Assert.Equal(5, html.Split(new[] { "<div" }, StringSplitOptions.None).Length);
		// The text region placed at (8, 8) is written at left:12;top:12.
		Assert.Contains("left:12;top:12;width:" + text.Width + "\"><font", html);
		// The characters <, & and > in the text must come out escaped.
		Assert.Contains(">Radius r &lt; 5 &amp; r &gt; 0</font>", html);
		// Images are saved in a folder named after the page, as page_N.png, starting from page_0.
		Assert.Contains("<img src=\"page/page_0.png\"", html);
		string[] images = Directory.GetFiles(Path.Combine(folder, "page"));
		Array.Sort(images);
		// The math, plot and picture regions each produce one image, and the text region produces
		// none. After sorting by name, images[0] is the math region and images[2] is the picture.
		Assert.Equal(3, images.Length);
		using (Bitmap saved = new Bitmap(images[0])) {
			Assert.Equal(math.Size, saved.Size);
		}
		using (Bitmap saved = new Bitmap(images[2])) {
			Assert.Equal(new Size(30, 20), saved.Size);
		}

		string other = TempFolder();
		MemoryStream memory = new MemoryStream();
		// A .txt file is not handled, so the save returns false and writes nothing: the stream
		// stays empty and the folder has no entries.
		Assert.False(Plugin().SaveFileType(Path.Combine(other, "page.txt"), memory, regions));
		Assert.Equal(0, memory.Length);
		Assert.Empty(Directory.GetFileSystemEntries(other));
	}

	[Fact]
	public void HtmlSaveOfABareNameKeepsTheImagesBesideThePage() {
		string current = Environment.CurrentDirectory;
		string folder = TempFolder();
		try {
			Environment.CurrentDirectory = folder;
			// A bare name is resolved against the current directory, so the image folder is
			// created inside the temp folder.
			Assert.True(Plugin().SaveFileType("note.htm", new MemoryStream(), new List<CommonControl> { new PlotControl() }));
			Assert.True(File.Exists(Path.Combine(folder, "note", "note_0.png")));
		} finally {
			Environment.CurrentDirectory = current;
		}
	}

	static string[] Shown(CanvasControl canvas) {
		List<string> shown = new List<string>();
		foreach (CommonControl region in canvas.Controls) {
			// A math region is listed by its ShownText, and any other region by "text " followed
			// by its Text.
			shown.Add(region is MathControl ? ((MathControl)region).ShownText : "text " + region.Text);
		}
		return shown.ToArray();
	}

	[Fact]
	public void OpenXmlReadsInfoRegionsAndRecalculatesTopToBottom() {
		string file = Path.Combine(TempFolder(), "w.sm");
		// The file lists x*y (top 80) before the definitions at top 40, so the result depends on
		// recalculation going top to bottom rather than in file order.
		File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<worksheet>\n"
			+ "<info lang=\"ENG\" title=\"Area\" author=\"Ann\" description=\"d\" company=\"Co\" keywords=\"k\" />\n"
			+ "<info lang=\"RUS\" title=\"Площадь\" author=\"\" description=\"\" company=\"\" keywords=\"\" />\n"
			+ "<region type=\"text\" left=\"8\" top=\"8\">Rectangle\nx by y</region>\n"
			+ "<region type=\"math\" left=\"8\" top=\"80\">x*y</region>\n"
			+ "<region type=\"math\" left=\"8\" top=\"40\">x:1.5</region>\n"
			+ "<region type=\"math\" left=\"90\" top=\"40\">y:4</region>\n</worksheet>\n");
		char decimalSymbol = GlobalParams.DecimalSymbol;
		CanvasControl canvas = new CanvasControl();
		try {
			// ',' is the decimal symbol while the file loads, and the old symbol is put back
			// afterwards.
			GlobalParams.DecimalSymbol = ',';
			canvas.OpenXML(file, false);
		} finally {
			GlobalParams.DecimalSymbol = decimalSymbol;
		}
		// title holds the file name and then the full path.
		Assert.Equal(new[] { "w.sm", Path.GetFullPath(file) }, canvas.title);
		Assert.Equal(2, canvas.canvasInfo.Count);
		Assert.Equal("Ann", ((CanvasInfo)canvas.canvasInfo["ENG"]).Author);
		Assert.Equal("Площадь", ((CanvasInfo)canvas.canvasInfo["RUS"]).Title);
		// The controls keep their file order. "x*y = 6" shows that x and y were calculated first
		// (1.5·4). "x:1,5" shows the number rewritten to the ',' symbol. The newline in the text
		// is stored as \r\n.
		Assert.Equal(new[] { "text Rectangle\r\nx by y", "x*y = 6", "x:1,5", "y:4" }, Shown(canvas));
		Assert.Equal(new Point(90, 40), canvas.Controls[3].Location);
		Assert.Equal("4", ((MathControl)canvas.Controls[3]).Result);
		MemoryStream page = new MemoryStream();
		Assert.True(Plugin().SaveFileType(Path.Combine(TempFolder(), "w.html"), page, new List<CommonControl> { (CommonControl)canvas.Controls[0] }));
		// A line break in a text region is saved as " <BR>" followed by a newline.
		Assert.Contains(">Rectangle <BR>\nx by y</font>", System.Text.Encoding.UTF8.GetString(page.ToArray()));

		CanvasControl infoOnly = new CanvasControl();
		// Passing true reads only the info entries, with no regions.
		infoOnly.OpenXML(file, true);
		Assert.Empty(infoOnly.Controls);
		Assert.Equal("w.sm", infoOnly.title[0]);
		Assert.Equal("Area", ((CanvasInfo)infoOnly.canvasInfo["ENG"]).Title);

		try {
			// With automatic recalculation off, no results are computed: x*y is shown bare and
			// Result is null. The decimal symbol has been restored, so x:1.5 keeps its '.'.
			GlobalParams.autoReCalc = false;
			canvas.OpenXML(file, false);
		} finally {
			GlobalParams.autoReCalc = true;
		}
		Assert.Equal(new[] { "text Rectangle\r\nx by y", "x*y", "x:1.5", "y:4" }, Shown(canvas));
		Assert.Null(((MathControl)canvas.Controls[1]).Result);
	}
}
