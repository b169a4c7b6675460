/*
 * Four WinForms pieces for one trading contract. HeaderListPanel puts a bold caption over a
 * virtual-mode details list and keeps its minimum width equal to the total column width.
 * FactorEditorControl keeps a tick count, a price offset and a money value in step, so editing any
 * one of them recomputes the other two through the contract's TickSize and ContractSize.
 * FactorConverter turns the same tick count to and from text, choosing ticks, points or currency
 * from its static Contract and Type fields. Those fields must be set before any points or currency
 * conversion. QuantityExtEditor holds one non-negative number that is either a whole share count
 * or a two-decimal amount, and raises QtyChanged on every change.
 */
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values;
using BRIRETO.WinForms.Classes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Controls
{
    /// <summary>
    /// Subclasses supply the list through CreateListView and fill or reset it in ResetView. The
    /// panel handles the caption, the font and the width floor.
    /// </summary>
    public class HeaderListPanel : UserControl 
    {
        private IContainer components;

        public Label lblHeader;
        public ListView listView;

        public HeaderListPanel()
        {
            InitializeComponent();
            listView.AllowColumnReorder = false;
        }

        public ListView ListView
        {
            get { return listView; }
        }

        /// <summary>
        /// The setter gives the caption a bold copy of the font and sizes it to the font height
        /// plus vertical padding plus 2 pixels. The list gets its own clone of the font.
        /// </summary>
        public Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                lblHeader.Font = Tools.CreateNewFont(value, FontStyle.Bold);
                lblHeader.Height = value.Height + lblHeader.Padding.Top + lblHeader.Padding.Bottom + 2;

                ListView.Font = value.Clone() as Font;
                // The style passes through Nonclickable so that the final Clickable assignment is
                // a real change even when the header was already Clickable.
                ListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
                ListView.HeaderStyle = ColumnHeaderStyle.Clickable;

                ResetView();
            }
        }

        /// <summary>
        /// This is skipped in the designer. ResetView runs first so that any columns a subclass
        /// sets up there are counted by UpdateMinSize.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!DesignMode)
            {
                ResetView();
                UpdateMinSize();
            }
            base.OnLoad(e);
        }

        protected virtual void ResetView()
        {

        }

        /// <summary>
        /// The minimum width is the sum of the column widths, so columns of 80, 120 and 50 give
        /// 250, and the minimum height is kept. It is assigned only when it differs, which avoids
        /// needless layout passes.
        /// </summary>
        public void UpdateMinSize()
        {
            int width = 0;
            foreach (ColumnHeader column in ListView.Columns)
            {
                width += column.Width;
            }

            if (MinimumSize.Width != width)
            {
                MinimumSize = new Size(width, MinimumSize.Height);
            }
        }

        private void callsListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            UpdateMinSize();
        }

        private void callsListView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            UpdateMinSize();
        }

        /// <summary>
        /// InitializeComponent calls this from the base constructor, so an override runs before the
        /// derived class's constructor body and field initializers have had their effect on its own
        /// fields.
        /// </summary>
        protected virtual ListView CreateListView()
        {
            return new ListView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();                
            }
            
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeaderListPanel));
            this.lblHeader = new System.Windows.Forms.Label();
            this.listView = CreateListView();
            this.SuspendLayout();
            // 
            // lblHeader
            // 
            this.lblHeader.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.lblHeader, "lblHeader");
            this.lblHeader.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHeader.Name = "lblHeader";
            // 
            // listView
            // 
            this.listView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.listView, "listView");
            this.listView.FullRowSelect = true;
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Scrollable = false;
            this.listView.ShowGroups = false;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.VirtualMode = true;
            this.listView.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.callsListView_ColumnWidthChanged);
            this.listView.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.callsListView_ColumnWidthChanging);
            this.AutoScaleMode = AutoScaleMode.None;
            // 
            // HeaderListPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.listView);
            this.Controls.Add(this.lblHeader);
            this.Name = "HeaderListPanel";
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// udTicks holds the authoritative value in whole ticks; the two price boxes are derived views
    /// of it.
    /// </summary>
    public class FactorEditorControl: UserControl
    {
        private readonly IContract _contract;
        private IContainer components;
        private Label label1;
        private Label label2;
        private Label lbCurrency;
        private PriceEditBox pePrice;
        private PriceEditBox peCurrency;
        private NumericUpDown udTicks;
        public FactorEditorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MinValue is set before MaxValue, and each also sets the limits of both price boxes. The
        /// default range is -100 to 100 ticks.
        /// </summary>
        public FactorEditorControl(IContract contract): this()
        {
            _contract = contract;
            pePrice.setParameters(contract, 0);
            peCurrency.setParameters(2, 0, contract.ContractSize * contract.TickSize, 0);
            MinValue = -100;
            MaxValue = 100;
        }

        /// <summary>
        /// With TickSize 0.25 and ContractSize 50, 3 ticks give a price of 0.75 and a money value
        /// of 37.5.
        /// </summary>
        private void udTicks_ValueChanged(object sender, EventArgs e)
        {
            var ticks = (int)udTicks.Value;
            pePrice.Price = ticks * _contract.TickSize;
            peCurrency.Price = pePrice.Price * _contract.ContractSize;
        }

        /// <summary>
        /// A typed price is rounded to the nearest whole tick and then clamped, because
        /// NumericUpDown throws for values outside its range. 0.6 / 0.25 = 2.4 gives 2 ticks.
        /// Math.Round rounds halves to even, so 0.625 / 0.25 = 2.5 also gives 2.
        /// </summary>
        private void pePrice_TextChanged(object sender, EventArgs e)
        {
            udTicks.Value = Constrain(udTicks, (decimal)Math.Round(pePrice.Price / _contract.TickSize));
            peCurrency.Price = pePrice.Price * _contract.ContractSize;
        }

        /// <summary>
        /// A money value goes back to a price first: 30 / 50 = 0.6, which becomes 2 ticks as in the
        /// price handler.
        /// </summary>
        private void peCurrency_TextChanged(object sender, EventArgs e)
        {
            pePrice.Price = peCurrency.Price / _contract.ContractSize;
            udTicks.Value = Constrain(udTicks, (decimal)Math.Round(pePrice.Price / _contract.TickSize));
        }

        /// <summary>
        /// Clamps to the control's Minimum and Maximum. A null control returns the value unchanged.
        /// </summary>
        private decimal Constrain(NumericUpDown control, decimal value)
        {
            if (control != null)
            {
                if (value < control.Minimum) value = control.Minimum;
                if (value > control.Maximum) value = control.Maximum;
            }
            return value;
        }

        public int Value
        {
            get
            {
                return (int)udTicks.Value;
            }
            set
            {
                // The handler is called directly because NumericUpDown raises ValueChanged only
                // when the value actually changes. Without the call, the price boxes could stay
                // stale.
                udTicks.Value = Constrain(udTicks, value);
                udTicks_ValueChanged(udTicks, null);
            }
        }

        /// <summary>
        /// The price limits follow the tick limits: -100 ticks become -25 in price and -1250 in
        /// money with TickSize 0.25 and ContractSize 50.
        /// </summary>
        public int MinValue
        {
            get
            {
                return (int)udTicks.Minimum;
            }
            set
            {
                udTicks.Minimum = value;
                pePrice.MinValue = (double)udTicks.Minimum * _contract.TickSize;
                peCurrency.MinValue = pePrice.MinValue * _contract.ContractSize;
            }
        }

        public int MaxValue
        {
            get
            {
                return (int)udTicks.Maximum;
            }
            set
            {
                udTicks.Maximum = value;
                pePrice.MaxValue = (double)udTicks.Maximum * _contract.TickSize;
                peCurrency.MaxValue = pePrice.MaxValue * _contract.ContractSize;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FactorEditorControl));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lbCurrency = new System.Windows.Forms.Label();
            this.pePrice = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
            this.peCurrency = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
            this.udTicks = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.udTicks)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lbCurrency
            // 
            resources.ApplyResources(this.lbCurrency, "lbCurrency");
            this.lbCurrency.Name = "lbCurrency";
            // 
            // pePrice
            // 
            this.pePrice.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pePrice, "pePrice");
            this.pePrice.MaxValue = 1000000000;
            this.pePrice.MinValue = -1000000000;
            this.pePrice.Name = "pePrice";
            this.pePrice.Price = 0;
            this.pePrice.TextChanged += new System.EventHandler(this.pePrice_TextChanged);
            // 
            // peCurrency
            // 
            this.peCurrency.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.peCurrency, "peCurrency");
            this.peCurrency.MaxValue = 1000000000;
            this.peCurrency.MinValue = -1000000000;
            this.peCurrency.Name = "peCurrency";
            this.peCurrency.Price = 0;
            this.peCurrency.TextChanged += new System.EventHandler(this.peCurrency_TextChanged);
            // 
            // udTicks
            // 
            resources.ApplyResources(this.udTicks, "udTicks");
            this.udTicks.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.udTicks.Name = "udTicks";
            this.udTicks.ValueChanged += new System.EventHandler(this.udTicks_ValueChanged);
            // 
            // FactorEditorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.udTicks);
            this.Controls.Add(this.peCurrency);
            this.Controls.Add(this.pePrice);
            this.Controls.Add(this.lbCurrency);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "FactorEditorControl";
            ((System.ComponentModel.ISupportInitialize)(this.udTicks)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Contract and Type are static, so every instance and every property grid in the process
    /// formats against the same contract and unit at once.
    /// </summary>
    public class FactorConverter: LocalizedTypeConverter
    {
        public static IContract Contract;
        public static PriceType Type;
        public FactorValidator Validator { get; protected set; }

        public FactorConverter() : this(new FactorValidator.Default())
        {
        }

        protected FactorConverter(FactorValidator validator)
        {
            Validator = validator;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string)) return true;
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Strings become a tick count through Convert. The Validator may then replace that count
        /// before it is returned.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value.GetType() == typeof(string))
            {
                var result = Convert((string)value);
                result = Validator.Validate(context, culture, result);
                return result;
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Only the text before the first space is kept, so formatted money text such as "37.5"
        /// followed by a currency name parses back. Parsing uses the current culture and accepts a
        /// leading "+". A points value of "0.6" gives round(0.6 / 0.25) = 2 ticks. A money value of
        /// "37.5" gives 37.5 / 50 / 0.25 = 3 ticks. A ticks value of "2.7" truncates to 2.
        /// Unparsable text, or an unmatched Type, yields 0.
        /// </summary>
        internal static int Convert(string str)
        {
            if (str.IndexOf(' ') > 0)
            {
                str = str.Substring(0, str.IndexOf(' '));
            }
            if (double.TryParse(str, out var result))
            {
                switch (Type)
                {
                    case PriceType.Ticks: return (int)result;
                    case PriceType.Points: return (int)Math.Round(result / Contract.TickSize);
                    case PriceType.Currency: return (int)Math.Round(result / Contract.ContractSize / Contract.TickSize);
                }
            }
            return 0;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string)) return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return Convert((int)value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        internal static object Convert(int val)
        {
            return Convert(val, false);
        }

        /// <summary>
        /// Positive values get a leading "+" unless suppressPlus is set. Zero gets no sign, and
        /// negative values carry their own minus. With Currency, 3 ticks format as 50 * 3 * 0.25 =
        /// 37.5 followed by the currency name.
        /// </summary>
        internal static object Convert(int val, bool suppressPlus)
        {
            string result = "";
            switch (Type)
            {
                case PriceType.Ticks: 
                    result = val.ToString();
                    break;
                case PriceType.Points: 
                    result = Contract.PriceToString(val * Contract.TickSize);
                    break;
                case PriceType.Currency: 
                    result = string.Format("{0} {1}", Contract.ContractSize * val * Contract.TickSize, Contract.Currency.Name);
                    break;
            }

            if (val > 0 && !suppressPlus) result = "+" + result;
            return result;
        }

        /// <summary>
        /// Every value is accepted here. Checking happens only in ConvertFrom, through Validator.
        /// </summary>
        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            return true;
        }
    }

    public class QuantityExtEditor : UserControl
    {
        private IContainer components;
        private RadioButton rbAmount;
        private NumericUpDown edQty;
        private RadioButton rbShares;
        public QuantityExtEditor()
        {
            InitializeComponent();
            // These limits replace the designer's maximum, and the value can never be negative.
            edQty.Minimum = 0;
            edQty.Maximum = int.MaxValue;
        }

        public event EventHandler QtyChanged;

        public bool IsEmpty
        {
            get { return edQty.Value == 0; }
        }

        public string SharesLabel
        {
            get { return rbShares.Text; }
            set { rbShares.Text = value; }
        }

        public decimal Qty
        {
            get
            {
                return edQty.Value;
            }
            set
            {
                edQty.Value = value;
            }
        }

        public bool IsAmount
        {
            get
            {
                return rbAmount.Checked;
            }
            set
            {
                if (value) rbAmount.Checked = true;
                else rbShares.Checked = true;
            }
        }

        /// <summary>
        /// The mode is switched before the value is set, because switching the radio buttons resets
        /// edQty to 0 in rbAmount_CheckedChanged. In the other order the new value would be wiped.
        /// </summary>
        public void SetAmount(decimal value)
        {
            IsAmount = true;
            Qty = value;
        }

        public void SetQuantity(int value)
        {
            IsAmount = false;
            Qty = value;
        }


        public void UpdateMaxQty()
        {
        }

        public void SetMultiplier(int mult)
        {
        }
       


        /// <summary>
        /// This fires both when rbAmount becomes checked and when checking rbShares unchecks it.
        /// Each mode switch clears the value, which raises QtyChanged if it was nonzero, and sets 2
        /// decimals for an amount or 0 for shares.
        /// </summary>
        private void rbAmount_CheckedChanged(object sender, EventArgs e)
        {
            edQty.Value = 0;
            edQty.DecimalPlaces = IsAmount ? 2 : 0;
        }

        /// <summary>
        /// The event is re-raised with this editor as the sender and edQty's event arguments.
        /// </summary>
        private void edQty_ValueChanged(object sender, EventArgs e)
        {
            if (QtyChanged != null) QtyChanged(this, e);            
        }

        /// <summary>
        /// This is wired to both radio buttons. Bringing edQty forward last keeps it above
        /// whichever button received focus.
        /// </summary>
        private void rbAmount_Enter(object sender, EventArgs e)
        {
            ((Control)sender).BringToFront();
            edQty.BringToFront();
        }

        /// <summary>
        /// This is wired to both buttons. It focuses edQty and selects the digits before the
        /// culture's decimal separator, so 125.5 selects "125". Without a separator, the whole text
        /// is selected.
        /// </summary>
        private void rbAmount_Click(object sender, EventArgs e)
        {
            edQty.Select();
            var indexOfDecimalSeparator = edQty.Value.ToString().IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            edQty.Select(0, indexOfDecimalSeparator > -1 ? indexOfDecimalSeparator : edQty.Value.ToString().Length);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuantityExtEditor));
            this.rbShares = new System.Windows.Forms.RadioButton();
            this.rbAmount = new System.Windows.Forms.RadioButton();
            this.edQty = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.edQty)).BeginInit();
            this.SuspendLayout();
            // 
            // rbShares
            // 
            resources.ApplyResources(this.rbShares, "rbShares");
            this.rbShares.Checked = true;
            this.rbShares.Name = "rbShares";
            this.rbShares.TabStop = true;
            this.rbShares.UseVisualStyleBackColor = true;
            this.rbShares.Click += new System.EventHandler(this.rbAmount_Click);
            this.rbShares.Enter += new System.EventHandler(this.rbAmount_Enter);
            // 
            // rbAmount
            // 
            resources.ApplyResources(this.rbAmount, "rbAmount");
            this.rbAmount.Name = "rbAmount";
            this.rbAmount.UseVisualStyleBackColor = true;
            this.rbAmount.CheckedChanged += new System.EventHandler(this.rbAmount_CheckedChanged);
            this.rbAmount.Click += new System.EventHandler(this.rbAmount_Click);
            this.rbAmount.Enter += new System.EventHandler(this.rbAmount_Enter);
            // 
            // edQty
            // 
            resources.ApplyResources(this.edQty, "edQty");
            this.edQty.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.edQty.Name = "edQty";
            this.edQty.ValueChanged += new System.EventHandler(this.edQty_ValueChanged);
            // 
            // QuantityExtEditor
            // 
            this.Controls.Add(this.edQty);
            this.Controls.Add(this.rbAmount);
            this.Controls.Add(this.rbShares);
            this.MinimumSize = new System.Drawing.Size(131, 32);
            this.Name = "QuantityExtEditor";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.edQty)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
