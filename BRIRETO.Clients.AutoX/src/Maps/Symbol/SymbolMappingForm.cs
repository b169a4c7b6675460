/*
 * Shows a modal editor for one mapping from an AutoX symbol to a TORLAFEN base contract, an
 * optional continuous contract and a multiplier. The constructor loads the mapping into the
 * controls. Contract names are resolved through Lookup callbacks, which fill the lookup controls
 * once they complete. Typing a symbol that matches an entry in the default list fills the other
 * fields from that entry. Save validates the controls and writes them either to the edited mapping
 * (OK) or to a default entry (Save Default).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.Hub;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.AutoX.Maps.Symbol
{
    public class SymbolMappingForm : DialogBase
    {
        /// <summary>
        /// The mapping passed by the caller; OK writes the accepted values straight into this
        /// object.
        /// </summary>
        private readonly SymbolMapping _symbolMapping;
        /// <summary>
        /// The caller's shared list of reusable defaults, which may be null; Save Default adds to
        /// it and edits it in place.
        /// </summary>
        private readonly List<SymbolMapping> _defaultMapping;
        private IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private NumericUpDown nudMultiplier;
        private Label label3;
        private TextBox tbTS;
        private Label label2;
        private Label label1;
        private BaseSymbolLookupControl cmbTORLAFEN;
        private Label lblContinuos;
        private ContractLookup cmbContinuous;
        private Button btnSaveDefault;

        public SymbolMappingForm(SymbolMapping sm, List<SymbolMapping> defaultMapping)
        {
            InitializeComponent();
            _symbolMapping = sm;
            _defaultMapping = defaultMapping;

            // A non-positive multiplier is replaced with 1, which also changes the caller's object
            // before any button is pressed. This keeps the Log10 below finite, since Log10 of 0 is
            // negative infinity.
            if (sm.Multiplier <= 0)
            {
                sm.Multiplier = 1;
            }

            nudMultiplier.Value = (decimal) sm.Multiplier;

            tbTS.Text = sm.TS;

            ResolveTorlafenBaseContract(sm.TORLAFEN);
            ResolveContinuousContract(sm.Continuous);

            // The button is shown only when a default list exists and the edited mapping is not
            // already one of its entries (matched by IndexOf, which uses Equals).
            btnSaveDefault.Visible = defaultMapping != null && defaultMapping.IndexOf(sm) == -1;

            // Shows enough decimals for the multiplier's leading digit. For 0.05, Log10 is about
            // -1.30, the floor is -2, and negating gives 2 places. Any value of 1 or more gives 0
            // places.
            nudMultiplier.DecimalPlaces = (int) Math.Max(0,
                -Math.Floor(Math.Log10(sm.Multiplier)));
        }

        /// <summary>
        /// Resolution is asynchronous through a callback. The IsDisposed check makes a result that
        /// arrives after the dialog has closed leave the controls alone.
        /// </summary>
        private void ResolveTorlafenBaseContract(string baseContract)
        {
            if (string.IsNullOrEmpty(baseContract))
            {
                cmbTORLAFEN.SelectedObject = null;
            }
            else
            {
                // The name goes in the second argument, and the control is given the resolved
                // contract's BaseContract rather than the contract itself.
                Lookup.ResolveContract(null, baseContract, contract =>
                    {
                        if (IsDisposed)
                        {
                            return;
                        }
                        
                        if (contract == null)
                        {
                            cmbTORLAFEN.SelectedObject = null;
                        }
                        else
                        {
                            cmbTORLAFEN.SelectedObject = contract.BaseContract;
                        }
                    });
            }
        }

        private void ResolveContinuousContract(string symbol)
        {
            if (string.IsNullOrEmpty(symbol))
            {
                cmbContinuous.SelectedValue = null;
            }
            else
            {
                Lookup.ResolveContract(symbol, null, contract =>
                    {
                        if (IsDisposed)
                        {
                            return;
                        }
                        
                        // Only an exact symbol match is accepted. Any other resolved contract
                        // clears the selection instead of substituting it.
                        if (contract == null || contract.Symbol != symbol)
                        {
                            cmbContinuous.SelectedValue = null;
                        }
                        else
                        {
                            cmbContinuous.SelectedValue = contract;
                        }
                    });
            }
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK, at which point Save has already
        /// written the controls into sm.
        /// </summary>
        public static bool Execute(SymbolMapping sm, List<SymbolMapping> DefaultMapping)
        {
            using (SymbolMappingForm f = new SymbolMappingForm(sm, DefaultMapping))
            {
                return f.ShowDialog() == DialogResult.OK;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Save(_symbolMapping);
        }

        private void Save(SymbolMapping symbolMapping)
        {
            if (cmbTORLAFEN.SelectedObject == null)
            {
                cmbTORLAFEN.Select();
                MessageDialog.AlertLocalized(FindForm(), "Please select TORLAFEN symbol");
                // btnOK carries DialogResult.OK, so resetting it to None is what keeps the dialog
                // open after a failed check.
                DialogResult = DialogResult.None;
                return;
            }

            if (tbTS.Text.Trim() == string.Empty)
            {
                tbTS.Select();
                MessageDialog.AlertLocalized(FindForm(), "Please enter AutoX symbol");
                DialogResult = DialogResult.None;
                return;
            }

            // The mapping is written only after both checks pass, so a rejected entry leaves its
            // fields as they were.
            symbolMapping.TS = tbTS.Text.Trim();
            symbolMapping.TORLAFEN = cmbTORLAFEN.SelectedObject.Symbol;

            if (cmbContinuous.SelectedValue != null)
            {
                symbolMapping.Continuous = cmbContinuous.SelectedValue.Symbol;
            }
            else
            {
                // With no continuous contract, an empty string is stored rather than null.
                symbolMapping.Continuous = string.Empty;
            }

            symbolMapping.Multiplier = (double) nudMultiplier.Value;
        }

        private void tbTS_TextChanged(object sender, EventArgs e)
        {
            // The constructor sets tbTS.Text before the handle exists. Returning here stops that
            // first change from overwriting the loaded mapping with default values.
            if (!IsHandleCreated)
            {
                return;
            }

            if (string.IsNullOrEmpty(tbTS.Text))
            {
                lblContinuos.Text = "Continuous Contract:";
            }
            else
            {
                // tbTS upper-cases its input, so typing abc gives the label "@ABC:".
                lblContinuos.Text = "@" + tbTS.Text + ":";

                SymbolMapping defaultSymbolMapping = FindDefaultSymbolMapping(tbTS.Text);

                // A matching default overrides all three fields. Without one, the typed text is
                // tried as a base contract name, but only if none is selected yet.
                if (defaultSymbolMapping != null)
                {
                    ResolveTorlafenBaseContract(defaultSymbolMapping.TORLAFEN);
                    ResolveContinuousContract(defaultSymbolMapping.Continuous);
                    nudMultiplier.Value = (decimal) defaultSymbolMapping.Multiplier;
                }
                else
                {
                    if (cmbTORLAFEN.SelectedObject == null)
                    {
                        ResolveTorlafenBaseContract(tbTS.Text);
                    }
                }
            }
        }

        private SymbolMapping FindDefaultSymbolMapping(string TS)
        {
            // Returns the first entry whose TS equals the text exactly, or null when there is no
            // match or the list is null.
            return _defaultMapping?.Find((sm) => { return sm.TS == TS; });
        }

        private void cmbTORLAFEN_SelectedValueChanged(object sender, BRIRETO.WinForms.Classes.EventArgs<BRIRETO.Api.Contracts.Base.IBaseContract> e)
        {
            // Only futures, compound and option base contracts have continuous contracts to choose
            // from. The lookup is scoped to the selected base contract.
            if (cmbTORLAFEN.SelectedObject != null &&
                (cmbTORLAFEN.SelectedObject.IsFuture || cmbTORLAFEN.SelectedObject.IsCompound || cmbTORLAFEN.SelectedObject.IsOption))
            {
                cmbContinuous.Enabled = true;
                cmbContinuous.BaseContract = cmbTORLAFEN.SelectedObject;
            }
            else
            {
                cmbContinuous.Enabled = false;
            }
        }

        private void btnSaveDefault_Click(object sender, EventArgs e)
        {
            // Defaults are keyed by the current TS text. A missing entry is created, filled by Save
            // and, once the checks pass, appended and the list re-sorted. This button sets no
            // DialogResult, so the dialog stays open.
            SymbolMapping symbolMapping = FindDefaultSymbolMapping(tbTS.Text);
            bool isNew = symbolMapping == null;

            if (isNew)
            {
                symbolMapping = new SymbolMapping();
            }

            Save(symbolMapping);

            if (isNew && cmbTORLAFEN.SelectedObject != null && tbTS.Text.Trim() != string.Empty)
            {
                _defaultMapping.Add(symbolMapping);
                _defaultMapping.Sort();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container along with the form.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolMappingForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.nudMultiplier = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.tbTS = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbTORLAFEN = new BRIRETO.Clients.WinForms.Dialogs.SymbolLookup.BaseSymbolLookupControl();
            this.lblContinuos = new System.Windows.Forms.Label();
            this.cmbContinuous = new BRIRETO.Clients.WinForms.Controls.ContractLookup();
            this.btnSaveDefault = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudMultiplier)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // nudMultiplier
            // 
            this.nudMultiplier.DecimalPlaces = 3;
            resources.ApplyResources(this.nudMultiplier, "nudMultiplier");
            this.nudMultiplier.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudMultiplier.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            393216});
            this.nudMultiplier.Name = "nudMultiplier";
            this.nudMultiplier.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbTS
            // 
            this.tbTS.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.tbTS, "tbTS");
            this.tbTS.Name = "tbTS";
            this.tbTS.TextChanged += new System.EventHandler(this.tbTS_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cmbTORLAFEN
            // 
            resources.ApplyResources(this.cmbTORLAFEN, "cmbTORLAFEN");
            this.cmbTORLAFEN.Name = "cmbTORLAFEN";
            this.cmbTORLAFEN.PopulateOnLostFocus = true;
            this.cmbTORLAFEN.SelectedObject = null;
            this.cmbTORLAFEN.SelectedObjectChanged += this.cmbTORLAFEN_SelectedValueChanged;
            // 
            // lblContinuos
            // 
            resources.ApplyResources(this.lblContinuos, "lblContinuos");
            this.lblContinuos.Name = "lblContinuos";
            // 
            // cmbContinuous
            // 
            this.cmbContinuous.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.cmbContinuous, "cmbContinuous");
            this.cmbContinuous.Name = "cmbContinuous";
            // 
            // btnSaveDefault
            // 
            resources.ApplyResources(this.btnSaveDefault, "btnSaveDefault");
            this.btnSaveDefault.Name = "btnSaveDefault";
            this.btnSaveDefault.UseVisualStyleBackColor = true;
            this.btnSaveDefault.Click += new System.EventHandler(this.btnSaveDefault_Click);
            // 
            // SymbolMappingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSaveDefault);
            this.Controls.Add(this.lblContinuos);
            this.Controls.Add(this.cmbContinuous);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.nudMultiplier);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbTS);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbTORLAFEN);
            this.Name = "SymbolMappingForm";
            this.StoreParameters = false;
            ((System.ComponentModel.ISupportInitialize)(this.nudMultiplier)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
