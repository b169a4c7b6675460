/*
 * Shows release notes for each update job that carries UpdateInfo. OnLoad starts one asynchronous
 * GetReleaseNotes call per such job, each on its own UpdateManager proxy. Each completion either
 * adds the returned notes to UpdateInfoListForDisplay or records an error. The last completion
 * serializes that list to XML, runs it through the embedded XSLT stylesheet, puts the HTML into
 * the browser and then shows the errors. If no job has UpdateInfo, the empty list is rendered at
 * once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs.Update;
using BRIRETO.Clients.WinForms.Utils;
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    ///<summary>
    ///Диалоговое окно Release Notes.
    ///</summary>
    public partial class ReleaseNotesDialog : DialogBase
    {
        public ReleaseNotesDialog(UpdateJobList updateJobList)
        {
            UpdateJobs = updateJobList;
            InitializeComponent();
            EnsureTopMost = false;
        }

        private UpdateJobList UpdateJobs { get; }

        private List<UpdateInfo> UpdateInfoListForDisplay { get; set; }

        private List<string> Errors { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Both lists are created before any request starts, so completion handlers always find
            // them.
            UpdateInfoListForDisplay = new List<UpdateInfo>();
            Errors = new List<string>();

            // Every request is counted before the first one is sent, so the completion handler
            // compares against the final total.
            foreach (var job in UpdateJobs)
            {
                if (job.UpdateInfo != null)
                {
                    CallGetReleaseNotesCnt++;
                }
            }

            if (CallGetReleaseNotesCnt > 0)
            {
                UpdateJobs.ForEach(job =>
                {
                    if (job.UpdateInfo == null)
                        return;
                    var um = new UpdateManager {Url = LoginSettings._WebServerUrl + "/UpdateManager/UpdateManager.asmx"};
                    um.GetReleaseNotesCompleted += um_GetReleaseNotesCompleted;
                    um.GetReleaseNotesAsync(job.UpdateInfo.BrandID, job.UpdateInfo.ClientTypeID, job.UpdateInfo.BranchName, job.InstalledVersion, job.NewVersion);
                });
            }
            else
            {
                wb.DocumentText = GetHtml();
            }
        }

        /// <summary>
        /// These count requests sent and requests finished; the page is rendered once, when the two
        /// counts match.
        /// </summary>
        private int CallGetReleaseNotesCnt;
        private int CompleteGetReleaseNotesCnt;

        private void AddError(string message)
        {
            // The same failure from several requests is shown only once.
            if (!Errors.Contains(message))
            {
                Errors.Add(message);
            }
        }

        private void ShowErrors()
        {
            if (Errors.Count > 0)
            {
                MessageBox.Show(String.Join(Environment.NewLine, Errors), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private Stream LoadXsl()
        {
            return ManifestResourceHelper.ReleaseNotes;
        }

        private void um_GetReleaseNotesCompleted(object sender, GetReleaseNotesCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                if (e.Result.OK)
                {
                    lock (UpdateInfoListForDisplay)
                    {
                        UpdateInfoListForDisplay.AddRange(e.Result.ReleaseNotesList);
                    }
                }
                else
                {
                    AddError(e.Result.ErrorText);
                }
            }
            else
            {
                AddError(e.Error.Message);
            }

            // Failed requests are counted too, so the page is still rendered when calls fail. For
            // example, two jobs with UpdateInfo give a sent count of 2. The first completion
            // raises the finished count to 1 and shows nothing; the second raises it to 2 and
            // shows the HTML and the errors.
            CompleteGetReleaseNotesCnt++;

            if (CompleteGetReleaseNotesCnt == CallGetReleaseNotesCnt)
            {
                Cursor = Cursors.WaitCursor;
                try
                {
                    wb.DocumentText = GetHtml();
                }
                finally
                {
                    Cursor = Cursors.Default;
                }

                ShowErrors();
            }
        }

        private string GetHtml()
        {
            string html = "";
            XmlDocument doc = GetXml();

            var xslTransform = new System.Xml.Xsl.XslTransform();

            using (Stream xsl = LoadXsl())
            using (XmlReader reader = XmlReader.Create(xsl))
            {
                xslTransform.Load(reader);
            }

            using (var sw = new StringWriter())
            {
                // The whole transform output is collected in memory and returned as the page text.
                xslTransform.Transform(doc, null, sw);

                html = sw.ToString();
            }

            return html;
        }

        private XmlDocument GetXml()
        {
            var xml = new XmlDocument();

            var x = new XmlSerializer(typeof(List<UpdateInfo>));

            using (var ms = new MemoryStream())
            {
                x.Serialize(ms, UpdateInfoListForDisplay);
                ms.Flush();
                // Serializing leaves the stream position at the end, so the stream is rewound
                // before XmlDocument reads it back. An empty list still yields a root element for
                // the stylesheet.
                ms.Seek(0, SeekOrigin.Begin);
                xml.Load(ms);
            }

            return xml;
        }

    }
}
