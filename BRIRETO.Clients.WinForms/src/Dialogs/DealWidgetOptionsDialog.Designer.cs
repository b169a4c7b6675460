using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Controls.Selectors;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class DealWidgetOptionsDialog : DialogBase
            {
                private FwdDealWidgetOptions _options;
            
                #region Constructors

                /// <summary>
                /// Standard class constructor
                /// </summary>
                public DealWidgetOptionsDialog()
                {
                    InitializeComponent();
                }

                #endregion

            #region Public Static Methods

            /// <summary>
            /// Shows the modal dialog and returns the result
            /// </summary>
            public static bool ShowAndSetOptions(FwdDealWidgetOptions options)
            {
                using (DealWidgetOptionsDialog dlg = new DealWidgetOptionsDialog())
                {
                    dlg.Options = options;
                    DialogResult result = dlg.ShowDialog();
                    return result == DialogResult.OK;
                }
            }

            #endregion


            public FwdDealWidgetOptions Options
            {
                get { return _options; }
                set
                {
                    _options = value;
                    chbCancelWOonExitAll.Checked = Options.CancelWOonExitAll;
                    chbCancelWOonReverse.Checked = Options.CancelWOonReverse;
                    rbFOK.Checked = Options.DefaultFlag == OrderFlags.FillOrKill;
                    rbGTC.Checked = Options.DefaultFlag == OrderFlags.GTC;
                    rbDay.Checked = Options.DefaultFlag == OrderFlags.Day;
                    chbUseDefaultFlagForMkt.Checked = Options.UseDefaultFlagForMarketOrders;
                    if (Options is DealWidgetOptions)
                    {
                        //NOTE: DealWidgetOptions is subclass of FwdDealWidgetOptions
                        DealWidgetOptions opt = Options as DealWidgetOptions;
                        chbCurrencyPL.Checked = opt.CurrencyPnL;
                        chbOpenPL.Checked = opt.OpenPnL;
                        rbPLSMCurrency.Checked = opt.PnLShowMode == PnLShowMode.Currency;
                        rbPLSMPoints.Checked = opt.PnLShowMode == PnLShowMode.Points;
                        rbPLSMTicks.Checked = opt.PnLShowMode == PnLShowMode.Ticks;
                        chbUseDefaultFlagForLegs.Checked = opt.UseDefaultFlagForLegs;

                    }
                    else
                    {
                        chbUseDefaultFlagForLegs.Visible = false;
                        grDefaultFlag.Height -= chbUseDefaultFlagForLegs.Height;
                        grOptions.Visible = grPnLShowMode.Visible = false;
                        //Hide Options and PnLShowMode and reduce form
                        this.Height -= grOptions.Height + grPnLShowMode.Height;
                    }
                }
            }
            #region Элементы UI

            private System.ComponentModel.IContainer components = null;

            private void InitializeComponent()
                {
                    System.ComponentModel.ComponentResourceManager resources =
                        new System.ComponentModel.ComponentResourceManager(typeof(DealWidgetOptionsDialog));
                    this.btCancel = new System.Windows.Forms.Button();
                    this.btOK = new System.Windows.Forms.Button();
                    this.grPnLShowMode = new System.Windows.Forms.GroupBox();
                    this.rbPLSMTicks = new System.Windows.Forms.RadioButton();
                    this.rbPLSMPoints = new System.Windows.Forms.RadioButton();
                    this.rbPLSMCurrency = new System.Windows.Forms.RadioButton();
                    this.grWorkingOrders = new System.Windows.Forms.GroupBox();
                    this.chbCancelWOonReverse = new System.Windows.Forms.CheckBox();
                    this.chbCancelWOonExitAll = new System.Windows.Forms.CheckBox();
                    this.grOptions = new System.Windows.Forms.GroupBox();
                    this.chbCurrencyPL = new System.Windows.Forms.CheckBox();
                    this.chbOpenPL = new System.Windows.Forms.CheckBox();
                    this.grDefaultFlag = new System.Windows.Forms.GroupBox();
                    this.chbUseDefaultFlagForLegs = new System.Windows.Forms.CheckBox();
                    this.chbUseDefaultFlagForMkt = new System.Windows.Forms.CheckBox();
                    this.rbDay = new System.Windows.Forms.RadioButton();
                    this.rbFOK = new System.Windows.Forms.RadioButton();
                    this.rbGTC = new System.Windows.Forms.RadioButton();
                    this.grPnLShowMode.SuspendLayout();
                    this.grWorkingOrders.SuspendLayout();
                    this.grOptions.SuspendLayout();
                    this.grDefaultFlag.SuspendLayout();
                    this.SuspendLayout();
                    // 
                    // btCancel
                    // 
                    resources.ApplyResources(this.btCancel, "btCancel");
                    this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.btCancel.Name = "btCancel";
                    this.btCancel.UseVisualStyleBackColor = true;
                    // 
                    // btOK
                    // 
                    resources.ApplyResources(this.btOK, "btOK");
                    this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.btOK.Name = "btOK";
                    this.btOK.UseVisualStyleBackColor = true;
                    this.btOK.Click += new System.EventHandler(this.btOK_Click);
                    // 
                    // grPnLShowMode
                    // 
                    this.grPnLShowMode.Controls.Add(this.rbPLSMTicks);
                    this.grPnLShowMode.Controls.Add(this.rbPLSMPoints);
                    this.grPnLShowMode.Controls.Add(this.rbPLSMCurrency);
                    resources.ApplyResources(this.grPnLShowMode, "grPnLShowMode");
                    this.grPnLShowMode.Name = "grPnLShowMode";
                    this.grPnLShowMode.TabStop = false;
                    // 
                    // rbPLSMTicks
                    // 
                    resources.ApplyResources(this.rbPLSMTicks, "rbPLSMTicks");
                    this.rbPLSMTicks.Name = "rbPLSMTicks";
                    this.rbPLSMTicks.TabStop = true;
                    this.rbPLSMTicks.Tag = "Ticks";
                    this.rbPLSMTicks.UseVisualStyleBackColor = true;
                    // 
                    // rbPLSMPoints
                    // 
                    resources.ApplyResources(this.rbPLSMPoints, "rbPLSMPoints");
                    this.rbPLSMPoints.Name = "rbPLSMPoints";
                    this.rbPLSMPoints.TabStop = true;
                    this.rbPLSMPoints.Tag = "Points";
                    this.rbPLSMPoints.UseVisualStyleBackColor = true;
                    // 
                    // rbPLSMCurrency
                    // 
                    resources.ApplyResources(this.rbPLSMCurrency, "rbPLSMCurrency");
                    this.rbPLSMCurrency.Name = "rbPLSMCurrency";
                    this.rbPLSMCurrency.TabStop = true;
                    this.rbPLSMCurrency.Tag = "Currency";
                    this.rbPLSMCurrency.UseVisualStyleBackColor = true;
                    // 
                    // grWorkingOrders
                    // 
                    this.grWorkingOrders.Controls.Add(this.chbCancelWOonReverse);
                    this.grWorkingOrders.Controls.Add(this.chbCancelWOonExitAll);
                    resources.ApplyResources(this.grWorkingOrders, "grWorkingOrders");
                    this.grWorkingOrders.Name = "grWorkingOrders";
                    this.grWorkingOrders.TabStop = false;
                    // 
                    // chbCancelWOonReverse
                    // 
                    resources.ApplyResources(this.chbCancelWOonReverse, "chbCancelWOonReverse");
                    this.chbCancelWOonReverse.Name = "chbCancelWOonReverse";
                    this.chbCancelWOonReverse.UseVisualStyleBackColor = true;
                    // 
                    // chbCancelWOonExitAll
                    // 
                    resources.ApplyResources(this.chbCancelWOonExitAll, "chbCancelWOonExitAll");
                    this.chbCancelWOonExitAll.Name = "chbCancelWOonExitAll";
                    this.chbCancelWOonExitAll.UseVisualStyleBackColor = true;
                    // 
                    // grOptions
                    // 
                    this.grOptions.Controls.Add(this.chbCurrencyPL);
                    this.grOptions.Controls.Add(this.chbOpenPL);
                    resources.ApplyResources(this.grOptions, "grOptions");
                    this.grOptions.Name = "grOptions";
                    this.grOptions.TabStop = false;
                    // 
                    // chbCurrencyPL
                    // 
                    resources.ApplyResources(this.chbCurrencyPL, "chbCurrencyPL");
                    this.chbCurrencyPL.Name = "chbCurrencyPL";
                    this.chbCurrencyPL.UseVisualStyleBackColor = true;
                    // 
                    // chbOpenPL
                    // 
                    resources.ApplyResources(this.chbOpenPL, "chbOpenPL");
                    this.chbOpenPL.Name = "chbOpenPL";
                    this.chbOpenPL.UseVisualStyleBackColor = true;
                    // 
                    // grDefaultFlag
                    // 
                    this.grDefaultFlag.Controls.Add(this.chbUseDefaultFlagForLegs);
                    this.grDefaultFlag.Controls.Add(this.chbUseDefaultFlagForMkt);
                    this.grDefaultFlag.Controls.Add(this.rbDay);
                    this.grDefaultFlag.Controls.Add(this.rbFOK);
                    this.grDefaultFlag.Controls.Add(this.rbGTC);
                    resources.ApplyResources(this.grDefaultFlag, "grDefaultFlag");
                    this.grDefaultFlag.Name = "grDefaultFlag";
                    this.grDefaultFlag.TabStop = false;
                    // 
                    // chbUseDefaultFlagForLegs
                    // 
                    resources.ApplyResources(this.chbUseDefaultFlagForLegs, "chbUseDefaultFlagForLegs");
                    this.chbUseDefaultFlagForLegs.Name = "chbUseDefaultFlagForLegs";
                    this.chbUseDefaultFlagForLegs.UseVisualStyleBackColor = true;
                    // 
                    // chbUseDefaultFlagForMkt
                    // 
                    resources.ApplyResources(this.chbUseDefaultFlagForMkt, "chbUseDefaultFlagForMkt");
                    this.chbUseDefaultFlagForMkt.Name = "chbUseDefaultFlagForMkt";
                    this.chbUseDefaultFlagForMkt.UseVisualStyleBackColor = true;
                    // 
                    // rbDay
                    // 
                    resources.ApplyResources(this.rbDay, "rbDay");
                    this.rbDay.Name = "rbDay";
                    this.rbDay.TabStop = true;
                    this.rbDay.UseVisualStyleBackColor = true;
                    // 
                    // rbFOK
                    // 
                    resources.ApplyResources(this.rbFOK, "rbFOK");
                    this.rbFOK.Name = "rbFOK";
                    this.rbFOK.TabStop = true;
                    this.rbFOK.UseVisualStyleBackColor = true;
                    // 
                    // rbGTC
                    // 
                    resources.ApplyResources(this.rbGTC, "rbGTC");
                    this.rbGTC.Name = "rbGTC";
                    this.rbGTC.TabStop = true;
                    this.rbGTC.UseVisualStyleBackColor = true;
                    // 
                    // DealWidgetOptionsDialog
                    // 
                    resources.ApplyResources(this, "$this");
                    this.Controls.Add(this.grDefaultFlag);
                    this.Controls.Add(this.grPnLShowMode);
                    this.Controls.Add(this.grWorkingOrders);
                    this.Controls.Add(this.grOptions);
                    this.Controls.Add(this.btCancel);
                    this.Controls.Add(this.btOK);
                    this.Name = "DealWidgetOptionsDialog";
                    this.StoreParameters = false;
                    this.grPnLShowMode.ResumeLayout(false);
                    this.grPnLShowMode.PerformLayout();
                    this.grWorkingOrders.ResumeLayout(false);
                    this.grWorkingOrders.PerformLayout();
                    this.grOptions.ResumeLayout(false);
                    this.grDefaultFlag.ResumeLayout(false);
                    this.grDefaultFlag.PerformLayout();
                    this.ResumeLayout(false);

                }

                private System.Windows.Forms.Button btCancel;
                private System.Windows.Forms.Button btOK;
                private System.Windows.Forms.GroupBox grPnLShowMode;
                private System.Windows.Forms.RadioButton rbPLSMTicks;
                private System.Windows.Forms.RadioButton rbPLSMPoints;
                private System.Windows.Forms.RadioButton rbPLSMCurrency;
                private System.Windows.Forms.GroupBox grWorkingOrders;
                private System.Windows.Forms.CheckBox chbCancelWOonReverse;
                private System.Windows.Forms.CheckBox chbCancelWOonExitAll;
                private System.Windows.Forms.GroupBox grOptions;
                private System.Windows.Forms.CheckBox chbCurrencyPL;
                private System.Windows.Forms.CheckBox chbOpenPL;
                private System.Windows.Forms.GroupBox grDefaultFlag;
                private System.Windows.Forms.RadioButton rbDay;
                private System.Windows.Forms.RadioButton rbFOK;
                private System.Windows.Forms.RadioButton rbGTC;
                private System.Windows.Forms.CheckBox chbUseDefaultFlagForMkt;
                private System.Windows.Forms.CheckBox chbUseDefaultFlagForLegs;

                #endregion

                #region Private Methods

                private void btOK_Click(object sender, EventArgs e)
                {
                    Options.CancelWOonExitAll = this.chbCancelWOonExitAll.Checked;
                    Options.CancelWOonReverse = this.chbCancelWOonReverse.Checked;
                    Options.DefaultFlag = this.rbFOK.Checked ? OrderFlags.FillOrKill : Options.DefaultFlag;
                    Options.DefaultFlag = this.rbGTC.Checked ? OrderFlags.GTC : Options.DefaultFlag;
                    Options.DefaultFlag = this.rbDay.Checked ? OrderFlags.Day : Options.DefaultFlag;
                    Options.UseDefaultFlagForMarketOrders = this.chbUseDefaultFlagForMkt.Checked;
                    if (Options is DealWidgetOptions)
                    {
                        DealWidgetOptions opt = Options as DealWidgetOptions;
                        opt.CurrencyPnL = this.chbCurrencyPL.Checked;
                        opt.OpenPnL = this.chbOpenPL.Checked;
                        opt.PnLShowMode = rbPLSMCurrency.Checked ? PnLShowMode.Currency : opt.PnLShowMode;
                        opt.PnLShowMode = rbPLSMPoints.Checked ? PnLShowMode.Points : opt.PnLShowMode;
                        opt.PnLShowMode = rbPLSMTicks.Checked ? PnLShowMode.Ticks : opt.PnLShowMode;
                        opt.UseDefaultFlagForLegs = chbUseDefaultFlagForLegs.Checked;
                    }
                }


                /// <summary>
                /// Handles the Dispose event by cleaning up unmanaged resources
                /// </summary>
                protected override void Dispose(bool disposing)
                {
                    if (disposing && (components != null))
                    {
                        components.Dispose();
                    }
                    base.Dispose(disposing);
                }

                #endregion
            }
}
