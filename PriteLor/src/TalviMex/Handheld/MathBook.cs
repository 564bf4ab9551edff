/*
 * Hosts a CanvasControl that fills the form and drives it by passing short command strings to its
 * Insert method. It sends "MB" when the form loads and "MBH" from the second menu item. The first
 * menu item closes the form with DialogResult.Cancel. Menu and title captions come from
 * GlobalParams.StringsGUI in the constructor.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using TalviMex.Manager;
using TalviMex.Control;

namespace TalviMex.Handheld
{
	public class MathBook : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private CanvasControl book;
		private System.Windows.Forms.MainMenu mainMenu5;
		private System.Windows.Forms.MenuItem menuItem72;
		private System.Windows.Forms.MenuItem menuItem73;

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
			this.book = new TalviMex.Control.CanvasControl();
			this.mainMenu5 = new System.Windows.Forms.MainMenu();
			this.menuItem72 = new System.Windows.Forms.MenuItem();
			this.menuItem73 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// book
			// 
			this.book.Dock = System.Windows.Forms.DockStyle.Fill;
			this.book.Location = new System.Drawing.Point(0, 0);
			this.book.Name = "book";
			this.book.Size = new System.Drawing.Size(240, 268);
			this.book.TabIndex = 0;
			// 
			// mainMenu5
			// 
			this.mainMenu5.MenuItems.Add(this.menuItem72);
			this.mainMenu5.MenuItems.Add(this.menuItem73);
			// 
			// menuItem72
			// 
			this.menuItem72.Text = "";
			this.menuItem72.Click += new System.EventHandler(this.MathBook_Close);
			// 
			// menuItem73
			// 
			this.menuItem73.Text = "";
			this.menuItem73.Click += new System.EventHandler(this.MathBook_Home);
			// 
			// MathBook
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.book);
			this.Menu = this.mainMenu5;
			this.Name = "MathBook";
			this.Text = "MathBook";
			this.Load += new System.EventHandler(this.MathBook_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public MathBook()
		{
			InitializeComponent();

			menuItem72.Text = GlobalParams.StringsGUI[142];
			menuItem73.Text = GlobalParams.StringsGUI[143];

			Text = GlobalParams.StringsGUI[141];
		}

		/// <summary>
		/// Load fires after the constructor, so the canvas gets its first content only as the form
		/// is about to be shown.
		/// </summary>
		private void MathBook_Load(object sender, System.EventArgs e)
		{
			book.Insert("MB");
		}

		private void MathBook_Close(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Sends "MBH" again on each click, and nothing here keeps track of earlier commands.
		/// </summary>
		private void MathBook_Home(object sender, System.EventArgs e)
		{
			book.Insert("MBH");
		}

		private void MathBook_Back(object sender, System.EventArgs e)
		{
			book.Insert("BACK");
		}

		private void MathBook_Copy(object sender, System.EventArgs e)
		{
			book.Insert("COPY");
		}
	}
}
