/*
 * Combo box that allows only listed items, autocompletes typed text from them, widens itself to
 * its longest item text after bulk adds, and can select an item by its exact ToString text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace BRIRETO.WinForms.Dialogs {
	public class CaseBox : ComboBox {
        public CaseBox() : base() {
            IntegralHeight = false;
            AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            AutoCompleteSource = AutoCompleteSource.ListItems;
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public void AddCases<T>(IEnumerable<T> lstCases) {
            foreach (var i in lstCases)
                Items.Add(i);
            AutoSizeCombo();
        }
        public void AddCases(IEnumerable lstCases) {
			foreach (var i in lstCases)
				Items.Add(i);
			AutoSizeCombo();
		}
        public void AutoSizeCombo() {
            var g = Font;
            // Each item's text width plus the scrollbar width and 10 pixels of padding competes
            // for Width; with no items, Width becomes 0.
            int scrolbarWidth = (SystemInformation.VerticalScrollBarWidth + 10);
            int maxw = 0;
            foreach (var i in Items) {
                Size sz = TextRenderer.MeasureText(i.ToString(), g);
                maxw = Math.Max(maxw, sz.Width + scrolbarWidth);
            }
            Width = maxw;
        }
        /// <summary>
        /// The first exact match wins; no match leaves the selection as it was.
        /// </summary>
        public void SelectByString(string s) {
            foreach (var i in Items)
                if (i.ToString() == s) {
                    SelectedItem = i;
                    break;
                }
        }
	}
}
