/*
 * Wraps a symbol lookup box and three buttons into one contract picker, re-raising the inner box's
 * selection, text and key events with this control as sender. Filters such as contract kinds, the
 * options requirement, the base contract, exclusions and a single allowed contract are written
 * into the lookup provider's request criteria. A contract can be chosen by typing, from the search
 * dialog, from an option-chain popup, from the hub's selected contract when linked, or by drag and
 * drop. All of these go through SelectedValue, so IsMatch gates every one. The option-chain and
 * hub subscriptions are tracked by a field and a flag so they can be attached once and released on
 * disposal.
 */
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.WinForms.Classes;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class ContractLookup : UserControl
    {
        public ContractLookup()
        {
            InitializeComponent();

            // These handlers forward the inner control's events outward, so callers never touch
            // symbolLookup directly.
            symbolLookup.SelectedObjectChanged += SelectedObjectChanged;
            symbolLookup.TextChanged += ContractComboTextChanged;
            symbolLookup.KeyDown += symbolLookup_KeyDown;
            symbolLookup.AllowDrop = true;

            // Matches the hub subscription to the checkbox's state right after construction; later
            // toggles are handled by btLinkToQuotes_CheckedChanged.
            CheckHubContractSubscription();
        }

        public event EventHandler SelectedValueChanged;
        public event KeyEventHandler LookupKeyDown;

        /// <summary>
        /// Hides the base event, because typing changes the inner box's text, not this control's
        /// own; ContractComboTextChanged re-raises it here.
        /// </summary>
        public new event EventHandler TextChanged;

        private ITalriTia Client => Global.Client;

        public delegate Color CustomColorHandler(object sender, IContract contract);

        /// <summary>
        /// Write-only. The delegate is wrapped so the callback gets this control as sender, and
        /// assigning null clears the inner callback.
        /// </summary>
        public CustomColorHandler DropDownSymbolColorCallback { set => symbolLookup.DropDownSymbolColorCallback = value != null ? (contract) => value(this, contract) : (CustomColorHandler<IContract>)null; }

        #region Back-compability

        public override string Text
        {
            get => symbolLookup.Text;
            set => symbolLookup.Text = value;
        }

        [Category("Appearance"), DefaultValue(null)]
        public string ToolTip
        {
            // _toolTip is static, so one ToolTip serves every instance, with each text keyed by
            // that instance's own symbolLookup.
            get => _toolTip.GetToolTip(symbolLookup);
            set
            {
                _toolTip.SetToolTip(symbolLookup, value);
            }
        }

        [Category("Appearance"), DefaultValue(null)]
        public string HintText
        {
            get => symbolLookup.HintText;
            set => symbolLookup.HintText = value;
        }

        [Category("Appearance")]
        public Color HintForeColor
        {
            get => symbolLookup.HintForeColor;
            set => symbolLookup.HintForeColor = value;
        }

        [Category("Appearance"), DefaultValue(null)]
        public Font HintFont
        {
            get => symbolLookup.HintFont;
            set => symbolLookup.HintFont = value;
        }

        [DefaultValue(false)]
        public bool HighlightIncorrectText
        {
            get => symbolLookup.HighlightIncorrectText;
            set => symbolLookup.HighlightIncorrectText = value;
        }

        public Color HighlightedTextForeColor
        {
            get => symbolLookup.HighlightedTextForeColor;
            set => symbolLookup.HighlightedTextForeColor = value;
        }

        public bool ShouldSerializeHintForeColor() => symbolLookup.ShouldSerializeHintForeColor();
        public bool ShouldSerializeHighlightedTextForeColor() => symbolLookup.ShouldSerializeHighlightedTextForeColor();

        /// <summary>
        /// Always reports the current size, so auto-sizing layouts keep the control at whatever
        /// size it already has.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize) => new Size(Width, Height);

        /// <summary>
        /// Every route that picks a contract (search dialog, option chain, hub, drop) assigns
        /// through this setter. Contracts that fail IsMatch are ignored silently and raise no
        /// change event.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IContract SelectedValue
        {
            get => symbolLookup.SelectedObject;
            set
            {
                // skip assignment in case of invalid contract
                if (value == null || IsMatch(value))
                    symbolLookup.SelectedObject = value;
            }
        }

        [DefaultValue(false)]
        public bool ShowLinkToQuotes
        {
            get => btLinkToQuotes.Visible;
            set => btLinkToQuotes.Visible = value;
        }

        [DefaultValue(false)]
        public bool LinkedToQuotes
        {
            get => btLinkToQuotes.Checked;
            set => btLinkToQuotes.Checked = value;
        }

        private bool _simpleTabStopOrder;

        [Category("Behavior"), DefaultValue(false)]
        public bool SimpleTabStopOrder
        {
            get => _simpleTabStopOrder;
            set
            {
                // Turning this on removes the three buttons from the tab order, so Tab moves from
                // the text box straight to the next control.
                if (value != _simpleTabStopOrder)
                {
                    _simpleTabStopOrder = value;
                    btSearch.TabStop = !_simpleTabStopOrder;
                    btOptionsChain.TabStop = !_simpleTabStopOrder;
                    btLinkToQuotes.TabStop = !_simpleTabStopOrder;
                }
            }
        }

        [DefaultValue(true)]
        public bool ShowOptionChainButton { get => btOptionsChain.Visible; set => btOptionsChain.Visible = value; }
        #endregion

        /// <summary>
        /// The cast throws if the inner control was given any other provider type.
        /// </summary>
        private ContractLookupProvider Provider => (ContractLookupProvider)symbolLookup.Provider;


        private IEnumerable<ContractKind> _contractKindFilter;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IEnumerable<ContractKind> ContractKindFilter
        {
            get => _contractKindFilter;
            set
            {
                _contractKindFilter = value;
                // The setter calls ToList without a null check, so assigning null throws.
                var kinds = value.ToList();
                Provider.Request.Criteria.ContractKinds = kinds;
                // An empty list means no kind filter, so the chain button is shown. [Future] hides
                // it, and [Option, Future] shows it.
                ShowOptionChainButton = kinds.Count == 0 || kinds.Contains(ContractKind.Option);
            }
        }

        [DefaultValue(false)]
        public bool OptionsRequired
        {
            get => Provider.Request.Criteria.HasOptions.IfNone(false);
            // Assigning false stores None, which means no criterion at all rather than "must have
            // no options". The getter maps None back to false.
            set => Provider.Request.Criteria.HasOptions = value ? true : Option<bool>.None;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IBaseContract BaseContract
        {
            get => Provider.Request.Criteria.BaseContract;
            set
            {
                Provider.Request.Criteria.BaseContract = value;
                // A non-null base contract hides the chain button, but assigning null later does
                // not show it again.
                if (value != null) ShowOptionChainButton = false;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UISymbolLookupRequest Request { get => Provider.Request; set => Provider.Request = value; }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IContract> ExcludeContracts { get => Provider.ExcludeContracts; set => Provider.ExcludeContracts = value; }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IContract OnlyContractAllowed 
        { 
            get => _onlyContractAllowed; 
            set
            {
                // A non-null value also locks the text and disables search. IsMatch then rejects
                // every contract whose ID differs from this one.
                _onlyContractAllowed = value;
                symbolLookup.ReadOnly = value != null;
                btSearch.Enabled = value == null;
            }
        }

        #region Hosting

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The search button is shown, and disposal cleanup hooked, only at run time and not in
            // the designer.
            if (ControlHelper.IsInRuntimeMode(this))
            {
                btSearch.Visible = true;

                Disposed += ContractLookupDisposed;
            }
        }

        #endregion

        #region Validation

        /// <summary>
        /// Example: with ExcludeContracts = [A] and no allowed contract, A fails even if Request
        /// matches it. With OnlyContractAllowed = B, only contracts with B's ID pass.
        /// </summary>
        public bool IsMatch(IContract contract) => contract != null
                   && Request.IsMatch(contract)
                   && (ExcludeContracts == null || !ExcludeContracts.Contains(contract))
                   && (OnlyContractAllowed == null || OnlyContractAllowed.ID == contract.ID);

        #endregion

        private void ContractLookupDisposed(object sender, EventArgs e)
        {
            UnsubscribeLastOpenedOptionChain();
            UnsubscribeHubContract();
        }


        void SelectedObjectChanged(object sender, BRIRETO.WinForms.Classes.EventArgs<IContract> e) => OnSelectedValueChanged(e.Value);
        protected virtual void OnSelectedValueChanged(IContract newContract) => SelectedValueChanged?.Invoke(this, new ContractValueChangedEventArgs { Contract = newContract });
        void ContractComboTextChanged(object sender, EventArgs e) => TextChanged?.Invoke(this, e);

        void btSearch_Click(object sender, EventArgs e)
        {
            // Does nothing while disconnected. The dialog's pick still goes through SelectedValue,
            // so a result that fails IsMatch is dropped.
            if (Client.Connection.Aggregate.IsConnected)
            {
                var selected = SymbolLookupForm.LookupSymbol(Text, ExcludeContracts, Request.Clone(), symbolLookup.DropDownSymbolColorCallback);
                if (selected != null)
                    SelectedValue = selected;
            }
        }

        void btOptionsChain_Click(object sender, EventArgs e)
        {
            var connection = Client.Connection;
            if (!connection.Aggregate.IsConnected)
                return;

            // The underlying is taken from the request's parent contract first, then the selected
            // contract's parent, then the selected contract itself. For example, a selected option
            // on X opens X's chain.
            IContract underlying = Request.Criteria.ParentContract ?? symbolLookup.SelectedObject?.ParentContract ?? symbolLookup.SelectedObject;

            // Every ContractLookup in the same parent, this one included, that has a chain open
            // for this same underlying is detached. Only the lookup that opened the newest chain
            // then receives its picks.
            SiblingLookups.Where(contractLookup => underlying != null && (contractLookup._optionChainPanel?.Underlying.Map(u => u.ID == underlying.ID).IfNone(false) ?? false))
                .ForEach(lookup => lookup.UnsubscribeLastOpenedOptionChain());

            UnsubscribeLastOpenedOptionChain();
            SubscribeLastOpenOptionChain(OptionsChainPanel.CreatePopup(underlying, Request));
        }

        private IEnumerable<ContractLookup> SiblingLookups => Parent.Controls.OfType<ContractLookup>();

        /// <summary>
        /// Only one popup is tracked at a time, and opening another replaces it.
        /// </summary>
        OptionsChainPanel _optionChainPanel;

        private void SubscribeLastOpenOptionChain(OptionsChainPanel panel)
        {
            _optionChainPanel = panel;
            _optionChainPanel.SelectedOptionChanged += SelectedOptionPropertyChanged;
            _optionChainPanel.ShowStatusChanged += OptionChainPanelShowStatusChanged;
        }

        /// <summary>
        /// Safe to call repeatedly because the field is cleared after the handlers are removed.
        /// </summary>
        private void UnsubscribeLastOpenedOptionChain()
        {
            if (_optionChainPanel != null)
            {
                _optionChainPanel.SelectedOptionChanged -= SelectedOptionPropertyChanged;
                _optionChainPanel.ShowStatusChanged -= OptionChainPanelShowStatusChanged;
                _optionChainPanel = null;
            }
        }

        public void RemoveOptionChainContext() => UnsubscribeLastOpenedOptionChain();

        private void OptionChainPanelShowStatusChanged(object sender, EventArgs e)
        {
            // Once the popup is hidden, its picks stop reaching this control.
            if (!_optionChainPanel.ShowStatus)
                UnsubscribeLastOpenedOptionChain();
        }

        void SelectedOptionPropertyChanged(IContract value)
        {
            // The popup can outlive this control. A pick arriving after disposal just detaches the
            // popup instead of setting a value.
            if (IsDisposed)
            {
                UnsubscribeLastOpenedOptionChain();
                return;
            }
            // Null picks are ignored, as are picks while the host form is hidden.
            if (value != null && IsVisible)
                SelectedValue = value;
        }

        void HubSelectedContractPropertyChanged(IContract value)
        {
            if (IsDisposed)
            {
                UnsubscribeHubContract();
                return;
            }
            // Also requires the link checkbox, so a hub change is ignored while unlinked even if
            // the handler is still attached.
            if (LinkedToQuotes && value != null && IsVisible)
                SelectedValue = value;
        }

        protected bool IsVisible
        {
            // Checks the containing form, not this control, and is false when the control is not
            // on a form.
            get => FindForm()?.Visible == true;
        }

        #region LinkToQuotes

        /// <summary>
        /// Guards against attaching the hub handler twice, which would apply each hub change twice.
        /// </summary>
        bool _hubContractSubscribed;
        private IContract _onlyContractAllowed;

        private void btLinkToQuotes_CheckedChanged(object sender, EventArgs e) => CheckHubContractSubscription();

        void CheckHubContractSubscription()
        {
            if (LinkedToQuotes) SubscribeHubContract();
            else UnsubscribeHubContract();
        }

        void UnsubscribeHubContract()
        {
            if (_hubContractSubscribed)
            {
                Hub.Instance.SelectedContract.PropertyChanged -= HubSelectedContractPropertyChanged;
                _hubContractSubscribed = false;
            }
        }

        void SubscribeHubContract()
        {
            if (!_hubContractSubscribed)
            {
                Hub.Instance.SelectedContract.PropertyChanged += HubSelectedContractPropertyChanged;
                _hubContractSubscribed = true;
            }
        }

        #endregion

        #region Drag-n-Drop

        /// <summary>
        /// The drag shows Copy only when the first dragged contract passes IsMatch. With None,
        /// Windows Forms does not raise DragDrop.
        /// </summary>
        void symbolLookup_DragOver(object sender, DragEventArgs e) =>
            e.Effect = IsMatch(GetDragged(e.Data)) ? DragDropEffects.Copy : DragDropEffects.None;

        void symbolLookup_DragDrop(object sender, DragEventArgs e) =>
            SelectedValue = GetDragged(e.Data);

        private IContract GetDragged(IDataObject data)
        {
            // Only a List<IContract> payload is read, and only its first element. Any other
            // format, or an empty list, gives null, which IsMatch rejects.
            var contracts = data.GetData(typeof(List<IContract>)) as List<IContract>;
            return contracts != null && contracts.Count > 0 ? contracts[0] : null;
        }

        void symbolLookup_MouseDown(object sender, MouseEventArgs e)
        {
            // Ctrl+click starts a drag carrying a one-element list, the same format GetDragged
            // reads, so two lookups can pass contracts between them.
            if (SelectedValue != null && (ModifierKeys & Keys.Control) == Keys.Control)
                DoDragDrop(new List<IContract> { SelectedValue }, DragDropEffects.Copy | DragDropEffects.Move);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Subscription cleanup is not done here; it runs from the Disposed handler attached in
            // OnLoad.
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raised with this control as sender, so handlers see the wrapper and not the inner box.
        /// </summary>
        void symbolLookup_KeyDown(object sender, KeyEventArgs e) => LookupKeyDown?.Invoke(this, e);

        #region Component Designer generated code

        private IContainer components;
        private SymbolLookupControl symbolLookup;
        private Button btSearch;
        private Button btOptionsChain;
        private CheckBox btLinkToQuotes;

        /// <summary>
        /// Static, so it is shared by every ContractLookup and is never disposed with any one
        /// instance.
        /// </summary>
        private static readonly ToolTip _toolTip = new ToolTip();

        /// <summary>
        /// Builds the child controls and applies the localized resource layout. Each button is
        /// capped at about 21 pixels so it stays beside the text box.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ContractLookup));
            btSearch = new Button();
            btOptionsChain = new Button();
            btLinkToQuotes = new CheckBox();
            symbolLookup = new SymbolLookupControl();
            SuspendLayout();
            // 
            // btSearch
            // 
            resources.ApplyResources(btSearch, "btSearch");
            btSearch.MaximumSize = new Size(21, 21);
            btSearch.Name = "btSearch";
            btSearch.Click += btSearch_Click;
            // 
            // btOptionsChain
            // 
            resources.ApplyResources(btOptionsChain, "btOptionsChain");
            btOptionsChain.MaximumSize = new Size(21, 21);
            btOptionsChain.Name = "btOptionsChain";
            btOptionsChain.Click += btOptionsChain_Click;
            // 
            // btLinkToQuotes
            // 
            resources.ApplyResources(btLinkToQuotes, "btLinkToQuotes");
            btLinkToQuotes.Image = Properties.Resources.infinity_icon;
            btLinkToQuotes.MaximumSize = new Size(24, 21);
            btLinkToQuotes.Name = "btLinkToQuotes";
            btLinkToQuotes.CheckedChanged += btLinkToQuotes_CheckedChanged;
            // 
            // symbolLookup
            // 
            resources.ApplyResources(symbolLookup, "symbolLookup");
            symbolLookup.Name = "symbolLookup";
            symbolLookup.PopulateOnLostFocus = true;
            symbolLookup.SelectedObject = null;
            symbolLookup.DragDrop += symbolLookup_DragDrop;
            symbolLookup.DragOver += symbolLookup_DragOver;
            symbolLookup.MouseDown += symbolLookup_MouseDown;
            // 
            // ContractLookup
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = Color.Transparent;
            Controls.Add(symbolLookup);
            Controls.Add(btSearch);
            Controls.Add(btOptionsChain);
            Controls.Add(btLinkToQuotes);
            Name = "ContractLookup";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
