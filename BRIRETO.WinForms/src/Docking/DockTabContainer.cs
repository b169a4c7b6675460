/*
 * Hosts docked panels as pages of an inner tabbed control, which is a tab control when tabs are
 * forced or enabled and a chain control otherwise. When the action list updates and that choice
 * has changed, the inner control is replaced and the existing pages move into it, keeping the
 * selection. Closing with more than one page asks whether to close every tab or only the active
 * one. The minimum size is derived from the inner control plus the header, padding, margin and
 * borders. The layout is written to and read from XML, with one child element per page.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Classes;
using System.Collections.Generic;

namespace BRIRETO.WinForms.Docking
{
    /// <summary>
    /// Container with tabPages.
    /// </summary>
    public class DockTabContainer : DockContainer, IViewState, IUpdateMinSize
    {
        /// <summary>
        /// Held as a Control for parenting and disposal; TabControl exposes the same object through
        /// ITabbedControl.
        /// </summary>
        Control _tabControl = null;
        ITabbedControl TabControl => _tabControl as ITabbedControl;
        internal Control TabControlHost => _tabControl;
        protected override bool HasToolStrips => false;

        public DockTabContainer()
		{
            CreateTabControl();
            // Gives the tab site a DockWidth of zero and halves the bottom site's width for this
            // container.
            foreach (DockSite mySite in DockSites)
            {
                if (mySite.Place == DockPlace.Tab) mySite.DockWidth = 0;
                if (mySite.Place == DockPlace.Bottom) mySite.DockWidth = mySite.DockWidth / 2;
            }
            // Lets the container swap its inner control when the show-tabs choice changes.
            actionList.Update += actionList_Update;
            Padding = new Padding(0);
            Margin = new Padding(0);
		}
        void CreateTabControl()
        {
            // Tabs are forced when the owning DockForm's MenuBar is true; otherwise the view
            // manager's ShowTabs setting decides.
            if (MandatoryShowTabs || ViewManager.Manager.ShowTabs)
            {
                _tabControl = new DockTabControl();
            }
            else
            {
                _tabControl = new DockChainControl();
            }
            _tabControl.Size = ClientSize;
            _tabControl.Dock = DockStyle.Fill;
            // A Fill child brought to the front is laid out last, so it takes the space left by
            // other docked children such as the header.
            _tabControl.Parent = this;
            _tabControl.BringToFront();
            UpdateHeaderVisibility();
        }

        private bool MandatoryShowTabs
		{
			get
			{
			    // Evaluates to false while the container is not on a DockForm.
			    return (FindForm() as DockForm)?.MenuBar == true;
			}
		}
        void actionList_Update(object sender, EventArgs e)
        {
            bool showTabs = _tabControl is DockTabControl;
            // Rebuilds only when the current control type differs from what the rules now require.
            if ((MandatoryShowTabs && !showTabs) || (!MandatoryShowTabs && ViewManager.Manager.ShowTabs != showTabs))
            {
                int pageIndex = TabControl.SelectedIndex;
                Control oldControl = _tabControl;
                ITabbedControl oldCtrl = TabControl;
                // Detaching the old control before creating the new one keeps only one inner
                // control parented.
                oldControl.Parent = null;
                CreateTabControl();
                // Iterates over a copy because moving pages into the new control may change the
                // old control's collection.
                foreach (Control page in new List<Control>(oldCtrl.TabPages))
                    AddPage(page);
                oldControl.Dispose();
                // The selection is restored only after all pages exist in the new control.
                TabControl.SelectedIndex = pageIndex;
                UpdateHeaderVisibility();
            }
        }
        public override BasePanel BasePanel => (TabControl.SelectedControl as DockContainer)?.BasePanel;

        protected override void UpdateHeaderVisibility(bool value)
        {
            // The header is shown only for the tab-control variant.
            base.UpdateHeaderVisibility((_tabControl is DockTabControl) && value);
        }
        public override void Close(bool saveInRecentViews)
        {
            if (PageCount > 1)
            {
                bool dontShow = true;
                DialogResult drs = MessageDialog.Show(FindForm(), ref dontShow, Resources.Localize("Multiple tabs are active. Press 'yes' to close window with all tabs, 'no' to close active tab or cancel to not close anything?"), Resources.Localize("Close"), MessageBoxButtons.YesNoCancel);
                switch (drs)
                {
                    case DialogResult.Cancel: return;
                    case DialogResult.No:
                        {
                            // Captures the active page before undocking it so that its panel can
                            // still be closed afterwards, leaving the container open.
                            DockContainer container = (DockContainer)TabControl.SelectedControl;
                            DockManager.Instance.Undock(TabControl.SelectedControl, true);
                            container.BasePanel.Close(saveInRecentViews);

                        }
                        return;
                }
            }
            // Reached on Yes or with at most one page: undock the whole container, then close
            // every tab.
            DockManager.Instance.Undock(this, true);
            Destroy(saveInRecentViews);
        }
        protected override void Destroy(bool saveInRecentViews)
        {
            //Close all tabs
            foreach (Control ctrl in TabControl.TabPages)
            {
                (ctrl as DockContainer)?.BasePanel.Close(saveInRecentViews);
            }
            // Disposal comes after each page's panel has been closed.
            base.Dispose();
        }
        public void AddPage(Control ctrl)
        {
            TabControl.AddPage(ctrl);
            // Each new page can raise the minimum size, so it is recalculated after every add.
            UpdateMinSize();
        }

        public override void UpdateMinSize()
		{
            if (TabControl != null && !inUpdate)
            {
                // The flag stops re-entry if propagating the size calls back into this method.
                inUpdate = true;
                try
                {
                    MinimumSize = GetMinSize();
                    DockContainer.PropagateMinSize(this);
                }
                finally
                {
                    inUpdate = false;
                }
            }
		}

        protected override Size GetMinSize()
        {
            if (TabControl != null)
            {
                (TabControl as IUpdateMinSize).UpdateMinSize();
                // A side header adds only width and a top header adds only height, and borders
                // count on both sides. Example: an inner minimum of 200x100, a visible top header
                // 24 high, no padding or margin and 1-pixel borders give 202x126.
                return new Size(TabControl.MinimumSize.Width + (HeaderVisible && !TopHeader ? pnlHeader.Width : 0) + Padding.Horizontal + Margin.Horizontal + SystemInformation.BorderSize.Width * 2,
                    TabControl.MinimumSize.Height + (HeaderVisible && TopHeader ? pnlHeader.Height : 0) + Padding.Vertical + Margin.Vertical + SystemInformation.BorderSize.Height * 2);
            }
            else return new Size(0, 0);
        }

        public IEnumerable<Control> TabPages => TabControl.TabPages;
        public int SelectedIndex
        {
            get => TabControl.SelectedIndex;
            set => TabControl.SelectedIndex = value;
        }
        public Control SelectedControl => TabControl.SelectedControl;

        public int PageCount => TabControl.PageCount;

        public void WriteState(XmlWriter state)
        {
            // The element is named after the runtime type.
            state.WriteStartElement(GetType().Name);
            try
            {
                state.WriteAttributeString("Selected", SelectedIndex.ToString());
                state.WriteAttributeString("TopHeader", TopHeader.ToString());
                foreach (Control ctrl in TabPages)
                {
                    IViewState child = ctrl as IViewState;
                    // Every page must implement IViewState.
                    child.WriteState(state);
                }
            }
            finally
            {
                state.WriteEndElement();
            }
        }

        public void ReadState(XmlElement state)
        {
            foreach (XmlNode node in state.ChildNodes)
            {
                if (node is XmlElement)
                {
                    // The view manager rebuilds each child element into a control at this
                    // container's client size.
                    Control ItemWindow = ViewManager.Manager.CreateControl(node as XmlElement, ClientSize, null);
                    AddPage(ItemWindow);
                }
            }
            // Attributes are applied after the pages are added so the saved index refers to an
            // existing page.
            if (state.Attributes["Selected"] != null)
            {
                SelectedIndex = int.Parse(state.Attributes["Selected"].Value);
            }
            if (state.Attributes["TopHeader"] != null)
            {
                TopHeader = bool.Parse(state.Attributes["TopHeader"].Value);
            }
            TabControl.UpdateHeaderText();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Updates the hidden menu for the active page's panel when focus enters.
            if (BasePanel != null)
				ViewManager.Manager.UpdateHiddenMenu(BasePanel);
        }
    }
}
