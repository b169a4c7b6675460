using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking
{
    /// <summary>
    /// The docking area of the main window. Holds one root control (a view, tabs or splits); a view
    /// dropped on an empty workspace fills it, on a full one it is docked beside the root.
    /// </summary>
    public class WorkspaceContainer : Panel, IDockingContainer
    {
        public WorkspaceContainer()
        {
            foreach (DockPlace place in new[] { DockPlace.Left, DockPlace.Top, DockPlace.Right, DockPlace.Bottom, DockPlace.Tab })
                DockSites.Add(new WorkspaceSite(this, place));
        }

        public DockSiteList DockSites { get; } = new DockSiteList();

        Rectangle IDockingContainer.ClientRectangle => ClientRectangle;

        /// <summary> The control filling the workspace, null when it is empty </summary>
        public Control Root => Controls.Count > 0 ? Controls[0] : null;

        private sealed class WorkspaceSite : DockSite
        {
            public WorkspaceSite(WorkspaceContainer owner, DockPlace place) : base(owner, place, 0.25, StandardDockWidth)
            {
            }

            private Control Root => ((WorkspaceContainer)_Owner).Root;

            public override bool IsAllowable(Control dp)
            {
                return base.IsAllowable(dp) && (Place != DockPlace.Tab || Root == null) && dp != Root;
            }

            public override void DoDock(Control panel)
            {
                var root = Root;
                if (root == null)
                {
                    panel.Parent = _Owner;
                    panel.Dock = DockStyle.Fill;
                    return;
                }
                new DockSite(root, Place == DockPlace.Tab ? DockPlace.Right : Place, PreferredRatio, DockWidth).DoDock(panel);
            }
        }
    }
}
