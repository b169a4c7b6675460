/*
 * Registers the news panel types with the view manager and opens financial news views, either
 * unfiltered or tied to one provider.
 */
using System;
using BRIRETO.Clients.WinForms.News;
using BRIRETO.Clients.WinForms.News.UI;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Panels
{
    public static class News
    {
        public static void Register(ViewManager viewManager)
        {
            viewManager.RegisterCategory(typeof(NewsBrowserPanel));
            viewManager.RegisterCategory(typeof(FinancialNewsPanel));
        }

        public static void CreateView()
        {
            ViewManager.Manager.CreateNewView(typeof(FinancialNewsPanel), true);
        }

        public static void CreatePanel(string providerName)
        {
            if (providerName == null) throw new ArgumentNullException(nameof(providerName));

            // Storage is initialised before Instance is read. A disabled provider is switched on
            // and the feed list change is announced before the panel that filters on that provider
            // is opened.
            NewsPluginStorage.Init();
            if (!NewsPluginStorage.Instance.IsEnabled(providerName))
            {
                NewsPluginStorage.Instance.SetEnabled(providerName, true);
                NewsPluginStorage.Instance.OnDataFeedListChanged();
            }

            var np = new FinancialNewsPanel { ProviderFilter = providerName };
            ViewManager.Manager.Activate(np, true);
        }
    }
}
