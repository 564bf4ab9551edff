/*
 * Exports a page of controls as an HTML file plus a sibling folder of PNG images. The host is
 * expected to call Initialize first, since it fills the dependency and file-type arrays that the
 * Dependences and FileTypesHandled properties return. SaveFileType emits one absolutely positioned
 * div per control: text controls are written inline, while math, plot and picture controls are
 * rendered to PNG files in a folder named after the document and referenced by relative path.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;

using TalviMex.Control;
using TalviMex.Manager;

namespace HTMLFileType
{
    public class SavePageToHTML : IPluginSaveFileTypes, IPluginHandleFileTypes, IPlugin, IDisposable
    {
        /// <summary>
        /// Both arrays stay null until IPlugin.Initialize runs.
        /// </summary>
        private AssemblyInfo[] dependences;
        private FileType[] fileTypesHandled;

        #region IPluginSaveFileTypes Members

        /// <summary>
        /// Returns false for a null or empty name or for an extension other than .htm or .html,
        /// compared case-insensitively; otherwise it returns true.
        /// </summary>
        bool IPluginSaveFileTypes.SaveFileType(string fileName, Stream stream, List<CommonControl> controls)
        {
            if (String.IsNullOrEmpty(fileName))
                return false;

            if (fileName.ToLower().EndsWith(".htm") || fileName.ToLower().EndsWith(".html"))
            {
                // Disposing the writer at the end of this block also closes the caller's stream.
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    if (stream != null)
                    {
                        // Create image folder
                        int extensionLength = fileName.ToLower().EndsWith(".html") ? 5 : 4;
                        // Only the platform separator is used to find the last path segment.
                        string[] splitFileName = fileName.Split(Path.DirectorySeparatorChar);
                        // Strips the extension from the last segment; for example,
                        // "C:\docs\page.html" gives "page.html", and removing 5 characters leaves
                        // "page".
                        string filenameDocument = splitFileName[splitFileName.Length - 1].Remove(splitFileName[splitFileName.Length - 1].Length - extensionLength, extensionLength);
                        // Cuts the file name off the end of the full path and appends the bare
                        // name as a folder; "C:\docs\page.html" loses 9 characters, becoming
                        // "C:\docs\", then "C:\docs\page\".
                        string filenameImageFolder = fileName.Remove(fileName.Length - (extensionLength + filenameDocument.Length), extensionLength + filenameDocument.Length) + filenameDocument + Path.DirectorySeparatorChar;
                        // Succeeds if the folder already exists, and earlier images with the same
                        // names are overwritten by the saves below.
                        Directory.CreateDirectory(filenameImageFolder);
                        // Start Main Page
                        writer.WriteLine("<html><head><title>" + filenameDocument + "</title><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"><meta name=Generator content=\"" + GlobalParams.Info.Title + "\"><meta name=ProgID content=\"" + GlobalParams.Info.Title + "\"></head><body>");
                        // Write controls
                        for (int i = 0, imageCount = 0; i < controls.Count; i++)
                        {
                            // Write text controls
                            if (controls[i] as TextControl != null)
                            {
                                // Left and top are shifted by 4 so text lines up with the image
                                // controls, which use the same offset. Text is HTML-encoded, and
                                // each carriage return becomes a line break.
                                writer.WriteLine("<div style=\"position:absolute;left:" + Convert.ToString(controls[i].Location.X + 4) + ";top:" + Convert.ToString(controls[i].Location.Y + 4) + ";width:" + controls[i].Size.Width + "\"><font face=\"Courier New,Courier,mono\" style=\"font-size:" + controls[i].FontHeight + "pt;background-color:" + GlobalParams.ColorToWebColor(controls[i].BackColor) + ";font-family:'Courier New',Courier,mono;\" color=\"" + GlobalParams.ColorToWebColor(controls[i].TextColor) + "\">" + System.Net.WebUtility.HtmlEncode(((TextControl)controls[i]).Text).Replace("\r", " <BR>") + "</font></div>");
                            }
                            else // Write image controls
                            {
                                // The counter advances only for non-text controls, so images are
                                // numbered page_0.png, page_1.png and so on across all image
                                // kinds; a control that matches none of the three branches still
                                // uses up a number.
                                string imageFilename = filenameDocument + "_" + (imageCount++) + ".png";
                                string imageFilenameFullPath = filenameImageFolder + imageFilename;
                                if (controls[i] as MathControl != null)
                                {
                                    controls[i].GetImage().Save(imageFilenameFullPath, ImageFormat.Png);
                                    // The src is relative and uses a forward slash, so the page
                                    // finds its images as long as the folder stays beside the HTML
                                    // file.
                                    writer.WriteLine("<div style=\"position:absolute;left:" + Convert.ToString(controls[i].Location.X + 4) + ";top:" + Convert.ToString(controls[i].Location.Y + 4) + "\"><img src=\"" + filenameDocument + "/" + imageFilename + "\" /></div>");
                                }
                                else if (controls[i] as PlotControl != null)
                                {
                                    // Plot images are saved and positioned exactly like math
                                    // images.
                                    controls[i].GetImage().Save(imageFilenameFullPath, ImageFormat.Png);
                                    writer.WriteLine("<div style=\"position:absolute;left:" + Convert.ToString(controls[i].Location.X + 4) + ";top:" + Convert.ToString(controls[i].Location.Y + 4) + "\"><img src=\"" + filenameDocument + "/" + imageFilename + "\" /></div>");
                                }
                                else if (controls[i] as PictureControl != null)
                                {
                                    ((PictureControl)controls[i]).ExportImage().Save(imageFilenameFullPath, ImageFormat.Png);
                                    // Picture controls are saved through ExportImage rather than
                                    // GetImage.
                                    writer.WriteLine("<div style=\"position:absolute;left:" + Convert.ToString(controls[i].Location.X + 4) + ";top:" + Convert.ToString(controls[i].Location.Y + 4) + "\"><img src=\"" + filenameDocument + "/" + imageFilename + "\" /></div>");
                                }
                            }
                        }
                        // The closing tags are written even when the page has no controls.
                        writer.WriteLine("</body></html>");
                    }
                }
                // True is returned for a matching extension even if the stream was null and
                // nothing was written.
                return true;
            }
            return false;
        }

        #endregion

        #region IPlugin Members

        /// <summary>
        /// Returns null before Initialize has been called.
        /// </summary>
        AssemblyInfo[] IPlugin.Dependences
        {
            get { return dependences; }
        }

        /// <summary>
        /// Declares the host application version this plugin requires and the HTML extensions it
        /// can save.
        /// </summary>
        void IPlugin.Initialize()
        {
            // define dependencies
            dependences = new AssemblyInfo[] {
                new AssemblyInfo("TalviMex Studio", new Version(0, 87, 3700),
                    new Guid("a37cba83-b69c-4c71-9992-55ff666763bd"))
            };

            // define file types
            fileTypesHandled = new FileType[] {
                new FileType("HTML files", new string[] {".htm", ".html"}, FileBehavior.Save)
            };
        }

        #endregion

        #region IPluginHandleFileTypes Members

        /// <summary>
        /// Returns null before Initialize has been called.
        /// </summary>
        FileType[] IPluginHandleFileTypes.FileTypesHandled
        {
            get { return fileTypesHandled; }
        }

        #endregion

        #region IDisposable Membri di

        /// <summary>
        /// The plugin holds no resources, so disposal has nothing to release.
        /// </summary>
        void IDisposable.Dispose()
        {
        }

        #endregion
    }
}
