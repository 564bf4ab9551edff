/*
 * The main window of the program. A canvas fills the form, and five menu items each open a modal
 * dialog that covers the window. The menu captions come from GlobalParams.StringsGUI by index once
 * InitializeComponent has run; the designer leaves them empty until then. Only the Examples and
 * FileProperties dialogs work with the canvas: Examples can load a chosen file into it, and
 * FileProperties is handed the canvas object itself.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using TalviMex.Manager;
using TalviMex.Control;
using TalviMex.Handheld;

namespace PriteLor
{
	/// <summary>
	/// Main window: a worksheet holding a new, empty document, and a menu opening the dialogs.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private CanvasControl canvas;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuExamples;
		private System.Windows.Forms.MenuItem menuFileProperties;
		private System.Windows.Forms.MenuItem menuMathBook;
		private System.Windows.Forms.MenuItem menuDonation;
		private System.Windows.Forms.MenuItem menuAbout;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.canvas = new TalviMex.Control.CanvasControl();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuExamples = new System.Windows.Forms.MenuItem();
			this.menuFileProperties = new System.Windows.Forms.MenuItem();
			this.menuMathBook = new System.Windows.Forms.MenuItem();
			this.menuDonation = new System.Windows.Forms.MenuItem();
			this.menuAbout = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// canvas
			// 
			this.canvas.Dock = System.Windows.Forms.DockStyle.Fill;
			this.canvas.Location = new System.Drawing.Point(0, 0);
			this.canvas.Name = "canvas";
			this.canvas.Size = new System.Drawing.Size(240, 268);
			this.canvas.TabIndex = 0;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuExamples);
			this.mainMenu1.MenuItems.Add(this.menuFileProperties);
			this.mainMenu1.MenuItems.Add(this.menuMathBook);
			this.mainMenu1.MenuItems.Add(this.menuDonation);
			this.mainMenu1.MenuItems.Add(this.menuAbout);
			// 
			// menuExamples
			// 
			this.menuExamples.Text = "";
			this.menuExamples.Click += new System.EventHandler(this.menuExamples_Click);
			// 
			// menuFileProperties
			// 
			this.menuFileProperties.Text = "";
			this.menuFileProperties.Click += new System.EventHandler(this.menuFileProperties_Click);
			// 
			// menuMathBook
			// 
			this.menuMathBook.Text = "";
			this.menuMathBook.Click += new System.EventHandler(this.menuMathBook_Click);
			// 
			// menuDonation
			// 
			this.menuDonation.Text = "";
			this.menuDonation.Click += new System.EventHandler(this.menuDonation_Click);
			// 
			// menuAbout
			// 
			this.menuAbout.Text = "";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.canvas);
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.ResumeLayout(false);

		}
		#endregion

		public MainForm()
		{
			InitializeComponent();

			// The numbers are positions in the localized string table. They are read after
			// InitializeComponent, which set every caption to an empty string.
			menuExamples.Text = GlobalParams.StringsGUI[219];
			menuFileProperties.Text = GlobalParams.StringsGUI[217];
			menuMathBook.Text = GlobalParams.StringsGUI[141];
			menuDonation.Text = GlobalParams.StringsGUI[103];
			menuAbout.Text = GlobalParams.StringsGUI[220];

			Text = GlobalParams.Info.Title;
		}

		/// <summary>
		/// Shows a dialog over the whole main window, as a handheld shows every form.
		/// </summary>
		private DialogResult ShowOver(Form dialog)
		{
			// Manual placement makes the form keep the Bounds set on the next line. Without it,
			// the form would be placed by its default start position instead.
			dialog.StartPosition = FormStartPosition.Manual;
			dialog.Bounds = this.Bounds;
			// Passing this as the owner makes the dialog modal over the main window, and the
			// caller waits here for the DialogResult.
			return dialog.ShowDialog(this);
		}

		private void menuExamples_Click(object sender, System.EventArgs e)
		{
			// FileToOpen is read inside the using block, before the dialog is disposed.
			using(Examples examples = new Examples())
			{
				// FileToOpen stays empty when there is no example to pick.
				if(ShowOver(examples) == DialogResult.OK && examples.FileToOpen.Length > 0)
				{
					// With false, the regions are loaded as well as the info entries. With true,
					// only the info entries are read.
					canvas.OpenXML(examples.FileToOpen, false);
				}
			}
		}

		private void menuFileProperties_Click(object sender, System.EventArgs e)
		{
			using(FileProperties properties = new FileProperties())
			{
				// The dialog gets a reference to the live canvas, not a copy of it.
				properties.currentFile = canvas;
				ShowOver(properties);
			}
		}

		private void menuMathBook_Click(object sender, System.EventArgs e)
		{
			using(MathBook book = new MathBook())
			{
				ShowOver(book);
			}
		}

		private void menuDonation_Click(object sender, System.EventArgs e)
		{
			using(Donation donation = new Donation())
			{
				ShowOver(donation);
			}
		}

		private void menuAbout_Click(object sender, System.EventArgs e)
		{
			using(About about = new About())
			{
				ShowOver(about);
			}
		}
	}
}
