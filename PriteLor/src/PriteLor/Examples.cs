/*
 * Lists the .sm example files in the "examples" folder under the application path and lets the
 * user pick one, returning its path in FileToOpen. On Load, each file is opened with a
 * CanvasControl to read its per-language CanvasInfo. A display language is chosen per file, and
 * the parallel arrays files and metaInfos are filled in the same order as the list items.
 * Selecting an item shows that entry's title, description and author. Resize stacks the controls
 * top to bottom and splits the spare height between the list and the description box. A caller
 * that gets DialogResult.OK reads FileToOpen.
 */
#region Using directives

using System;
using System.IO;
using System.Collections;
using System.Xml.XPath;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using TalviMex.Manager;
using TalviMex.Control;

#endregion

namespace PriteLor {
    public class Examples : System.Windows.Forms.Form {
        
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.MainMenu mainMenu1;
        private VariousList lbExamples;
        private TextBox tbDescription;
        private TextBox tbAuthorCompany;
        private DynamicLabel lblDescription;
        private MenuItem bnOpen;
        private MenuItem bnCancel;
        private DynamicLabel lbTitle;
        private DynamicLabel lblAuthorCompany;
        private DynamicLabel lblAvailableExamples;

        /// <summary>
        /// Дополнительный выходной параметр
        /// </summary>
        public string FileToOpen;

        /// <summary>
        /// Parallel arrays filled in Examples_Load, where index i matches list item i;
        /// lbExamples_SelectedIndexChanged relies on this. They stay null when the examples folder
        /// is missing, which is harmless because the list is then empty.
        /// </summary>
        private string[] files;
        private CanvasInfo[] metaInfos;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components is not assigned in InitializeComponent, so the null check keeps Dispose
            // from calling through a null reference.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.bnOpen = new System.Windows.Forms.MenuItem();
            this.bnCancel = new System.Windows.Forms.MenuItem();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.tbAuthorCompany = new System.Windows.Forms.TextBox();
            this.lblAvailableExamples = new TalviMex.Manager.DynamicLabel();
            this.lblAuthorCompany = new TalviMex.Manager.DynamicLabel();
            this.lbTitle = new TalviMex.Manager.DynamicLabel();
            this.lblDescription = new TalviMex.Manager.DynamicLabel();
            this.lbExamples = new TalviMex.Manager.VariousList();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.bnOpen);
            this.mainMenu1.MenuItems.Add(this.bnCancel);
            // 
            // bnOpen
            // 
            this.bnOpen.Text = "";
            this.bnOpen.Click += new System.EventHandler(this.bnOpen_Click);
            // 
            // bnCancel
            // 
            this.bnCancel.Text = "";
            this.bnCancel.Click += new System.EventHandler(this.bnCancel_Click);
            // 
            // tbDescription
            // 
            this.tbDescription.Location = new System.Drawing.Point(3, 150);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.ReadOnly = true;
            this.tbDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbDescription.Size = new System.Drawing.Size(233, 71);
            this.tbDescription.TabIndex = 2;
            // 
            // tbAuthorCompany
            // 
            this.tbAuthorCompany.Location = new System.Drawing.Point(3, 244);
            this.tbAuthorCompany.Name = "tbAuthorCompany";
            this.tbAuthorCompany.ReadOnly = true;
            this.tbAuthorCompany.Size = new System.Drawing.Size(233, 21);
            this.tbAuthorCompany.TabIndex = 3;
            // 
            // lblAvailableExamples
            // 
            this.lblAvailableExamples.Location = new System.Drawing.Point(3, 4);
            this.lblAvailableExamples.Name = "lblAvailableExamples";
            this.lblAvailableExamples.Size = new System.Drawing.Size(233, 16);
            this.lblAvailableExamples.TabIndex = 7;
            this.lblAvailableExamples.Text = "";
            // 
            // lblAuthorCompany
            // 
            this.lblAuthorCompany.Location = new System.Drawing.Point(2, 227);
            this.lblAuthorCompany.Name = "lblAuthorCompany";
            this.lblAuthorCompany.Size = new System.Drawing.Size(233, 16);
            this.lblAuthorCompany.TabIndex = 6;
            this.lblAuthorCompany.Text = "";
            // 
            // lbTitle
            // 
            this.lbTitle.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lbTitle.Location = new System.Drawing.Point(4, 107);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(233, 20);
            this.lbTitle.TabIndex = 5;
            this.lbTitle.Text = "";
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(4, 133);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(233, 16);
            this.lblDescription.TabIndex = 4;
            this.lblDescription.Text = "";
            // 
            // lbExamples
            // 
            this.lbExamples.Location = new System.Drawing.Point(2, 21);
            this.lbExamples.Name = "lbExamples";
            this.lbExamples.Size = new System.Drawing.Size(234, 80);
            this.lbExamples.TabIndex = 0;
            this.lbExamples.Text = "";
            this.lbExamples.SelectedIndexChanged += new System.EventHandler(this.lbExamples_SelectedIndexChanged);
            // 
            // Examples
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.lblAvailableExamples);
            this.Controls.Add(this.lblAuthorCompany);
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.tbAuthorCompany);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.lbExamples);
            this.Menu = this.mainMenu1;
            this.Name = "Examples";
            this.Load += new System.EventHandler(this.Examples_Load);
            this.Resize += new System.EventHandler(this.Examples_Resize);
            this.ResumeLayout(false);

        }
        #endregion
        
        /// <summary>
        /// Captions come from GlobalParams.StringsGUI by index. FileToOpen starts empty, so a
        /// caller sees an empty string if no item was ever selected.
        /// </summary>
        public Examples() {
            InitializeComponent();

            this.lblAvailableExamples.Text = GlobalParams.StringsGUI[218]+":";
            this.lblDescription.Text = GlobalParams.StringsGUI[189]+":";
            this.lblAuthorCompany.Text = GlobalParams.StringsGUI[1]+" ("+GlobalParams.StringsGUI[207]+"):";
            this.bnOpen.Text = GlobalParams.StringsGUI[164];
            this.bnCancel.Text = GlobalParams.StringsGUI[158];
            this.Text = GlobalParams.StringsGUI[219]+":";

            FileToOpen = string.Empty;
        }

        /// <summary>
        /// The current autoReCalc value is saved and cleared while example files are opened. The
        /// finally block restores it even on the early return or an exception.
        /// </summary>
        private void Examples_Load(object sender, System.EventArgs e) {
            bool autoReCalc = GlobalParams.autoReCalc;

            try {
                // Выключить пересчет при открытии примеров
                GlobalParams.autoReCalc = false;

                // Выход если нет папки с примерами
                if( !Directory.Exists( GlobalParams.ApplicationPath+"examples" ) ) return;

                // Получить все файлы в папке examples в формате SM
                files = Directory.GetFiles( GlobalParams.ApplicationPath+"examples", "*.sm" );

                // Информация о файле в основном языке
                CanvasControl cc;
                // canvases[f] maps a language code to a copy of that file's CanvasInfo in that
                // language, and languageMasters[f] holds the chosen row of GlobalParams.Languages,
                // or -1.
                Hashtable[] canvases = new Hashtable[files.Length];
                metaInfos = new CanvasInfo[files.Length];
                int[] languageMasters = new int[files.Length];

                // Подготовить списки
                for( int f = 0; f < files.Length; f++ ) {
                    // Прочитать информацию о файле
                    canvases[f] = new Hashtable();
                    cc = new CanvasControl();
                    // Each file gets a fresh CanvasControl, so its canvasInfo table, keyed by the
                    // codes in column 0 of Languages, belongs only to that file.
                    cc.OpenXML( files[f], true );

                    // Получить информацию о файле в разных языках
                    int idEng = -1;
                    int idCur = -1;
                    int idLast = -1;

                    // The loop walks from the last row of Languages down to row 0, so idLast ends
                    // as the lowest row that has info. For example, with info in rows 1 and 3,
                    // idLast is 1.
                    for( int l = GlobalParams.Languages.GetLength( 0 )-1; l >= 0; l-- ) {
                        if( cc.canvasInfo.ContainsKey( GlobalParams.Languages[l, 0] ) ) {
                            idLast = l; // Последний язык для которого есть информация
                            canvases[f].Add( GlobalParams.Languages[l, 0], new CanvasInfo( (CanvasInfo)cc.canvasInfo[GlobalParams.Languages[l, 0]] ) );

                            // The choice below prefers the current UI language, then ENG, then
                            // idLast. When the chosen language is not the current one, the list
                            // text gets a prefix built from column 1 of Languages, such as "(name)
                            // Title".
                            if( GlobalParams.Languages[l, 0] == "ENG" ) idEng = l;
                            if( GlobalParams.Languages[l, 0] == GlobalParams.CurLang3Letter ) idCur = l;
                        }
                    }

                    // Определить язык на основе которого будет выводиться информация
                    if( idCur != -1 ) languageMasters[f] = idCur;
                    else if( idEng != -1 ) languageMasters[f] = idEng;
                    else if( idLast != -1 ) languageMasters[f] = idLast;
                    else languageMasters[f] = -1;

                    // Установить метаинформацию о файле
                    if( languageMasters[f] != -1 ) metaInfos[f] = (CanvasInfo)canvases[f][GlobalParams.Languages[languageMasters[f], 0]];
                    else {
                        // With no language info at all, the title falls back to the file name,
                        // which is the last segment after splitting the path on the directory
                        // separator; the other fields are empty.
                        string[] s = files[f].Split( Path.DirectorySeparatorChar );
                        metaInfos[f] = new CanvasInfo( s[s.Length-1], string.Empty, string.Empty, string.Empty, string.Empty );
                    }

                    // Добавить пункт списка
                    lbExamples.Items.Add( new VariousItem( (idCur == -1 && languageMasters[f] != -1 ? "("+GlobalParams.Languages[languageMasters[f], 1]+") " : "")+metaInfos[f].Title, 2, 2 ) );
                }

                // Отметить первый пункт списка
                if( lbExamples.Items.Count > 0 ) lbExamples.SelectedIndex = 0;
            } finally {
                // Восстановить обработку изменений ячеек
                GlobalParams.autoReCalc = autoReCalc;
            }
        }
        
        // Отобрать выбранный пункт
        private void bnOpen_Click(object sender, System.EventArgs e) {
            // Setting DialogResult on a form shown with ShowDialog closes it. FileToOpen already
            // holds the path of the selected item.
            DialogResult = DialogResult.OK;
        }

        // Выход из диалога
        private void bnCancel_Click(object sender, System.EventArgs e) {
            // Cancel closes the dialog, but FileToOpen keeps whatever the last selection set, so
            // callers must check the result.
            DialogResult = DialogResult.Cancel;
        }

        // Обработка изменения текущего пункта списка
        private void lbExamples_SelectedIndexChanged(object sender, System.EventArgs e) {
            // SelectedIndex is -1 when nothing is selected. Otherwise it indexes files and
            // metaInfos directly.
            if( lbExamples.SelectedIndex != -1 ) {
                // Имя файла, который будет открыт при успешном выходе из диалога
                FileToOpen = files[lbExamples.SelectedIndex];

                // Отобразить информацию о примере
                this.lbTitle.Text = metaInfos[lbExamples.SelectedIndex].Title;
                this.tbDescription.Text = metaInfos[lbExamples.SelectedIndex].Description;
                this.tbAuthorCompany.Text = metaInfos[lbExamples.SelectedIndex].Author;
                // Company is appended in parentheses only when it is not empty, giving "Author
                // (Company)".
                if( !string.IsNullOrEmpty( metaInfos[lbExamples.SelectedIndex].Company ) ) this.tbAuthorCompany.Text = tbAuthorCompany.Text+" ("+metaInfos[lbExamples.SelectedIndex].Company+")";
            }
        }

        // Управление размерами
        private void Examples_Resize(object sender, System.EventArgs e) {
            // y is the form height minus the fixed-height labels, the title, the author box and 16
            // scaled pixels of margin. It is the height the list and the description box share.
            int y = this.Height - ( this.lblAvailableExamples.Height + this.lbTitle.Height + this.lblDescription.Height + this.lblAuthorCompany.Height + this.tbAuthorCompany.Height + GlobalParams.ScreenFactorAccept( 16 ) );

            // Расчитать высоту так, чтобы на ней целыми строками помещался список
            int sh = y/2/lbExamples.ItemHeight*lbExamples.ItemHeight;
            // sh is half of y rounded down to whole list rows, with a minimum of one row. For
            // example, y=200 and ItemHeight=16 give 100/16=6 rows, so sh=96.
            sh = sh >= lbExamples.ItemHeight ? sh : lbExamples.ItemHeight;

            // Область под надпись "доступные примеры"
            this.lblAvailableExamples.Size = new Size( this.Width-GlobalParams.ScreenFactorAccept( 4 ), this.lblAvailableExamples.Height );
            // Every control uses the left edge and width of this label and sits 2 scaled pixels
            // below the Bottom of the one before it. The steps must therefore stay in this order.
            this.lblAvailableExamples.Location = new Point( GlobalParams.ScreenFactorAccept( +2 ), GlobalParams.ScreenFactorAccept( 2 ) );

            // Область с примерами
            this.lbExamples.Size = new Size( this.lblAvailableExamples.Width, sh );
            this.lbExamples.Location = new Point( this.lblAvailableExamples.Left, this.lblAvailableExamples.Bottom+GlobalParams.ScreenFactorAccept( 2 ) );

            // Область с наименованием
            this.lbTitle.Size = new Size( this.lblAvailableExamples.Width, this.lbTitle.Height );
            this.lbTitle.Location = new Point( this.lblAvailableExamples.Left, this.lbExamples.Bottom+GlobalParams.ScreenFactorAccept( 2 ) );

            // Область с надписью описание
            this.lblDescription.Size = new Size( this.lblAvailableExamples.Width, this.lblDescription.Height );
            this.lblDescription.Location = new Point( this.lblAvailableExamples.Left, this.lbTitle.Bottom+GlobalParams.ScreenFactorAccept( 2 ) );

            // Область с описание
            this.tbDescription.Size = new Size( this.lblAvailableExamples.Width, y-sh>=this.tbAuthorCompany.Height?y-sh:this.tbAuthorCompany.Height );
            // The description box, sized just above to y-sh but no smaller than the author box
            // height, goes under its label. With y=200 and sh=96 it gets 104.
            this.tbDescription.Location = new Point( this.lblAvailableExamples.Left, this.lblDescription.Bottom+GlobalParams.ScreenFactorAccept( 2 ) );

            // Область с надписью автор/компания
            this.lblAuthorCompany.Size = new Size( this.lblAvailableExamples.Width, this.lblAuthorCompany.Height );
            this.lblAuthorCompany.Location = new Point( this.lblAvailableExamples.Left, this.tbDescription.Bottom+GlobalParams.ScreenFactorAccept( 2 ) );

            // Область c автор/компания
            this.tbAuthorCompany.Size = new Size( this.lblAvailableExamples.Width, this.tbAuthorCompany.Height );
            // The author box comes last, so its Bottom depends on every height set above it.
            this.tbAuthorCompany.Location = new Point( this.lblAvailableExamples.Left, this.lblAuthorCompany.Bottom+GlobalParams.ScreenFactorAccept( 2 ) );
        }
    }
}
