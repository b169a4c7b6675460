/*
 * Chain control inside a tab container that keeps the container's caption in step with the
 * selected child and offers one drop site for docking. When the selection changes, the caption
 * becomes the selected panel's header text if the child is a dock container holding a panel, or
 * the child's own text otherwise, and the view manager refreshes its hidden menus for that
 * container. The drop site covers a band along the bottom edge and refuses controls that already
 * belong to this chain.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking
{
    /// <summary>   A dock chain control. </summary>
    public class DockChainControl : ChainControl, ITabbedControl, IDockingContainer
    {
	    /// <summary> Collection Available sites for dropping object</summary>
		public DockSiteList DockSites { get; } = new DockSiteList();
        
        public DockChainControl()
        {
            // Registers the tab drop site at construction, so each instance starts with one site.
            DockSites.Add(new DockSiteTab(this));
        }
        
        public DockTabContainer DockContainer => Parent as DockTabContainer;

        public void UpdateHeaderText()
        {
            // Without a tab container parent there is no caption to set, so the update is skipped.
            if (DockContainer == null) return;
            Control ctl = SelectedControl;
            if (ctl is DockContainer && (ctl as DockContainer).BasePanel != null)
                DockContainer.Text = (ctl as DockContainer).BasePanel.HeaderText;
            else
                DockContainer.Text = ctl.Text;
        }
        
        protected override void OnSelectedIndexChanged()
        {
            base.OnSelectedIndexChanged();
            UpdateHeaderText();
            var dc = SelectedControl as DockContainer;
            if (dc != null && dc.BasePanel != null)
                ViewManager.Manager.UpdateHiddenMenus(dc, false);
        }
        
        #region ITabbedControl Members
        Size ITabbedControl.Size => Size;

        #endregion
        #region IDockingContainer Members
        Rectangle IDockingContainer.ClientRectangle => ClientRectangle;

        #endregion
        private class DockSiteTab : DockSiteTabBase
        {
            public DockSiteTab(DockChainControl Owner) : base(Owner)
            {
            }

            public override bool IsAllowable(Control dp)
            {
                // A control that is already among this chain's children cannot be dropped onto it
                // again.
                return base.IsAllowable(dp) && _Owner.Controls.IndexOf(dp) == -1;
            }

            public override Rectangle SensitiveRectangle
            {
                get
                {
                    // Band of DockWidth height along the bottom: with a client height of 200 and a
                    // DockWidth of 20, Y becomes 180 and Height 20.
                    Rectangle result = ClientRectangle;
                    result.Y = result.Bottom - DockWidth;
                    result.Height = DockWidth;
                    return result;
                }
            }
        }
        
        
      
    }
}
