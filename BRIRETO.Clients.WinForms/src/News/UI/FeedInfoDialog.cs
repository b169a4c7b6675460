/*
 * A dialog that reads a feed in the background and lets the user browse its channels one at a time
 * in a property grid. OnLoad queues GetInfo on the thread pool, which reads the feed and hands
 * FillInfo back to the UI thread. FillInfo fills the drop-down and selects the first channel,
 * which makes the selection handler show that channel. Read errors are swallowed and leave the
 * dialog empty.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.News.Rss;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.News.UI
{
    public sealed class FeedInfoDialog : DialogBase
    {
        private readonly string _feedURL;
        private RssFeed _rssFeed;

        private System.ComponentModel.IContainer components;
        private BRIRETO.WinForms.Controls.PropertyGrid propertyGrid;
        private ComboBox cbChannels;
        private Label label1;
        private Button btnClose;

        /// <summary>
        /// The chained parameterless constructor builds the controls first, and the dialog title
        /// shows the feed address.
        /// </summary>
        public FeedInfoDialog(string feedURL)
            : this()
        {
            _feedURL = feedURL;
            propertyGrid.HelpVisible = true;
            propertyGrid.ViewForeColor = System.Drawing.Color.FromArgb(1, 0, 0, 0);
            Text = feedURL;
        }

        public FeedInfoDialog()
        {
            InitializeComponent();
            cbChannels.DropDownStyle = ComboBoxStyle.DropDownList;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Without an address nothing is read, and the drop-down stays empty.
            if (!string.IsNullOrEmpty(_feedURL))
            {
                ThreadPool.QueueUserWorkItem(GetInfo);
            }
        }

        private void GetInfo(object state)
        {
            try
            {
                _rssFeed = RssFeed.Read(_feedURL);
                // BeginInvoke moves FillInfo to the UI thread, because the controls may not be
                // touched from this pool thread.
                BeginInvoke((MethodInvoker)FillInfo);
            }
            catch (Exception)
            {
            }
        }

        private void FillInfo()
        {
            if (_rssFeed == null)
                return;

            if (_rssFeed.Channels != null)
            {
                foreach (var channel in _rssFeed.Channels)
                {
                    cbChannels.Items.Add(channel);
                }
            }
            if (cbChannels.Items.Count > 0)
                cbChannels.SelectedIndex = 0;
        }

        /// <summary>
        /// The combo index matches the position in Channels because FillInfo adds items in the same
        /// order, and DropDownList style allows no typed entries.
        /// </summary>
        private void cbChannels_SelectedIndexChanged(object sender, EventArgs e)
        {
            var channel = _rssFeed.Channels[cbChannels.SelectedIndex];
            propertyGrid.SelectedObject = channel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FeedInfoDialog));
            propertyGrid = new BRIRETO.WinForms.Controls.PropertyGrid(components);
            cbChannels = new ComboBox();
            label1 = new Label();
            btnClose = new Button();
            SuspendLayout();

            resources.ApplyResources(propertyGrid, "propertyGrid");
            propertyGrid.Name = "propertyGrid";
            propertyGrid.PropertySort = PropertySort.Alphabetical;

            resources.ApplyResources(cbChannels, "cbChannels");
            cbChannels.FormattingEnabled = true;
            cbChannels.Name = "cbChannels";
            cbChannels.SelectedIndexChanged += cbChannels_SelectedIndexChanged;

            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            resources.ApplyResources(btnClose, "btnClose");
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Name = "btnClose";
            btnClose.UseVisualStyleBackColor = true;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnClose;
            Controls.Add(btnClose);
            Controls.Add(label1);
            Controls.Add(cbChannels);
            Controls.Add(propertyGrid);
            Name = "FeedInfoDialog";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
