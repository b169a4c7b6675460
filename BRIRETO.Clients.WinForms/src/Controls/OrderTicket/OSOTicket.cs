/*
 * Lays out an order ticket with one shared quantity editor, shared flags and time editors, and
 * three order slots, each with a side, type, limit, auxiliary price, factor and drip quantity.
 * Callers reach a slot's controls through accessors that take an index from 1 to 3, while the
 * quantity methods ignore the index and all act on the single quantity editor. Only two contract
 * lookups exist: slot 1 uses the first, and every other index uses the second, whose text is
 * copied into a read-only symbol box. A selection change in either lookup refreshes both
 * add-to-quotes links, and each link shows only while its lookup has a contract selected.
 */
namespace BRIRETO.Clients.WinForms.Controls.OrderTicket
{
    /// <summary>
    /// Acts as both an IOSOTicket and an IOCOTicket, so a caller holding either interface reaches
    /// the same controls, including the one shared quantity editor and the two contract lookups.
    /// </summary>
    public class OSOTicket : System.Windows.Forms.UserControl, BRIRETO.Clients.WinForms.Controls.OrderTicket.IOSOTicket, BRIRETO.Clients.WinForms.Controls.OrderTicket.IOCOTicket
    {
        /// <summary>
        /// InitializeComponent never assigns this container, so Dispose has to allow it to be null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// UpdateQuotesLink sets this link's visibility from the second lookup, which slots two and
        /// three share, and clicking it adds that lookup's selected contract.
        /// </summary>
        private System.Windows.Forms.LinkLabel llAddToQuotes2;
        /// <summary>
        /// UpdateQuotesLink sets this link's visibility from the first lookup, which only slot one
        /// uses.
        /// </summary>
        private System.Windows.Forms.LinkLabel llAddToQuotes1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// Exposed through OCOCheckBox.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxLinked;
        private PriceEditBox factor3;
        private OrderTypeCombo orderTypeCombo3;
        private PriceEditBox pedLimit3;
        private QuantityEditor qeDripQty3;
        private System.Windows.Forms.Label lblParam3;
        private OrderSideCombo cbSellBuy3;
        private System.Windows.Forms.Label lbFactor1;
        private PriceEditBox factor2;
        private PriceEditBox factor1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblParam2;
        private System.Windows.Forms.Label lblParam1;
        private System.Windows.Forms.Label lbPrice1;
        private OrderSideCombo cbSellBuy1;
        private System.Windows.Forms.Label label2;
        private OrderSideCombo cbSellBuy2;
        /// <summary>
        /// One flags combo serves every slot, so its property takes no index.
        /// </summary>
        private ExtFlagsCombo orderFlagsCombo;
        private QuantityEditor qeDripQty2;
        private QuantityEditor qeDripQty1;
        private PriceEditBox pedLimit2;
        private PriceEditBox pedLimit1;
        private OrderTypeCombo orderTypeCombo2;
        private System.Windows.Forms.Label lblType;
        private OrderTypeCombo orderTypeCombo1;
        private System.Windows.Forms.Label lblContract;
        /// <summary>
        /// Backs slots two and three. Its text is mirrored into edSymbolText, and its
        /// SelectedValueChanged drives both quote links.
        /// </summary>
        private ContractLookup contractCombo2;
        private ContractLookup contractCombo1;
        private System.Windows.Forms.Label lblQty;
        /// <summary>
        /// Holds the one quantity for all slots. Its MaxValue is 100 and its Value starts at 0,
        /// which IsQtyEmpty reads as empty.
        /// </summary>
        private QuantityEditor qtyCombo;
        private PriceEditBox pedAux1;
        private PriceEditBox pedAux2;
        private PriceEditBox pedAux3;
        private System.Windows.Forms.Label lbPrice2;
        private System.Windows.Forms.Label lbPrice3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lbFactor3;
        private System.Windows.Forms.Label lbFactor2;
        private OrderTimeEditor orderTimeEditor;
        /// <summary>
        /// Shows the second lookup's text. The TextChanged handler wired in the constructor fills
        /// it, and it never receives focus.
        /// </summary>
        private System.Windows.Forms.TextBox edSymbolText;
        /// <summary>
        /// Holds the comments text box and its label. The constructor sets whether the panel is
        /// visible, while the Comments property reads and writes the box either way.
        /// </summary>
        private System.Windows.Forms.Panel commentsPanel;
        private System.Windows.Forms.TextBox commentsTextBox;
        private System.Windows.Forms.Label commentsLabel;
        private System.Windows.Forms.Label label17;
        private Dialogs.OrderGroupingMethodCombo cbOSOGroupingMethod;

        /// <summary>
        /// Builds the controls first, because the handler and the visibility change below need them
        /// to exist. The design-time check keeps the designer from evaluating ControlHelper.IsTDM;
        /// at run time the comments panel shows only when that flag is true.
        /// </summary>
        public OSOTicket()
        {
            this.InitializeComponent();
            // This handler is attached only after InitializeComponent returns, so text that the
            // resources give contractCombo2 during setup is not copied into edSymbolText; the
            // symbol box follows only later changes.
            this.contractCombo2.TextChanged += this.contractCombo2_TextChanged;
            if(System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime)
                this.commentsPanel.Visible = BRIRETO.WinForms.Classes.ControlHelper.IsTDM;
        }

        /// <summary>
        /// Copies the second lookup's text exactly as it stands, including partial text while the
        /// user types, into the symbol box, which is read-only and has no tab stop.
        /// </summary>
        private void contractCombo2_TextChanged(object sender, System.EventArgs e)
        {
            this.edSymbolText.Text = this.contractCombo2.Text;
        }

        /// <summary>
        /// Maps index 1, 2 or 3 to slot one, two or three by subtracting one and reading a freshly
        /// built array; any other index throws IndexOutOfRangeException. The other slot accessors
        /// use the same scheme, so OrderTypeCombo(3) reads element 2, which is orderTypeCombo3.
        /// </summary>
        public BRIRETO.Clients.WinForms.Controls.OrderTypeCombo OrderTypeCombo(int idx)
        {
            // A new three-element array is built on every call. For idx 4, the index becomes 4 - 1
            // = 3, one past the last element, and for idx 0 it becomes -1; both throw.
            return new BRIRETO.Clients.WinForms.Controls.OrderTypeCombo[] {
                                this.orderTypeCombo1, this.orderTypeCombo2, this.orderTypeCombo3 }[idx - 1];
        }
        /// <summary>
        /// Same scheme as OrderTypeCombo: 1 maps to cbSellBuy1 and 3 to cbSellBuy3. Each side combo
        /// starts on OrderSide.Buy.
        /// </summary>
        public BRIRETO.Clients.WinForms.Controls.OrderSideCombo SideCombo(int idx)
        {
            return new BRIRETO.Clients.WinForms.Controls.OrderSideCombo[] {
                                this.cbSellBuy1, this.cbSellBuy2, this.cbSellBuy3 }[idx - 1];
        }
        /// <summary>
        /// Slot 1 gets the first lookup; 2, 3 and any other value, even 0 or a negative one, get
        /// the second, so slots two and three share one contract and this accessor never throws.
        /// </summary>
        public BRIRETO.Clients.WinForms.Controls.ContractLookup ContractCombo(int idx)
        {
            if(idx == 1)
                return this.contractCombo1;

            return this.contractCombo2;
        }
        /// <summary>
        /// Each limit box starts with Price 0. Unlike the contract lookups, every slot has its own
        /// box, so PedLimit(2) and PedLimit(3) are different controls.
        /// </summary>
        public PriceEditBox PedLimit(int idx)
        {
            return new PriceEditBox[] {
                                this.pedLimit1, this.pedLimit2, this.pedLimit3 }[idx - 1];
        }
        /// <summary>
        /// Each aux box also starts with Price 0 and has the same range as the limit boxes.
        /// </summary>
        public PriceEditBox PedAux(int idx)
        {
            return new PriceEditBox[] {
                                this.pedAux1, this.pedAux2, this.pedAux3 }[idx - 1];
        }
        /// <summary>
        /// Factor boxes accept 0 to 1000000, while the limit and aux boxes accept -1000000 to
        /// 1000000.
        /// </summary>
        public PriceEditBox GetFactor(int idx)
        {
            return new PriceEditBox[] {
                                this.factor1, this.factor2, this.factor3 }[idx - 1];
        }
        /// <summary>
        /// Returns lbFactor1, lbFactor2 or lbFactor3, matching the box that GetFactor returns for
        /// the same index.
        /// </summary>
        public System.Windows.Forms.Label GetFactorLabel(int idx)
        {
            return new System.Windows.Forms.Label[] {
                                this.lbFactor1, this.lbFactor2, this.lbFactor3 }[idx - 1];
        }
        /// <summary>
        /// The drip editors, unlike the main quantity, are separate per slot. Each has MaxValue
        /// 100, starts at 0 and is filled with its own resource item list.
        /// </summary>
        public BRIRETO.Clients.WinForms.Controls.QuantityEditor QeDripQty(int idx)
        {
            return new BRIRETO.Clients.WinForms.Controls.QuantityEditor[] {
                                this.qeDripQty1, this.qeDripQty2, this.qeDripQty3 }[idx - 1];
        }
        /// <summary>
        /// Index 0 or 4 throws here too, as in every array-based accessor.
        /// </summary>
        public System.Windows.Forms.Label ParamLabel(int idx)
        {
            return new System.Windows.Forms.Label[] {
                                this.lblParam1, this.lblParam2, this.lblParam3 }[idx - 1];
        }
        public System.Windows.Forms.Label PriceLabel(int idx)
        {
            return new System.Windows.Forms.Label[] {
                                this.lbPrice1, this.lbPrice2, this.lbPrice3 }[idx - 1];
        }
        public BRIRETO.Clients.WinForms.Controls.ExtFlagsCombo OrderFlagsCombo
        {
            get
            {
                return this.orderFlagsCombo;
            }
        }
        /// <summary>
        /// The one time editor is shared by all slots. InitializeComponent sets it to show the
        /// start date but not the end date, with titles in line. Its right edge also sets MinWidth.
        /// </summary>
        public BRIRETO.Clients.WinForms.Controls.OrderTimeEditor OrderTimeEditor
        {
            get
            {
                return this.orderTimeEditor;
            }
        }
        /// <summary>
        /// Every quantity method below ignores idx because one editor holds the quantity for all
        /// slots; SetQty(2, 5) and SetQty(3, 5) set the same value.
        /// </summary>
        public void UpdateMaxQty(int idx)
        {
            // qtyCombo.MaxValue is 100, as set in InitializeComponent; what counts as over the
            // maximum is up to QuantityEditor.
            this.qtyCombo.RemoveItemsOverMaxQty();
        }
        public int GetQty(int idx)
        {
            // After SetQty(1, 7), both GetQty(1) and GetQty(3) return 7, because both read the
            // same Value.
            return this.qtyCombo.Value;
        }
        public void SetQty(int idx, int qty)
        {
            this.qtyCombo.Value = qty;
        }
        public void SetMultiplier(int idx, int mult)
        {
            // The multiplier goes to the shared editor's Fill, so calling this for any index
            // refills the one quantity list that all slots share.
            this.qtyCombo.Fill(mult);
        }
        /// <summary>
        /// The box starts checked, as set in InitializeComponent.
        /// </summary>
        public System.Windows.Forms.CheckBox OCOCheckBox
        {
            get
            {
                return this.checkBoxLinked;
            }
        }
        /// <summary>
        /// Lets callers run the visibility check on demand. Inside this class it otherwise runs
        /// only from the lookups' SelectedValueChanged handler, so links keep the visibility the
        /// resources gave them until either event or this call occurs.
        /// </summary>
        public void UpdateQuotesLinkVisibility()
        {
            this.UpdateQuotesLink();
        }
        /// <summary>
        /// The combo starts on OSOGroupingMethod.FIRST_ORDER.
        /// </summary>
        public BRIRETO.Clients.WinForms.Dialogs.OrderGroupingMethodCombo OrderGroupingMethod
        {
            get
            {
                // InitializeComponent selects OSOGroupingMethod.HoldUntilFirstOrderFill in this
                // combo.
                return this.cbOSOGroupingMethod;
            }
        }
        /// <summary>
        /// Returns true while the shared editor holds 0, which is its starting value, so a new
        /// ticket reports empty for every index.
        /// </summary>
        public bool IsQtyEmpty(int idx)
        {
            return (0 == this.qtyCombo.Value);
        }
        /// <summary>
        /// Reports the time editor's right edge, measured from this control's left side, as the
        /// narrowest width that still shows that editor in full.
        /// </summary>
        public int MinWidth
        {
            get
            {
                return this.orderTimeEditor.Right;
            }
        }
        /// <summary>
        /// Reads and writes the text box whether or not the comments panel is visible.
        /// </summary>
        public string Comments
        {
            get
            {
                return this.commentsTextBox.Text;
            }
            set
            {
                this.commentsTextBox.Text = value;
            }
        }
        public BRIRETO.Clients.WinForms.Controls.QuantityEditor QtyEditor
        {
            get
            {
                // Returns the same editor that the index-taking quantity methods use, so a value
                // set here is what GetQty returns for every index.
                return this.qtyCombo;
            }
        }
        /// <summary>
        /// Both lookups' SelectedValueChanged events are wired to this handler, so a change in
        /// either one refreshes both links.
        /// </summary>
        private void contractCombo1_SelectedValueChanged(object sender, System.EventArgs e)
        {
            this.UpdateQuotesLink();
        }
        /// <summary>
        /// Each link shows only while its lookup has a non-null SelectedValue; ContractCombo(2) is
        /// the lookup that slots two and three share.
        /// </summary>
        private void UpdateQuotesLink()
        {
            // Reads through ContractCombo instead of the fields, so the links follow that
            // accessor's index-to-lookup mapping: 1 goes to contractCombo1 and 2 to
            // contractCombo2.
            this.llAddToQuotes1.Visible = (null != this.ContractCombo(1).SelectedValue);
            this.llAddToQuotes2.Visible = (null != this.ContractCombo(2).SelectedValue);
        }
        /// <summary>
        /// Adds the selected contract, passing null as the first argument; the link is hidden while
        /// nothing is selected, so a click normally passes a non-null value.
        /// </summary>
        private void llAddToQuotes1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // SelectedValue is read again at click time, so the added contract is the lookup's
            // current selection, not necessarily the one that made the link visible.
            Classes.QuoteListPanels.AddQuote(null, this.ContractCombo(1).SelectedValue);
        }
        private void llAddToQuotes2_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Uses ContractCombo(2), the lookup shared by slots two and three; there is no
            // separate link for slot three.
            Classes.QuoteListPanels.AddQuote(null, this.ContractCombo(2).SelectedValue);
        }
        /// <summary>
        /// Disposes the container's components only on explicit disposal, then lets the base class
        /// dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && null != this.components)
                this.components.Dispose();

            // The base class runs whether or not disposing is true; only the components container
            // waits for explicit disposal.
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates every control, applies localized layout and text from the resource file, and
        /// sets defaults such as Market order types, Buy sides, a checked link box, quantities of 0
        /// and price and factor ranges. It also wires the link and lookup events. Layout stays
        /// suspended throughout so that the controls are positioned once, at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSOTicket));
            this.llAddToQuotes2 = new System.Windows.Forms.LinkLabel();
            this.llAddToQuotes1 = new System.Windows.Forms.LinkLabel();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.checkBoxLinked = new System.Windows.Forms.CheckBox();
            this.lblParam3 = new System.Windows.Forms.Label();
            this.lbFactor1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblParam2 = new System.Windows.Forms.Label();
            this.lblParam1 = new System.Windows.Forms.Label();
            this.lbPrice1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.lblContract = new System.Windows.Forms.Label();
            this.lblQty = new System.Windows.Forms.Label();
            this.lbPrice2 = new System.Windows.Forms.Label();
            this.lbPrice3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.edSymbolText = new System.Windows.Forms.TextBox();
            this.lbFactor3 = new System.Windows.Forms.Label();
            this.lbFactor2 = new System.Windows.Forms.Label();
            this.commentsPanel = new System.Windows.Forms.Panel();
            this.commentsTextBox = new System.Windows.Forms.TextBox();
            this.commentsLabel = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.cbOSOGroupingMethod = new Clients.WinForms.Dialogs.OrderGroupingMethodCombo();
            this.orderTimeEditor = new OrderTimeEditor();
            this.qtyCombo = new QuantityEditor();
            this.orderFlagsCombo = new ExtFlagsCombo();
            this.pedAux3 = new PriceEditBox();
            this.pedAux2 = new PriceEditBox();
            this.pedAux1 = new PriceEditBox();
            this.contractCombo1 = new ContractLookup();
            this.contractCombo2 = new ContractLookup();
            this.orderTypeCombo1 = new OrderTypeCombo();
            this.orderTypeCombo2 = new OrderTypeCombo();
            this.pedLimit1 = new PriceEditBox();
            this.pedLimit2 = new PriceEditBox();
            this.qeDripQty1 = new QuantityEditor();
            this.qeDripQty2 = new QuantityEditor();
            this.cbSellBuy2 = new OrderSideCombo();
            this.factor3 = new PriceEditBox();
            this.cbSellBuy1 = new OrderSideCombo();
            this.orderTypeCombo3 = new OrderTypeCombo();
            this.pedLimit3 = new PriceEditBox();
            this.qeDripQty3 = new QuantityEditor();
            this.factor1 = new PriceEditBox();
            this.cbSellBuy3 = new OrderSideCombo();
            this.factor2 = new PriceEditBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.commentsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // llAddToQuotes2
            // 
            resources.ApplyResources(this.llAddToQuotes2, "llAddToQuotes2");
            this.llAddToQuotes2.Name = "llAddToQuotes2";
            this.llAddToQuotes2.TabStop = true;
            this.llAddToQuotes2.LinkClicked += this.llAddToQuotes2_LinkClicked;
            // 
            // llAddToQuotes1
            // 
            resources.ApplyResources(this.llAddToQuotes1, "llAddToQuotes1");
            this.llAddToQuotes1.Name = "llAddToQuotes1";
            this.llAddToQuotes1.TabStop = true;
            this.llAddToQuotes1.LinkClicked += this.llAddToQuotes1_LinkClicked;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // checkBoxLinked
            // 
            resources.ApplyResources(this.checkBoxLinked, "checkBoxLinked");
            this.checkBoxLinked.Checked = true;
            this.checkBoxLinked.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxLinked.Name = "checkBoxLinked";
            this.checkBoxLinked.UseVisualStyleBackColor = true;
            // 
            // lblParam3
            // 
            resources.ApplyResources(this.lblParam3, "lblParam3");
            this.lblParam3.Name = "lblParam3";
            // 
            // lbFactor1
            // 
            resources.ApplyResources(this.lbFactor1, "lbFactor1");
            this.lbFactor1.Name = "lbFactor1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblParam2
            // 
            resources.ApplyResources(this.lblParam2, "lblParam2");
            this.lblParam2.Name = "lblParam2";
            // 
            // lblParam1
            // 
            resources.ApplyResources(this.lblParam1, "lblParam1");
            this.lblParam1.Name = "lblParam1";
            // 
            // lbPrice1
            // 
            resources.ApplyResources(this.lbPrice1, "lbPrice1");
            this.lbPrice1.Name = "lbPrice1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblType
            // 
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.Name = "lblType";
            // 
            // lblContract
            // 
            resources.ApplyResources(this.lblContract, "lblContract");
            this.lblContract.Name = "lblContract";
            // 
            // lblQty
            // 
            resources.ApplyResources(this.lblQty, "lblQty");
            this.lblQty.Name = "lblQty";
            // 
            // lbPrice2
            // 
            resources.ApplyResources(this.lbPrice2, "lbPrice2");
            this.lbPrice2.Name = "lbPrice2";
            // 
            // lbPrice3
            // 
            resources.ApplyResources(this.lbPrice3, "lbPrice3");
            this.lbPrice3.Name = "lbPrice3";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.cbOSOGroupingMethod);
            this.groupBox1.Controls.Add(this.lblQty);
            this.groupBox1.Controls.Add(this.qtyCombo);
            this.groupBox1.Controls.Add(this.orderFlagsCombo);
            this.groupBox1.Controls.Add(this.label2);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.edSymbolText);
            this.groupBox2.Controls.Add(this.lbFactor3);
            this.groupBox2.Controls.Add(this.lbFactor2);
            this.groupBox2.Controls.Add(this.lblContract);
            this.groupBox2.Controls.Add(this.pedAux3);
            this.groupBox2.Controls.Add(this.lbPrice3);
            this.groupBox2.Controls.Add(this.pedAux2);
            this.groupBox2.Controls.Add(this.lbPrice2);
            this.groupBox2.Controls.Add(this.pedAux1);
            this.groupBox2.Controls.Add(this.contractCombo1);
            this.groupBox2.Controls.Add(this.contractCombo2);
            this.groupBox2.Controls.Add(this.orderTypeCombo1);
            this.groupBox2.Controls.Add(this.lblType);
            this.groupBox2.Controls.Add(this.llAddToQuotes2);
            this.groupBox2.Controls.Add(this.orderTypeCombo2);
            this.groupBox2.Controls.Add(this.pedLimit1);
            this.groupBox2.Controls.Add(this.llAddToQuotes1);
            this.groupBox2.Controls.Add(this.pedLimit2);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.qeDripQty1);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.qeDripQty2);
            this.groupBox2.Controls.Add(this.checkBoxLinked);
            this.groupBox2.Controls.Add(this.cbSellBuy2);
            this.groupBox2.Controls.Add(this.factor3);
            this.groupBox2.Controls.Add(this.cbSellBuy1);
            this.groupBox2.Controls.Add(this.lbPrice1);
            this.groupBox2.Controls.Add(this.orderTypeCombo3);
            this.groupBox2.Controls.Add(this.lblParam1);
            this.groupBox2.Controls.Add(this.pedLimit3);
            this.groupBox2.Controls.Add(this.lblParam2);
            this.groupBox2.Controls.Add(this.qeDripQty3);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.lblParam3);
            this.groupBox2.Controls.Add(this.factor1);
            this.groupBox2.Controls.Add(this.cbSellBuy3);
            this.groupBox2.Controls.Add(this.factor2);
            this.groupBox2.Controls.Add(this.lbFactor1);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // edSymbolText
            // 
            resources.ApplyResources(this.edSymbolText, "edSymbolText");
            this.edSymbolText.Name = "edSymbolText";
            this.edSymbolText.ReadOnly = true;
            this.edSymbolText.TabStop = false;
            // 
            // lbFactor3
            // 
            resources.ApplyResources(this.lbFactor3, "lbFactor3");
            this.lbFactor3.Name = "lbFactor3";
            // 
            // lbFactor2
            // 
            resources.ApplyResources(this.lbFactor2, "lbFactor2");
            this.lbFactor2.Name = "lbFactor2";
            // 
            // commentsPanel
            // 
            resources.ApplyResources(this.commentsPanel, "commentsPanel");
            this.commentsPanel.Controls.Add(this.commentsTextBox);
            this.commentsPanel.Controls.Add(this.commentsLabel);
            this.commentsPanel.Name = "commentsPanel";
            // 
            // commentsTextBox
            // 
            resources.ApplyResources(this.commentsTextBox, "commentsTextBox");
            this.commentsTextBox.Name = "commentsTextBox";
            // 
            // commentsLabel
            // 
            resources.ApplyResources(this.commentsLabel, "commentsLabel");
            this.commentsLabel.Name = "commentsLabel";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // cbOSOGroupingMethod
            // 
            resources.ApplyResources(this.cbOSOGroupingMethod, "cbOSOGroupingMethod");
            this.cbOSOGroupingMethod.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbOSOGroupingMethod.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbOSOGroupingMethod.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbOSOGroupingMethod.DropDownHeight = 150;
            this.cbOSOGroupingMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOSOGroupingMethod.FormattingEnabled = true;
            this.cbOSOGroupingMethod.Name = "cbOSOGroupingMethod";
            this.cbOSOGroupingMethod.SelectedValue = BRIRETO.Api.Values.Orders.OSOGroupingMethod.HoldUntilFirstOrderFill;
            // 
            // orderTimeEditor
            // 
            resources.ApplyResources(this.orderTimeEditor, "orderTimeEditor");
            this.orderTimeEditor.Name = "orderTimeEditor";
            this.orderTimeEditor.ShowEndDate = false;
            this.orderTimeEditor.ShowStartDate = true;
            this.orderTimeEditor.ShowTitlesInLine = true;
            // 
            // qtyCombo
            // 
            resources.ApplyResources(this.qtyCombo, "qtyCombo");
            this.qtyCombo.FormattingEnabled = true;
            this.qtyCombo.Items.AddRange(new object[] {
            resources.GetString("qtyCombo.Items"),
            resources.GetString("qtyCombo.Items1"),
            resources.GetString("qtyCombo.Items2"),
            resources.GetString("qtyCombo.Items3"),
            resources.GetString("qtyCombo.Items4"),
            resources.GetString("qtyCombo.Items5"),
            resources.GetString("qtyCombo.Items6"),
            resources.GetString("qtyCombo.Items7")});
            this.qtyCombo.MaxValue = 100;
            this.qtyCombo.Name = "qtyCombo";
            this.qtyCombo.Value = 0;
            // 
            // orderFlagsCombo
            // 
            this.orderFlagsCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.orderFlagsCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.orderFlagsCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.orderFlagsCombo.DropDownHeight = 150;
            this.orderFlagsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.orderFlagsCombo, "orderFlagsCombo");
            this.orderFlagsCombo.FormattingEnabled = true;
            this.orderFlagsCombo.Name = "orderFlagsCombo";
            // 
            // pedAux3
            // 
            this.pedAux3.BackColor = System.Drawing.SystemColors.Window;
            this.pedAux3.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedAux3, "pedAux3");
            this.pedAux3.MaxValue = 1000000D;
            this.pedAux3.MinValue = -1000000D;
            this.pedAux3.Name = "pedAux3";
            this.pedAux3.Price = 0D;
            // 
            // pedAux2
            // 
            this.pedAux2.BackColor = System.Drawing.SystemColors.Window;
            this.pedAux2.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedAux2, "pedAux2");
            this.pedAux2.MaxValue = 1000000D;
            this.pedAux2.MinValue = -1000000D;
            this.pedAux2.Name = "pedAux2";
            this.pedAux2.Price = 0D;
            // 
            // pedAux1
            // 
            this.pedAux1.BackColor = System.Drawing.SystemColors.Window;
            this.pedAux1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedAux1, "pedAux1");
            this.pedAux1.MaxValue = 1000000D;
            this.pedAux1.MinValue = -1000000D;
            this.pedAux1.Name = "pedAux1";
            this.pedAux1.Price = 0D;
            // 
            // contractCombo1
            // 
            this.contractCombo1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.contractCombo1, "contractCombo1");
            this.contractCombo1.Name = "contractCombo1";
            this.contractCombo1.SimpleTabStopOrder = true;
            this.contractCombo1.ToolTip = "";
            this.contractCombo1.SelectedValueChanged += this.contractCombo1_SelectedValueChanged;
            // 
            // contractCombo2
            // 
            this.contractCombo2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.contractCombo2, "contractCombo2");
            this.contractCombo2.Name = "contractCombo2";
            this.contractCombo2.SimpleTabStopOrder = true;
            this.contractCombo2.ToolTip = "";
            this.contractCombo2.SelectedValueChanged += this.contractCombo1_SelectedValueChanged;
            // 
            // orderTypeCombo1
            // 
            this.orderTypeCombo1.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.orderTypeCombo1.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.orderTypeCombo1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.orderTypeCombo1.DropDownHeight = 150;
            this.orderTypeCombo1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.orderTypeCombo1, "orderTypeCombo1");
            this.orderTypeCombo1.FormattingEnabled = true;
            this.orderTypeCombo1.Name = "orderTypeCombo1";
            this.orderTypeCombo1.SelectedValue = BRIRETO.Api.Values.Orders.OrderType.Market;
            // 
            // orderTypeCombo2
            // 
            this.orderTypeCombo2.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.orderTypeCombo2.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.orderTypeCombo2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.orderTypeCombo2.DropDownHeight = 150;
            this.orderTypeCombo2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.orderTypeCombo2, "orderTypeCombo2");
            this.orderTypeCombo2.FormattingEnabled = true;
            this.orderTypeCombo2.Name = "orderTypeCombo2";
            this.orderTypeCombo2.SelectedValue = BRIRETO.Api.Values.Orders.OrderType.Market;
            // 
            // pedLimit1
            // 
            this.pedLimit1.BackColor = System.Drawing.SystemColors.Window;
            this.pedLimit1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedLimit1, "pedLimit1");
            this.pedLimit1.MaxValue = 1000000D;
            this.pedLimit1.MinValue = -1000000D;
            this.pedLimit1.Name = "pedLimit1";
            this.pedLimit1.Price = 0D;
            // 
            // pedLimit2
            // 
            this.pedLimit2.BackColor = System.Drawing.SystemColors.Window;
            this.pedLimit2.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedLimit2, "pedLimit2");
            this.pedLimit2.MaxValue = 1000000D;
            this.pedLimit2.MinValue = -1000000D;
            this.pedLimit2.Name = "pedLimit2";
            this.pedLimit2.Price = 0D;
            // 
            // qeDripQty1
            // 
            resources.ApplyResources(this.qeDripQty1, "qeDripQty1");
            this.qeDripQty1.FormattingEnabled = true;
            this.qeDripQty1.Items.AddRange(new object[] {
            resources.GetString("qeDripQty1.Items"),
            resources.GetString("qeDripQty1.Items1"),
            resources.GetString("qeDripQty1.Items2"),
            resources.GetString("qeDripQty1.Items3"),
            resources.GetString("qeDripQty1.Items4"),
            resources.GetString("qeDripQty1.Items5"),
            resources.GetString("qeDripQty1.Items6"),
            resources.GetString("qeDripQty1.Items7")});
            this.qeDripQty1.MaxValue = 100;
            this.qeDripQty1.Name = "qeDripQty1";
            this.qeDripQty1.Value = 0;
            // 
            // qeDripQty2
            // 
            resources.ApplyResources(this.qeDripQty2, "qeDripQty2");
            this.qeDripQty2.FormattingEnabled = true;
            this.qeDripQty2.Items.AddRange(new object[] {
            resources.GetString("qeDripQty2.Items"),
            resources.GetString("qeDripQty2.Items1"),
            resources.GetString("qeDripQty2.Items2"),
            resources.GetString("qeDripQty2.Items3"),
            resources.GetString("qeDripQty2.Items4"),
            resources.GetString("qeDripQty2.Items5"),
            resources.GetString("qeDripQty2.Items6"),
            resources.GetString("qeDripQty2.Items7")});
            this.qeDripQty2.MaxValue = 100;
            this.qeDripQty2.Name = "qeDripQty2";
            this.qeDripQty2.Value = 0;
            // 
            // cbSellBuy2
            // 
            this.cbSellBuy2.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbSellBuy2.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbSellBuy2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbSellBuy2.DropDownHeight = 150;
            this.cbSellBuy2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSellBuy2.FormattingEnabled = true;
            resources.ApplyResources(this.cbSellBuy2, "cbSellBuy2");
            this.cbSellBuy2.Name = "cbSellBuy2";
            this.cbSellBuy2.SelectedValue = BRIRETO.Api.Values.Orders.OrderSide.Buy;
            // 
            // factor3
            // 
            this.factor3.BackColor = System.Drawing.SystemColors.Window;
            this.factor3.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.factor3, "factor3");
            this.factor3.MaxValue = 1000000D;
            this.factor3.MinValue = 0D;
            this.factor3.Name = "factor3";
            this.factor3.Price = 0D;
            // 
            // cbSellBuy1
            // 
            this.cbSellBuy1.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbSellBuy1.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbSellBuy1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbSellBuy1.DropDownHeight = 150;
            this.cbSellBuy1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSellBuy1.FormattingEnabled = true;
            resources.ApplyResources(this.cbSellBuy1, "cbSellBuy1");
            this.cbSellBuy1.Name = "cbSellBuy1";
            this.cbSellBuy1.SelectedValue = BRIRETO.Api.Values.Orders.OrderSide.Buy;
            // 
            // orderTypeCombo3
            // 
            this.orderTypeCombo3.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.orderTypeCombo3.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.orderTypeCombo3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.orderTypeCombo3.DropDownHeight = 150;
            this.orderTypeCombo3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.orderTypeCombo3, "orderTypeCombo3");
            this.orderTypeCombo3.FormattingEnabled = true;
            this.orderTypeCombo3.Name = "orderTypeCombo3";
            this.orderTypeCombo3.SelectedValue = BRIRETO.Api.Values.Orders.OrderType.Market;
            // 
            // pedLimit3
            // 
            this.pedLimit3.BackColor = System.Drawing.SystemColors.Window;
            this.pedLimit3.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedLimit3, "pedLimit3");
            this.pedLimit3.MaxValue = 1000000D;
            this.pedLimit3.MinValue = -1000000D;
            this.pedLimit3.Name = "pedLimit3";
            this.pedLimit3.Price = 0D;
            // 
            // qeDripQty3
            // 
            resources.ApplyResources(this.qeDripQty3, "qeDripQty3");
            this.qeDripQty3.FormattingEnabled = true;
            this.qeDripQty3.Items.AddRange(new object[] {
            resources.GetString("qeDripQty3.Items"),
            resources.GetString("qeDripQty3.Items1"),
            resources.GetString("qeDripQty3.Items2"),
            resources.GetString("qeDripQty3.Items3"),
            resources.GetString("qeDripQty3.Items4"),
            resources.GetString("qeDripQty3.Items5"),
            resources.GetString("qeDripQty3.Items6"),
            resources.GetString("qeDripQty3.Items7")});
            this.qeDripQty3.MaxValue = 100;
            this.qeDripQty3.Name = "qeDripQty3";
            this.qeDripQty3.Value = 0;
            // 
            // factor1
            // 
            this.factor1.BackColor = System.Drawing.SystemColors.Window;
            this.factor1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.factor1, "factor1");
            this.factor1.MaxValue = 1000000D;
            this.factor1.MinValue = 0D;
            this.factor1.Name = "factor1";
            this.factor1.Price = 0D;
            // 
            // cbSellBuy3
            // 
            this.cbSellBuy3.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbSellBuy3.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbSellBuy3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbSellBuy3.DropDownHeight = 150;
            this.cbSellBuy3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSellBuy3.FormattingEnabled = true;
            resources.ApplyResources(this.cbSellBuy3, "cbSellBuy3");
            this.cbSellBuy3.Name = "cbSellBuy3";
            this.cbSellBuy3.SelectedValue = BRIRETO.Api.Values.Orders.OrderSide.Buy;
            // 
            // factor2
            // 
            this.factor2.BackColor = System.Drawing.SystemColors.Window;
            this.factor2.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.factor2, "factor2");
            this.factor2.MaxValue = 1000000D;
            this.factor2.MinValue = 0D;
            this.factor2.Name = "factor2";
            this.factor2.Price = 0D;
            // 
            // OSOTicket
            // 
            this.Controls.Add(this.commentsPanel);
            this.Controls.Add(this.orderTimeEditor);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            resources.ApplyResources(this, "$this");
            this.Name = "OSOTicket";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.commentsPanel.ResumeLayout(false);
            this.commentsPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
