/*
 * Shows an ExtTreeList as an indented tree inside the list view, with plus and minus icons on
 * nodes that have children. It shows the list flat when ShowAsSimpleList is set. Each created row
 * is indented by its node's level, and the deepest level seen so far widens the first column to
 * fit the indent. Clicking a node's indent or icon area, or double-clicking its row, toggles the
 * node through the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.WinForms.ExtListView
{
    public class TreeListView<T, TList, TView> : ExtListView<T, TList, TView>
        where T : class
        where TList : ExtTreeList<T>, new()
        where TView : ExtView<T>, new()
    {
        /// <summary>
        /// The deepest level met in CreateItem; it only grows, so the first column keeps room for
        /// it after nodes collapse.
        /// </summary>
        private int _maxLevel;
       private const int IconWidth = 15;
        private bool _showAsSimpleList;
        private readonly ImageList _imageList;

        public TreeListView()
        {
            _imageList = new ImageList();
            _imageList.Images.Add(Properties.Resources.tree_minus16x16);
            _imageList.Images.Add(Properties.Resources.tree_plus16x16);            
            SmallImageList = _imageList;
            ShowAsSimpleList = false;
        }

        #region List

        public bool ShowAsSimpleList
        {
            get { return _showAsSimpleList; }
            set
            {
                _showAsSimpleList = value;
                if (value)
                {
                    SmallImageList = null;
                }
                else
                {
                    SmallImageList = _imageList;
                }

                List.ShowAsSimpleList = value;
            }
        }

        public void ForgetCollapsedStates()
        {
            List.ForgetCollapsedStates();
        }
        #endregion

        public virtual void EnsureVisible(T item)
        {
            // A tree-mode item not among the shown rows is toggled with false, the argument Toggle
            // passes for a collapsed node. The list is then reloaded and the item looked up again;
            // an item still not found is left alone.
            var visibleIndex = RenderList.IndexOf(item);
            if (!ShowAsSimpleList && visibleIndex < 0)
            {
                List.ToggleItem(item, false);
                List.Reload();
                visibleIndex = RenderList.IndexOf(item);
            }
            if (visibleIndex < 0)
            {
                return;
            }
            // Clears other selections so the item ends up the only selected and focused row,
            // scrolled into view.
            SelectedIndices.Clear();
            var visibleItem = Items[visibleIndex];
            visibleItem.Selected = true;
            visibleItem.Focused = true;
            visibleItem.EnsureVisible();
        }


        protected override void OnColumnReordered(ColumnReorderedEventArgs e)
        {
            // hack to fix missing images when main column is not first
            if (!ShowAsSimpleList && (e.NewDisplayIndex == 0 || e.OldDisplayIndex == 0))
            {
                // The native move is cancelled and applied to the column states instead, then the
                // columns are rebuilt from them.
                e.Cancel = true;
                _ColumnStates.MoveColumnState(e.OldDisplayIndex, e.NewDisplayIndex);
                CreateColumns();
            }
            else
            {
                base.OnColumnReordered(e);
            }
            
        }

        protected override ListViewItem CreateItem(int index)
        {
            var item = base.CreateItem(index);
            if (ShowAsSimpleList)
            {
                return item;
            }


            var node = (T)item.Tag;

            var level = List.GetLevel(node, 0);

            if (level > _maxLevel)
            {
                _maxLevel = level;
            }

            item.IndentCount = level;

            var hasChildren = List.HasChildren(node);
            if (hasChildren)
            {
                // Collapsed nodes show image 1 (plus), expanded ones image 0 (minus); leaves get
                // -1, no icon.
                item.ImageIndex = List.IsCollapsed(node) ? 1 : 0;
            }
            else
            {
                item.ImageIndex = -1;
            }
            return item;
        }

        public override void RefreshList(int from)
        {
            base.RefreshList(from);
            this.Invalidate(true);
        }

        protected override int MeasureColumnWidth(ColumnHeader header, string text, Font font)
        {
            // add width only to first column
            if (!ShowAsSimpleList && header == Columns[0])
            {
                // Room for the tree indent: e.g. with _maxLevel 2 the first column gains 15 * 3 =
                // 45 px.
                return base.MeasureColumnWidth(header, text, font) + IconWidth * (_maxLevel + 1);
            }
            else
            {
                return base.MeasureColumnWidth(header, text, font);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (ShowAsSimpleList)
            {
                return;
            }

            var item = GetItemAt(e.X, e.Y);


            if (item != null)
            {
                var node = (T)item.Tag;
                var r = item.GetBounds(ItemBoundsPortion.Icon);
                // With checkboxes, only a click inside the icon bounds toggles. Otherwise any
                // click left of the icon width times GetLevel(node, 1) does; e.g. width 16 and a
                // level of 2 give the leftmost 32 px.
                var testLoc = CheckBoxes ? r.Contains(e.Location) : e.X < r.Width * List.GetLevel(node, 1);
                if (testLoc)
                {
                    Toggle(node);
                }
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (ShowAsSimpleList)
            {
                return;
            }

            var item = GetItemAt(e.X, e.Y);
            if (item != null)
            {
                var node = (T)item.Tag;
                {
                    Toggle(node);
                }
            }
        }

        private void Toggle(T node)
        {
            // Leaves are ignored; for other nodes the collapsed state is inverted.
            if (List.HasChildren(node))            
                List.ToggleItem(node, !List.IsCollapsed(node));        
        }

        public void CollapseOrExpandAll(bool isCollapse)
        {
            List.ToggleAll(isCollapse);
        }

        protected override void Sort(IColumn<T> sortColumn, bool reverse)
        {
            // DefaultColumn is passed along with the chosen column; in tree mode the view is
            // repainted afterwards.
            List.Sort(sortColumn, reverse, _columnView.DefaultColumn);
            if (!ShowAsSimpleList)
            {
                Invalidate();
            }
        }
    }
}
