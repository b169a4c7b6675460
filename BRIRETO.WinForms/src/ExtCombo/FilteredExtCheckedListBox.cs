/*
 * Keeps check marks across filter changes by holding its own list of checked values, separate from
 * the rows shown. Whenever the filtered list raises ListChanged, the box is rebuilt from the items
 * passing the filter, and each check is restored from _CheckedItems. With CheckedFirst set, the
 * remembered checked values come first, then the unchecked rest. OnItemCheck keeps _CheckedItems
 * in step with each check change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BRIRETO.WinForms.ExtList;
using BRIRETO.Filtering.Filters;

namespace BRIRETO.WinForms.ExtCombo
{
    public class FilteredExtCheckedListBox<T> : ExtCheckedListBox<T>
    {
        private readonly List<T> _CheckedItems = new List<T>();
        private readonly FilteredExtList<T> _Items = new FilteredExtList<T>(FilteredExtList<T>.NoFilter);

        public bool CheckedFirst { get; set; }

        public FilteredExtCheckedListBox()
        {
            _Items.ListChanged += (s, e) =>
                {
                    ClearAllItems();
                    if (CheckedFirst && _CheckedItems.Count > 0)
                    {
                        // check items first
                        foreach (var item in _CheckedItems)
                        {
                            // These are added whether or not they pass the current filter.
                            base.Add(item, true);
                        }
                        // add rest
                        foreach (var item in _Items.Where(x => !_CheckedItems.Contains(x)))
                        {
                            base.Add(item, false);
                        }
                    }
                    else
                    {
                        // naturally ordered
                        foreach (var item in _Items)
                        {
                            base.Add(item, _CheckedItems.Contains(item));
                        }
                    }
                };
        }

        public override void Load(IEnumerable<T> list, bool defaultChecked)
        {
            _Items.Load(list);
            _CheckedItems.Clear();
            // base.Load calls the base class Add, which the throwing Add below does not replace.
            base.Load(_Items, defaultChecked);
        }

        public new void Add(T item, bool defaultChecked)
        {
            // Rejected only when called through this type; items come in through Load and the
            // filtered list.
            throw new NotSupportedException();
        }

        public void SetFilter(Filter<T> filter)
        {
            _Items.Filter = filter;
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            var item = (T)Items[ice.Index];
            // True when the value is already remembered; e.g. unchecking a remembered value
            // removes it.
            bool toBeAdded = _CheckedItems.Contains(item);
            if (ice.NewValue == CheckState.Checked && !toBeAdded)
            {
                _CheckedItems.Add(item);
            }
            else if (ice.NewValue != CheckState.Checked && toBeAdded)
            {
                _CheckedItems.Remove(item);
            }
        }

    }
}
