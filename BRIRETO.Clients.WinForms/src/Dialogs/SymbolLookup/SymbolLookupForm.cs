/*
 * Implements a modal contract picker: static LookupSymbol/LookupSymbols calls build the form,
 * apply caller criteria, restore per-request filter settings and return the selected contracts
 * once the user confirms. Every filter edit, kind checkbox change or Go click goes through
 * FilterChanged, which builds a request from the controls, validates it and hands it to the
 * ContractLookupProvider. The provider answers through SymbolLookupReceived, which refills the
 * list. The _internalChanging flag is shared by all handlers and suppresses both new lookups and
 * favorite writes while code, not the user, is changing controls. Layout and column state are read
 * on load and written on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Legs;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Domain.Common;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using JetBrains.Annotations;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{
    /// <summary>
    /// Modal lookup dialog; callers normally use the static LookupSymbol/LookupSymbols entry points
    /// rather than creating it directly.
    /// </summary>
    public class SymbolLookupForm : DialogBase
    {
        /// <summary>
        /// Filter selection persisted per storage key from GenerateStorageKey; written by
        /// StoreSettings and read back by RestoreSettings.
        /// </summary>
        [XmlSerializable]
        public class LookupSettings
        {
            public List<ContractKind> ContractKinds;
            public string Exchange;
            public ContractType? Session;
            public string Group;
            public CompoundType? CompoundType;

            /// <summary>
            /// Only applied to cbLockType, which is enabled just for admins.
            /// </summary>
            public SymbolLookupCriteriaLockingType LockType { get; set; }
        }



        /// <summary>
        /// Issues the lookups for the result list; its results arrive in SymbolLookupReceived,
        /// registered in the constructor.
        /// </summary>
        private readonly ContractLookupProvider _provider = new ContractLookupProvider(50);
        /// <summary>
        /// Caller-supplied request; when set, GetLookupRequest fills its Criteria instead of a new
        /// request.
        /// </summary>
        private UISymbolLookupRequest _uiSymbolLookupRequest;
        /// <summary>
        /// While true, FilterChanged returns at once and the favorite/quantity handlers don't
        /// write, so programmatic control changes don't start lookups or change favorites.
        /// </summary>
        private bool _internalChanging;
        /// <summary>
        /// Non-null only when the caller restricted the lookup to exactly one contract kind; it
        /// then overrides the kind checkboxes in GetLookupRequest.
        /// </summary>
        private IReadOnlyList<ContractKind> _onlyContractKinds;

        /// <summary>
        /// Read in InitAdminOptions during load, so it must be set before the dialog is shown.
        /// </summary>
        public static bool IsAdmin;

        public SymbolLookupForm()
        {
            InitializeComponent();

            lbServerFilterDesc.Text = "";
            edSearchText.SelectedObjectChanged += SearchTextSelectedObjectChanged;

            // Results for requests sent through _provider come back via SymbolLookupReceived.
            _provider.SetLookupCallback(SymbolLookupReceived);
            // Filling the combos here runs before LoadDialogState and RestoreSettings, which
            // select items within them.
            PrepareAdditionalFilters();

            actionList.RegisterShortcutsInfoProvider(lvContracts);
        }

        private static BRIRETO.Api.ITalriTia Client { get { return Global.Client; } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadDialogState();
            // Places the additional-filter panel 5 pixels higher than the kind filter's full
            // height, so the two overlap slightly.
            pnAdditionalFilters.Top = (contractKindFilters.Height - 5);
            InitAdminOptions();
        }

        protected override void OnClosed(EventArgs e)
        {
            _internalChanging = true; // avoid any events while closing
            _provider.StopRequireLookup();
            // State is saved on every close, whether the dialog was confirmed or cancelled.
            SaveDialogState();
            base.OnClosed(e);
        }

        private void LoadDialogState()
        {
            var pref = UIGlobal.Storage.Get<SymbolLookupFormConfig>();
            // A zero legs height is taken as no saved layout; nothing is applied then, not even
            // stored columns.
            if (pref.LegsViewHeight == 0)
            {
                return;
            }
            // An empty stored column list keeps the designer's columns.
            if (pref.ColumnStates.Count > 0)
            {
                lvContracts.ColumnStates.Clear();
                lvContracts.ColumnStates.AddRange(pref.ColumnStates);
            }
            lvContracts.ResetView();
            splitContainer.SplitterDistance = pref.SplitterDistance;
            pnLegs.Height = pref.LegsViewHeight;
        }

        private void SaveDialogState()
        {
            // Mutates the stored config object obtained from storage.
            var prefs = UIGlobal.Storage.Get<SymbolLookupFormConfig>();
            prefs.ColumnStates.Clear();
            prefs.ColumnStates.AddRange(lvContracts.ColumnStates);
            prefs.SplitterDistance = splitContainer.SplitterDistance;
            prefs.LegsViewHeight = pnLegs.Height;
        }

        private void SearchTextSelectedObjectChanged(object sender, BRIRETO.WinForms.Classes.EventArgs<IContract> e)
        {
            // this is called at various moments when the selected object changes.
            if (edSearchText.IsDroppedDown)
            {
                return;
            }
            // Selecting a suggestion from the closed dropdown runs the search as if Go was
            // clicked, so it passes the click check in ValidateCriteria even if the text is blank.
            if (edSearchText.SelectedObject != null)
            {
                btGo.PerformClick();
            }
        }

        private void edSearchText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                btGo.PerformClick();
            }
        }


        private void PrepareAdditionalFilters()
        {
            // Adding items can raise SelectedIndexChanged, which would reach FilterChanged before
            // the form is ready.
            _internalChanging = true;
            // Exchange Filter
            cbExchangeFilter.Items.Add("All");
            // Index 0 of every combo is "All"; GetLookupRequest and SetValueOrDefault rely on that
            // position meaning no filter.
            foreach (Exchange exchange in Client.Exchanges.Get())
            {
                cbExchangeFilter.Items.Add(exchange.Name);
            }

            // Session Filter
            cbSessionFilter.Items.Add("All");
            cbSessionFilter.Items.Add(ContractType.Original);
            cbSessionFilter.Items.Add(ContractType.Composite);

            // Group Filter
            cbContractGroup.Items.Add("All");
            foreach (var group in Client.Contracts.Groups.Get())
            {
                cbContractGroup.Items.Add(group);
            }

            // Compound Type
            cbCompoundType.Items.Add("All");
            cbCompoundType.Format += CamelCasingFormater;
            foreach (CompoundType compoundType in GetAvailableCompoundTypes())
            {
                cbCompoundType.Items.Add(compoundType);
            }
            cbCompoundType.Sorted = true;

            // Bound rather than filled, so its first entry is the enum's first value, not "All".
            cbLockType.DataSource = GFEnum<SymbolLookupCriteriaLockingType>.GetValues();
            _internalChanging = false;
        }

        private static void CamelCasingFormater(object sender, ListControlConvertEventArgs e)
        {
            // Only enum items are reworded; the "All" string keeps its text.
            if (e.ListItem.GetType().IsEnum)
            {
                e.Value = BRIRETO.Domain.Common.Tools.ExpandCamelCasing(e.ListItem.ToString());
            }
        }

        /// <summary>
        /// Collects each compound type present among base contracts of a futures-compound kind,
        /// once each, so the combo offers only types that exist.
        /// </summary>
        private static List<CompoundType> GetAvailableCompoundTypes()
        {
            var result = new Classes.Tools.Set<CompoundType>();
            foreach (var info in Client.Contracts.Base.Get())
            {
                if (info.ContractKind.IsFuturesCompound() && !result.Contains(info.CompoundType))
                {
                    result.Add(info.CompoundType);
                }
            }

            return new List<CompoundType>(result);
        }


        public static IContract LookupSymbol()
        {
            return LookupSymbol(string.Empty, null, null);
        }
        /// <summary>
        /// Single-selection lookup; returns null when the dialog is cancelled or nothing is
        /// selected.
        /// </summary>
        public static IContract LookupSymbol(string symbol, List<IContract> excludeContracts,
                                             UISymbolLookupRequest serverRequest)
        {
            return LookupSymbol(symbol, excludeContracts, serverRequest, null);
        }

        public static IContract LookupSymbol(string symbol, List<IContract> excludeContracts,
            UISymbolLookupRequest serverRequest, CustomColorHandler<IContract> customColorHandler)
        {
            return LookupSymbols(symbol, excludeContracts, serverRequest, false, customColorHandler).FirstOrDefault();
        }


        /// <summary>
        /// Multi-selection lookup with no criteria; an empty array means cancel.
        /// </summary>
        public static IContract[] LookupSymbols()
        {
            return LookupSymbols(string.Empty, null, null, true, null);
        }


        /// <summary>
        /// Shared implementation: criteria are applied before settings are restored, so
        /// RestoreSettings' single FilterChanged already sees the caller's kinds, exclusions and
        /// request. Settings are stored only on OK, so cancelling never changes the remembered
        /// filters.
        /// </summary>
        private static IContract[] LookupSymbols(string symbol, [CanBeNull] List<IContract> excludeContracts,
            UISymbolLookupRequest symbolLookupRequest, bool allowMultiselect, CustomColorHandler<IContract> customColorCallback)
        {
            using (var dialog = new SymbolLookupForm())
            {
                var key = GenerateStorageKey(symbolLookupRequest);

                dialog.SetCriteria(symbol, symbolLookupRequest, excludeContracts);
                dialog.RestoreSettings(key);
                dialog.lvContracts.MultiSelect = allowMultiselect;

                // The same callback colours both the result list and the search box dropdown.
                if (customColorCallback != null)
                {
                    var customColorColorer = new CustomColorColorer<IContract>(customColorCallback);
                    dialog.lvContracts.ColumnView.DefaultColumn.Style.Colorer = customColorColorer;
                    dialog.edSearchText.DropDownSymbolColorCallback = customColorCallback;
                }

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    dialog.StoreSettings(key);
                    return dialog.lvContracts.SelectedObjects.ToArray();
                }
                return new IContract[0];
            }
        }


        /// <summary>
        /// Builds the settings key from the requested kinds, so each distinct kind restriction
        /// remembers its own filters. No kinds, or every enum value present, gives null, sharing
        /// one unrestricted slot. Otherwise the kind names are joined with "-" in enum-value order,
        /// so the same set passed in any order gives the same key; duplicates are not removed
        /// before joining and so repeat in the key.
        /// </summary>
        private static string GenerateStorageKey(UISymbolLookupRequest request)
        {
            if (request?.Criteria.ContractKinds == null)
            {
                return null;
            }

            if (request.Criteria.ContractKinds.Distinct().ToList().Count == GFEnum<ContractKind>.GetValues().Length)
            {
                return null;
            }

            return string.Join("-", request.Criteria.ContractKinds.OrderBy(x => x).Select(k => k.ToString()));
        }

        private void InitAdminOptions()
        {
            // Lock-type controls are shown and enabled only for admins; everyone else keeps
            // Undefined in GetLookupRequest.
            cbLockType.Visible = cbLockType.Enabled = lbLockType.Visible = IsAdmin;
            // The minimum height stacks the filter area, the description label, the lock row (plus
            // 2 px) when enabled, and a 14 px margin; e.g. bottom 60, panel 50, label 13 and lock
            // combo 21 give 60+50+13+23+14 = 160.
            MinimumSize = new Size(MinimumSize.Width,
                contractKindFilters.Bottom
                + pnAdditionalFilters.Height
                + lbServerFilterDesc.Height
                + (cbLockType.Enabled
                    ? cbLockType.Height + 2
                    : 0)
                + 14);
        }

        /// <summary>
        /// Applies caller criteria and writes a readable summary of the server-side restrictions
        /// into lbServerFilterDesc.
        /// </summary>
        private void SetCriteria(string symbol, UISymbolLookupRequest request, List<IContract> excludeContracts)
        {
            edSearchText.Text = symbol;
            if (request == null)
            {
                lbServerFilterDesc.Text = "";
                return;
            }

            _uiSymbolLookupRequest = request;
            var serverRequest = request.Criteria;

            if (serverRequest.ContractKinds?.Count > 0)
            {
                // With one kind the checkboxes are overridden by that kind; with several, only
                // those kinds are enabled and the user picks among them.
                _onlyContractKinds = serverRequest.ContractKinds.Count == 1
                    ? serverRequest.ContractKinds
                    : null;
                contractKindFilters.SetEnabledContractKinds(serverRequest.ContractKinds);
            }
            if (serverRequest.OptionType != SymbolLookupCriteriaOptionType.None)
            {
                lbServerFilterDesc.Text += Resources.Localize("OptionType: {0}; ", serverRequest.OptionType);
            }
            if (serverRequest.ParentContract != null)
            {
                lbServerFilterDesc.Text += Resources.Localize("Underlying: {0}; ", serverRequest.ParentContract.Symbol);
            }
            if (serverRequest.HasOptions)
            {
                lbServerFilterDesc.Text += Resources.Localize("Only options; ");
            }

            // Both the result provider and the search box's own provider get the same exclusion
            // list, so excluded contracts are missing from the list and the suggestions.
            _provider.ExcludeContracts = ((ContractLookupProvider)edSearchText.Provider).ExcludeContracts = excludeContracts;
            if (excludeContracts != null && excludeContracts.Count > 0)
            {
                lbServerFilterDesc.Text += Resources.Localize("Exclude contracts: {0}",
                                                              string.Join(",", excludeContracts.ConvertAll(c => c.Symbol)));
            }


            // The "Additional filters:" prefix is added only when some restriction text was
            // appended above.
            if (lbServerFilterDesc.Text.Length > 0)
            {
                lbServerFilterDesc.Text = Resources.Localize("Additional filters: {0}", lbServerFilterDesc.Text);
            }
        }

        private static bool IsOfPolicy(ContractKind kind, AssetPolicyType policyType)
        {
            return AssetClassConditions.GetPolicy(kind).Type == policyType;
        }


        /// <summary>
        /// Builds the request from the current controls and also updates which combos are enabled,
        /// so it has UI side effects on each call.
        /// </summary>
        private UISymbolLookupRequest GetLookupRequest()
        {
            var request = _uiSymbolLookupRequest ?? new UISymbolLookupRequest();
            var serverRequest = request.Criteria;
            // Text is trimmed and upper-cased, e.g. " es " becomes "ES", and the same criterion is
            // used for symbol and description.
            var criteria = TextSearch.CreateAnyInclusion(edSearchText.Text.Trim().ToUpper());
            serverRequest.SymbolText = criteria;
            serverRequest.DescriptionText = criteria;

            serverRequest.ContractKinds = _onlyContractKinds ?? contractKindFilters.GetSelectedContractKinds(true).ToList();

            // With no kind selected, every kind-dependent combo stays enabled.
            var noKindSelected = serverRequest.ContractKinds == null || serverRequest.ContractKinds.Count == 0;

            cbCompoundType.Enabled = noKindSelected || serverRequest.ContractKinds.Any(ContractKindExtensions.IsFuturesCompound);
            cbSessionFilter.Enabled = noKindSelected || serverRequest.ContractKinds.Any(kind => IsOfPolicy(kind, AssetPolicyType.Futures));
            cbContractGroup.Enabled = true;
            cbExchangeFilter.Enabled = true;

            serverRequest.Exchange = cbExchangeFilter.Enabled ? Client.Exchanges.Get(cbExchangeFilter.Text) : null;
            // SelectedIndex 0 is "All" and a disabled combo contributes nothing; both give null,
            // meaning no restriction.
            serverRequest.ContractType = cbSessionFilter.Enabled && cbSessionFilter.SelectedIndex > 0
                                             ? (ContractType?)cbSessionFilter.SelectedItem
                                             : null;
            serverRequest.ContractGroup = cbContractGroup.Enabled ? cbContractGroup.SelectedItem as Api.Contracts.Groups.ContractGroup : null;
            serverRequest.CompoundType = cbCompoundType.Enabled && cbCompoundType.SelectedIndex > 0
                                             ? (CompoundType?)cbCompoundType.SelectedItem
                                             : null;
            serverRequest.LockingType = cbLockType.Enabled
                                            ? (SymbolLookupCriteriaLockingType)cbLockType.SelectedItem
                                            : SymbolLookupCriteriaLockingType.None;
            return request;
        }

        /// <summary>
        /// Saves the resolved filter values from GetLookupRequest under the key; only names are
        /// kept for exchange and group, to be resolved again in RestoreSettings.
        /// </summary>
        private void StoreSettings(string key)
        {
            var lookupCriteria = GetLookupRequest();
            UIGlobal.Storage.Set(key, new LookupSettings()
                                          {
                                              ContractKinds = contractKindFilters.GetSelectedContractKinds(false)
                                                                                 .ToList(),
                                              CompoundType =
                                                  lookupCriteria.Criteria.CompoundType,
                                              Exchange = lookupCriteria.Criteria.Exchange?.Name,
                                              Group = lookupCriteria.Criteria.ContractGroup?.Name,
                                              Session = lookupCriteria.Criteria.ContractType,
                                              LockType = (SymbolLookupCriteriaLockingType)cbLockType.SelectedItem
                                          });
        }

        /// <summary>
        /// All controls are set with _internalChanging raised, so their change events don't each
        /// start a lookup, then one FilterChanged runs with the restored state.
        /// </summary>
        private void RestoreSettings(string key)
        {
            var settings = UIGlobal.Storage.Get<LookupSettings>(key);

            _internalChanging = true;
            contractKindFilters.SetSelectedContractKinds(settings.ContractKinds);
            SetValueOrDefault(cbExchangeFilter, settings.Exchange);
            SetValueOrDefault(cbSessionFilter, settings.Session);
            // The group is looked up again by its saved name; a null name is passed as an empty
            // string.
            SetValueOrDefault(cbContractGroup, Client.Contracts.Groups.Get(settings.Group ?? ""));
            SetValueOrDefault(cbCompoundType, settings.CompoundType);
            SetValueOrDefault(cbLockType, settings.LockType);
            _internalChanging = false;

            FilterChanged();
        }

        /// <summary>
        /// Null selects index 0, which is "All" for the filter combos and the first enum value for
        /// cbLockType.
        /// </summary>
        private void SetValueOrDefault(ComboBox cb, object value)
        {
            if (value == null)
            {
                cb.SelectedIndex = 0;
            }
            else
            {
                cb.SelectedItem = value;
            }
        }


        /// <summary>
        /// First selected contract, or nothing when there is no selection; callers check for null
        /// before use.
        /// </summary>
        private IContract SelectedContract
        {
            get
            {
                var enumerator = lvContracts.SelectedObjects.GetEnumerator();
                enumerator.MoveNext();
                return enumerator.Current;
            }
        }

        /// <summary>
        /// Provider callback: replaces the whole list inside BeginUpdate/EndUpdate, then selects
        /// and focuses the first row so Enter or double-click can confirm straight away.
        /// </summary>
        private void SymbolLookupReceived(IEnumerable<IContract> contracts)
        {
            lvContracts.BeginUpdate();
            try
            {
                lvContracts.List.Clear();
                lvContracts.List.Load(contracts);
            }
            finally
            {
                lvContracts.EndUpdate();
            }

            if (lvContracts.List.Count > 0)
            {
                lvContracts.SelectedIndices.Add(0);
                lvContracts.Focus();
            }
        }


        /// <summary>
        /// Set only for the duration of btGo_Click so ValidateCriteria accepts an explicit search
        /// even with blank text.
        /// </summary>
        private bool _userClick;

        private void btGo_Click(object sender, EventArgs e)
        {
            _userClick = true;
            try
            {
                FilterChanged();
            }
            finally
            {
                _userClick = false;
            }
        }

        private void edSearchText_TextChanged(object sender, EventArgs e)
        {
            // Any typing stops the current provider lookup; a new one starts only through
            // FilterChanged.
            _provider.StopRequireLookup();
        }

        private void VisualizeContractProperties()
        {
            // The legs panel is hidden first so it stays hidden for non-compound contracts.
            pnLegs.Visible = false;
            if (SelectedContract == null)
            {
                // just return, the view will be updated when a contract is selected
                return;
            }

            if (SelectedContract.IsCompound)
            {
                pnLegs.Visible = true;
                lvLegs.List.Clear();
                lvLegs.List.AddRange(SelectedContract.Legs);
            }
            contractProperties.SelectedObject = BrowsableContractFactory.CreateBrowsableContract(SelectedContract);
        }

        /// <summary>
        /// Wired to both SelectedObjectsChanged and SelectedIndexChanged of the list.
        /// </summary>
        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            VisualizeContractProperties();

            if (SelectedContract != null)
            {
                // Loading the favorite and quantity values would otherwise trigger their change
                // handlers and write the same values back.
                _internalChanging = true;
                chbFavorites.Checked = Global.GlobalConfig.Favorites.IsFavorite(SelectedContract.Symbol);
                edDefaultQty.Value = Global.GlobalConfig.Favorites.GetDefaultQty(SelectedContract.Symbol, 0);
                _internalChanging = false;
            }
        }


        private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (SelectedContract != null)
            {
                OkClose();
            }
        }

        private void contractKindFilters_ContractKindSelectionChanged(object sender, EventArgs e)
        {
            FilterChanged();
        }

        /// <summary>
        /// Central refresh: the search box provider gets the same request so its suggestions match
        /// the filters, and the list is cleared before a new request is sent.
        /// </summary>
        private void FilterChanged()
        {
            if (_internalChanging)
            {
                // the filter are updating, ignore those events.
                return;
            }

            var request = GetLookupRequest();
            ((ContractLookupProvider)edSearchText.Provider).Request = request;
            lvContracts.List.Clear();

            // The disposed check keeps a lookup from starting on a form already torn down.
            if (ValidateCriteria(request) && !IsDisposed)
            {
                _provider.DoRequest(request);
            }
        }

        /// <summary>
        /// A request goes out only when there is search text or the user clicked Go, and the
        /// client's validation returns no problems; e.g. changing a combo with an empty text box
        /// clears the list but sends nothing.
        /// </summary>
        private bool ValidateCriteria(UISymbolLookupRequest request)
        {
            return (!string.IsNullOrWhiteSpace(request.Criteria.SymbolText.Text) || _userClick)
                   && Client.Contracts.Lookup.Validate(request.ToApi()).IsEmpty();
        }

        private void btDetails_Click(object sender, EventArgs e)
        {
            // Toggles the details pane and sets the button label to show which way it will move
            // next.
            splitContainer.Panel2Collapsed = !splitContainer.Panel2Collapsed;
            btDetails.Text = Resources.Localize(splitContainer.Panel2Collapsed ? "Details >>" : "<< Details");
        }

        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && SelectedContract != null)
            {
                OkClose();
            }
        }

        private void OkClose()
        {
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            // Favorite and default-quantity controls follow the selection on each action-list
            // update.
            edDefaultQty.Enabled = lbDefQty.Enabled = chbFavorites.Enabled = (SelectedContract != null);
        }

        private void edDefaultQty_ValueChanged(object sender, EventArgs e)
        {
            if (!_internalChanging && SelectedContract != null)
            {
                // The designer caps the control's Maximum at int.MaxValue, so the cast to int
                // fits.
                Global.GlobalConfig.Favorites.SetDefaultQty(SelectedContract.Symbol, (int)edDefaultQty.Value);
            }
        }

        private void chbFavorites_CheckedChanged(object sender, EventArgs e)
        {
            if (!_internalChanging && SelectedContract != null)
            {
                Global.GlobalConfig.Favorites.SetFavorite(SelectedContract.Symbol, chbFavorites.Checked);
            }
        }

        /// <summary>
        /// All five filter combos, including the lock type, share this handler.
        /// </summary>
        private void AdditionalFilterCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            FilterChanged();
        }

        private void actColumnSetup_Click(object sender, EventArgs e)
        {
            bool colsChanged;
            ((IColumnSetupSupport)lvContracts).Execute("Contract Selector", false, out colsChanged);
        }

        private void actSelectAll_Click(object sender, EventArgs e)
        {
            lvContracts.SelectAll();
        }

        #region Designer

        /// <summary>
        /// Designer-created controls; the names used in the logic above refer to these.
        /// </summary>
        private IContainer components;
        private SymbolLookupControl edSearchText;
        private Label label1;
        private LookupSymbolListView lvContracts;
        private Button btGo;
        private Button btOk;
        private Button btCancel;
        private SplitContainer splitContainer;
        private Label label4;
        private Panel pnFilters;
        private Button btDetails;
        private Panel pnContractProps;
        private PropertyGrid contractProperties;
        private Splitter legsSplitter;
        private Panel panel7;
        private Label label3;
        private Panel pnLegs;
        private ContractLegsListView lvLegs;
        private Panel panel9;
        private Label label5;
        private Panel pnBottom;
        private Label label7;
        private Label label6;
        private ComboBox cbExchangeFilter;
        private ComboBox cbSessionFilter;
        private Label label8;
        private ComboBox cbContractGroup;
        private BRIRETO.WinForms.ActionList.ActionList actionList;
        private BRIRETO.WinForms.ActionList.ActionGroup groupGeneral;
        private CheckBox chbFavorites;
        private NumericUpDown edDefaultQty;
        private Label lbDefQty;
        private BRIRETO.WinForms.ActionList.Action actColumnSetup;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem columnSetupToolStripMenuItem;
        private Label lbServerFilterDesc;
        private ContractKindFilter contractKindFilters;
        private Label label2;
        private ComboBox cbCompoundType;
        /// <summary>
        /// Public, unlike the other controls, so code outside the form can reach the lock-type
        /// controls.
        /// </summary>
        public ComboBox cbLockType;
        public Label lbLockType;
        private BRIRETO.WinForms.ActionList.Action actSelectAll;
        private Panel pnAdditionalFilters;

        /// <summary>
        /// Disposes designer components such as the context menu and action list before the base
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires the event handlers used above; layout and
        /// texts come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolLookupForm));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.chbFavorites = new System.Windows.Forms.CheckBox();
            this.edDefaultQty = new System.Windows.Forms.NumericUpDown();
            this.lbDefQty = new System.Windows.Forms.Label();
            this.btDetails = new System.Windows.Forms.Button();
            this.btGo = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.edSearchText = new SymbolLookupControl();
            this.lvContracts = new LookupSymbolListView();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.columnSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnContractProps = new System.Windows.Forms.Panel();
            this.contractProperties = new System.Windows.Forms.PropertyGrid();
            this.legsSplitter = new System.Windows.Forms.Splitter();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.pnLegs = new System.Windows.Forms.Panel();
            this.lvLegs = new ContractLegsListView();
            this.panel9 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.pnFilters = new System.Windows.Forms.Panel();
            this.pnAdditionalFilters = new System.Windows.Forms.Panel();
            this.cbLockType = new System.Windows.Forms.ComboBox();
            this.cbCompoundType = new System.Windows.Forms.ComboBox();
            this.cbSessionFilter = new System.Windows.Forms.ComboBox();
            this.cbContractGroup = new System.Windows.Forms.ComboBox();
            this.cbExchangeFilter = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.lbLockType = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.contractKindFilters = new ContractKindFilter();
            this.pnBottom = new System.Windows.Forms.Panel();
            this.lbServerFilterDesc = new System.Windows.Forms.Label();
            this.actionList = new BRIRETO.WinForms.ActionList.ActionList(this.components);
            this.groupGeneral = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actColumnSetup = new BRIRETO.WinForms.ActionList.Action();
            this.actSelectAll = new BRIRETO.WinForms.ActionList.Action();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edDefaultQty)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.pnContractProps.SuspendLayout();
            this.panel7.SuspendLayout();
            this.pnLegs.SuspendLayout();
            this.panel9.SuspendLayout();
            this.pnFilters.SuspendLayout();
            this.pnAdditionalFilters.SuspendLayout();
            this.pnBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.chbFavorites);
            this.splitContainer.Panel1.Controls.Add(this.edDefaultQty);
            this.splitContainer.Panel1.Controls.Add(this.lbDefQty);
            this.splitContainer.Panel1.Controls.Add(this.btDetails);
            this.splitContainer.Panel1.Controls.Add(this.btGo);
            this.splitContainer.Panel1.Controls.Add(this.label1);
            this.splitContainer.Panel1.Controls.Add(this.edSearchText);
            this.splitContainer.Panel1.Controls.Add(this.lvContracts);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.pnContractProps);
            resources.ApplyResources(this.splitContainer.Panel2, "splitContainer.Panel2");
            this.splitContainer.TabStop = false;
            // 
            // chbFavorites
            // 
            resources.ApplyResources(this.chbFavorites, "chbFavorites");
            this.chbFavorites.Name = "chbFavorites";
            this.chbFavorites.UseVisualStyleBackColor = true;
            this.chbFavorites.CheckedChanged += new System.EventHandler(this.chbFavorites_CheckedChanged);
            // 
            // edDefaultQty
            // 
            resources.ApplyResources(this.edDefaultQty, "edDefaultQty");
            this.edDefaultQty.Maximum = new decimal(new int[] { 2147483647, 0, 0, 0 });
            this.edDefaultQty.Name = "edDefaultQty";
            this.edDefaultQty.ValueChanged += new System.EventHandler(this.edDefaultQty_ValueChanged);
            // 
            // lbDefQty
            // 
            resources.ApplyResources(this.lbDefQty, "lbDefQty");
            this.lbDefQty.Name = "lbDefQty";
            // 
            // btDetails
            // 
            resources.ApplyResources(this.btDetails, "btDetails");
            this.btDetails.Name = "btDetails";
            this.btDetails.UseVisualStyleBackColor = true;
            this.btDetails.Click += new System.EventHandler(this.btDetails_Click);
            // 
            // btGo
            // 
            resources.ApplyResources(this.btGo, "btGo");
            this.btGo.Name = "btGo";
            this.btGo.UseVisualStyleBackColor = true;
            this.btGo.Click += new System.EventHandler(this.btGo_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // edSearchText
            // 
            resources.ApplyResources(this.edSearchText, "edSearchText");
            this.edSearchText.Name = "edSearchText";
            this.edSearchText.PopulateOnLostFocus = false;
            this.edSearchText.SelectedObject = null;
            this.edSearchText.TextChanged += new System.EventHandler(this.edSearchText_TextChanged);
            this.edSearchText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edSearchText_KeyDown);
            // 
            // lvContracts
            // 
            this.lvContracts.AllowColumnReorder = true;
            resources.ApplyResources(this.lvContracts, "lvContracts");
            this.lvContracts.ContextMenuStrip = this.contextMenuStrip;
            this.lvContracts.CustomColor = CustomColor.Fore;
            this.lvContracts.FullRowSelect = true;
            this.lvContracts.MultiSelect = false;
            this.lvContracts.Name = "lvContracts";
            this.lvContracts.SelectedObject = null;
            this.lvContracts.SortColumn = "Symbol";
            this.lvContracts.SortReverse = false;
            this.lvContracts.UseCompatibleStateImageBehavior = false;
            this.lvContracts.View = System.Windows.Forms.View.Details;
            this.lvContracts.VirtualMode = true;
            this.lvContracts.SelectedObjectsChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            this.lvContracts.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            this.lvContracts.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
            this.lvContracts.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.columnSetupToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // columnSetupToolStripMenuItem
            // 
            this.actionList.SetAction(this.columnSetupToolStripMenuItem, "actColumnSetup");
            this.columnSetupToolStripMenuItem.Name = "columnSetupToolStripMenuItem";
            resources.ApplyResources(this.columnSetupToolStripMenuItem, "columnSetupToolStripMenuItem");
            // 
            // pnContractProps
            // 
            this.pnContractProps.Controls.Add(this.contractProperties);
            this.pnContractProps.Controls.Add(this.legsSplitter);
            this.pnContractProps.Controls.Add(this.panel7);
            this.pnContractProps.Controls.Add(this.pnLegs);
            resources.ApplyResources(this.pnContractProps, "pnContractProps");
            this.pnContractProps.Name = "pnContractProps";
            // 
            // contractProperties
            // 
            resources.ApplyResources(this.contractProperties, "contractProperties");
            this.contractProperties.Name = "contractProperties";
            this.contractProperties.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.contractProperties.ToolbarVisible = false;
            this.contractProperties.ViewForeColor = System.Drawing.Color.FromArgb(1, 1, 1);
            // 
            // legsSplitter
            // 
            resources.ApplyResources(this.legsSplitter, "legsSplitter");
            this.legsSplitter.Name = "legsSplitter";
            this.legsSplitter.TabStop = false;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.label3);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // pnLegs
            // 
            this.pnLegs.Controls.Add(this.lvLegs);
            this.pnLegs.Controls.Add(this.panel9);
            resources.ApplyResources(this.pnLegs, "pnLegs");
            this.pnLegs.Name = "pnLegs";
            // 
            // lvLegs
            // 
            this.lvLegs.AllowColumnReorder = true;
            this.lvLegs.CustomColor = CustomColor.Fore;
            resources.ApplyResources(this.lvLegs, "lvLegs");
            this.lvLegs.FullRowSelect = true;
            this.lvLegs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvLegs.Name = "lvLegs";
            this.lvLegs.SelectedObject = null;
            this.lvLegs.SortColumn = "Leg";
            this.lvLegs.SortReverse = false;
            this.lvLegs.UseCompatibleStateImageBehavior = false;
            this.lvLegs.View = System.Windows.Forms.View.Details;
            this.lvLegs.VirtualMode = true;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.label5);
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // pnFilters
            // 
            this.pnFilters.BackColor = System.Drawing.SystemColors.Control;
            this.pnFilters.Controls.Add(this.pnAdditionalFilters);
            this.pnFilters.Controls.Add(this.contractKindFilters);
            resources.ApplyResources(this.pnFilters, "pnFilters");
            this.pnFilters.Name = "pnFilters";
            // 
            // pnAdditionalFilters
            // 
            this.pnAdditionalFilters.Controls.Add(this.cbLockType);
            this.pnAdditionalFilters.Controls.Add(this.cbCompoundType);
            this.pnAdditionalFilters.Controls.Add(this.cbSessionFilter);
            this.pnAdditionalFilters.Controls.Add(this.cbContractGroup);
            this.pnAdditionalFilters.Controls.Add(this.cbExchangeFilter);
            this.pnAdditionalFilters.Controls.Add(this.label4);
            this.pnAdditionalFilters.Controls.Add(this.label6);
            this.pnAdditionalFilters.Controls.Add(this.lbLockType);
            this.pnAdditionalFilters.Controls.Add(this.label7);
            this.pnAdditionalFilters.Controls.Add(this.label8);
            this.pnAdditionalFilters.Controls.Add(this.label2);
            resources.ApplyResources(this.pnAdditionalFilters, "pnAdditionalFilters");
            this.pnAdditionalFilters.Name = "pnAdditionalFilters";
            // 
            // cbLockType
            // 
            this.cbLockType.DropDownHeight = 180;
            this.cbLockType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLockType.DropDownWidth = 180;
            this.cbLockType.FormattingEnabled = true;
            resources.ApplyResources(this.cbLockType, "cbLockType");
            this.cbLockType.Name = "cbLockType";
            this.cbLockType.SelectedIndexChanged += new System.EventHandler(this.AdditionalFilterCombo_SelectedIndexChanged);
            // 
            // cbCompoundType
            // 
            this.cbCompoundType.DropDownHeight = 180;
            this.cbCompoundType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCompoundType.DropDownWidth = 180;
            this.cbCompoundType.FormattingEnabled = true;
            resources.ApplyResources(this.cbCompoundType, "cbCompoundType");
            this.cbCompoundType.Name = "cbCompoundType";
            this.cbCompoundType.SelectedIndexChanged += new System.EventHandler(this.AdditionalFilterCombo_SelectedIndexChanged);
            // 
            // cbSessionFilter
            // 
            this.cbSessionFilter.DropDownHeight = 180;
            this.cbSessionFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSessionFilter.DropDownWidth = 120;
            this.cbSessionFilter.FormattingEnabled = true;
            resources.ApplyResources(this.cbSessionFilter, "cbSessionFilter");
            this.cbSessionFilter.Name = "cbSessionFilter";
            this.cbSessionFilter.SelectedIndexChanged += new System.EventHandler(this.AdditionalFilterCombo_SelectedIndexChanged);
            // 
            // cbContractGroup
            // 
            this.cbContractGroup.DropDownHeight = 180;
            this.cbContractGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbContractGroup.DropDownWidth = 120;
            this.cbContractGroup.FormattingEnabled = true;
            resources.ApplyResources(this.cbContractGroup, "cbContractGroup");
            this.cbContractGroup.Name = "cbContractGroup";
            this.cbContractGroup.SelectedIndexChanged += new System.EventHandler(this.AdditionalFilterCombo_SelectedIndexChanged);
            // 
            // cbExchangeFilter
            // 
            this.cbExchangeFilter.DropDownHeight = 180;
            this.cbExchangeFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExchangeFilter.DropDownWidth = 120;
            this.cbExchangeFilter.FormattingEnabled = true;
            resources.ApplyResources(this.cbExchangeFilter, "cbExchangeFilter");
            this.cbExchangeFilter.Name = "cbExchangeFilter";
            this.cbExchangeFilter.SelectedIndexChanged += new System.EventHandler(this.AdditionalFilterCombo_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // lbLockType
            // 
            resources.ApplyResources(this.lbLockType, "lbLockType");
            this.lbLockType.Name = "lbLockType";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // contractKindFilters
            // 
            resources.ApplyResources(this.contractKindFilters, "contractKindFilters");
            this.contractKindFilters.Name = "contractKindFilters";
            this.contractKindFilters.ContractKindSelectionChanged += new System.EventHandler(this.contractKindFilters_ContractKindSelectionChanged);
            // 
            // pnBottom
            // 
            this.pnBottom.Controls.Add(this.lbServerFilterDesc);
            this.pnBottom.Controls.Add(this.btOk);
            this.pnBottom.Controls.Add(this.btCancel);
            resources.ApplyResources(this.pnBottom, "pnBottom");
            this.pnBottom.Name = "pnBottom";
            // 
            // lbServerFilterDesc
            // 
            resources.ApplyResources(this.lbServerFilterDesc, "lbServerFilterDesc");
            this.lbServerFilterDesc.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lbServerFilterDesc.Name = "lbServerFilterDesc";
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupGeneral);
            this.actionList.DesignAtRuntime = false;
            this.actionList.Images = null;
            this.actionList.UpdateEnabled = true;
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // groupGeneral
            // 
            this.groupGeneral.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actColumnSetup,
            this.actSelectAll});
            this.groupGeneral.Name = "groupGeneral";
            resources.ApplyResources(this.groupGeneral, "groupGeneral");
            // 
            // actColumnSetup
            // 
            this.actColumnSetup.IntroductionDate = new System.DateTime(2009, 7, 17, 13, 49, 55, 609);
            this.actColumnSetup.Name = "actColumnSetup";
            resources.ApplyResources(this.actColumnSetup, "actColumnSetup");
            this.actColumnSetup.Click += new System.EventHandler(this.actColumnSetup_Click);
            // 
            // actSelectAll
            // 
            this.actSelectAll.IntroductionDate = new System.DateTime(2010, 11, 12, 8, 13, 38, 287);
            this.actSelectAll.IsLocal = true;
            this.actSelectAll.Name = "actSelectAll";
            this.actSelectAll.Shortcut = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            resources.ApplyResources(this.actSelectAll, "actSelectAll");
            this.actSelectAll.Click += new System.EventHandler(this.actSelectAll_Click);
            // 
            // SymbolLookupForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.pnFilters);
            this.Controls.Add(this.pnBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "SymbolLookupForm";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.edDefaultQty)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.pnContractProps.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.pnLegs.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.pnFilters.ResumeLayout(false);
            this.pnAdditionalFilters.ResumeLayout(false);
            this.pnAdditionalFilters.PerformLayout();
            this.pnBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
