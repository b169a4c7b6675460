/*
 * The news settings dialog: the user's RSS feeds (on/off, add by address, remove, show a feed's
 * channels), how often the feeds are read and how many days back news is listed. OK writes the
 * settings back and tells the news panels (Changed, and DataFeedListChanged when the feeds changed).
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.News.UI
{
    public class NewsPluginOptionsDialog : DialogBase
    {
        private readonly CheckedListBox _feeds = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, FormattingEnabled = true };
        private readonly NumericUpDown _interval = new NumericUpDown { Minimum = 1, Maximum = 1440, Width = 70 };
        private readonly NumericUpDown _days = new NumericUpDown { Minimum = 1, Maximum = 365, Width = 70 };

        public NewsPluginOptionsDialog()
        {
            Text = Resources.Localize("News Options");
            ClientSize = new System.Drawing.Size(460, 320);
            var storage = NewsPluginStorage.Instance;
            foreach (var feed in storage.Feeds)
                _feeds.Items.Add(feed.Clone(), feed.Enabled);
            _feeds.Format += (s, e) => e.Value = ((StoredFeed)e.ListItem).Name ?? ((StoredFeed)e.ListItem).Link;
            _interval.Value = Math.Max(1, Math.Min(1440, storage.FeedUpdateInterval / 60000));
            _days.Value = Math.Max(1, Math.Min(365, storage.NumOfDays));

            var add = new Button { Text = Resources.Localize("Add...") };
            var remove = new Button { Text = Resources.Localize("Remove") };
            var info = new Button { Text = Resources.Localize("Info...") };
            add.Click += (s, e) =>
            {
                var link = InputBox.ExecuteLocalized("Add feed", "Feed address:");
                if (!string.IsNullOrWhiteSpace(link) && !_feeds.Items.Cast<StoredFeed>().Any(f => f.Link == link.Trim()))
                    _feeds.Items.Add(new StoredFeed(link.Trim(), link.Trim()), true);
            };
            remove.Click += (s, e) =>
            {
                if (_feeds.SelectedIndex >= 0)
                    _feeds.Items.RemoveAt(_feeds.SelectedIndex);
            };
            info.Click += (s, e) =>
            {
                if (_feeds.SelectedItem is StoredFeed feed)
                    using (var dialog = new FeedInfoDialog(feed.Link))
                        dialog.ShowDialog(this);
            };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 90, FlowDirection = FlowDirection.TopDown };
            buttons.Controls.AddRange(new Control[] { add, remove, info });
            var settings = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 64 };
            settings.Controls.AddRange(new Control[]
            {
                new Label { Text = Resources.Localize("Read feeds every (min)"), AutoSize = true }, _interval,
                new Label { Text = Resources.Localize("Show news of last days"), AutoSize = true }, _days
            });
            var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK };
            var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            bottom.Controls.AddRange(new Control[] { cancel, ok });
            Controls.AddRange(new Control[] { _feeds, buttons, settings, bottom });
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += (s, e) => Save();
        }

        private void Save()
        {
            var storage = NewsPluginStorage.Instance;
            var feeds = _feeds.Items.Cast<StoredFeed>().Select((f, i) => { f.Enabled = _feeds.GetItemChecked(i); return f; }).ToList();
            var feedsChanged = feeds.Count != storage.Feeds.Count
                || feeds.Where((f, i) => !f.Equals(storage.Feeds[i]) || f.Enabled != storage.Feeds[i].Enabled).Any();
            storage.Feeds = feeds;
            storage.FeedUpdateInterval = (int)_interval.Value * 60000;
            storage.NumOfDays = (int)_days.Value;
            storage.OnChanged();
            if (feedsChanged)
                storage.OnDataFeedListChanged();
        }
    }
}
