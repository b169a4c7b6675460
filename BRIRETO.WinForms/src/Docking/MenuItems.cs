/*
 * Three view-menu commands: toggling tabs, locking the layout against dragging, and restoring the
 * default layout. Each overrides OnClick to change shared ViewManager or DockManager state
 * directly.
 */
using System;
using System.CodeDom;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Docking
{
    /////////////////////////////////////////////////////////////////////////////////////////////
    internal sealed class ShowTabsMenuItem : ToolStripMenuItem
    {
        //-----------------------------------------------------------------------------------------
        public ShowTabsMenuItem()
        {
            Text = Resources.Localize("Show Tabs");
            Checked = ViewManager.Manager.ShowTabs;
            // Tabs can only be switched while dragging is off, i.e. while the layout is locked;
            // Checked shows the state at construction and is not refreshed by the click.
            Enabled = !DockManager.Instance.AllowDrag;
        }

        //-----------------------------------------------------------------------------------------
        protected override void OnClick(EventArgs e)
        {
            ViewManager.Manager.ShowTabs = !ViewManager.Manager.ShowTabs;
        }
    }

    /////////////////////////////////////////////////////////////////////////////////////////////
    internal sealed class LockWindowMenuItem : ToolStripMenuItem
    {
        public LockWindowMenuItem()
        {
            Text = Resources.Localize("Locked Layout");
            // Checked means locked, the inverse of AllowDrag; the click flips AllowDrag and then
            // re-syncs the mark.
            Checked = !DockManager.Instance.AllowDrag;
        }

        protected override void OnClick(EventArgs e)
        {
            DockManager.Instance.AllowDrag = !DockManager.Instance.AllowDrag;
            Checked = !DockManager.Instance.AllowDrag;
        }
    }

    /////////////////////////////////////////////////////////////////////////////////////////////
    internal sealed class DefaultLayoutMenuItem : ToolStripMenuItem
    {

        public DefaultLayoutMenuItem(bool isDefaultConfigAvailable)
        {
            Text = Resources.Localize("Restore Default Layout");
            // Hidden rather than disabled when no default configuration exists.
            Visible = isDefaultConfigAvailable;
        }

        protected override void OnClick(EventArgs e)
        {
            // The default layout is applied first, then recorded as the last used layout under the
            // name Default, and then all windows are shown.
            ViewManager.Manager.Layout = WorkspaceHandlers.Instance.DefaultLayout;
            ViewManager.Manager.Layouts.LastUsed = "Default";
            ViewManager.Manager.ShowAllWindows();
        }
    }
}
