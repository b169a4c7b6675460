/*
 * Combo box listing the editable objects of a chart panel. Setting Panel loads the items at once,
 * and each drop-down reloads them from Panel.Objects and restores the previous selection, so
 * objects added since the last load appear. FillItems needs Panel to be set.
 */
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.WinForms.ExtCombo;
using System;

namespace BRIRETO.Clients.Charts.Utils
{
    internal class ComboBoxEditObjects : ExtCombo<EditableObject>
    {
        private ChartPanel _panel;

        public ComboBoxEditObjects()
        {
            CheckScreenSize = true;
        }

        public ChartPanel Panel
        {
            get { return _panel; }
            set
            {
                _panel = value;

                if (_panel != null)
                    FillItems();
            }
        }

        protected override void OnDropDown(EventArgs e)
        {
            var bak = SelectedValue;
            FillItems();
            SelectedValue = bak;

            base.OnDropDown(e);
        }

        protected override void FillItems()
        {
            Load(Panel.Objects, DefaultFormatter);

            base.FillItems();
        }
    }
}
