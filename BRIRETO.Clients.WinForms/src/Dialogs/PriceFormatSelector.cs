/*
 * Lets the trader pick a price display format and multiplier for one or more contracts, and stores
 * the choice per symbol in a shared CustomPriceFormat collection. The static
 * SelectCustomPriceFormat overloads turn positions, orders or a single contract into a contract
 * list and show the dialog modally. The constructor fills both list boxes and preselects an entry
 * only when every contract agrees on it. Apply turns the selected rows back into integer codes
 * through getFormat and getMultiplier, so list order and the index arithmetic must change
 * together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class PriceFormatSelector : DialogBase
    {
        private Button btnApply;
        private Label lblSymbol;
        private ListBox lbPriceFormats;
        private System.ComponentModel.Container components = null;
        private ListBox lbMultiplier;
        private Button btnCancel;
        /// <summary>
        /// Shared store, looked up by symbol; entries for this dialog's contracts are added or
        /// changed in place on Apply.
        /// </summary>
        private readonly CustomPriceFormat CustomPriceFormat;
        private readonly List<IContract> Contracts;

        public PriceFormatSelector(CustomPriceFormat customPriceFormat, IContract contract) : this(customPriceFormat, new[] { contract })
        { }

        public PriceFormatSelector(CustomPriceFormat customPriceFormat, IEnumerable<IContract> contracts)
        {
            Contracts = new List<IContract>(contracts);
            CustomPriceFormat = customPriceFormat;

            InitializeComponent();
            this.lbPriceFormats.Items.Add("Default Format");
            // Rows 1 to 8 show x/2 up to x/256; getFormat encodes row n as -(2^n), so row 3
            // becomes -8.
            for (int i = 1; i <= 8; i++) this.lbPriceFormats.Items.Add(string.Format("x/{0}", 1 << i));
            // Rows 9 to 18 run from "0." to nine decimal zeros; getFormat stores row minus 9, so
            // "0.00" at row 11 becomes 2.
            for (int i = 0; i < 10; i++) this.lbPriceFormats.Items.Add("0.000000000".Substring(0, i + 2));

            this.lbMultiplier.Items.Add("Default Multiplier");
            // Rows 1 to 13 show 10^-6 up to 10^6; getMultiplier stores row minus 7, so "* 1" at
            // row 7 is 0 and "* 100" at row 9 is 2.
            for (int i = 0; i <= 12; i++) this.lbMultiplier.Items.Add(string.Format(" * {0:#0.######}", Math.Pow(10, i - 6)));

            this.lblSymbol.Text = (Contracts.Count == 1 ? Contracts[0].Symbol : BRIRETO.WinForms.Classes.Resources.Localize("Multiple selection"));

            // A format is preselected only when all contracts share one CustomFormat; -100 picks
            // the default row.
            SelectFormat
                (
            cpf => cpf.CustomFormat,
            cpf =>
            {
                if (cpf.CustomFormat == -100)
                {
                    this.lbPriceFormats.SelectedIndex = 0;
                }
                else
                {
                    setFormat(cpf.Format);
                }
            }
                );

            SelectFormat
                (
            cpf => cpf.CustomMultiplier,
            cpf =>
            {
                if (cpf.CustomMultiplier == -100)
                {
                    this.lbMultiplier.SelectedIndex = 0;
                }
                else
                {
                    setMultiplier(cpf.Multiplier);
                }
            }
                );

            _StoreParameters = false;
        }

        public static bool SelectCustomPriceFormat(CustomPriceFormat cpf, IContract contract)
        {
            return SelectCustomPriceFormat(cpf, new[] { contract });
        }

        public static bool SelectCustomPriceFormat(CustomPriceFormat cpf, IEnumerable<IPositionWrapper> positions)
        {
            return SelectCustomPriceFormat(cpf, positions.Select(i => i.Contract));
        }

		public static bool SelectCustomPriceFormat(CustomPriceFormat cpf, IEnumerable<Api.Orders.IOrder> positions)
		{
			return SelectCustomPriceFormat(cpf, positions.Select(i => i.Contract));
		}

		/// <summary>
		/// Returns true only when Apply (DialogResult.OK) closed the dialog, which is also the only
		/// path that changes the store.
		/// </summary>
		public static bool SelectCustomPriceFormat(CustomPriceFormat cpf, IEnumerable<IContract> contracts)
        {
            using (PriceFormatSelector priceFormatSelector = new PriceFormatSelector(cpf, contracts))
            {
				return priceFormatSelector.ShowDialog() == DialogResult.OK;
			}
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PriceFormatSelector));
            this.lblSymbol = new System.Windows.Forms.Label();
            this.lbPriceFormats = new System.Windows.Forms.ListBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.lbMultiplier = new System.Windows.Forms.ListBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblSymbol
            // 
            resources.ApplyResources(this.lblSymbol, "lblSymbol");
            this.lblSymbol.Name = "lblSymbol";
            // 
            // lbPriceFormats
            // 
            resources.ApplyResources(this.lbPriceFormats, "lbPriceFormats");
            this.lbPriceFormats.Name = "lbPriceFormats";
            // 
            // btnApply
            // 
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // lbMultiplier
            // 
            resources.ApplyResources(this.lbMultiplier, "lbMultiplier");
            this.lbMultiplier.Name = "lbMultiplier";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // PriceFormatSelector
            // 
            this.AcceptButton = this.btnApply;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lbMultiplier);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.lbPriceFormats);
            this.Controls.Add(this.lblSymbol);
            this.Name = "PriceFormatSelector";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Every contract gets the same two codes. A missing entry is created but added only when
        /// its Default reports false, so picking defaults for a new symbol stores nothing. An
        /// existing entry is changed in place and announced through OnChanged.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // Apply the custom price format
            foreach (var contract in Contracts)
            {
                var pf = CustomPriceFormat[contract.Symbol];
                var alreadyExists = pf != null;
                if (pf == null) pf = new ContractPriceFormat(contract.Symbol);
                if (this.lbPriceFormats.SelectedIndex >= 0) pf.CustomFormat = getFormat();
                if (this.lbMultiplier.SelectedIndex >= 0) pf.CustomMultiplier = getMultiplier();
                if (!alreadyExists)
                {
                    if (!pf.Default)
                        CustomPriceFormat.Add(pf);
                }
                else
                {
                    CustomPriceFormat.OnChanged(pf);
                }
            }
        }

        /// <summary>
        /// Row 0 gives -100, rows 1 to 8 give negative powers of two, and later rows give a decimal
        /// count.
        /// </summary>
        public int getFormat()
        {
            var selIndex = this.lbPriceFormats.SelectedIndex;
            if (selIndex == 0) return -100;
            if (selIndex > 8) return selIndex - 9;
            return -(1 << selIndex);
        }

        public int getMultiplier()
        {
            if (this.lbMultiplier.SelectedIndex == 0) return -100;
            return this.lbMultiplier.SelectedIndex - 7;
        }

        /// <summary>
        /// Reverses getFormat: 3 selects row 12, and -16 selects row log2(16) = 4.
        /// </summary>
        public void setFormat(int format)
        {
            int selIndex = 0;
            if (format >= 0) selIndex = format + 9;
            else if (format < 0) selIndex = (int)Math.Round(Math.Log(-format, 2));
            this.lbPriceFormats.SelectedIndex = selIndex;
        }

        public void setMultiplier(int mult)
        {
            this.lbMultiplier.SelectedIndex = mult + 7;
        }

        /// <summary>
        /// Treats a symbol with no stored entry as a fresh ContractPriceFormat. The first value
        /// that differs from the first contract's stops the loop and selects nothing, as does an
        /// empty contract list.
        /// </summary>
        private void SelectFormat(Func<ContractPriceFormat, int> getValue, Action<ContractPriceFormat> action)
        {
            ContractPriceFormat cpf = null;
            foreach (var contract in Contracts)
            {
                var subcpf = GetCustomPriceFormat(contract.Symbol);
                if (cpf == null)
                {
                    cpf = subcpf;
                }
                else if (getValue(cpf) != getValue(subcpf))
                {
                    cpf = null;
                    break;
                }
            }
            if (cpf != null) action(cpf);
        }

        /// <summary>
        /// Never returns null; a missing symbol yields a new entry that is not stored.
        /// </summary>
        private ContractPriceFormat GetCustomPriceFormat(string symbol)
        {
            return CustomPriceFormat[symbol] ?? new ContractPriceFormat(symbol);
        }
    }
}
