/*
 * Tests the program's dialog forms: the example browser, file properties, donation, about box and
 * handbook viewer. Each form is built and shown, then its private controls are read or changed by
 * reflection through Get, Text and Call, so the tests are tied to the designer field and handler
 * names. The examples folder under the application path supplies the documents that several tests
 * open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using PriteLor;
using TalviMex.Control;
using TalviMex.Handheld;
using TalviMex.Manager;

public class PriteLorTests {
	/// <summary>
	/// Ends with the separator so file names can be appended directly.
	/// </summary>
	static readonly string ExamplesPath = GlobalParams.ApplicationPath + "examples" + Path.DirectorySeparatorChar;
	static readonly string[] InfoBoxes = { "tbTitle", "tbAuthor", "tbDescription", "tbCompany", "tbKeywords" };

	/// <summary>
	/// Reads a private instance field and casts it; a wrong name gives a null FieldInfo, and
	/// reading it then throws.
	/// </summary>
	static T Get<T>(object form, string name) {
		return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
	}

	static string Text(object form, string name) {
		return Get<System.Windows.Forms.Control>(form, name).Text;
	}

	/// <summary>
	/// Invokes a private event handler the way a click would, but with a null sender.
	/// </summary>
	static void Call(object form, string handler) {
		form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
	}

	/// <summary>
	/// The document is attached before Show, and callers read the fields right after this returns,
	/// so they must already be filled when the form is shown.
	/// </summary>
	static FileProperties Properties(CanvasControl document) {
		FileProperties form = new FileProperties();
		form.currentFile = document;
		form.Show();
		return form;
	}

	[Fact]
	public void ExamplesListsTitlesInTheBestLanguageAndPicksTheFile() {
		using (Examples form = new Examples()) {
			form.Show();
			Assert.True(GlobalParams.autoReCalc);
			string[] files = Get<string[]>(form, "files");
			VariousList list = Get<VariousList>(form, "lbExamples");
			// The order of the files is not assumed, so each file name is mapped to its position
			// in the list.
			Hashtable index = new Hashtable();
			for (int i = 0; i < files.Length; i++) {
				index[Path.GetFileName(files[i])] = i;
			}
			// An entry shows the title in the preferred language, prefixes the language name when
			// only another language has a title, and falls back to the file name when no title
			// exists.
			Assert.Equal(3, list.Items.Count);
			Assert.Equal("Circle", list.Items[(int)index["circle.sm"]].ToString());
			Assert.Equal("(Русский) Квадратное уравнение", list.Items[(int)index["quadratic.sm"]].ToString());
			Assert.Equal("functions.sm", list.Items[(int)index["functions.sm"]].ToString());

			// Selecting an entry sets FileToOpen and fills the title and author boxes from that
			// file's info.
			list.SelectedIndex = (int)index["circle.sm"];
			Assert.Equal(ExamplesPath + "circle.sm", form.FileToOpen);
			Assert.Equal("Circle", Text(form, "lbTitle"));
			Assert.Equal("Alex Sample (TalviMex)", Text(form, "tbAuthorCompany"));
			list.SelectedIndex = (int)index["quadratic.sm"];
			Assert.Equal(ExamplesPath + "quadratic.sm", form.FileToOpen);
			Assert.Equal("Sam Example", Text(form, "tbAuthorCompany"));
		}
	}

	[Fact]
	public void FilePropertiesEditsTheDocumentInfoOnOkOnly() {
		string path = ExamplesPath + "circle.sm";
		CanvasControl document = new CanvasControl();
		document.OpenXML(path, true);
		using (FileProperties form = Properties(document)) {
			Assert.Equal("Circle", Text(form, "tbTitle"));
			Assert.Equal("Alex Sample", Text(form, "tbAuthor"));
			Assert.Equal("circle", Text(form, "tbName"));
			Assert.Equal("TalviMex Studio files (*.sm)", Text(form, "tbType"));
			Assert.Equal(path, Text(form, "tbLocation"));
			long length = new FileInfo(path).Length;
			// The size box holds the formatted size followed by the raw byte count in parentheses.
			Assert.Equal(GlobalParams.IntToFileSize(length) + " (" + length + "B)", Text(form, "tbSize"));
			Get<TextBox>(form, "tbTitle").Text = "Changed";
			Call(form, "btnCancel_Click");
		}
		// Cancel discards the edited title: the English info keeps its title and both language
		// entries remain.
		Assert.Equal("Circle", ((CanvasInfo)document.canvasInfo["ENG"]).Title);
		Assert.Equal(2, document.canvasInfo.Count);

		using (FileProperties form = Properties(document)) {
			Get<TextBox>(form, "tbTitle").Text = "Disk";
			// Switching to the second language loads its title into the box, while the edit typed
			// before the switch stays with the English entry.
			Get<ComboBox>(form, "cbLanguage").SelectedIndex = 1;
			Assert.Equal("Окружность", Text(form, "tbTitle"));
			foreach (string box in InfoBoxes) {
				Get<TextBox>(form, box).Text = "";
			}
			Call(form, "btnOK_Click");
		}
		// After OK the English entry keeps the title typed before the switch, and the second
		// language, whose boxes were all cleared, is dropped.
		Assert.Equal(new object[] { "ENG" }, new ArrayList(document.canvasInfo.Keys).ToArray());
		Assert.Equal("Disk", ((CanvasInfo)document.canvasInfo["ENG"]).Title);
		Assert.Equal("TalviMex", ((CanvasInfo)document.canvasInfo["ENG"]).Company);

		// With the document's path moved to a missing file, the info still shows but the size box
		// stays empty.
		document.title[1] = path + ".moved";
		using (FileProperties form = Properties(document)) {
			Assert.Equal("Disk", Text(form, "tbTitle"));
			Assert.Equal("", Text(form, "tbSize"));
		}
		// A new document shows "Untitled" and leaves location, size and title empty.
		using (FileProperties form = Properties(new CanvasControl())) {
			Assert.Equal("Untitled", Text(form, "tbName"));
			Assert.Equal("", Text(form, "tbLocation") + Text(form, "tbSize") + Text(form, "tbTitle"));
		}
	}

	[Fact]
	public void DonationSwitchesTheAccountText() {
		using (Donation form = new Donation()) {
			Assert.Equal("Donation", form.Text);
			Assert.StartsWith("Z:Z000000000001", Text(form, "textBox3"));
			// Choosing the second method swaps the account text, and the label's escaped "\n"
			// sequences must be shown as real line breaks.
			Get<ComboBox>(form, "comboBox13").SelectedIndex = 1;
			Assert.Equal("счёт: 4100000000000", Text(form, "textBox3"));
			Assert.Contains("\n", Text(form, "label21"));
			Assert.DoesNotContain("\\n", Text(form, "label21"));
		}
	}

	[Fact]
	public void AboutListsTheLibraryVersionsBesideTheProgram() {
		string current = Environment.CurrentDirectory;
		// The current directory is set to the application path while the form is built, and it is
		// restored in finally.
		Environment.CurrentDirectory = GlobalParams.ApplicationPath;
		try {
			using (About form = new About()) {
				form.Show();
				string date = GlobalParams.ReleaseDate.ToShortDateString();
				string[] libraries = { "SyLib.dll", "NuLib.dll", "FileDialog.dll", "canvas.dll", "ioman.dll" };
				// Each library entry is its name, version and release date joined by ", ", in the
				// listed order; the program's own version label is checked too.
				Assert.Equal(Array.ConvertAll(libraries, name => name + ", 0.87.3700.0, " + date),
					Array.ConvertAll(new ArrayList(Get<VariousList>(form, "listLibrary").Items).ToArray(), item => item.ToString()));
				Assert.Equal("0.87 (Build: 3700)", Text(form, "label2"));
			}
		} finally {
			Environment.CurrentDirectory = current;
		}
	}

	[Fact]
	public void MathBookShowsTheHandbookAndHomeReloadsIt() {
		using (MathBook form = new MathBook()) {
			form.Show();
			CanvasControl book = Get<CanvasControl>(form, "book");
			Assert.Equal("index.sm", book.title[0]);
			book.OpenXML(ExamplesPath + "circle.sm", false);
			// After another file is loaded, the Home handler must bring back index.sm. Math
			// regions are read through ShownText and other regions through Text, and three known
			// lines must appear.
			Call(form, "MathBook_Home");
			Assert.Equal("index.sm", book.title[0]);
			List<string> shown = new List<string>();
			foreach (System.Windows.Forms.Control region in book.Controls) {
				shown.Add(region is MathControl ? ((MathControl)region).ShownText : region.Text);
			}
			Assert.Contains("Operators + - * / ^", shown);
			Assert.Contains("-x^3+10 = 2", shown);
			Assert.Contains("el(m, 1) = 4", shown);
		}
	}
}
