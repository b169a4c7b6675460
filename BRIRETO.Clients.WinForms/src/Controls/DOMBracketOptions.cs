/*
 * A Windows Forms panel for choosing which exit legs, a limit and a stop, go with an entry, and
 * for editing their price offsets. Two leg checkboxes sit under a three-state "both" checkbox, and
 * the two are kept in step by the _bothChecking guard. A PriceEditorTypeSelector owns the two
 * price editors and swaps them between its selectors when the side changes. SetOptions loads a
 * BracketOption and GetOptions builds one from the checkbox tags and the selector values. Every
 * checkbox or selector change raises Changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Panels.Dom;

namespace BRIRETO.Clients.WinForms.Controls
{
	public class DOMBracketOptions: UserControl
	{
        #region Field Definitions

        /// <summary>
        /// Decides which checkbox stands for the limit leg and which for the stop leg, and which
        /// stop text UpdateLabels rewrites.
        /// </summary>
        private bool _buySide;
        private bool _stopLimit;
        private bool _trailingStop;
        private bool _volumeStop;
        /// <summary>
        /// Re-entrancy guard that stops the "both" checkbox and the leg checkboxes from driving
        /// each other in a loop.
        /// </summary>
        private bool _bothChecking;
        /// <summary>
        /// Null until SetOptions runs; it is passed to the price-type setup and the OCO policy
        /// lookup.
        /// </summary>
        private IContract _contract;

        private IContainer components;
        private PriceEditBox peUp;
        private Label lbFactor1;
        private CheckBox cbUp;
        private GroupBox gbMain;
        private CheckBox cbDown;
        private PriceEditBox peDown;
        private Label lbFactor2;
        private CheckBox cbBoth;

		#endregion

        public event EventHandler Changed;

        private void RaiseChanged()
        {
            // The event args are always null, so handlers must not read them.
            Changed?.Invoke(this, null);
        }

        private PriceEditorTypeSelector _typeSelector;

		public DOMBracketOptions()
		{
            components = new Container();

            InitializeComponent();

            // Index 0 is always the limit leg and index 1 the stop leg; the BuySide setter only
            // rebinds which editor each one uses.
            _typeSelector.Selectors = new[]
                                     {
                                         new PriceSelector
                                         {
                                             CaptionLabel = lbFactor1,
                                             IsLimit = true,
                                             PriceEditor = peUp,
                                             CanSetExactPrice = true
                                         },
                                         new PriceSelector
                                         {
                                             CaptionLabel = lbFactor2,
                                             IsLimit = false,
                                             PriceEditor = peDown,
                                             CanSetExactPrice = true
                                         }
                                     };
            _typeSelector.FillContextMenu(null);
            _typeSelector.SetContextMenuHolders(new Control[] {gbMain, lbFactor1, lbFactor2 });
            _typeSelector.Changed += (s, e) => RaiseChanged();
            
            // Assigns the checkbox tags; SetOptions and GetOptions cast Tag to BracketLegs, so
            // this must run first.
            BuySide = true;
		}

        public void SetOptions(IContract contract, BracketOption opts)
        {
            _contract = contract;

            SetPriceTypeOption(opts.PriceType);
            _typeSelector[0] = opts.LimitFactor;
            _typeSelector[1] = opts.StopFactor;

            // Tags map the legs to the boxes by side, so on the sell side a Legs value containing
            // Stop checks cbUp. Each assignment fires cbUp_CheckedChanged, which can clear the
            // other box and raises Changed.
            cbUp.Checked = (opts.Legs & ((BracketLegs)cbUp.Tag)) > 0;
            cbDown.Checked = (opts.Legs & ((BracketLegs)cbDown.Tag)) > 0;

            CheckEnabled();
        }

        public BracketOption GetOptions()
        {
            // The legs are ORed together, so both boxes checked gives Limit|Stop, and neither
            // gives None.
            return new BracketOption
            {
                Legs = (cbUp.Checked ? ((BracketLegs)cbUp.Tag) : BracketLegs.None) |
                                      (cbDown.Checked ? ((BracketLegs) cbDown.Tag) : BracketLegs.None),
                LimitFactor = _typeSelector[0],
                StopFactor = _typeSelector[1],
                PriceType = _typeSelector.PriceType
            };
        }

        public bool BuySide
        {
            get => _buySide;
            set
            {
                _buySide = value;
                // Buy entry: the upper box is the profit-taking sell limit and the lower box the
                // sell stop; on the sell side the roles swap.
                if (_buySide)
                {
                    cbBoth.Text = Resources.Localize("Buy Bracket");
                    cbUp.Text = Resources.Localize("Sell Limit");
                    cbUp.Tag = BracketLegs.Limit;
                    cbDown.Text = Resources.Localize("Sell Stop");
                    cbDown.Tag = BracketLegs.Stop;
                    _typeSelector.Selectors[0].PriceEditor = peUp;
                    _typeSelector.Selectors[1].PriceEditor = peDown;
                }
                else
                {
                    cbBoth.Text = Resources.Localize("Sell Bracket");
                    cbUp.Text = Resources.Localize("Buy Stop");
                    cbUp.Tag = BracketLegs.Stop;
                    cbDown.Text = Resources.Localize("Buy Limit");
                    cbDown.Tag = BracketLegs.Limit;
                    _typeSelector.Selectors[0].PriceEditor = peDown;
                    _typeSelector.Selectors[1].PriceEditor = peUp;
                }
                // Tick-size clamping follows the selector index, so it always applies to the stop
                // editor whichever side is active.
                _typeSelector.Selectors[0].MinValueToTickSize = false;
                _typeSelector.Selectors[1].MinValueToTickSize = true;

                UpdateLabels();

                SetPriceTypeOption(_typeSelector.PriceType);

                _typeSelector.Selectors[0].IsBuy = _typeSelector.Selectors[1].IsBuy = BuySide;
            }
        }

        private void SetPriceTypeOption(BracketPriceType priceType)
        {
            _typeSelector.SetOptions(_contract, priceType);
        }

        public void UpdateLabels(bool stopLimit, bool trailingStop, bool volumeStop)
        {
            _stopLimit = stopLimit;
            _trailingStop = trailingStop;
            // A trailing stop overrides the volume stop flag.
            _volumeStop = volumeStop && !trailingStop;
            UpdateLabels();
        }

        private void UpdateLabels()
        {
            // For example, trailing plus stop-limit gives "Trail." + "StpLmt". Only the stop-leg
            // checkbox text is rewritten.
            var str = (_trailingStop ? Resources.Localize("Trail.") : "") + Resources.Localize(_stopLimit ? "StpLmt" : "Stop");
            if (_buySide)
                cbDown.Text = Resources.Localize("Sell") + " "+ str;
            else
                cbUp.Text = Resources.Localize("Buy") + " "+ str;
        }

        private void cbUp_CheckedChanged(object sender, EventArgs e)
        {
            // Without OCO support, checking one leg unchecks the other, so only one leg can be
            // active. The nested uncheck re-enters this handler and raises Changed a second time.
            if (!AssetClassConditions.GetPolicy(_contract).OCO)
            {
                if (sender is CheckBox cb && cb.Checked)
                {
                    if (cb == cbUp)
                        cbDown.Checked = false;
                    else
                        cbUp.Checked = false;
                }
            }

            RaiseChanged();

            UpdateLabels();
            CheckEnabled();
        }

        /// <summary>
        /// Each editor is enabled only while its leg is checked. Under the guard, cbBoth shows
        /// Checked, Unchecked or Indeterminate without pushing that state back onto the legs.
        /// </summary>
        private void CheckEnabled()
        {
            peUp.Enabled = cbUp.Checked;
            peDown.Enabled = cbDown.Checked;
            if (!_bothChecking)
            {
                _bothChecking = true;
                try
                {
                    if (cbUp.Checked && cbDown.Checked)
                        cbBoth.CheckState = CheckState.Checked;
                    else if (!cbUp.Checked && !cbDown.Checked)
                        cbBoth.CheckState = CheckState.Unchecked;
                    else
                        cbBoth.CheckState = CheckState.Indeterminate;
                }
                finally
                {
                    _bothChecking = false;
                }
            }
        }

        private void cbBoth_CheckedChanged(object sender, EventArgs e)
        {
            // Set when CheckEnabled changes cbBoth itself; returning here keeps that change from
            // overwriting the legs.
            if (_bothChecking)
                return;

            _bothChecking = true;
            try
            {
                // With no OCO support, checking "both" sets cbUp, whose handler leaves cbDown
                // clear. Setting cbDown then clears cbUp, so only the lower leg stays checked, and
                // the final CheckEnabled shows Indeterminate.
                cbUp.Checked = cbBoth.Checked;
                cbDown.Checked = cbBoth.Checked;
            }
            finally
            {
                _bothChecking = false;
            }

            RaiseChanged();

            UpdateLabels();
            CheckEnabled();
        }

        internal void ChangePriceType(BracketPriceType newBracketPriceType)
        {
            // Reapplies the price type using the contract stored by SetOptions.
            SetPriceTypeOption(newBracketPriceType);
        }

        protected override void Dispose(bool disposing)
        {
          // The container also holds _typeSelector, so it is disposed here as well.
          if (disposing && (components != null))
          {
            components.Dispose();
          }

          base.Dispose(disposing);
        }

        /// <summary>
        ///    Required method for Designer support - do not modify
        ///    the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof (DOMBracketOptions));
            lbFactor1 = new Label();
            cbUp = new CheckBox();
            gbMain = new GroupBox();
            cbBoth = new CheckBox();
            cbDown = new CheckBox();
            peDown = new PriceEditBox();
            lbFactor2 = new Label();
            peUp = new PriceEditBox();
            _typeSelector = new PriceEditorTypeSelector(components);
            gbMain.SuspendLayout();
            SuspendLayout();
            // 
            // lbFactor1
            // 
            resources.ApplyResources(lbFactor1, "lbFactor1");
            lbFactor1.Name = "lbFactor1";
            // 
            // cbUp
            // 
            resources.ApplyResources(cbUp, "cbUp");
            cbUp.Name = "cbUp";
            cbUp.UseVisualStyleBackColor = true;
            cbUp.CheckedChanged += cbUp_CheckedChanged;
            // 
            // gbMain
            // 
            gbMain.Controls.Add(cbBoth);
            gbMain.Controls.Add(cbDown);
            gbMain.Controls.Add(peDown);
            gbMain.Controls.Add(lbFactor2);
            gbMain.Controls.Add(cbUp);
            gbMain.Controls.Add(peUp);
            gbMain.Controls.Add(lbFactor1);
            resources.ApplyResources(gbMain, "gbMain");
            gbMain.Name = "gbMain";
            gbMain.TabStop = false;
            // 
            // cbBoth
            // 
            resources.ApplyResources(cbBoth, "cbBoth");
            cbBoth.Checked = true;
            cbBoth.CheckState = CheckState.Indeterminate;
            cbBoth.Name = "cbBoth";
            cbBoth.UseVisualStyleBackColor = true;
            cbBoth.CheckedChanged += cbBoth_CheckedChanged;
            // 
            // cbDown
            // 
            resources.ApplyResources(cbDown, "cbDown");
            cbDown.Name = "cbDown";
            cbDown.UseVisualStyleBackColor = true;
            cbDown.CheckedChanged += cbUp_CheckedChanged;
            // 
            // peDown
            // 
            resources.ApplyResources(peDown, "peDown");
            peDown.ForeColor = SystemColors.WindowText;
            peDown.MaxValue = 1000000000.0;
            peDown.MinValue = 0.0;
            peDown.Name = "peDown";
            peDown.Price = 0.0;
            // 
            // lbFactor2
            // 
            resources.ApplyResources(lbFactor2, "lbFactor2");
            lbFactor2.Name = "lbFactor2";
            // 
            // peUp
            // 
            resources.ApplyResources(peUp, "peUp");
            peUp.ForeColor = SystemColors.WindowText;
            peUp.MaxValue = 1000000000.0;
            peUp.MinValue = 0.0;
            peUp.Name = "peUp";
            peUp.Price = 0.0;
            // 
            // _typeSelector
            // 
            _typeSelector.SkipUpdatingFactorEditors = false;
            // 
            // DOMBracketOptions
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(gbMain);
            Name = "DOMBracketOptions";
            gbMain.ResumeLayout(false);
            gbMain.PerformLayout();
            ResumeLayout(false);
        }
    }
}
