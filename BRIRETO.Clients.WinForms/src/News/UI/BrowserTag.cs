/*
 * Holds per-tab browser state: tab index, back/forward availability and the news item shown.
 */
namespace BRIRETO.Clients.WinForms.News.UI
{
    internal class BrowserTag
    {
        public BrowserTag()
        {
            CanForward = false;
            CanBack = false;
            TabIndex = 0;
        }

        public int TabIndex { get; set; }
        public bool CanBack { get; set; }
        public bool CanForward { get; set; }
        /// <summary>
        /// Not set by the constructor, so it is null until assigned.
        /// </summary>
        public NewsItem News { get; set; }
    }
}
