/*
 * A list of dock sites whose Find returns the first one with a given place, or null.
 */
namespace BRIRETO.WinForms.Docking
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class DockSiteList : List<DockSite>
    {
        public DockSite Find(DockPlace place)
        {
            return base.Find(ds => ds.Place == place);
        }
    }
}
