/*
 * Shows an account's balances in a summary list view and in a strip of header items. The list has
 * the total balance in row 0 and, when AllCurrencies is set, each currency balance after it.
 * SetAccount rebuilds that list from scratch. UpdateAccount writes new values into the existing
 * rows and calls SetAccount first only when the row count no longer matches. Subclasses supply
 * SummaryListView and HeaderView, which are null here. Each header item is sized to its caption
 * plus its value and shows one non-text column of the total balance.
 */
using BRIRETO.Api.Balances;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.Filtering.Fields;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRIRETO.Clients.WinForms.Panels.AccountSummary.ListView;


namespace BRIRETO.Clients.WinForms.Panels.AccountSummary
{
    public partial class SummaryHeaderItem<T> : UserControl where T : IBalance
    {
        /// <summary>
        /// Assigned only by the captioned constructor; UpdateContent reads it for both text and
        /// color.
        /// </summary>
        private readonly IColumn<T> _column;

        public SummaryHeaderItem()
        {
            InitializeComponent();
        }

        public SummaryHeaderItem(string caption, IColumn<T> column)
            : this()
        {
            _column = column;
            lbCaption.Text = caption.Localize();
        }

        protected override void OnResize(EventArgs e)
        {
            // Caption and value sit side by side, so a caption 80 wide and a value 50 wide give a
            // width of 130, at the caption's height.
            Size = new Size(lbCaption.Width + lbValue.Width, lbCaption.Height);
        }

        void lbCaption_SizeChanged(object sender, EventArgs e)
        {
            // The designer wires both labels to this handler, so a change to either text re-runs
            // the sizing.
            OnResize(EventArgs.Empty);
        }

        internal void UpdateContent(T balance)
        {
            lbValue.Text = _column.GetString(balance);
            lbValue.ForeColor = _column.GetColor(balance);
        }

        void BubbleMouseDown(object sender, MouseEventArgs e)
        {
            // Raises the item's own MouseDown, so handlers on the item also see clicks that land
            // on either label.
            OnMouseDown(e);
        }
    }

    public class AccountSummaryOf<T, TView> : AccountSummary
        where T : class, IBalance
        where TView : ExtView<T>, new()
    {
        [XmlSerializable]
        public TColumnStates<T, ColumnState> HeaderColumnStates { get; set; }



        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            UpdateHeight();
        }


        protected override IEnumerable<Control> GetSummaryHeaderControls()
        {
            HeaderColumnStates.CheckCurrentViewBeforeRead();
            foreach (ColumnState cs in HeaderColumnStates.Where(cs => cs.Visible))
            {
                IColumn<T> column = HeaderView[cs.Title];
                // Missing and string-typed columns are skipped, so only value columns reach the
                // header; the list view shows those same kinds of columns as bold captions.
                if (column == null || column.Type == typeof(string))
                { continue; }
                yield return new SummaryHeaderItem<T>(cs.Title, HeaderView[cs.Title]);
            }
        }

        /// <summary>
        /// Reads through SummaryListView, so a subclass must supply that list before these states
        /// are used.
        /// </summary>
        [XmlSerializable]
        public TColumnStates<T, InverseColumnState> ColumnStates => SummaryListView.ColumnStates;

        public virtual AccountSummaryListView<T, BaseExtList<T>, TView> SummaryListView => null;

        public override Type EntityType => typeof(T);

        protected virtual ExtView<T> HeaderView => null;

        public override System.Windows.Forms.ListView ListView => SummaryListView;

        /// <summary>
        /// Expects controls produced by GetSummaryHeaderControls and a TotalBalance that is a T.
        /// </summary>
        protected override void UpdateHeaderItem(Control control)
        {
            ((SummaryHeaderItem<T>)control).UpdateContent((T)Account.TotalBalance);
        }

        protected override bool SetupHeader()
        {
            return ColumnSelectorExt.Execute(HeaderColumnStates, HeaderView, "Header Setup");
        }

        protected void SetDefaultColumnStates(TColumnStates<T, ColumnState> columnStates, Set<string> defaultValues)
        {
            // The states are brought in line with the current view before they are read, the same
            // as in GetSummaryHeaderControls.
            columnStates.CheckCurrentViewBeforeRead();
            foreach (ColumnState cs in columnStates)
            { cs.Visible = defaultValues.Contains(cs.Title); }
        }

        protected void SetDefaultColumnStates(TColumnStates<T, InverseColumnState> columnStates, Set<string> defaultValues)
        {
            columnStates.CheckCurrentViewBeforeRead();
            // Inverse states take a visibility string instead of a flag: titles in defaultValues
            // get "Normal", all others get "Hidden".
            foreach (InverseColumnState cs in columnStates)
            { cs.Visibility = defaultValues.Contains(cs.Title) ? "Normal" : "Hidden"; }
        }

        public override void UpdateAccount()
        {
            if (Account == null) { throw new Exception("null account"); }
            // Without a list there are no rows to refresh, and only the base update runs.
            if (SummaryListView?.List != null) { UpdateListView(); }

            base.UpdateAccount();
        }

        void UpdateListView()
        {
            // The expected row count is the total plus one row per currency; with AllCurrencies
            // set and 3 balances, 4 rows are needed, and any other count forces a full rebuild.
            if (SummaryListView.List.Count != GetBalancesCount())
            { SetAccount(); }

            // SetAccount's null-conditional calls can leave the list short, and the indexed writes
            // below would then run past its end.
            if (SummaryListView.List.Count < GetBalancesCount()) { throw new Exception("account is not set"); }

            var index = 0;
            SummaryListView.List[index] = Account.TotalBalance as T;
            // Each in-place write is followed by ChangedAt for the same index so the view picks up
            // the new value.
            SummaryListView.List.ChangedAt(0);
            index++;

            if (AllCurrencies)
            {
                foreach (IBalance balance in Account.GetBalances())
                {
                    // The hard cast throws for a balance that is not a T, while the total row uses
                    // `as` and gets null instead.
                    T item = (T)balance;
                    SummaryListView.List[index] = item;
                    SummaryListView.List.ChangedAt(index);
                    index++;
                }
            }
        }

        int GetBalancesCount()
        {
            // With AllCurrencies off this gives 1; with it on and 2 balances it gives 3.
            return !AllCurrencies ? 1 : (Account.GetBalances().Count + 1);
        }

        protected override void SetAccount()
        {
            SummaryListView?.List?.Clear();
            // Rows are added in the order UpdateListView later overwrites them: the total first,
            // then the balances in GetBalances order.
            SummaryListView?.List?.Add(Account.TotalBalance as T);
            if (AllCurrencies)
            { SummaryListView?.List?.AddRange(Account.GetBalances().Cast<T>()); }
            base.SetAccount();
        }

        /// <summary>
        /// A fixed 30 is added to the height the list view needs.
        /// </summary>
        protected sealed override int DesiredHeight => GetListViewHeight(SummaryListView) + 30;

        protected override void SetupRows()
        {
            // Height is recomputed only when the row setup reports true.
            if (SummaryListView.Execute())
            { UpdateHeight(); }
        }

        public override void ExportToClipboard()
        {
            base.ExportToClipboard();
            SummaryListView.ExportToCsvClipboard();
        }

        public override void ExportToCSV()
        {
            base.ExportToCSV();
            SummaryListView.ExportToCsvFile();
        }

        protected override void SetupFont(Font newFont)
        {
            base.SetupFont(newFont);
            SummaryListView.Font = newFont;
            // A new Font also makes AccountSummaryListView rebuild its cached bold font when it
            // next builds items.
            SummaryListView.ResetView();
        }
    }
}
