/*
 * A tool strip split button that posts one form value to a URL with WebClient, shows the transfer
 * progress in its text, and saves the response as a file in a download folder. It then offers
 * Open, Save As and Close in its drop-down. The constructor stores the target and adds a Cancel
 * item, and DownloadFile must be called to start the post. While progress events arrive, the
 * response headers either give the file name or mark an error. On completion the bytes are written
 * to disk, or an HTML error page is parsed and its message becomes the tooltip.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class DownloadTSButton : ToolStripSplitButton
    {
        /// <summary>
        /// События отмены загрузки.
        /// </summary>
        public event EventHandler Cancelled;

        /// <summary>
        /// Created by DownloadFile; the Cancel and Close handlers cancel and dispose it.
        /// </summary>
        private WebClient client;

        /// <summary>
        /// Имя файла.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Папка загрузки файла.
        /// </summary>
        public string DownloadFolder { get; set; }

        /// <summary>
        /// Имя для отображения.
        /// </summary>
        private string DisplayFileName { get; set; }

        private Uri Url { get; }

        private string ParametersForSubmit { get; }

        /// <summary>
        /// Timestamp text of 14 digits that is inserted between the base name and the extension of
        /// the saved file, and replaced by "..." in the shown name. For example, report.pdf is
        /// written as report followed by the 14 digits and .pdf, and is shown as "report....pdf".
        /// </summary>
        private string FileNameHidePart { get; }

        /// <summary>
        /// Set only by SetError; on completion it decides between writing the file and reading an
        /// error page.
        /// </summary>
        private bool Error { get; set; }

        /// <summary>
        /// Set by any progress event; a completion without one is treated as an unreachable server.
        /// </summary>
        private bool HasResponse { get; set; }

        private string StandardError => Resources.Localize("Server was not found or was not accessible.");

        /// <summary>
        /// Установка имени.
        /// </summary>
        private void SetDisplayName()
        {
            // Until a name is known the button shows "...", otherwise only the file part of the
            // path.
            if (string.IsNullOrEmpty(FileName))
            {
                DisplayFileName = "...";
            }
            else
            {
                DisplayFileName = Path.GetFileName(FileName);
                if (!string.IsNullOrEmpty(FileNameHidePart))
                {
                    DisplayFileName = DisplayFileName.Replace(FileNameHidePart, "...");
                }
            }
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public DownloadTSButton(Uri uri, string downloadFolder, string parametersForSubmit, Image img)
        {
            DownloadFolder = downloadFolder;
            ParametersForSubmit = parametersForSubmit;

            Image = img;

            // Taken when the button is built, not when the download starts.
            FileNameHidePart = DateTime.Now.ToString("yyyyMMddHHmmss");

            Url = uri;

            // Cancel shares its handler with the Close item added on completion, so both end the
            // same way.
            ToolStripMenuItem it = new ToolStripMenuItem(Resources.Localize("Cancel"));
            it.Click += it_Click;
            DropDownItems.Add(it);
        }

        /// <summary>
        /// Загрузка файла.
        /// </summary>
        public void DownloadFile()
        {
            SetDisplayName();
            Text = "(0%) " + DisplayFileName;

            client = new WebClient();
            client.UploadValuesCompleted += client_UploadValuesCompleted;
            client.UploadProgressChanged += client_UploadProgressChanged;
            // The only posted field is HiddenQueryString, carrying ParametersForSubmit; the
            // response body arrives later in e.Result of the completion event.
            var coll = new System.Collections.Specialized.NameValueCollection();
            coll.Add("HiddenQueryString", ParametersForSubmit);

            client.UploadValuesAsync(Url, coll);
        }

        private void client_UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            HasResponse = true;
            WebHeaderCollection WebHeaderCollection = client.ResponseHeaders;
            // Headers are examined only while no name is set, so the name is fixed by the first
            // usable event. SetError also stops the checks, because it sets FileName to "Error".
            if (WebHeaderCollection != null && string.IsNullOrEmpty(FileName))
            {
                // An HTML response is taken as a server error page; its body is read later by
                // ErrorFromBuffer.
                if (WebHeaderCollection["Content-Type"].Contains("html"))
                {
                    SetError();
                }
                else if (WebHeaderCollection.GetValues("Content-Disposition") == null)
                {
                    SetError();
                }
                else
                {
                    // Each ';'-separated part of the first Content-Disposition value is tested.
                    // Substring(10) drops the 10-character filename=" prefix, and the closing
                    // quote is trimmed.
                    string[] arrayOfWebHeaders = WebHeaderCollection.GetValues("Content-Disposition")[0].Split(';');
                    foreach (var record in arrayOfWebHeaders)
                    {
                        if (record.StartsWith("filename=\""))
                        {
                            FileName = record.Substring(10).Trim('\"');
                            FileName = Path.GetFileNameWithoutExtension(FileName) + FileNameHidePart + Path.GetExtension(FileName);
                            // The result is a full path: the download folder plus the timestamped
                            // name.
                            FileName = Path.Combine(DownloadFolder, FileName);
                            ToolTipText = FileName;
                            SetDisplayName();
                        }
                    }
                }
            }

            // Maps the reported percentage so that 50 shows as 0% and 100 as 100%; for example, 75
            // gives (75 - 50) * 2 = 50%.
            int progress = (e.ProgressPercentage - 50) * 2;
            Text = $"({progress}%) " + DisplayFileName;
        }

        private void SetError()
        {
            // The literal name "Error" becomes the shown text, drawn in red.
            FileName = "Error";
            ForeColor = Color.Red;
            Error = true;
            SetDisplayName();
        }

        private void client_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // After a cancel the button is left as it is; the Cancelled event has already been
            // raised.
            if (e.Cancelled)
            {
                return;
            }

            // No progress event at all, or a transport error, replaces any name with the standard
            // unreachable-server message.
            if (!HasResponse || e.Error != null)
            {
                SetError();
                ToolTipText = StandardError;
            }

            // Removes the Cancel item and the progress prefix for every finished outcome.
            DropDownItems.Clear();
            Image = null;
            Text = DisplayFileName;
            if (!Error)
            {
                // Writes the whole response body to the timestamped path built from the headers.
                File.WriteAllBytes(FileName, e.Result);

                var tsItem = new ToolStripMenuItem(Resources.Localize("Open"));
                tsItem.Click += it_ClickOpen;
                DropDownItems.Add(tsItem);
                // As the default item, Open also runs when the main part of the split button is
                // clicked.
                DefaultItem = tsItem;

                tsItem = new ToolStripMenuItem(Resources.Localize("Save As..."));
                tsItem.Click += it_ClickSaveAs;
                DropDownItems.Add(tsItem);
            }
            else if (HasResponse && e.Error == null)
            {
                // Reached when the server answered but the response was HTML or had no
                // Content-Disposition; the body is searched for a message.
                ErrorFromBuffer(e.Result);
            }

            // Close reuses it_Click, so the owner learns through Cancelled that the button can be
            // removed.
            ToolStripMenuItem it = new ToolStripMenuItem(Resources.Localize("Close"));
            it.Click += it_Click;
            DropDownItems.Add(it);
        }

        private void it_Click(object sender, EventArgs e)
        {
            client.CancelAsync();
            client.Dispose();
            // Raised with null event arguments.
            Cancelled?.Invoke(this, null);
        }

        /// <summary>
        /// Вывести текст ошибки со страницы
        /// </summary>
        private void ErrorFromBuffer(byte[] buffer)
        {
            // The page is loaded from the bytes, and the message is read asynchronously in
            // wb_DocumentCompleted, which disposes the browser. If loading the stream throws, the
            // standard message is used at once.
            WebBrowser wb = new WebBrowser { ScriptErrorsSuppressed = true };
            wb.DocumentCompleted += wb_DocumentCompleted;
            try
            {
                MemoryStream ms = new MemoryStream(buffer);
                wb.DocumentStream = ms;
            }
            catch
            {
                ToolTipText = StandardError;
                wb.Dispose();
            }
        }

        private void wb_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            string message = StandardError;
            WebBrowser wb = (WebBrowser)sender;
            // Three element ids are tried in order: an error label, a no-data block of a grid
            // report viewer, and an info label. The first one with non-blank text wins, and its
            // untrimmed text is used; with none, the standard message stays.
            HtmlElement errControl = wb.Document.GetElementById("RepControl_lblErrorMessage");
            if (errControl != null && !string.IsNullOrEmpty(errControl.InnerText.Trim()))
            {
                message = errControl.InnerText;
            }
            else
            {
                errControl = wb.Document.GetElementById("RepControl_cntGridReportViewer_tblGridReportViewer_trGridReportViewer_tdGridReportViewer_GridReportViewer_divNoData");
                if (errControl != null && !string.IsNullOrEmpty(errControl.InnerText.Trim()))
                {
                    message = errControl.InnerText;
                }
                else
                {
                    errControl = wb.Document.GetElementById("RepControl_lblInfoMessage");
                    if (errControl != null && !string.IsNullOrEmpty(errControl.InnerText.Trim()))
                    {
                        message = errControl.InnerText;
                    }
                }
            }


            ToolTipText = message;
            wb.Dispose();
        }

        private void it_ClickOpen(object sender, EventArgs e)
        {
            // A missing file and a failure to start it are both reported in an alert on the parent
            // form.
            if (File.Exists(FileName))
            {
                try
                {
                    Process.Start(FileName);
                }
                catch (Exception ex)
                {
                    MessageDialog.AlertLocalized(Parent.FindForm(), "Error executing file: '{0}'\r\nError: {1}", FileName, ex.Message);
                }
            }
            else
            {
                MessageDialog.AlertLocalized(Parent.FindForm(), "File not found: '{0}'", FileName);
            }
        }

        private void it_ClickSaveAs(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                FileName = Path.GetFileName(FileName)
            };

            // The filter is built from the extension; for example, a.pdf gives "pdf files
            // (*.pdf)|*.pdf".
            string extention = Path.GetExtension(FileName).Trim('.');

            saveFileDialog.Filter = $"{extention} files (*.{extention})|*.{extention}";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Overwrites the chosen target. Afterwards the button points to the copy, so
                    // Open opens it, and the name is shortened only if the timestamp is still in
                    // it.
                    File.Copy(FileName, saveFileDialog.FileName, true);
                    FileName = saveFileDialog.FileName;
                    SetDisplayName();
                    Text = DisplayFileName;
                    ToolTipText = FileName;
                }
                catch (Exception ex)
                {
                    MessageDialog.AlertExceptionMessage(Parent.FindForm(), ex, false);
                }
            }
        }
    }
}
