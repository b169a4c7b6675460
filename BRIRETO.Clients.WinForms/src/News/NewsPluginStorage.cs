/*
 * The news settings, kept in the settings file (UIGlobal.Storage): the user's RSS feeds, which
 * providers are on, how often and how far back news is read, and the list and detail fonts and
 * colours for read and unread items. Changed tells the panels to redraw, DataFeedListChanged to
 * read the feeds again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Colors;

namespace BRIRETO.Clients.WinForms.News
{
    [XmlSerializable]
    public class NewsPluginStorage
    {
        private static NewsPluginStorage _instance;

        public static NewsPluginStorage Instance => _instance ?? (_instance = UIGlobal.Storage.Get<NewsPluginStorage>());

        /// <summary>Loads the stored settings once.</summary>
        public static void Init()
        {
            _ = Instance;
        }

        public event EventHandler Changed;
        public event EventHandler DataFeedListChanged;

        public List<StoredFeed> Feeds = new List<StoredFeed>();
        /// <summary>Names of the providers switched on: the user's own feeds (RSS) at first.</summary>
        public List<string> EnabledProviders = new List<string> { "RSS" };

        /// <summary>Milliseconds between feed reads.</summary>
        public int FeedUpdateInterval = 5 * 60 * 1000;
        /// <summary>Older news is not listed.</summary>
        public int NumOfDays = 7;
        public string DateTimeFormat = "g";

        public UIStoredFont DateFont = Regular();
        public UIStoredFont TitleFont = Regular(FontStyle.Bold);
        public UIStoredFont SourceFont = Regular();
        public UIStoredFont DateFontRead = Regular();
        public UIStoredFont TitleFontRead = Regular();
        public UIStoredFont SourceFontRead = Regular();
        public UIStoredFont DateFontDetail = Regular();
        public UIStoredFont TitleFontDetail = Regular(FontStyle.Bold);
        public UIStoredFont SourceFontDetail = Regular();

        public UIStoredColor DateColor = new UIStoredColor(Color.Black);
        public UIStoredColor TitleColor = new UIStoredColor(Color.Navy);
        public UIStoredColor SourceColor = new UIStoredColor(Color.DarkGreen);
        public UIStoredColor DateColorRead = new UIStoredColor(Color.Gray);
        public UIStoredColor TitleColorRead = new UIStoredColor(Color.Gray);
        public UIStoredColor SourceColorRead = new UIStoredColor(Color.Gray);
        public UIStoredColor DateColorDetail = new UIStoredColor(Color.Black);
        public UIStoredColor TitleColorDetail = new UIStoredColor(Color.Blue);
        public UIStoredColor SourceColorDetail = new UIStoredColor(Color.DarkGreen);

        private static UIStoredFont Regular(FontStyle style = FontStyle.Regular) =>
            new UIStoredFont(SystemFonts.DefaultFont.FontFamily.Name, SystemFonts.DefaultFont.Size, style);

        public bool IsEnabled(string providerName) => EnabledProviders.Contains(providerName);

        public void SetEnabled(string providerName, bool enabled)
        {
            EnabledProviders.RemoveAll(name => name == providerName);
            if (enabled) EnabledProviders.Add(providerName);
        }

        public void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public void OnDataFeedListChanged() => DataFeedListChanged?.Invoke(this, EventArgs.Empty);
    }
}
