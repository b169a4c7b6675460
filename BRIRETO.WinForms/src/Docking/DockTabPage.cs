/*
 * Holds one docked control as the content of a tab, docks it to fill the page, and keeps the tab
 * text in step with that control's text. When the control is a DockContainer, the text comes from
 * its panel's TabHeader instead. Text changes on the selected page are passed up to the owning
 * DockTabControl's header.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking {
    public class DockTabPage : TabPage, IStandardCaptionContainer {
        public DockTabPage() {
        }

        public Control Contained {
            get {
                if (Controls.Count <= 0) return null;
                return Controls[0];
            }
            // Setting new content first removes all children. AllowDrop then follows the new
            // control, its DockContainer, or that container's base panel, and is false for null.
            set {
                Controls.Clear();
                if(value!=null)
                    Controls.Add(value);
                AllowDrop = value != null && value.AllowDrop;
                var container = value as DockContainer;
                if (container != null) AllowDrop = AllowDrop || container.AllowDrop || (container.BasePanel != null && container.BasePanel.AllowDrop);
            }
        }

        public DockTabControl TabControl {
            get { return Parent as DockTabControl; }
        }

        public DockTabContainer DockContainer {
            get { return TabControl.DockContainer; }
        }

        public BasePanel BasePanel {
            get {
                if (Controls.Count <= 0 ||
                    !(Controls[0] is DockContainer)) return null;
                return ((DockContainer)Controls[0]).BasePanel;
            }
        }

        void Contained_TextChanged(object sender, EventArgs e) {
            // Text is synced only once the page is created and is still listed among its tab
            // control's pages.
            if (Created && TabControl != null && ((System.Windows.Forms.TabControl)TabControl).TabPages.IndexOf(this)>-1) {
                if (BasePanel != null) {
                    Text = BasePanel.TabHeader;
                    // OnTextChanged is raised again even when the header text is unchanged, so the
                    // owner's header still refreshes.
                    OnTextChanged(e);

                }
                else
                    Text = (sender as Control).Text;
            }
        }

        protected override void OnCreateControl() {
            base.OnCreateControl();
            if(this.Controls.Count>0)
                Contained_TextChanged(Controls[0], EventArgs.Empty);
        }

        protected override void OnTextChanged(EventArgs e) {
            base.OnTextChanged(e);
            if (TabControl != null && TabControl.SelectedTab == this)
                TabControl.UpdateHeaderText();
        }

        protected override void OnControlAdded(ControlEventArgs e) {
            base.OnControlAdded(e);
            // Contained is always the first child; it is docked to fill the page and its
            // TextChanged is subscribed, then synced at once.
            Contained.Dock = DockStyle.Fill;
            Contained.TextChanged += new EventHandler(Contained_TextChanged);
            Contained_TextChanged(Contained, null);
        }
        protected override void OnControlRemoved(ControlEventArgs e) {
            e.Control.TextChanged -= new EventHandler(Contained_TextChanged);
            base.OnControlRemoved(e);
        }

        public bool Hot {
            get { return BasePanel!=null && BasePanel.Hot; }
        }
    }
}
