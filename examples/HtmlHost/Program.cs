/*
 * Builds a page of regions in code and saves it as HTML. Before saving, it checks that the plug-in
 * declares Save for the file's extension; otherwise it returns 1. The math regions share one store
 * and are recalculated in order, so the area sees the r defined before it. At the end, the program
 * prints the page path and the image folder beside it, which is named after the page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using TalviMex.Control;
using TalviMex.Manager;

namespace HtmlHost
{
	/// <summary>
	/// Saves a page of four regions as HTML through the plug-in that handles the file's type.
	/// Usage: HtmlHost.exe [page.html]
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			// The full path is used so the image folder can be worked out next to the page, even
			// when a bare name is given.
			string fileName = Path.GetFullPath(args.Length > 0 ? args[0] : "page.html");
			IPlugin plugin = new HTMLFileType.SavePageToHTML();
			plugin.Initialize();
			bool handled = false;
			foreach (FileType type in ((IPluginHandleFileTypes)plugin).FileTypesHandled)
				handled |= type.Behavior == FileBehavior.Save && Array.IndexOf(type.Extensions, Path.GetExtension(fileName).ToLower()) != -1;
			if (!handled)
			{
				Console.WriteLine("No plug-in saves " + fileName);
				return 1;
			}

			TextControl text = new TextControl();
			text.Text = "Area of a circle of radius 2:";
			text.Location = new Point(8, 8);
			// The math regions are recalculated top to bottom, left to right, in one store.
			Store store = new Store();
			MathControl radius = new MathControl(Converter.ToTerms("r:2"));
			radius.Location = new Point(8, 40);
			// r must be in the store before the area region is recalculated.
			radius.Recalculate(store);
			// The current decimal symbol is put into the literal so it parses under the current
			// setting. With ',' as the symbol, the text is "3,14159*r^2".
			MathControl area = new MathControl(Converter.ToTerms("3" + GlobalParams.DecimalSymbol + "14159*r^2"));
			area.Location = new Point(80, 40);
			area.Recalculate(store);
			PlotControl plot = new PlotControl();
			plot.Location = new Point(8, 80);
			Bitmap image = new Bitmap(120, 80);
			using (Graphics g = Graphics.FromImage(image))
			{
				g.Clear(Color.LightYellow);
				g.FillEllipse(Brushes.SteelBlue, 20, 0, 80, 80);
			}
			PictureControl picture = new PictureControl();
			picture.Image = image;
			picture.Location = new Point(260, 80);

			// The list gives the order in which the regions are handed to the plug-in.
			List<CommonControl> regions = new List<CommonControl>(new CommonControl[] { text, radius, area, plot, picture });
			using (FileStream stream = new FileStream(fileName, FileMode.Create))
			{
				((IPluginSaveFileTypes)plugin).SaveFileType(fileName, stream, regions);
			}
			Console.WriteLine("page:   " + fileName);
			// The images go into a folder named after the page without its extension, in the
			// page's own folder.
			Console.WriteLine("images: " + Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName)));
			return 0;
		}
	}
}
