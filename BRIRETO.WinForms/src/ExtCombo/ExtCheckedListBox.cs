/*
 * A typed checked list box with a context menu to check all items or only the selected one, and
 * Ctrl+click to make the clicked item the only checked one. Add records each value's first
 * position in the sorted Indices map, so CheckedValues can be set by value. Bulk changes go
 * through SetAllItemChecked, which raises the InsideItemCheck flag. This keeps the ItemCheck
 * events it causes from starting another exclusive select.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.ExtCombo
{
    public class ExtCheckedListBox<T> : CheckedListBox
    {
        /// <summary>
        /// Maps each value to the index of its first occurrence in Items; filled only by Add and
        /// emptied only by ClearAllItems.
        /// </summary>
        protected SortedList<T, int> Indices = new SortedList<T, int>();


        private readonly ToolStripItem miExclusiveCheck;
        /// <summary>
        /// Static, so one flag is shared by all instances with the same T.
        /// </summary>
        static bool InsideItemCheck;

        public ExtCheckedListBox()
        {
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add(Resources.Localize("Check All"), null, miCheckAll_Click);
            miExclusiveCheck = ContextMenuStrip.Items.Add(Resources.Localize("Exclusive Check"), null, miExclusiveCheck_Click);
            ContextMenuStrip.Opening += ContextMenu_Popup;
            CheckOnClick = true;   
        }


        public virtual void Load(IEnumerable<T> list, bool defaultChecked)
        {
            ClearAllItems();
            foreach (var item in list)
            {
                Add(item, defaultChecked);
            }
        }

        public void Add(T item, bool defaultChecked)
        {
            int index = Items.Add(item, defaultChecked);
            try
            {
                Indices.Add(item, index);
            }
            catch (ArgumentException)
            {
                // equal value already indexed; the first index is kept
            }
            catch (InvalidOperationException)
            {
                // value cannot be compared; it stays in the list without an index
            }
        }

        public IEnumerable<T> CheckedValues
        {
            get
            {
                foreach (var check in CheckedItems)
                {
                    yield return (T)check;
                }
            }
            set
            {
                InsideItemCheck = true;
                try
                {
                    foreach (T val in value)
                    {
                        // Values without an index are skipped, and items already checked but not
                        // listed stay checked.
                        var k = Indices.IndexOfKey(val);
                        if (k > -1)
                        {
                            var index = Indices.Values[k];
                            SetItemChecked(index, true);
                        }
                    }
                }
                finally
                {
                    InsideItemCheck = false;
                }
            }
        }


        public void ExclusiveSelect(int Index)
        {
            SetAllItemChecked(i => i == Index);
        }

        public void ClearAll()
        {
            SetAllItemChecked(i => false);
        }

        public void ToggleAll()
        {
            SetAllItemChecked(i => !GetItemChecked(i));
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);

            // SetItemChecked raises ItemCheck again for every item, so without the InsideItemCheck
            // test a Ctrl+click would recurse into ExclusiveSelect.
            if (ModifierKeys == Keys.Control && !InsideItemCheck)
                ExclusiveSelect(ice.Index);
        }


        #region ContextMenu

        void miCheckAll_Click(object sender, EventArgs e)
        {
            SetAllItemChecked(i => true);
        }
        void miExclusiveCheck_Click(object sender, EventArgs e)
        {
            ExclusiveSelect(SelectedIndex);
        }
        void ContextMenu_Popup(object sender, EventArgs e)
        {
            // Exclusive Check needs a selected row, so it is disabled while SelectedIndex is -1.
            miExclusiveCheck.Enabled = !(SelectedIndex == -1);
        }
        
        #endregion
        
        /// <summary>
        /// Each index gets predicate(i) on its own; e.g. ToggleAll on checks [true, false] gives
        /// [false, true].
        /// </summary>
        private void SetAllItemChecked(Func<int, bool> predicate)
        {
            if (predicate == null)
            {
                return;
            }
            InsideItemCheck = true;
            try
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    SetItemChecked(i, predicate(i));
                }
            }
            finally
            {
                InsideItemCheck = false;
            }
        }

        protected void ClearAllItems()
        {
            Items.Clear();
            Indices.Clear();
        }
    }
}
