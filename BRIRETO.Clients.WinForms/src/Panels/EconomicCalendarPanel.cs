/*
 * Shows the economic-events calendar page in the embedded browser that InternalBrowserPanel
 * provides, with the tab titled by the panel's Category.
 */
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Panels
{
    [BusinessPanel("Economic Calendar", MultipleMode = MultipleMode.Single)]
    public class EconomicCalendarPanel : InternalBrowserPanel
    {
        public EconomicCalendarPanel()
        {
            this.Text = Category;
        }

        protected override string UrlToNavigate
        {
            // A fixed address that the base panel's OnLoad passes to the browser once, when the
            // panel loads.
            get { return @"http://calendar.example/utilitypresentation/default.aspx?uid=UID_PLACEHOLDER&Language=ENG"; }
        }
    }
}
