using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using TalviMex.Manager;

namespace TalviMex.Control
{
	/// <summary>
	/// Document info in one language.
	/// </summary>
	public class CanvasInfo
	{
		public string Title, Author, Description, Company, Keywords;

		public CanvasInfo() : this("", "", "", "", "")
		{
		}

		public CanvasInfo(CanvasInfo info) : this(info.Title, info.Author, info.Description, info.Company, info.Keywords)
		{
		}

		public CanvasInfo(string title, string author, string description, string company, string keywords)
		{
			this.Title = title;
			this.Author = author;
			this.Description = description;
			this.Company = company;
			this.Keywords = keywords;
		}
	}

	public enum CanvasEditStatus
	{
		Unchanged,
		Changed
	}

	/// <summary>
	/// A worksheet page: its regions, its info per language and its file name.
	/// </summary>
	public class CanvasControl : ScrollableControl
	{
		/// <summary>
		/// Language code, e.g. "ENG", to CanvasInfo.
		/// </summary>
		public Hashtable canvasInfo = new Hashtable();
		public CanvasEditStatus pageState = CanvasEditStatus.Unchanged;
		/// <summary>
		/// File name and full path; the path is empty for a new document.
		/// </summary>
		public string[] title = new string[] { "Untitled.sm", "" };
		/// <summary>
		/// The pages opened, the one shown on top.
		/// </summary>
		private Stack<string> history = new Stack<string>();

		public CanvasControl()
		{
			this.AutoScroll = true;
			this.BackColor = Color.White;
		}

		/// <summary>
		/// Reads a worksheet file: its name and info always, its regions too unless infoOnly; the
		/// math regions are then recalculated top to bottom when GlobalParams.autoReCalc is on.
		/// </summary>
		public void OpenXML(string fileName, bool infoOnly)
		{
			XmlDocument document = new XmlDocument();
			document.Load(fileName);
			this.title = new string[] { Path.GetFileName(fileName), Path.GetFullPath(fileName) };
			this.canvasInfo = new Hashtable();
			foreach (XmlElement info in document.DocumentElement.SelectNodes("info"))
			{
				this.canvasInfo[info.GetAttribute("lang")] = new CanvasInfo(info.GetAttribute("title"), info.GetAttribute("author"), info.GetAttribute("description"), info.GetAttribute("company"), info.GetAttribute("keywords"));
			}
			if (infoOnly)
				return;
			List<CommonControl> regions = new List<CommonControl>();
			foreach (XmlElement region in document.DocumentElement.SelectNodes("region"))
			{
				CommonControl control;
				if (region.GetAttribute("type") == "math")
				{
					Term[] terms = Converter.ToTermsStandard(region.InnerText);
					Converter.CorrectExpressionTerms(ref terms, GlobalParams.DecimalSymbolStandard, GlobalParams.DecimalSymbol);
					control = new MathControl(terms);
				}
				else
				{
					control = new TextControl();
					control.Text = region.InnerText.Replace("\n", "\r\n");
				}
				control.Location = new Point(int.Parse(region.GetAttribute("left")), int.Parse(region.GetAttribute("top")));
				regions.Add(control);
			}
			if (GlobalParams.autoReCalc)
			{
				Store store = new Store();
				foreach (CommonControl control in PageOrder(regions))
				{
					if (control is MathControl)
						((MathControl)control).Recalculate(store);
				}
			}
			this.SuspendLayout();
			while (this.Controls.Count > 0)
				this.Controls[0].Dispose();
			this.AutoScrollPosition = Point.Empty;
			this.Controls.AddRange(regions.ToArray());
			this.ResumeLayout();
			this.pageState = CanvasEditStatus.Unchanged;
			this.history.Push(this.title[1]);
		}

		/// <summary>
		/// "MB" and "MBH" open the handbook page, "BACK" the page shown before it, "COPY" puts the
		/// page's text on the clipboard.
		/// </summary>
		public void Insert(string command)
		{
			switch (command)
			{
				case "MB":
				case "MBH":
					this.OpenXML(GlobalParams.ApplicationPath + "book" + Path.DirectorySeparatorChar + "index.sm", false);
					break;
				case "BACK":
					if (this.history.Count > 1)
					{
						this.history.Pop();
						this.OpenXML(this.history.Pop(), false);
					}
					break;
				case "COPY":
					StringBuilder text = new StringBuilder();
					foreach (CommonControl control in PageOrder(this.Controls))
						text.AppendLine(control is MathControl ? ((MathControl)control).ShownText : control.Text);
					if (text.Length > 0)
						Clipboard.SetText(text.ToString());
					break;
			}
		}

		/// <summary>
		/// The regions top to bottom, those at one height left to right.
		/// </summary>
		private static List<CommonControl> PageOrder(IEnumerable regions)
		{
			List<CommonControl> order = new List<CommonControl>();
			foreach (CommonControl control in regions)
				order.Add(control);
			order.Sort((a, b) => a.Top != b.Top ? a.Top.CompareTo(b.Top) : a.Left.CompareTo(b.Left));
			return order;
		}
	}
}
