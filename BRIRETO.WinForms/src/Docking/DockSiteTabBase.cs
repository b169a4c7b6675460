/*
 * Dock site for the tab place that merges a dropped control into the owner's tab set and then
 * selects the resulting page.
 */
using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking
{
    internal class DockSiteTabBase : DockSite
    {
		public DockSiteTabBase(Control owner) : base(owner, DockPlace.Tab)
		{
		}
        public override void DoDock(Control panel)
        {
            // The owner must implement ITabbedControl.
            ITabbedControl TabOwner = _Owner as ITabbedControl;
            int index = TabOwner.PageCount;
            DockTabContainer newTabs = panel as DockTabContainer;
            if (newTabs != null)
            {
                // Example: the owner has 3 pages and the dropped container has 2 with index 1
                // selected, so index 4 is selected after its pages are appended.
                index = newTabs.SelectedIndex + TabOwner.PageCount;
                foreach (Control ctrl in newTabs.TabPages) TabOwner.AddPage(ctrl);
                newTabs.Parent = null;
            }
            else
                TabOwner.AddPage(panel);

            panel.Dock = DockStyle.Fill;
            TabOwner.SelectedIndex = index;
        }
    }
}
