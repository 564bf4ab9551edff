/*
 * Two handheld dialogs share this file: a donation form whose drop-down chooses which fixed
 * account text fills a multiline box, and an about form that shows localized captions, the program
 * build and a list of library versions read from assemblies on disk. Both forms set their captions
 * from GlobalParams.StringsGUI in the constructor, after InitializeComponent has created the
 * controls. On every Resize, both place their controls again, with gaps and sizes scaled through
 * GlobalParams.ScreenFactorAccept. Each form closes through its one menu item by setting
 * DialogResult.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using TalviMex.Manager;
using TalviMex.Control;

namespace TalviMex.Handheld
{
	public class Donation : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.TextBox textBox3;
		private System.Windows.Forms.ComboBox comboBox13;
		private System.Windows.Forms.Label label20;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu mainMenu4;
		private System.Windows.Forms.MenuItem menuItem58;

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
			this.label21 = new System.Windows.Forms.Label();
			this.textBox3 = new System.Windows.Forms.TextBox();
			this.comboBox13 = new System.Windows.Forms.ComboBox();
			this.label20 = new System.Windows.Forms.Label();
			this.mainMenu4 = new System.Windows.Forms.MainMenu();
			this.menuItem58 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(4, 180);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(232, 85);
			// 
			// textBox3
			// 
			this.textBox3.Location = new System.Drawing.Point(4, 115);
			this.textBox3.Multiline = true;
			this.textBox3.Name = "textBox3";
			this.textBox3.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox3.Size = new System.Drawing.Size(232, 62);
			this.textBox3.TabIndex = 6;
			// 
			// comboBox13
			// 
			this.comboBox13.Location = new System.Drawing.Point(4, 92);
			this.comboBox13.Name = "comboBox13";
			this.comboBox13.Size = new System.Drawing.Size(232, 22);
			this.comboBox13.TabIndex = 7;
			this.comboBox13.SelectedIndexChanged += new System.EventHandler(this.comboBox13_SelectedIndexChanged_1);
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(4, 4);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(232, 85);
			// 
			// mainMenu4
			// 
			this.mainMenu4.MenuItems.Add(this.menuItem58);
			// 
			// menuItem58
			// 
			this.menuItem58.Text = "";
			this.menuItem58.Click += new System.EventHandler(this.menuItem58_Click_1);
			// 
			// Donation
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.label21);
			this.Controls.Add(this.textBox3);
			this.Controls.Add(this.comboBox13);
			this.Controls.Add(this.label20);
			this.Menu = this.mainMenu4;
			this.Name = "Donation";
			this.Resize += new System.EventHandler(this.Donation_Resize);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs InitializeComponent first, because the assignments below need the controls it
		/// creates.
		/// </summary>
		public Donation()
		{
			InitializeComponent();

			label20.Text = GlobalParams.StringsGUI[121];
			// The localized text holds literal backslash-n pairs, and replacing them with real
			// line feeds makes the label break lines where the text says.
			label21.Text = GlobalParams.StringsGUI[122].Replace(@"\n", "\n");

			// Clearing first keeps exactly two entries, so indexes 0 and 1 match the cases in
			// comboBox13_SelectedIndexChanged_1.
			comboBox13.Items.Clear();
			comboBox13.Items.Add("WebMoney");
			comboBox13.Items.Add("Яndex-деньги");
			// The handler is already attached, so this assignment raises SelectedIndexChanged and
			// fills textBox3 before the form is shown.
			comboBox13.SelectedIndex = 0;

			menuItem58.Text = GlobalParams.StringsGUI[6];
			Text = GlobalParams.StringsGUI[103];
		}

		/// <summary>
		/// Maps the chosen index to fixed text, and any other index, including -1 when nothing is
		/// selected, leaves textBox3 as it was.
		/// </summary>
		private void comboBox13_SelectedIndexChanged_1(object sender, EventArgs e)
		{
			switch(comboBox13.SelectedIndex)
			{
				case 0:
				{
					// Word wrap lets the four tab-separated entries break across lines inside the
					// box.
					textBox3.WordWrap = true;
					textBox3.Text = "Z:Z000000000001"+"\t\t"+
									"U:U000000000002"+"\t\t"+
									"R:R000000000003"+"\t\t"+
									"E:E000000000004";
					break;
				}
				case 1:
				{
					// WordWrap is not reset here, so once case 0 has run it stays true.
					textBox3.Text = "счёт: 4100000000000";
					break;
				}
			}
		}

		private void menuItem58_Click_1(object sender, EventArgs e)
		{
			// Setting DialogResult on a modally shown form closes it, and the caller receives
			// Cancel.
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Each control spans Width minus four scaled units and starts two scaled units below the
		/// previous control's Bottom, so label20 has to be placed first and the steps must keep
		/// this order, while heights stay unchanged.
		/// </summary>
		private void Donation_Resize(object sender, EventArgs e)
		{
			label20.Location = new Point(GlobalParams.ScreenFactorAccept(2), GlobalParams.ScreenFactorAccept(2));
			label20.Size     = new Size(Width - GlobalParams.ScreenFactorAccept(4), label20.Height);

			comboBox13.Location = new Point(label20.Left, label20.Bottom + GlobalParams.ScreenFactorAccept(2));
			comboBox13.Size     = new Size(label20.Width, comboBox13.Height);

			textBox3.Location = new Point(label20.Left, comboBox13.Bottom + GlobalParams.ScreenFactorAccept(2));
			textBox3.Size     = new Size(label20.Width, textBox3.Height);

			label21.Location  = new Point(label20.Left, textBox3.Bottom + GlobalParams.ScreenFactorAccept(2));
			label21.Size      = new Size(label20.Width, label21.Height);
		}
	}

	/// <summary>
	/// Pairs localized captions with values in two columns under a title row, and ends with a list
	/// of library versions, all placed by About_Resize.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private DynamicLabel label2;
		private DynamicLabel label3;
		private DynamicLabel label4;
		private DynamicLabel label5;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private DynamicLabel label6;
		private System.Windows.Forms.LinkLabel linkLabel2;
		private DynamicLabel label8;
		private VariousList listLibrary;
		private DynamicLabel label9;
		private DynamicLabel label10;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu mainMenu4;
		private System.Windows.Forms.MenuItem menuItem58;
		private DynamicLabel label7;
		private DynamicLabel label11;
		private DynamicLabel label12;
		private DynamicLabel label13;

		public About()
		{
			InitializeComponent();

			Text     = GlobalParams.Info.Title;
			label1.Text = GlobalParams.Info.Title;

			label9.Text = GlobalParams.StringsGUI[174]+":";

			label3.Text = GlobalParams.StringsGUI[1]+", "+GlobalParams.StringsGUI[181].ToLower()+":";
			label4.Text = "Alex Sample";

			label10.Text = GlobalParams.StringsGUI[4]+":";

			label7.Text = GlobalParams.StringsGUI[181]+":";
			label11.Text = "Sam Example";

			label5.Text = GlobalParams.StringsGUI[3]+":";
			label6.Text = GlobalParams.StringsGUI[2]+":";

			// The translator caption carries the full name of the current language in parentheses.
			label12.Text = GlobalParams.StringsGUI[98] + " (" + GlobalParams.CurLangFull + "):";
			label13.Text = GlobalParams.StringsGUI[99];

			menuItem58.Text = GlobalParams.StringsGUI[6];

			// Scales the row height from the designer's 17, and About_Resize also uses ItemHeight
			// as the list's minimum height.
			listLibrary.ItemHeight = GlobalParams.ScreenFactorAccept(17);
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Loads the assembly file by path and returns its full version string, and a file that
		/// cannot be loaded makes LoadFrom throw out of this call.
		/// </summary>
		private string GetVersion(string name)
		{
			System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(name);
			System.Reflection.AssemblyName an = assembly.GetName();
			return an.Version.ToString();    
		}

		private string GetLibraryVersion(string name)
		{
			return name + ", " + GetVersion(name) + ", " + GlobalParams.ReleaseDate.ToShortDateString();
		}

		private string GetProgramVersion(string name)
		{
			System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(name);
			System.Reflection.AssemblyName an = assembly.GetName();
			string stversion = an.Version.Major.ToString() + "." + an.Version.Minor.ToString();

			return stversion + " (" + GlobalParams.StringsGUI[187] + ": " + an.Version.Build.ToString() + ")";
		}

		/// <summary>
		/// Version data is filled on Load, after the constructor has run, and each of the five
		/// library files adds one list row.
		/// </summary>
		private void About1_Load(object sender, System.EventArgs e)
		{
			label2.Text = GetProgramVersion("PriteLor.exe");
			label8.Text = GlobalParams.ReleaseDate.ToShortDateString();

			listLibrary.Items.Add(new VariousItem(GetLibraryVersion("SyLib.dll"),   2, 2));
			listLibrary.Items.Add(new VariousItem(GetLibraryVersion("NuLib.dll"),   2, 2));
			listLibrary.Items.Add(new VariousItem(GetLibraryVersion("FileDialog.dll"), 2, 2));
			listLibrary.Items.Add(new VariousItem(GetLibraryVersion("canvas.dll"),  2, 2));
			listLibrary.Items.Add(new VariousItem(GetLibraryVersion("ioman.dll"),   2, 2));
		}

		private void About_Resize(object sender, EventArgs e)
		{
			label1.Location = new Point(GlobalParams.ScreenFactorAccept(2),GlobalParams.ScreenFactorAccept(2));
			label1.Size     = new Size(Width - GlobalParams.ScreenFactorAccept(4), label1.Height);

			// Usable width is split so captions on the left get 2/5 and values on the right get
			// 3/5, and with Width 240 and a margin term of 4, the 236 left gives 94 and 141, as
			// integer division drops one unit.
			int labelText = 2*(Width - GlobalParams.ScreenFactorAccept(4))/5;
			int labelData = 3*(Width - GlobalParams.ScreenFactorAccept(4))/5;

			label2.Size          = new Size(labelData, label2.Height);
			label9.Size  = new Size(labelText, label9.Height);

			// Values line up against the right margin, and since each row's top comes from the
			// left caption above it, rows must be placed in this order: version, date,
			// label3/label4, label7/label11, label12/label13, label5/linkLabel1,
			// label6/linkLabel2.
			label2.Location          = new Point(Width - label2.Width - GlobalParams.ScreenFactorAccept(2), label1.Bottom+GlobalParams.ScreenFactorAccept(2));
			label9.Location  = new Point(label1.Left, label1.Bottom+GlobalParams.ScreenFactorAccept(2));


			label8.Size  = new Size(labelData, label8.Height);
			label10.Size         = new Size(labelText, label10.Height);

			label8.Location  = new Point(Width - label8.Width - GlobalParams.ScreenFactorAccept(2), label9.Bottom+GlobalParams.ScreenFactorAccept(2));
			label10.Location         = new Point(label1.Left, label9.Bottom+GlobalParams.ScreenFactorAccept(2));

			label4.Size          = new Size(labelData, label4.Height);
			label3.Size  = new Size(labelText, label3.Height);

			label4.Location          = new Point(Width - label4.Width - GlobalParams.ScreenFactorAccept(2), label10.Bottom+GlobalParams.ScreenFactorAccept(2));
			label3.Location  = new Point(label1.Left, label10.Bottom+GlobalParams.ScreenFactorAccept(2));

			label11.Size         = new Size(labelData, label11.Height);
			label7.Size  = new Size(labelText, label7.Height);

			label11.Location         = new Point(Width - label11.Width - GlobalParams.ScreenFactorAccept(2), label3.Bottom+GlobalParams.ScreenFactorAccept(2));
			label7.Location  = new Point(label1.Left, label3.Bottom+GlobalParams.ScreenFactorAccept(2));

			label13.Size         = new Size(labelData, label13.Height);
			label12.Size  = new Size(labelText, label12.Height);

			label13.Location         = new Point(Width - label13.Width - GlobalParams.ScreenFactorAccept(2), label7.Bottom+GlobalParams.ScreenFactorAccept(2));
			label12.Location  = new Point(label1.Left, label7.Bottom+GlobalParams.ScreenFactorAccept(2));

			linkLabel1.Size  = new Size(labelData, linkLabel1.Height);
			label5.Size          = new Size(labelText, label5.Height);

			linkLabel1.Location  = new Point(Width - linkLabel1.Width - GlobalParams.ScreenFactorAccept(2), label12.Bottom+GlobalParams.ScreenFactorAccept(2));
			label5.Location          = new Point(label1.Left, label12.Bottom+GlobalParams.ScreenFactorAccept(2));

			linkLabel2.Size  = new Size(labelData, linkLabel2.Height);
			label6.Size          = new Size(labelText, label6.Height);

			linkLabel2.Location  = new Point(Width - linkLabel2.Width - GlobalParams.ScreenFactorAccept(2), label5.Bottom+GlobalParams.ScreenFactorAccept(2));
			label6.Location          = new Point(label1.Left, label5.Bottom+GlobalParams.ScreenFactorAccept(2));

			listLibrary.Location = new Point(label1.Left, label6.Bottom + GlobalParams.ScreenFactorAccept(2));

			// The list takes the height left below the last row but never less than one
			// ItemHeight, so Height 268, top 200 and margin 2 give 66, while a result of 10 would
			// become ItemHeight.
			int ch = Height - listLibrary.Top - GlobalParams.ScreenFactorAccept(2);

			listLibrary.Size = new Size(label1.Width, ch>=listLibrary.ItemHeight ? ch: listLibrary.ItemHeight);
		}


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
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new TalviMex.Manager.DynamicLabel();
			this.label3 = new TalviMex.Manager.DynamicLabel();
			this.label4 = new TalviMex.Manager.DynamicLabel();
			this.label5 = new TalviMex.Manager.DynamicLabel();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.label6 = new TalviMex.Manager.DynamicLabel();
			this.linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.label8 = new TalviMex.Manager.DynamicLabel();
			this.label9 = new TalviMex.Manager.DynamicLabel();
			this.label10 = new TalviMex.Manager.DynamicLabel();
			this.mainMenu4 = new System.Windows.Forms.MainMenu();
			this.menuItem58 = new System.Windows.Forms.MenuItem();
			this.label7 = new TalviMex.Manager.DynamicLabel();
			this.label11 = new TalviMex.Manager.DynamicLabel();
			this.listLibrary = new TalviMex.Manager.VariousList();
			this.label12 = new TalviMex.Manager.DynamicLabel();
			this.label13 = new TalviMex.Manager.DynamicLabel();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(2, 2);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(234, 25);
			this.label1.Text = "TalviMex Studio";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(105, 35);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 13);
			this.label2.TabIndex = 15;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.label3.Location = new System.Drawing.Point(0, 69);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(99, 17);
			this.label3.TabIndex = 13;
			this.label3.Text = "Автор:";
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.label4.Location = new System.Drawing.Point(105, 69);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(104, 17);
			this.label4.TabIndex = 12;
			this.label4.Text = "Alex Sample";
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.label5.Location = new System.Drawing.Point(0, 122);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(99, 17);
			this.label5.TabIndex = 7;
			this.label5.Text = "Сайт: ";
			// 
			// linkLabel1
			// 
			this.linkLabel1.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.linkLabel1.Location = new System.Drawing.Point(105, 122);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(104, 17);
			this.linkLabel1.TabIndex = 6;
			this.linkLabel1.Text = "http://calcstudio.example/";
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.label6.Location = new System.Drawing.Point(0, 139);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(99, 17);
			this.label6.TabIndex = 5;
			this.label6.Text = "E-mail:";
			// 
			// linkLabel2
			// 
			this.linkLabel2.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.linkLabel2.Location = new System.Drawing.Point(105, 139);
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Size = new System.Drawing.Size(104, 17);
			this.linkLabel2.TabIndex = 4;
			this.linkLabel2.Text = "support@calcstudio.example";
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.label8.Location = new System.Drawing.Point(105, 52);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(104, 13);
			this.label8.TabIndex = 1;
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.label9.Location = new System.Drawing.Point(0, 35);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(99, 17);
			this.label9.TabIndex = 14;
			this.label9.Text = "Version:";
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.label10.Location = new System.Drawing.Point(0, 52);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(99, 17);
			this.label10.TabIndex = 0;
			this.label10.Text = "Дата:";
			// 
			// mainMenu4
			// 
			this.mainMenu4.MenuItems.Add(this.menuItem58);
			// 
			// menuItem58
			// 
			this.menuItem58.Text = "";
			this.menuItem58.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.label7.Location = new System.Drawing.Point(0, 86);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(99, 17);
			this.label7.TabIndex = 11;
			this.label7.Text = "Разработчик:";
			// 
			// label11
			// 
			this.label11.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.label11.Location = new System.Drawing.Point(105, 86);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(104, 17);
			this.label11.TabIndex = 10;
			this.label11.Text = "Sam Example";
			// 
			// listLibrary
			// 
			this.listLibrary.ItemHeight = 17;
			this.listLibrary.Location = new System.Drawing.Point(3, 159);
			this.listLibrary.Name = "listLibrary";
			this.listLibrary.SelectedIndex = 0;
			this.listLibrary.Size = new System.Drawing.Size(234, 85);
			this.listLibrary.TabIndex = 2;
			// 
			// label12
			// 
			this.label12.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.label12.Location = new System.Drawing.Point(0, 103);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(99, 17);
			this.label12.TabIndex = 9;
			this.label12.Text = "Переводчик:";
			// 
			// label13
			// 
			this.label13.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.label13.Location = new System.Drawing.Point(105, 103);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(104, 17);
			this.label13.TabIndex = 8;
			// 
			// About
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(169, 173);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.listLibrary);
			this.Controls.Add(this.linkLabel2);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label13);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu4;
			this.Name = "About";
			this.Load += new System.EventHandler(this.About1_Load);
			this.Resize += new System.EventHandler(this.About_Resize);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
