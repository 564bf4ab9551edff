/*
 * A Windows Forms dialog that edits per-language document details (title, author, description,
 * company, keywords) for a CanvasControl and shows its read-only name, type, size and path. The
 * caller must set currentFile before the form loads. On Load, each language entry found in
 * currentFile.canvasInfo is copied into the form's own canvasInfo table, the language combo is
 * filled, and a starting language is picked. Each text box edit writes into the entry for the
 * selected language. OK rebuilds currentFile.canvasInfo from the non-empty entries, while Cancel
 * writes nothing back, and Resize lays the controls out in two columns.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TalviMex.Manager;
using TalviMex.Control;

namespace PriteLor
{
	/// <summary>
	/// Summary description for FileProperties.
	/// </summary>
	public class FileProperties : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;		// var je hranit objekty pro Form
		private System.Windows.Forms.MainMenu mainMenu1;
		//custom labels and controls for this form
		private DynamicLabel lblChooseLanguage;
		private ComboBox cbLanguage;
		private TextBox tbTitle;
		private TextBox tbAuthor;
		private TextBox tbDescription;
		private TextBox tbCompany;
		private TextBox tbKeywords;
		private DynamicLabel lblTitle;
		private DynamicLabel lblAuthor;
		private DynamicLabel lblDescription;
		private DynamicLabel lblCompany;
		private DynamicLabel lblKeywords;
		private System.Windows.Forms.MenuItem btnOK;
		private System.Windows.Forms.MenuItem btnCancel;
		//custom labels and colntrols for this form - read only info
		private DynamicLabel lblName;
		private DynamicLabel lblType;
		private DynamicLabel lblSize;
		private DynamicLabel lblLocation;
		private TextBox tbName;
		private TextBox tbType;
		private TextBox tbSize;
		private TextBox tbLocation;

		//public variables to be set from the main page
		public CanvasControl currentFile;
		/// <summary>
		/// Working table keyed by the codes in column 0 of GlobalParams.Languages, holding
		/// CanvasInfo values built on Load and changed by the text box handlers; OK reads it to
		/// rebuild currentFile.canvasInfo.
		/// </summary>
		public Hashtable canvasInfo;
		/// <summary>
		/// Taken from currentFile.pageState on Load and assigned back to it only on OK.
		/// </summary>
		public CanvasEditStatus canvasEditStatus;


		/// <summary>
		/// Releases the designer container only on an explicit dispose; with disposing false, only
		/// the base form is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose (disposing);	// Calls the parent form to be disposed
		}
						
		#region InitializeComponent
		/// <summary>
		/// Builds every control at fixed positions for a 240x268 client area; OK and Cancel are
		/// top-level menu items whose text the constructor sets. Each editable box's TextChanged is
		/// wired to a handler that writes into canvasInfo.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.btnOK = new System.Windows.Forms.MenuItem();
			this.btnCancel = new System.Windows.Forms.MenuItem();

			this.lblChooseLanguage = new DynamicLabel();
			this.cbLanguage = new ComboBox();
			this.tbTitle = new TextBox();
			this.tbAuthor = new TextBox();
			this.tbDescription = new TextBox();
			this.tbCompany = new TextBox();
			this.tbKeywords = new TextBox();
			this.lblTitle = new DynamicLabel();
			this.lblAuthor = new DynamicLabel();
			this.lblDescription = new DynamicLabel();
			this.lblCompany = new DynamicLabel();
			this.lblKeywords = new DynamicLabel();
			this.lblName = new DynamicLabel();
			this.lblType = new DynamicLabel();
			this.lblSize = new DynamicLabel();
			this.lblLocation = new DynamicLabel();
			this.tbName = new TextBox();
			this.tbType = new TextBox();
			this.tbSize = new TextBox();
			this.tbLocation = new TextBox();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.btnOK);
			this.mainMenu1.MenuItems.Add(this.btnCancel);
			// 
			// btnOK
			// 
			this.btnOK.Text = "";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Text = "";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblChooseLanguage
			// 
			this.lblChooseLanguage.Location = new System.Drawing.Point(3, 3);
			this.lblChooseLanguage.Name = "lblChooseLanguage";
			this.lblChooseLanguage.Size = new System.Drawing.Size(87, 22);
			this.lblChooseLanguage.TabIndex = 0;
			// 
			// cbLanguage
			// 
			this.cbLanguage.Location = new System.Drawing.Point(96, 3);
			this.cbLanguage.Name = "cbLanguage";
			this.cbLanguage.Size = new System.Drawing.Size(141, 22);
			this.cbLanguage.TabIndex = 1;
			this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedIndexChanged);
			// 
			// tbTitle
			// 
			this.tbTitle.Location = new System.Drawing.Point(96, 28);
			this.tbTitle.Name = "tbTitle";
			this.tbTitle.Size = new System.Drawing.Size(141, 21);
			this.tbTitle.TabIndex = 2;
			this.tbTitle.TextChanged += new System.EventHandler(this.tbTitle_TextChanged);
			// 
			// tbAuthor
			// 
			this.tbAuthor.Location = new System.Drawing.Point(96, 51);
			this.tbAuthor.Name = "tbAuthor";
			this.tbAuthor.Size = new System.Drawing.Size(141, 21);
			this.tbAuthor.TabIndex = 3;
			this.tbAuthor.TextChanged += new System.EventHandler(this.tbAuthor_TextChanged);
			// 
			// tbDescription
			// 
			this.tbDescription.Location = new System.Drawing.Point(96, 74);
			this.tbDescription.Multiline = true;
			this.tbDescription.Name = "tbDescription";
			this.tbDescription.ScrollBars = ScrollBars.Vertical;
			this.tbDescription.Size = new System.Drawing.Size(141, 44);
			this.tbDescription.TabIndex = 4;
			this.tbDescription.TextChanged += new System.EventHandler(this.tbDescription_TextChanged);
			// 
			// tbCompany
			// 
			this.tbCompany.Location = new System.Drawing.Point(96, 120);
			this.tbCompany.Name = "tbCompany";
			this.tbCompany.Size = new System.Drawing.Size(141, 21);
			this.tbCompany.TabIndex = 5;
			this.tbCompany.TextChanged += new System.EventHandler(this.tbCompany_TextChanged);
			// 
			// tbKeywords
			// 
			this.tbKeywords.Location = new System.Drawing.Point(96, 143);
			this.tbKeywords.Name = "tbKeywords";
			this.tbKeywords.Size = new System.Drawing.Size(141, 21);
			this.tbKeywords.TabIndex = 6;
			this.tbKeywords.TextChanged += new System.EventHandler(this.tbKeywords_TextChanged);
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(3, 27);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(87, 22);
			this.lblTitle.TabIndex = 0;
			// 
			// lblAuthor
			// 
			this.lblAuthor.Location = new System.Drawing.Point(3, 50);
			this.lblAuthor.Name = "lblAuthor";
			this.lblAuthor.Size = new System.Drawing.Size(87, 22);
			this.lblAuthor.TabIndex = 0;
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(3, 74);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(87, 22);
			this.lblDescription.TabIndex = 0;
			// 
			// lblCompany
			// 
			this.lblCompany.Location = new System.Drawing.Point(3, 119);
			this.lblCompany.Name = "lblCompany";
			this.lblCompany.Size = new System.Drawing.Size(87, 22);
			this.lblCompany.TabIndex = 0;
			// 
			// lblKeywords
			// 
			this.lblKeywords.Location = new System.Drawing.Point(3, 142);
			this.lblKeywords.Name = "lblKeywords";
			this.lblKeywords.Size = new System.Drawing.Size(87, 22);
			this.lblKeywords.TabIndex = 0;
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(3, 166);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(87, 22);
			this.lblName.TabIndex = 0;
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(3, 190);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(87, 22);
			this.lblType.TabIndex = 0;
			// 
			// lblSize
			// 
			this.lblSize.Location = new System.Drawing.Point(3, 214);
			this.lblSize.Name = "lblSize";
			this.lblSize.Size = new System.Drawing.Size(87, 22);
			this.lblSize.TabIndex = 0;
			// 
			// lblLocation
			// 
			this.lblLocation.Location = new System.Drawing.Point(3, 238);
			this.lblLocation.Name = "lblLocation";
			this.lblLocation.Size = new System.Drawing.Size(87, 22);
			this.lblLocation.TabIndex = 0;
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(96, 167);
			this.tbName.Name = "tbName";
			this.tbName.ReadOnly = true;
			this.tbName.Size = new System.Drawing.Size(141, 21);
			this.tbName.TabIndex = 7;
			// 
			// tbType
			// 
			this.tbType.Location = new System.Drawing.Point(96, 191);
			this.tbType.Name = "tbType";
			this.tbType.ReadOnly = true;
			this.tbType.Size = new System.Drawing.Size(141, 21);
			this.tbType.TabIndex = 8;
			// 
			// tbSize
			// 
			this.tbSize.Location = new System.Drawing.Point(96, 215);
			this.tbSize.Name = "tbSize";
			this.tbSize.ReadOnly = true;
			this.tbSize.Size = new System.Drawing.Size(141, 21);
			this.tbSize.TabIndex = 9;
			// 
			// tbLocation
			// 
			this.tbLocation.Location = new System.Drawing.Point(96, 239);
			this.tbLocation.Name = "tbLocation";
			this.tbLocation.ReadOnly = true;
			this.tbLocation.Size = new System.Drawing.Size(141, 21);
			this.tbLocation.TabIndex = 10;
			// 
			// FileProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.tbDescription);
			this.Controls.Add(this.tbLocation);
			this.Controls.Add(this.tbSize);
			this.Controls.Add(this.tbType);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.tbKeywords);
			this.Controls.Add(this.tbCompany);
			this.Controls.Add(this.tbAuthor);
			this.Controls.Add(this.tbTitle);
			this.Controls.Add(this.cbLanguage);
			this.Controls.Add(this.lblLocation);
			this.Controls.Add(this.lblSize);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblKeywords);
			this.Controls.Add(this.lblCompany);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.lblAuthor);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblChooseLanguage);
			this.Menu = mainMenu1;
			this.Name = "FileProperties";
			this.Load += new System.EventHandler(this.FileProperties_Load);
			this.Resize += new System.EventHandler(this.FileProperties_Resize);
			this.ResumeLayout(false);

		}

		#endregion

		public FileProperties()
		{
			//
			// Required for Windows Form Designer support
			InitializeComponent();
			
			//set all the text according to selected language
			this.lblChooseLanguage.Text = GlobalParams.StringsGUI[204] + ":";
			// Label text comes from GlobalParams.StringsGUI by fixed index with a colon appended,
			// so it must run after InitializeComponent has created the labels.
			this.lblKeywords.Text = GlobalParams.StringsGUI[206] + ":";
			this.lblCompany.Text = GlobalParams.StringsGUI[207] + ":";
			this.lblDescription.Text = GlobalParams.StringsGUI[189] + ":";
			this.lblAuthor.Text = GlobalParams.StringsGUI[1] + ":";
			this.lblTitle.Text = GlobalParams.StringsGUI[208] + ":";
			this.lblType.Text = GlobalParams.StringsGUI[210] + ":";
			this.lblSize.Text = GlobalParams.StringsGUI[211] + ":";
			this.lblLocation.Text = GlobalParams.StringsGUI[212] + ":";
			this.lblName.Text = GlobalParams.StringsGUI[213] + ":";

			// The menu commands and the form caption use the same string table, without a colon.
			this.btnOK.Text = GlobalParams.StringsGUI[157];
			this.btnCancel.Text = GlobalParams.StringsGUI[158];
			this.Text = GlobalParams.StringsGUI[217];
		}

		/// <summary>
		/// Combo items are added in the same order as the rows of GlobalParams.Languages, so a
		/// combo index is also a row index; GetKey and the selection handler rely on this.
		/// </summary>
		private void FileProperties_Load(object sender, System.EventArgs e)
		{
			//load the pagestate
			canvasEditStatus = currentFile.pageState;

			//fill the combobox with all the available languages in the program
			canvasInfo = new Hashtable();

			bool englishLoaded = false;
			bool systemLoaded = false;
			int defaultLangIndex = -1;
			int systemLangIndex = -1;
			int loadedLangIndex = -1;

			//count the number of the languages that were appended
			for (int i=0;i<GlobalParams.Languages.GetLength(0);i++)
			{
				//check if the page contains the info
				if (currentFile.canvasInfo.ContainsKey(GlobalParams.Languages[i, 0]))
				{
					// After the loop this holds the last row that had stored info, or -1 if none
					// did.
					loadedLangIndex = i;
					canvasInfo.Add(GlobalParams.Languages[i,0], new CanvasInfo((CanvasInfo)currentFile.canvasInfo[GlobalParams.Languages[i, 0]]));
				}
				if (GlobalParams.Languages[i, 0] == "ENG")
				{
					defaultLangIndex = i;
					// This compares against loadedLangIndex from the same iteration, so the flag
					// is true only if English's own row had stored info; the system-language check
					// below works the same way.
					if (loadedLangIndex == i)
						englishLoaded = true;
				}
				if (GlobalParams.Languages[i, 0] == GlobalParams.CurLang3Letter)
				{
					systemLangIndex = i;
					if (loadedLangIndex == i)
						systemLoaded = true;
				}
				//add each language to the combobox
				cbLanguage.Items.Add(GlobalParams.Languages[i, 1]);
			}
			//setselected language and fill the boxes
			if (systemLangIndex != -1 && (systemLoaded || loadedLangIndex == -1))
			{
				// The system language wins if it has stored info or if no language has any.
				// Otherwise English is chosen if it has info. Setting SelectedIndex raises
				// SelectedIndexChanged, which fills the edit boxes.
				cbLanguage.SelectedIndex = systemLangIndex;
			}
			else if (defaultLangIndex != -1 && englishLoaded == true)
			{
				cbLanguage.SelectedIndex = defaultLangIndex;
			}
			else if (cbLanguage.Items.Count>0)
			{
				// Example: rows 2 and 5 have info, and neither is the system language nor English,
				// so index 5 is selected; with no info and no system match, row 0 is chosen.
				cbLanguage.SelectedIndex = (loadedLangIndex > -1) ? loadedLangIndex :  0;
			}

			//fill the fileinfo section
			int dotIndex = currentFile.title[0].LastIndexOf('.');
			// Only the last dot is cut, so "report.v2.sm" shows as "report.v2", and a name without
			// a dot is shown whole.
			tbName.Text = (dotIndex == -1) ? currentFile.title[0] : currentFile.title[0].Substring(0, dotIndex);
			tbLocation.Text = currentFile.title[1];

			// title[1] is used as the file path. When it names no existing file, the size box
			// stays blank.
			if (System.IO.File.Exists(tbLocation.Text))
			{
				long length = new System.IO.FileInfo(tbLocation.Text).Length;
				// Shows the size text from IntToFileSize followed by the exact byte count, for
				// example "... (2048B)".
				tbSize.Text = GlobalParams.IntToFileSize(length) + " (" + length.ToString() + "B)";
			}
			// Only names ending in ".xmcd" get the Mathcad label; every other name is labelled as
			// a TalviMex Studio file.
			tbType.Text = (currentFile.title[0].EndsWith(".xmcd")) ? "Mathcad files (*.xmcd)" : "TalviMex Studio files (*.sm)";
		}

		//autoadd some language - doesnt save it yet, no need
		private void AddKey(string key)
		{
			// Hashtable.Add throws on a duplicate key, so callers check ContainsKey first, as
			// GetKey does.
			canvasInfo.Add(key, new CanvasInfo());
		}

		//auto add the key when a key is not in the hashtable
		private string GetKey()
		{
			// Needs a selected language, because the combo index is used directly as the row. If
			// the language has no entry yet, an empty one is created so the handlers always have
			// an entry to write to.
			string key = GlobalParams.Languages[cbLanguage.SelectedIndex, 0];
			if (!canvasInfo.ContainsKey(key))
			{
				AddKey(key);
			}
			return key;
		}

		//change the language box contents
		private void cbLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//gets the key of the selected language
			string key =  GlobalParams.Languages[cbLanguage.SelectedIndex, 0];

			//if there is a key, fill the boxes with its info, otherwise make them empty
			if (currentFile != null && canvasInfo.ContainsKey(key))
			{
				// Assigning these boxes raises their TextChanged handlers, which write the same
				// values back into this same entry.
				CanvasInfo selectedInfo = (CanvasInfo)canvasInfo[key];
				this.tbTitle.Text = selectedInfo.Title;
				this.tbAuthor.Text = selectedInfo.Author;
				this.tbDescription.Text = selectedInfo.Description;
				this.tbCompany.Text = selectedInfo.Company;
				this.tbKeywords.Text = selectedInfo.Keywords;
			}
			else
			{
				// If a box held text, clearing it raises TextChanged, and GetKey then adds an
				// empty entry for this language; OK later drops that entry because all five fields
				// are empty.
				this.tbTitle.Text = String.Empty;
				this.tbAuthor.Text = String.Empty;
				this.tbDescription.Text = String.Empty;
				this.tbCompany.Text = String.Empty;
				this.tbKeywords.Text = String.Empty;
			}
		}

		//save the text to the memory
		private void tbTitle_TextChanged(object sender, System.EventArgs e)
		{
			((CanvasInfo)canvasInfo[GetKey()]).Title = tbTitle.Text;
		}

		/// <summary>
		/// Like the title handler, each edit goes to the entry of the language selected at that
		/// moment, so every language keeps its own text.
		/// </summary>
		private void tbAuthor_TextChanged(object sender, System.EventArgs e)
		{
			((CanvasInfo)canvasInfo[GetKey()]).Author = tbAuthor.Text;
		}

		private void tbDescription_TextChanged(object sender, System.EventArgs e)
		{
			((CanvasInfo)canvasInfo[GetKey()]).Description = tbDescription.Text;
		}

		private void tbCompany_TextChanged(object sender, System.EventArgs e)
		{
			((CanvasInfo)canvasInfo[GetKey()]).Company = tbCompany.Text;
		}

		private void tbKeywords_TextChanged(object sender, System.EventArgs e)
		{
			((CanvasInfo)canvasInfo[GetKey()]).Keywords = tbKeywords.Text;
		}

		//ok button saves the info and returns dialogresult ok
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// A new table replaces the old one, so a language whose fields were all cleared
			// disappears from currentFile.
			this.currentFile.pageState = canvasEditStatus;
			this.currentFile.canvasInfo = new Hashtable();

			for (int i = GlobalParams.Languages.GetLength(0) - 1; i >=0; i--)
			{
				//if one of the languages exists and the info isnt empty
				if (canvasInfo.ContainsKey(GlobalParams.Languages[i,0]))
				{
					CanvasInfo info = (CanvasInfo)canvasInfo[GlobalParams.Languages[i, 0]];
					// An entry is kept if at least one of the five fields is non-empty. For
					// example, an entry with only Keywords set is kept, while an entry with all
					// five fields empty is left out.
					if (info!=null && (!String.IsNullOrEmpty(info.Title) || !String.IsNullOrEmpty(info.Author) || !String.IsNullOrEmpty(info.Description) 
						|| !String.IsNullOrEmpty(info.Company) || !String.IsNullOrEmpty(info.Keywords) ) )
					{
						// Stores a new CanvasInfo built from the working entry, not the entry
						// object itself.
						this.currentFile.canvasInfo.Add(GlobalParams.Languages[i,0], new CanvasInfo(info));
					}
				}
			}

			// For a form shown with ShowDialog, setting DialogResult closes it and returns OK to
			// the caller.
			DialogResult = DialogResult.OK;
		}

		#region CancelMenu
		/// <summary>
		/// currentFile and its pageState are not changed on this path.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Just closes the form without any returns
			DialogResult = DialogResult.Cancel;
		}
		#endregion

		//resizes the boxes when the screen size has been changed
		private void FileProperties_Resize(object sender, System.EventArgs e)
		{
			//calculate sizes
			int pos1 = 2 * (this.Width - GlobalParams.ScreenFactorAccept(4)) / 5;
			// The label column gets 2/5 and the box column 3/5 of the width after the margin. For
			// example, if ScreenFactorAccept(4) were 4 on a 240-wide form, pos1 = 472/5 = 94 and w1 =
			// 708/5 = 141.
			int w1 = 3 * (this.Width - GlobalParams.ScreenFactorAccept(4)) / 5;
			// p1 is the left margin of the label column; p2 starts the box column just after the
			// label width plus the same margin.
			int p1 = GlobalParams.ScreenFactorAccept(2);
			int p2 = pos1 + GlobalParams.ScreenFactorAccept(2);
			// The height left over after the nine single-height controls and a
			// ScreenFactorAccept(22) margin goes to the description box.
			int h = this.Height - (this.cbLanguage.Height + this.tbTitle.Height + this.tbAuthor.Height + this.tbCompany.Height + this.tbKeywords.Height + this.tbName.Height + this.tbType.Height + this.tbSize.Height + this.tbLocation.Height + GlobalParams.ScreenFactorAccept(22));
			
			//language
			this.lblChooseLanguage.Size = new Size(pos1, this.lblChooseLanguage.Height);
			this.cbLanguage.Size = new Size(w1, this.cbLanguage.Height);
			this.lblChooseLanguage.Location = new Point(p1, GlobalParams.ScreenFactorAccept(2));
			this.cbLanguage.Location = new Point(p2, GlobalParams.ScreenFactorAccept(2));
			//title
			this.lblTitle.Size = new Size(pos1, this.lblTitle.Height);
			this.tbTitle.Size = new Size(w1, this.tbTitle.Height);
			// Each row is placed below the previous control's Bottom, so every control must be
			// sized and moved before the next row reads its Bottom; reordering these blocks would
			// misplace rows.
			this.lblTitle.Location = new Point(p1, this.cbLanguage.Bottom + GlobalParams.ScreenFactorAccept(2));
			this.tbTitle.Location = new Point(p2, this.cbLanguage.Bottom + GlobalParams.ScreenFactorAccept(2));
			//author
			this.lblAuthor.Size = new Size(pos1, this.lblAuthor.Height);
			this.tbAuthor.Size = new Size(w1, this.tbAuthor.Height);
			this.lblAuthor.Location = new Point(p1, this.tbTitle.Bottom + GlobalParams.ScreenFactorAccept(2));
			this.tbAuthor.Location = new Point(p2, this.tbTitle.Bottom + GlobalParams.ScreenFactorAccept(2));
			//description
			this.lblDescription.Size = new Size(pos1, this.lblDescription.Height);
			// The description box is never shorter than the author box, even when the form is too
			// short to leave h that large.
			this.tbDescription.Size = new Size(w1, (h>=this.tbAuthor.Height) ? h : this.tbAuthor.Height);
			this.lblDescription.Location = new Point(p1, this.tbAuthor.Bottom + GlobalParams.ScreenFactorAccept(2));
			this.tbDescription.Location = new Point(p2, this.tbAuthor.Bottom + GlobalParams.ScreenFactorAccept(2));
			//company
			this.lblCompany.Size = new Size(pos1, this.lblCompany.Height);
			this.tbCompany.Size = new Size(w1, this.tbCompany.Height);
			// Because company sits below the description box, every row from here down moves with
			// the description height.
			this.lblCompany.Location = new Point(p1, this.tbDescription.Bottom + GlobalParams.ScreenFactorAccept(2));
			this.tbCompany.Location = new Point(p2, this.tbDescription.Bottom + GlobalParams.ScreenFactorAccept(2));
			//keywords
			this.lblKeywords.Size = new Size(pos1, this.lblKeywords.Height);
			this.tbKeywords.Size = new Size(w1, this.tbKeywords.Height);
			this.lblKeywords.Location = new Point(p1, this.tbCompany.Bottom + GlobalParams.ScreenFactorAccept(2));
			this.tbKeywords.Location = new Point(p2, this.tbCompany.Bottom + GlobalParams.ScreenFactorAccept(2));
			//name
			this.lblName.Size = new Size(pos1, this.lblName.Height);
			this.tbName.Size = new Size(w1, this.tbName.Height);
			this.lblName.Location = new Point(p1, this.tbKeywords.Bottom + GlobalParams.ScreenFactorAccept(2));
			this.tbName.Location = new Point(p2, this.tbKeywords.Bottom + GlobalParams.ScreenFactorAccept(2));
			//type
			this.lblType.Size = new Size(pos1, this.lblType.Height);
			this.tbType.Size = new Size(w1, this.tbType.Height);
			this.lblType.Location = new Point(p1, this.tbName.Bottom + GlobalParams.ScreenFactorAccept(2));
			this.tbType.Location = new Point(p2, this.tbName.Bottom + GlobalParams.ScreenFactorAccept(2));
			//size
			this.lblSize.Size = new Size(pos1, this.lblSize.Height);
			this.tbSize.Size = new Size(w1, this.tbSize.Height);
			this.lblSize.Location = new Point(p1, this.tbType.Bottom + GlobalParams.ScreenFactorAccept(2));
			this.tbSize.Location = new Point(p2, this.tbType.Bottom + GlobalParams.ScreenFactorAccept(2));
			//location
			this.lblLocation.Size = new Size(pos1, this.lblLocation.Height);
			this.tbLocation.Size = new Size(w1, this.tbLocation.Height);
			this.lblLocation.Location = new Point(p1, this.tbSize.Bottom + GlobalParams.ScreenFactorAccept(2));
			// The last row ends the chain; its bottom edge depends on the form height only through
			// the description box.
			this.tbLocation.Location = new Point(p2, this.tbSize.Bottom + GlobalParams.ScreenFactorAccept(2));
		}

	}
}
