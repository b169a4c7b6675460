/*
 * Shows a fixed set of values in a drop-down-list combo, by default those from
 * GFEnum<T>.GetValues(), minus the values in ExcludeItems. The full set is kept in _allValues, and
 * every reload hands the base combo only the values not excluded. Loading a new list or changing
 * the exclusions therefore always refilters from the full set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.WinForms.ExtCombo
{
    [Browsable(false)]
    public class EnumExtCombo<T> : ExtCombo<T>
    {
        private IEnumerable<T> _allValues;
        protected IEnumerable<T> _ExcludeItems;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<T> ExcludeItems
        {
            get { return _ExcludeItems; }
            // Only assigning a new collection triggers the refilter.
            set { _ExcludeItems = value; Reload(); }
        }

        public EnumExtCombo()
            : this(DefaultFormatter)
        {

        }

        public EnumExtCombo(Formatter<T> formatter)
            : this(GFEnum<T>.GetValues(), formatter)
        {

        }

        public EnumExtCombo(IEnumerable<T> values, Formatter<T> formatter)
            : base(values, formatter)
        {
            _allValues = values;
            _ExcludeItems = new List<T>();
            DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        }

        protected override void Reload(IEnumerable<T> newlist)
        {
            var list = newlist.ToList();
            _allValues = list;
            // Except also drops duplicates, so a value listed twice appears once.
            base.Reload(list.Except(_ExcludeItems));
        }

        protected void Reload()
        {
            base.Reload(_allValues.Except(_ExcludeItems));
        }

        protected override void OnCreateControl()
        {
            if (ControlHelper.IsInRuntimeMode(this))
            {
                Reload();
            }
            base.OnCreateControl();
        }
    }
}
