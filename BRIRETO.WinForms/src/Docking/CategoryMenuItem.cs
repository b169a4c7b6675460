/*
 * Builds the view-menu entry for one registered panel category, and for a group of categories
 * sharing a super category. The constructor fills the drop-down with creation commands, one item
 * per open view, a Tile command and a Recently Closed submenu. A click on an item with no
 * drop-down creates the first view if needed and activates it. Tile undocks every view of the
 * category, computes a grid from the screen work area and the panels' minimum size, nests the
 * containers in horizontal and vertical splits and shows them in a new independent DockForm.
 * SuperCategoryMenuItem rebuilds the drop-down from several categories, with a separator between
 * two groups.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Docking
{
    /////////////////////////////////////////////////////////////////////////////////////////////
    internal class CategoryMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// The category whose views the menu lists; SuperCategoryMenuItem passes its first category
        /// here.
        /// </summary>
        protected readonly ViewRegistry.Category Category;

        /////////////////////////////////////////////////////////////////////////////////////////
        public CategoryMenuItem(ViewRegistry.Category category)
        {
            Category = category;
            // AlternateMenuName is null when none was set, so the attribute's category name is
            // used instead.
            Text = category.AlternateMenuName == null ? category.Attribute.Category : category.AlternateMenuName;

            // A drop-down is built only for categories that allow several views or already hold
            // more than one; otherwise the item stays a plain command handled by OnClick.
            if (Multiple || category.Count > 1)
            {
                if (category.Attribute.Multiple)
                {
                    // MultipleExtendedMenu offers both a new window and a new tab; every other
                    // multiple mode gets a single New... entry wired to CreateNewView.
                    if (category.Attribute.MultipleMode == MultipleMode.MultipleExtendedMenu)
                    {
                        DropDownItems.Add(Resources.Localize("New Window"), null, CreateNewWindow);
                        DropDownItems.Add(Resources.Localize("New Tab"), null, CreateNewView);
                    }
                    else
                    {
                        DropDownItems.Add(Resources.Localize("New..."), null, CreateNewView);
                    }
                    if (category.First != null)
                    {
                        DropDownItems.Add(new ToolStripSeparator()); // should not be shown if no windows of this type are
                    }
                }
                Add(category);
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        private BasePanel MainView
        {
            get
            {
                // Null when the category has no open view.
                return Category.First;
            }
        }

        //-----------------------------------------------------------------------------------------
        private bool Multiple
        {
            get
            {
                return Category.Attribute.Multiple || Category.Count > 1;
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        protected void Add(ViewRegistry.Category category)
        {
            // A category that allows only one view and has none gets a single entry, named after
            // the category, that creates and activates it. In every other case each open view gets
            // its own entry, so an empty multiple category gets none here.
            if (category.Count == 0 && !category.Attribute.Multiple)
            {
                DropDownItems.Add(category.Attribute.Category, null, (_, _) =>
                {
                    BasePanel nv = category.CreateNewView();
                    if (nv != null)
                        ViewManager.Manager.Activate(nv, false);
                });
            }
            else
            {
                foreach (BasePanel bp in category)
                {
                    ToolStripMenuItem tsmi =
                        new ToolStripMenuItem(AdjustTitle(bp), null, (sender, args) =>
                               {
                                   // The view is read back from the Tag set below; it is the same
                                   // panel as the captured bp.
                                   BasePanel view = (sender as ToolStripMenuItem).Tag as BasePanel;
                                   ViewManager.Manager.Activate(view, bp.Attribute.ActivateInForm);
                               })
                        {
                            Tag = bp
                        };

                    DropDownItems.Add(tsmi);
                }
            }

            if (category.Attribute.Multiple && category.Count > 1)
            {
                DropDownItems.Add(new ToolStripSeparator());
                DropDownItems.Add(Resources.Localize("Tile"), null, TileCategory);
            }

            // Only multiple categories show Recently Closed; the submenu lists saved panels newest
            // first, and clicking one restores it and removes it from the list.
            if (category.Attribute.Multiple && category.RecentlyClosedViews.Count > 0)
            {
                DropDownItems.Add(new ToolStripSeparator());
                ToolStripMenuItem recentItem = new ToolStripMenuItem(Resources.Localize("Recently Closed"));
                foreach (var subItem in category.RecentlyClosedViews.GenerateMenuOfRecentItems())
                {
                    recentItem.DropDownItems.Add(subItem);
                }
                DropDownItems.Add(recentItem);
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        internal static string AdjustTitle(BasePanel bp)
        {
            string tt = bp.ShortTitle;
            // Only panels in these two localized super categories are shortened: the title is cut
            // at the first '(' and trimmed, so "Ticket A (open)" becomes "Ticket A"; titles
            // without '(' are returned unchanged.
            if (bp.Attribute.SuperCategory == Resources.Localize("Order Tickets") || bp.Attribute.SuperCategory == Resources.Localize("Repeating Orders"))
            {
                int i = tt.IndexOf("(");
                if (i != -1)
                    tt = tt.Substring(0, i).Trim();
            }
            return tt;
        }

        //-----------------------------------------------------------------------------------------
        private void CreateNewView(object sender, EventArgs args)
        {
            // Both creation handlers do nothing when the new-view request returns null; this one
            // activates the view in place, while CreateNewWindow hands it to
            // ViewManager.AddNewView.
            BasePanel nv = Category.CreateNewView();
            if (nv != null)
                ViewManager.Manager.Activate(nv, false);
        }

        private void CreateNewWindow(object sender, EventArgs args)
        {
            BasePanel nv = Category.CreateNewView();
            if (nv != null)
                ViewManager.Manager.AddNewView(nv);
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        private void TileCategory(object sender, EventArgs args)
        {
            // Every view is undocked first; the size returned is the MinimumSize of the last view
            // enumerated and serves as the shape of each tile.
            Size prefSize = UndockAll();

            // Count is raised to at least 1 so that cols, clamped to 1..cnt below, never becomes
            // zero.
            int cnt = Math.Max(1, Category.Count);
            Rectangle rect;
            // A temporary form, disposed right away, is used only to ask Screen for the working
            // area of the screen it belongs to.
            using (Form probe = new Form())
                rect = Screen.GetWorkingArea(probe);
            double screenRatio = (double) rect.Width / rect.Height * 1.5;
            // Columns come from sqrt(tile height/width × widened screen ratio × count): with a
            // 1600×1000 work area (1.6 × 1.5 = 2.4), a 400×300 minimum size and 5 views, sqrt(0.75
            // × 2.4 × 5) = 3 columns, and then rows = ceil(5/3) = 2.
            int cols = (int) Math.Round(Math.Sqrt(((double) prefSize.Height / prefSize.Width) * screenRatio * cnt)); 
            cols = Math.Max(1, cols);
            cols = Math.Min(cnt, cols);
            int rows = cnt / cols;
            if ((cnt % cols) != 0)
                rows++;

            // Tiles fill at most 80% of the work area in each direction while keeping the minimum
            // size's aspect. In the example each column gets 1280/3 ≈ 426.7 px, and the scale is
            // min(800/2/300 ≈ 1.33, 426.7/400 ≈ 1.07) = 1.07, giving 426×320 tiles.
            double size = rect.Width * 0.8 / cols;
            double ratio = Math.Min(rect.Height * 0.8 / rows / prefSize.Height, size / prefSize.Width);

            Size tileSize = new Size((int)(prefSize.Width * ratio), (int)(prefSize.Height * ratio));

            FillTile(rows, cols, tileSize);
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        private Size UndockAll()
        {
            // Returns Size.Empty when the category has no views; every view, docked or not,
            // overwrites the size, so the last one wins.
            Size prefSize = Size.Empty;
            foreach (BasePanel bp in Category)
            {
                prefSize = bp.MinimumSize;
                if (bp.DockContainer != null)
                    DockManager.Instance.Undock(bp.DockContainer, true);
            }
            return prefSize;
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        private void FillTile(int rows, int cols, Size prefSize)
        {
            int cnt = 0;
            Control upper = null;
            Split.VSplit lastVSplit = null;
            Control bigRoot = null;

            // Views are placed in row-major order. The first container becomes the root, and each
            // further view in a row is appended with an HSplit whose One is everything built so
            // far in that row. The first view of each new row is joined under the previous rows
            // with a VSplit.
            foreach (BasePanel bp in Category)
            {
                cnt++;
                DockContainer dc = ViewManager.Manager.CreateContainer(bp);
                dc.Dock = DockStyle.Fill;
                dc.Visible = true;

                if (upper == null)
                {
                    upper = bigRoot = dc;
                    continue;
                }

                // Zero-based row and column of this view; with cols = 3 the fourth view gets row
                // 1, col 0 and the fifth gets row 1, col 1.
                int row = (cnt - 1) / cols;
                int col = cnt - 1 - row * cols;

                if (col > 0 || row == 0)
                {
                    var hs = new Split.HSplit {Dock = DockStyle.Fill};
                    // Ratio col/(col+1) gives 1/2, 2/3, 3/4 …, which is the share the first col
                    // equal columns take once one more equal column is appended.
                    hs.Ratio = (double) col / (col + 1);
                    hs.One = upper;
                    hs.Two = dc;
                    upper = hs;
                    // When the latest VSplit still has an empty Two slot, the new row split is
                    // attached there; before any VSplit exists, the row itself is the root.
                    if (lastVSplit != null && lastVSplit.Two == null)
                        lastVSplit.Two = hs;
                    if (lastVSplit == null)
                        bigRoot = hs;
                }
                else
                {
                    var vs = new Split.VSplit {Dock = DockStyle.Fill};
                    // row/(row+1) is likewise the share the rows above keep when this row is
                    // added; One takes the previous VSplit, or the first row when this is the
                    // second row.
                    vs.Ratio = (double) row / (row + 1);
                    vs.One = lastVSplit ?? upper;
                    vs.Two = dc;
                    // The new container starts the next row's chain of HSplits.
                    upper = dc;
                    lastVSplit = vs;
                    bigRoot = vs;
                }
            }

            // The form is sized to the grid of scaled tiles, e.g. 3×426 by 2×320 = 1278×640 in the
            // example above.
            Size wholeSize = new Size(prefSize.Width * cols, prefSize.Height * rows);

            CreateForm(wholeSize, bigRoot);
        }

        private void CreateForm(Size prefSize, Control mainContainer)
        {
            // Independent is set on the new form, which is shown modelessly and not kept by this
            // item.
            var form = new DockForm {Contained = mainContainer, Size = prefSize, Independent = true};
            form.Show();
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        protected override void OnClick(EventArgs e)
        {
            // With a drop-down the default click behaviour applies; otherwise the first view is
            // created if none exists and then activated.
            if (DropDownItems.Count > 0)
                base.OnClick(e);
            else
            {
                if (MainView == null)
                    Category.CreateNewView();
                ViewManager.Manager.Activate(MainView, false);
            }
        }
    }

    /////////////////////////////////////////////////////////////////////////////////////////////
    internal sealed class SuperCategoryMenuItem : CategoryMenuItem
    {
        /////////////////////////////////////////////////////////////////////////////////////////
        public SuperCategoryMenuItem(List<ViewRegistry.Category> categories)
            : base(categories[0])
        {
            // The base constructor has already filled the drop-down for categories[0], which must
            // exist; the caption switches to the super category unless an alternate menu name is
            // set.
            Text = Category.AlternateMenuName == null ? Category.Attribute.SuperCategory : Category.AlternateMenuName;

            if (categories.Count == 1)
                return; // we got main Category

            DropDownItems.Clear();
            List<ViewRegistry.Category> single = new List<ViewRegistry.Category>();
            List<ViewRegistry.Category> multiple = new List<ViewRegistry.Category>();
            int singleCnt = 0, multipleCnt = 0;
            foreach (ViewRegistry.Category c in categories)
            {
                // Categories in MultipleNoMenu mode form the first group and all others the
                // second; the counts sum open views, not categories.
                if (c.Attribute.MultipleMode == MultipleMode.MultipleNoMenu)
                {
                    single.Add(c);
                    singleCnt += c.Count;
                }
                else
                {
                    multiple.Add(c);
                    multipleCnt += c.Count;
                }
            }
            // Only the first group is sorted, by Category.CompareTo; the second keeps the input
            // order.
            single.Sort();

            // A null entry marks the separator; it is inserted only when both groups have at least
            // one open view.
            if (multipleCnt > 0 && singleCnt > 0)
                single.Add(null);

            single.AddRange(multiple);

            foreach (ViewRegistry.Category c in single)
            {
                if (c != null)
                    Add(c);
                else
                    DropDownItems.Add(new ToolStripSeparator());
            }
        }
    }
}
