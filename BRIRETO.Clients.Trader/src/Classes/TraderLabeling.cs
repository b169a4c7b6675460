/*
 * The Trader's brand: the client labeling (titles, brand, web links) plus the Trader's own links
 * (release notes, new features, remote support) and the extra Help/Tools menu links.
 */
using System.Collections.Generic;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.Trader.Classes
{
    public class TraderLabeling : LabelingConfig
    {
        public static TraderLabeling Instance { get; } = new TraderLabeling();

        public string ReleaseNotesUrl = string.Empty;
        public string NewFeaturesUrl = string.Empty;
        /// <summary>An e-mail address for the remote-assistance request, or a link opened instead.</summary>
        public string RemoteSupportEmail = string.Empty;
        public List<ToolboxLink> ToolBoxLinks = new List<ToolboxLink>();

        private TraderLabeling()
        {
            AppTitle = "TORLAFEN Trader";
            ShortAppTitle = "Trader";
            CompanyName = "TORLAFEN";
            Icon = Properties.Resources.AppIcon;
            Logo = Properties.Resources.Logo;
        }
    }

    /// <summary>A web link the brand adds to the Help menu (or the Tools menu).</summary>
    public class ToolboxLink
    {
        public string Key = string.Empty;
        public string Title = string.Empty;
        public string Link = string.Empty;
        public bool Accessible = true;
        public bool ToolsItem;
        public bool UseInternalBrowser;
    }
}
