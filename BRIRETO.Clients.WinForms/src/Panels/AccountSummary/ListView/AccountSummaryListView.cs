/*
 * An inverse list view for account summaries, where each row stands for a view column chosen by
 * its state's Title. Rows whose column is missing or string-typed become bold captions, and their
 * text is localized from the column title or from the row's own text. All other rows are indented
 * by three spaces and take the column's title and tooltip. A bold copy of the control font is
 * cached, built again whenever Font changes, and disposed with the control.
 */
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Views.Views;

namespace BRIRETO.Clients.WinForms.Panels.AccountSummary.ListView
{
    public class AccountSummaryListView<T, TList, TView> : InverseListView<T, TList, TView>
        where T : class
        where TList : BaseExtList<T>, new()
        where TView : ExtView<T>, new()
    {
        private Font _boldFont;
        private Font _boldFontBase;

        protected override void Dispose(bool disposing)
        {
            if (disposing && _boldFont != null)
            {
                _boldFont.Dispose();
                _boldFont = null;
            }
            base.Dispose(disposing);
        }

        protected override ListViewItem GetListViewItem(InverseColumnState state)
        {
            ListViewItem item;
            var column = ColumnView[state.Title];
            if (column == null || column.Type == typeof(string))
            {
                item = base.GetListViewItem(state);
                try
                {
                    // The font it was built from is compared by reference, so assigning any new
                    // Font leads to a fresh bold copy.
                    if (_boldFont == null || _boldFontBase != Font)
                    {
                        _boldFontBase = Font;
                        _boldFont = new Font(Font, FontStyle.Bold);
                    }
                    item.Font = _boldFont;
                    item.Text = column != null ? column.LocalizedTitle : item.Text.Localize();
                    if(column != null)
                    {
                        item.ToolTipText = column.LocalizedTooltip;
                    }
                    
                }
                catch (Exception)
                {
                }
            }
            else
            {
                item = base.GetListViewItem(state);
                item.Text = "   " + column.LocalizedTitle;
                item.ToolTipText = column.LocalizedTooltip;
            }
            return item;
        }
    }
}
