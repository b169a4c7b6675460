/*
 * Supplies the toolbar pieces used by docked windows: a picture box whose visibility follows a
 * dock site, a borderless translucent gray window that stays on top, and an overflow drop-down for
 * adding or removing toolbar buttons. When that drop-down is first placed on a docking ToolStrip,
 * it fills itself with a "Standard" submenu, a separator and a customize item. The submenu
 * rebuilds its entries each time it opens. To do this it walks the strip's items and their
 * actions, so each tool and each configurable action not yet on the strip is listed once, grouped
 * as the strip groups them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking.ToolStrips;

namespace BRIRETO.WinForms.Docking
{
    public class PictureBoxDockSite : PictureBox
    {
        private DockSite _DockSite;
        [Browsable(false)]
        internal DockSite DockSite
        {
            get => _DockSite;
            // Assigns the field first, then shows the picture box only when a site is set and that
            // site is active; assigning null hides it.
            set => Visible = (_DockSite = value) != null && _DockSite.Active;
        }
    }
    public class TransparentWindow : Form
    {
        //custom class to show Transparent form surrounded by gray border

		public int Counter;
        public TransparentWindow()
        {
            // Half opacity, no border and a gray background give a see-through overlay that stays
            // above other windows and out of the taskbar.
            Opacity = 0.5;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			TopMost = true;
			BackColor = Color.Gray;
        }
    }
    internal class ExtenderToolMenuItem : ToolStripDropDownButton
    {
        public ExtenderToolMenuItem()
        {
            // Forcing the button into the overflow keeps it in the strip's overflow menu instead
            // of among the regular tools.
            Overflow = ToolStripItemOverflow.Always;
            SetText();
        }
        private void SetText(System.Globalization.CultureInfo culture = null)
        {
            Text = Classes.Resources.Localize(@"Add or Remove Buttons");
        }
        protected override void OnDropDownShow(EventArgs e)
        {
            // Clearing the cached location makes the Standard submenu compute its position afresh
            // for this opening; the first entry must be the ShowExtenderToolMenuItem added in
            // OnParentChanged.
            base.OnDropDownShow(e);
            ((ShowExtenderToolMenuItem)DropDownItems[0]).oldLocation = new Point();
        }

        protected override void OnParentChanged(System.Windows.Forms.ToolStrip oldParent, System.Windows.Forms.ToolStrip newParent)
        {
            base.OnParentChanged(oldParent, newParent);
            // Entries are built only on the first move onto a parent while the list is empty;
            // later parent changes keep the existing entries.
            if (newParent != null && DropDownItems.Count == 0)
            {
                DropDownItems.Clear();

                // Only docking ToolStrips supply the action list and dock container, so on any
                // other owner the drop-down stays empty.
                if (!(Owner is Docking.ToolStrips.ToolStrip OwnerToolStrip))
                    return;

                // The Standard submenu must stay at index 0, because OnDropDownShow casts
                // DropDownItems[0] to this type.
                DropDownItems.Add(new ShowExtenderToolMenuItem(OwnerToolStrip, OwnerToolStrip.ActionList, this));

                DropDownItems.Add(new ToolStripSeparator());
                DropDownItems.Add(new CustomizeToolMenuItem(OwnerToolStrip.DockContainer));
            }
        }
    }

    /// <summary>
    /// Submenu that lists the owner strip's tools and their actions so they can be toggled; its
    /// entries are rebuilt on every opening.
    /// </summary>
    internal class ShowExtenderToolMenuItem : ToolStripMenuItem
    {
        private readonly ActionList.ActionList ActionList;
        private readonly Docking.ToolStrips.ToolStrip ToolStrip;
        private readonly ExtenderToolMenuItem ExtenderToolMenuItem;
        private readonly ToolStripItem _noneDropDownItem;
        internal Point oldLocation;
        public ShowExtenderToolMenuItem(ToolStrips.ToolStrip ToolStrip, ActionList.ActionList ActionList, ExtenderToolMenuItem ExtenderToolMenuItem)
        {
            this.ExtenderToolMenuItem = ExtenderToolMenuItem;
            this.ToolStrip = ToolStrip;
            this.ActionList = ActionList;
            // The placeholder entry makes this item act as a submenu before its real entries
            // exist; SetText runs after it so the placeholder gets its text, and OnDropDownShow
            // clears it.
            _noneDropDownItem = DropDownItems.Add(string.Empty);
            SetText();
        }
        private void SetText(System.Globalization.CultureInfo culture = null)
        {
            Text = Classes.Resources.Localize(@"Standard");
            _noneDropDownItem.Text = Classes.Resources.Localize(@"None");
        }
        public new void ShowDropDown()
        {
            // The parent drop-down is opened first so the submenu has an open parent menu to
            // appear from.
            ExtenderToolMenuItem.ShowDropDown();
            base.ShowDropDown();
        }
        /// <summary>
        /// Caches the base location the first time it is read after a reset, so repeated openings
        /// during one parent opening keep the same position.
        /// </summary>
        protected override Point DropDownLocation => oldLocation.IsEmpty ? (oldLocation = base.DropDownLocation) : oldLocation;

        protected override void OnDropDownShow(EventArgs e)
        {
            // Discards the entries from the previous opening, including the placeholder.
            DropDownItems.Clear();

            // DoneGroups records groups whose missing actions are already listed; DoneActions
            // holds visible actions that already have a tool on the strip, so they are not listed
            // twice.
            var DoneGroups = new System.Collections.Generic.List<ActionGroup>();
            var DoneActions = new System.Collections.Generic.List<BRIRETO.WinForms.ActionList.Action>();
            ActionGroup NextGroup = null;
            // First pass: collect the visible actions that already have a tool on the strip.
            foreach (ToolStripItem tool in ToolStrip.Items)
            {
                if (!(tool is ToolSeparator || tool is ToolStripSeparator || tool is ExtenderToolMenuItem))
                {
                    BRIRETO.WinForms.ActionList.Action FromAction = ActionList.Find(ActionList.GetAction(tool));
                    if (FromAction != null && FromAction.Visible) DoneActions.Add(FromAction);
                }
            }

            // Second pass lists tools in strip order and, when the action group changes, inserts
            // the previous group's visible configurable actions that have no tool. Example: tools
            // A1 and A2 of group G, then B1 of group H, with G also holding A3 off the strip,
            // gives A1, A2, A3, B1.
            foreach (ToolStripItem tool in ToolStrip.Items)
            {
                if (!(tool is ToolSeparator || tool is ToolStripSeparator || tool is ExtenderToolMenuItem))
                {
                    BRIRETO.WinForms.ActionList.Action action = ActionList.Find(ActionList.GetAction(tool));

                    if (action != null)
                    {
                        // The DoneGroups check stops a group that appears again further along the
                        // strip from having its missing actions listed a second time.
                        if (NextGroup != null && !ReferenceEquals(NextGroup, action.Group) && DoneGroups.IndexOf(NextGroup) == -1)
                        {//if group is changed, add hidden tools from previous group
                            foreach (BRIRETO.WinForms.ActionList.Action nextAction in NextGroup.Actions)
                            {
                                if (nextAction.Visible && nextAction.Configurable && DoneActions.IndexOf(nextAction) == -1)
                                {
                                    ToolStripMenuItem item = new ControlToolMenuItem(nextAction);
                                    DropDownItems.Add(item);
                                }
                            }
                            DoneGroups.Add(NextGroup);
                        }
                        NextGroup = action.Group;
                    }
                    // Tools without an action are always listed; tools whose action is not visible
                    // are left out.
                    if (action == null || action.Visible)
                    {
                        var item = new ControlToolMenuItem(tool);
                        DropDownItems.Add(item);
                    }
                }
            }
            // A group is only flushed when the next group begins, so the final group's missing
            // actions are handled here.
            if (NextGroup != null && DoneGroups.IndexOf(NextGroup) == -1)
            {//If last group in action list has hidden tools, add them.
                foreach (BRIRETO.WinForms.ActionList.Action nextAction in NextGroup.Actions)
                {
                    if (nextAction.Visible && nextAction.Configurable && DoneActions.IndexOf(nextAction) == -1)
                    {
                        ToolStripMenuItem item = new ControlToolMenuItem(nextAction);
                        DropDownItems.Add(item);
                    }
                }
            }
        }
    }
}
