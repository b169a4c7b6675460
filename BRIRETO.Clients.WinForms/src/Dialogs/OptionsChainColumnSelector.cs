/*
 * A dialog for editing the columns of an options chain list view. It keeps separate working copies
 * of the call and put column states, and the type combo switches between them. It writes both
 * copies and the sync flag back to the list view only when the dialog closes with OK.
 */
using System;
using System.ComponentModel;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Controls.OptionsChain;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public partial class OptionsChainColumnSelector : ColumnSelectorExt
    {
        private OptionChainColumnType _ColumnType;
        private readonly ExtView<IContract> _ColumnView;
        private readonly OptionsChainListView _ListView;
        private readonly TColumnStates<IContract, ColumnState> _ColumnStates;
        private readonly TColumnStates<IContract, ColumnState> _ColumnStatesPuts;

        /// <summary>
        /// Call selects the call copy and any other type selects the put copy, so every save and
        /// load follows _ColumnType.
        /// </summary>
        protected TColumnStates<IContract, ColumnState> ColumnStates => _ColumnType == OptionChainColumnType.Call ? _ColumnStates : _ColumnStatesPuts;

        private OptionsChainColumnSelector(OptionsChainListView listView, OptionChainColumnType columnType)
        {
            if (listView == null)
                throw new ArgumentNullException(nameof(listView));

            InitializeComponent();

            _ListView = listView;
            _ColumnView = new OptionsContractView(
                _ListView.ColumnView.Greeks,
                _ListView.ColumnView.ShowSymbolColumn);

            cbType.InitialValue = columnType;
            // _ColumnType is assigned first, so if setting SelectedValue raises the change
            // handler, it finds no change and skips saving and loading while the state copies are
            // still null.
            cbType.SelectedValue = _ColumnType = columnType;
            cbColumnsSync.Checked = _ListView.SynchronizeColumnsOrder;

            _ColumnStates = new TColumnStates<IContract, ColumnState>(_ColumnView);
            // Edits go to these copies, so cancelling leaves the list view's states as they were.
            _ListView.ColumnStatesCurrent.CopyTo(_ColumnStates);

            _ColumnStatesPuts = new TColumnStates<IContract, ColumnState>(_ColumnView);
            _ListView.ColumnStatesPuts.CopyTo(_ColumnStatesPuts);
        }

        public static bool Execute(OptionsChainListView listView, OptionChainColumnType columnType)
        {
            using (var dlg = new OptionsChainColumnSelector(listView, columnType))
                return dlg.ShowDialog<IContract>(null, null, Resources.Localize("Options Chain"));
        }

        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_ColumnType != cbType.SelectedValue)
            {
                // The current grid must be saved before _ColumnType changes, or the edits would
                // land in the other type's copy.
                SaveFromDialog(ColumnStates);
                _ColumnType = cbType.SelectedValue;
                LoadToDialog(ColumnStates, _ColumnView);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadToDialog(ColumnStates, _ColumnView);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Any other result discards all edits.
            if(DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // Edits to the shown type exist only in the dialog until saved here.
                SaveFromDialog(ColumnStates);
                _ColumnStates.CopyTo(_ListView.ColumnStatesCurrent);
                _ColumnStatesPuts.CopyTo(_ListView.ColumnStatesPuts);
                _ListView.SynchronizeColumnsOrder = cbColumnsSync.Checked;
            }

            base.OnClosing(e);
        }

        private void cbColumnsSync_CheckedChanged(object sender, EventArgs e)
        {
            var sync = cbColumnsSync.Checked;
            pnlType.Visible = !sync;
            // Forcing Call runs the change handler, which saves any put edits before showing the
            // call columns.
            if (sync)
                cbType.SelectedValue = OptionChainColumnType.Call;
        }
    }

    public class OptionChainColumnTypeCombo : EnumExtCombo<OptionChainColumnType>
    {
        public OptionChainColumnType InitialValue { get; set; }

        public OptionChainColumnTypeCombo()
        {
            // Center is not offered as a choice.
            _ExcludeItems = new[] { OptionChainColumnType.Center };
            InitialValue = OptionChainColumnType.Call;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Runs once the control is created, so InitialValue replaces the designer's Put
            // selection.
            SelectedValue = InitialValue;
        }
    }
}
