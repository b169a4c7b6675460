/*
 * Builds a query of the logged-in user's name and password, the report name, the UTC offset and
 * the chosen filters, and has a web page render the report inside an embedded browser. Opening
 * takes two loads: OpenReport stores the encoded parameters and navigates to the report page, and
 * when that page completes, webBrowser_DocumentCompleted writes them into a hidden field, submits
 * the page's form and clears them. The next completed page is treated as the rendered report, and
 * its file links are rewired to DownLoadFile. DownLoadFile, also used by the export buttons, adds
 * a download button to the tsDownload strip and starts it, and OnCancelled removes cancelled
 * downloads from the strip. The flags copied from ReportParameters at construction take effect in
 * ReportDialog_Load, which shows or hides panels and fills the selectors.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Clients.WinForms.Classes.Common;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Report;
using BRIRETO.Clients.WinForms.Classes.Report.Periods;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class ReportDialog : DialogBase
    {
        /// <summary>
        /// Preselected in cbAccount during Load. When null, the first item is selected instead.
        /// </summary>
        private readonly Api.Accounts.IAccount SelectedAccount;
        /// <summary>
        /// Gates both the visibility of pnlBaseSymbol, through its VisibleChanged handler, and the
        /// BaseSymbol query parameter.
        /// </summary>
        private readonly bool SelectBaseSymbol;
        private readonly bool ShowDate;
        /// <summary>
        /// When false, both pickers switch to short date format and are narrowed in Load.
        /// </summary>
        private readonly bool ShowTime;
        private readonly bool ShowExportToTXTButton;
        private readonly bool ShowExportToZIPButton;
        private readonly bool ShowExportToCSVButton;
        private readonly bool ShowExportToExcelButton;
        private readonly bool ShowExportToPDFButton;
        /// <summary>
        /// PeriodType.None hides the period selector, and every other value fills it from a
        /// PeriodItemCollection.
        /// </summary>
        private readonly PeriodType PeriodT;
        private readonly string ReportName;
        /// <summary>
        /// Sent to the server only when greater than zero.
        /// </summary>
        private readonly int OrderID_TicketID;
        private Panel pnlFunctions;
        private Button btnSet;
        private Panel pnlDates;
        private Panel pnlAccounts;
        private Panel pnlButtons;
        private DateTimePicker dpEnd;
        private DateTimePicker dpBegin;
        private Label label1;
        private Label label3;
        private ComboBox cbAccount;
        private Panel pnlBaseSymbol;
        private Controls.Selectors.BaseContractCombo cbBaseSymbol;
        private Label label4;
        private Label lEndDate;
        private WebBrowser webBrowser;
        private Label lLoading;
        /// <summary>
        /// Gates both the account panel, through pnlAccounts_VisibleChanged, and the AccountID
        /// parameter.
        /// </summary>
        private bool SelectAccount;
        private Panel pnlMain;
        private Panel pnlView;
        private Button btnView;
        private Panel pnlPDF;
        private Panel panel5;
        private Button btnPDF;
        private Panel pnlExcel;
        private Panel panel2;
        private Button btnExcel;
        private Panel pnlZIP;
        private Button btnZip;
        private Panel panel4;
        private Panel pnlTxt;
        private Button btnTxt;
        private Panel panel6;
        private Panel pnlCSV;
        private Button btnCSV;
        private Panel panel3;
        private ToolStrip tsDownload;
        private IContainer components;
 		private Panel pnlPeriod;
        private ComboBox cbPeriod;
        private Label label2;
        private string _DownloadFolder;
        /// <summary>
        /// Set by OpenReport and cleared by webBrowser_DocumentCompleted. Null means the next
        /// completed document is a rendered report rather than the page waiting for a submit.
        /// </summary>
        private string _ParametersForSubmit;
	/// <summary>
	/// Resolved lazily and cached, and queried again on each access while the cached value is null
	/// or empty.
	/// </summary>
	private string DownloadFolder
        {
            get
            {
                if (string.IsNullOrEmpty(_DownloadFolder))
                    _DownloadFolder = KnownFolders.GetDownloadsFolder();
                return _DownloadFolder;
            }
        }
        /// <summary>
        /// Chaining to this() runs InitializeComponent before the flags are copied. The flags are
        /// read only in ReportDialog_Load, which runs when the form is first shown.
        /// </summary>
        public ReportDialog(ReportParameters parameters) : this()
        {
            ReportName = parameters.ReportName;
            this.Text = parameters.Title;
            SelectAccount = parameters.SelectAccount;
            SelectBaseSymbol = parameters.SelectBaseSymbol;
            ShowTime = parameters.ShowTime;
            ShowDate = parameters.ShowDate;
            OrderID_TicketID = parameters.OrderID_TicketID;
            SelectedAccount = parameters.SelectedAccount;
            ShowExportToTXTButton = parameters.ShowExportToTXTButton;
            ShowExportToZIPButton = parameters.ShowExportToZipButton;
            ShowExportToCSVButton = parameters.ShowExportToCsvButton;
            ShowExportToPDFButton = parameters.ShowExportToPdfButton;
            ShowExportToExcelButton = parameters.ShowExportToExcelButton;
            PeriodT = parameters.PeriodType;
        }

        public ReportDialog()
        {
            StoreParameters = true;
            InitializeComponent();
        }
        /// <summary>
        /// Turns on dates and the PDF and Excel exports, with no period selector. The account
        /// picker is enabled only when an account is passed.
        /// </summary>
        public static void ShowReport(Api.Accounts.IAccount selectedAccount, string pReportName, string pTittle)
        {
            ShowReport(new ReportParameters
            {
                SelectedAccount = selectedAccount,
                ReportName = pReportName,
                Title = pTittle,
                SelectAccount = selectedAccount != null,
                ShowDate = true,
                ShowExportToPdfButton = true,
                ShowExportToExcelButton = true,
                PeriodType = PeriodType.None
            });
        }
        /// <summary>
        /// Show is modeless, so this returns as soon as the form is displayed.
        /// </summary>
        public static void ShowReport(ReportParameters parameters)
        {
            var bo = new ReportDialog(parameters);
            bo.Show();
        }

        /// <summary>
        /// With Encode true, only the user name and password are URL-encoded, and the report name
        /// and ID values are inserted as they are. TimeZone is the UTC offset in hours in invariant
        /// culture, so an offset of +5:30 is sent as 5.5.
        /// </summary>
        private string CreateParameters(bool Encode)
        {
            string passwd = Encode ? HttpUtility.UrlEncode(Global.LoggedUserPassword) : Global.LoggedUserPassword;
            string username = Encode ? HttpUtility.UrlEncode(Global.LoggedUserName) : Global.LoggedUserName;
            var parameters = string.Format(CultureInfo.InvariantCulture,
                "UserName={0}&Password={1}&ReportName={2}&TimeZone={3}",
                username, passwd, this.ReportName, Time.GetUtcOffset().TotalHours);
            // The quoted colon is emitted literally. For example, 5 Dec 2005 14:30 becomes
            // 12/05/2005 14:30.
            if (this.ShowDate)
                parameters += string.Format("&DateFrom={0}&DateTo={1}",
                    dpBegin.Value.ToString("MM/dd/yyyy HH\":\"mm", CultureInfo.InvariantCulture),
                    dpEnd.Value.ToString("MM/dd/yyyy HH\":\"mm", CultureInfo.InvariantCulture));
            // Index 0 is the localized "All" entry when more than one account exists, so "All"
            // sends no AccountID. With a single account, index 0 is that account and it is
            // likewise not sent.
            if (SelectAccount && this.cbAccount.SelectedIndex > 0)
                parameters += string.Format("&AccountID={0}", ((Api.Accounts.IAccount)this.cbAccount.SelectedItem).ID);
            if (SelectBaseSymbol && this.cbBaseSymbol.SelectedValue != null)
                parameters += string.Format("&BaseSymbol={0}",this.cbBaseSymbol.SelectedValue.Symbol);
            if (OrderID_TicketID > 0)
                parameters += $"&OrderID_TicketID={this.OrderID_TicketID}";
            return parameters;
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportDialog));
            this.pnlFunctions = new System.Windows.Forms.Panel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pnlCSV = new System.Windows.Forms.Panel();
            this.btnCSV = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pnlTxt = new System.Windows.Forms.Panel();
            this.btnTxt = new System.Windows.Forms.Button();
            this.panel6 = new System.Windows.Forms.Panel();
            this.pnlZIP = new System.Windows.Forms.Panel();
            this.btnZip = new System.Windows.Forms.Button();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pnlExcel = new System.Windows.Forms.Panel();
            this.btnExcel = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlPDF = new System.Windows.Forms.Panel();
            this.btnPDF = new System.Windows.Forms.Button();
            this.panel5 = new System.Windows.Forms.Panel();
            this.pnlView = new System.Windows.Forms.Panel();
            this.btnView = new System.Windows.Forms.Button();
            this.pnlDates = new System.Windows.Forms.Panel();
            this.dpEnd = new System.Windows.Forms.DateTimePicker();
            this.dpBegin = new System.Windows.Forms.DateTimePicker();
            this.lEndDate = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlPeriod = new System.Windows.Forms.Panel();
            this.cbPeriod = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlBaseSymbol = new System.Windows.Forms.Panel();
            this.cbBaseSymbol = new BRIRETO.Clients.WinForms.Controls.Selectors.BaseContractCombo();
            this.label4 = new System.Windows.Forms.Label();
            this.pnlAccounts = new System.Windows.Forms.Panel();
            this.cbAccount = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnSet = new System.Windows.Forms.Button();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.lLoading = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.tsDownload = new System.Windows.Forms.ToolStrip();
            this.pnlFunctions.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.pnlCSV.SuspendLayout();
            this.pnlTxt.SuspendLayout();
            this.pnlZIP.SuspendLayout();
            this.pnlExcel.SuspendLayout();
            this.pnlPDF.SuspendLayout();
            this.pnlView.SuspendLayout();
            this.pnlDates.SuspendLayout();
            this.pnlPeriod.SuspendLayout();
            this.pnlBaseSymbol.SuspendLayout();
            this.pnlAccounts.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlFunctions
            // 
            this.pnlFunctions.Controls.Add(this.pnlButtons);
            this.pnlFunctions.Controls.Add(this.pnlDates);
            this.pnlFunctions.Controls.Add(this.pnlPeriod);
            this.pnlFunctions.Controls.Add(this.pnlBaseSymbol);
            this.pnlFunctions.Controls.Add(this.pnlAccounts);
            resources.ApplyResources(this.pnlFunctions, "pnlFunctions");
            this.pnlFunctions.Name = "pnlFunctions";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.pnlCSV);
            this.pnlButtons.Controls.Add(this.pnlTxt);
            this.pnlButtons.Controls.Add(this.pnlZIP);
            this.pnlButtons.Controls.Add(this.pnlExcel);
            this.pnlButtons.Controls.Add(this.pnlPDF);
            this.pnlButtons.Controls.Add(this.pnlView);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // pnlCSV
            // 
            this.pnlCSV.Controls.Add(this.btnCSV);
            this.pnlCSV.Controls.Add(this.panel3);
            resources.ApplyResources(this.pnlCSV, "pnlCSV");
            this.pnlCSV.Name = "pnlCSV";
            // 
            // btnCSV
            // 
            resources.ApplyResources(this.btnCSV, "btnCSV");
            this.btnCSV.Name = "btnCSV";
            this.btnCSV.Click += new System.EventHandler(this.btnCSV_Click);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // pnlTxt
            // 
            this.pnlTxt.Controls.Add(this.btnTxt);
            this.pnlTxt.Controls.Add(this.panel6);
            resources.ApplyResources(this.pnlTxt, "pnlTxt");
            this.pnlTxt.Name = "pnlTxt";
            // 
            // btnTxt
            // 
            resources.ApplyResources(this.btnTxt, "btnTxt");
            this.btnTxt.Name = "btnTxt";
            this.btnTxt.Click += new System.EventHandler(this.btnTxt_Click);
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // pnlZIP
            // 
            this.pnlZIP.Controls.Add(this.btnZip);
            this.pnlZIP.Controls.Add(this.panel4);
            resources.ApplyResources(this.pnlZIP, "pnlZIP");
            this.pnlZIP.Name = "pnlZIP";
            // 
            // btnZip
            // 
            resources.ApplyResources(this.btnZip, "btnZip");
            this.btnZip.Name = "btnZip";
            this.btnZip.Click += new System.EventHandler(this.btnZIP_Click);
            //
            // panel4
            //
            this.panel4.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";

            //   
            // pnlExcel
            // 
            this.pnlExcel.Controls.Add(this.btnExcel);
            this.pnlExcel.Controls.Add(this.panel2);
            resources.ApplyResources(this.pnlExcel, "pnlExcel");
            this.pnlExcel.Name = "pnlExcel";
            // 
            // btnExcel
            // 
            resources.ApplyResources(this.btnExcel, "btnExcel");
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Click += new System.EventHandler(this.miExcel_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // pnlPDF
            // 
            this.pnlPDF.Controls.Add(this.btnPDF);
            this.pnlPDF.Controls.Add(this.panel5);
            resources.ApplyResources(this.pnlPDF, "pnlPDF");
            this.pnlPDF.Name = "pnlPDF";
            // 
            // btnPDF
            // 
            resources.ApplyResources(this.btnPDF, "btnPDF");
            this.btnPDF.Name = "btnPDF";
            this.btnPDF.Click += new System.EventHandler(this.miPDF_Click);
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // pnlView
            // 
            this.pnlView.Controls.Add(this.btnView);
            resources.ApplyResources(this.pnlView, "pnlView");
            this.pnlView.Name = "pnlView";
            // 
            // btnView
            // 
            resources.ApplyResources(this.btnView, "btnView");
            this.btnView.Name = "btnView";
            this.btnView.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // pnlDates
            // 
            this.pnlDates.Controls.Add(this.dpEnd);
            this.pnlDates.Controls.Add(this.dpBegin);
            this.pnlDates.Controls.Add(this.lEndDate);
            this.pnlDates.Controls.Add(this.label1);
            resources.ApplyResources(this.pnlDates, "pnlDates");
            this.pnlDates.Name = "pnlDates";
            // 
            // dpEnd
            // 
            resources.ApplyResources(this.dpEnd, "dpEnd");
            this.dpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpEnd.MinDate = new System.DateTime(2005, 1, 1, 0, 0, 0, 0);
            this.dpEnd.Name = "dpEnd";
            this.dpEnd.Value = new System.DateTime(2005, 12, 5, 0, 0, 0, 0);
            // 
            // dpBegin
            // 
            resources.ApplyResources(this.dpBegin, "dpBegin");
            this.dpBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpBegin.MinDate = new System.DateTime(2005, 1, 1, 0, 0, 0, 0);
            this.dpBegin.Name = "dpBegin";
            this.dpBegin.Value = new System.DateTime(2005, 12, 5, 0, 0, 0, 0);
            this.dpBegin.ValueChanged += new System.EventHandler(this.dpBegin_ValueChanged);
            // 
            // lEndDate
            // 
            resources.ApplyResources(this.lEndDate, "lEndDate");
            this.lEndDate.Name = "lEndDate";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // pnlPeriod
            //
            this.pnlPeriod.Controls.Add(this.cbPeriod);
            this.pnlPeriod.Controls.Add(this.label2);
            resources.ApplyResources(this.pnlPeriod, "pnlPeriod");
            this.pnlPeriod.Name = "pnlPeriod";
            // 
            // cbPeriod
            // 
            this.cbPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPeriod.FormattingEnabled = true;
            resources.ApplyResources(this.cbPeriod, "cbPeriod");
            this.cbPeriod.Name = "cbPeriod";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            //
            // pnlBaseSymbol
            //
            this.pnlBaseSymbol.Controls.Add(this.cbBaseSymbol);
            this.pnlBaseSymbol.Controls.Add(this.label4);
            resources.ApplyResources(this.pnlBaseSymbol, "pnlBaseSymbol");
            this.pnlBaseSymbol.Name = "pnlBaseSymbol";
            this.pnlBaseSymbol.VisibleChanged += new System.EventHandler(this.pnlBaseSymbol_VisibleChanged);
            // 
            // cbBaseSymbol
            // 
            this.cbBaseSymbol.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbBaseSymbol.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbBaseSymbol.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbBaseSymbol.DropDownHeight = 150;
            this.cbBaseSymbol.DropDownWidth = 300;
            this.cbBaseSymbol.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.cbBaseSymbol, "cbBaseSymbol");
            this.cbBaseSymbol.Name = "cbBaseSymbol";
            this.cbBaseSymbol.SelectedValue = null;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            //
            // pnlAccounts
            //
            this.pnlAccounts.Controls.Add(this.cbAccount);
            this.pnlAccounts.Controls.Add(this.label3);
            resources.ApplyResources(this.pnlAccounts, "pnlAccounts");
            this.pnlAccounts.Name = "pnlAccounts";
            this.pnlAccounts.VisibleChanged += new System.EventHandler(this.pnlAccounts_VisibleChanged);
            // 
            // cbAccount
            // 
            this.cbAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbAccount, "cbAccount");
            this.cbAccount.Name = "cbAccount";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            //
            // btnSet
            //
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.Name = "btnSet";
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // webBrowser
            // 
            resources.ApplyResources(this.webBrowser, "webBrowser");
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            this.webBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webBrowser_Navigated);
            this.webBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser_Navigating);
            // 
            // lLoading
            // 
            this.lLoading.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lLoading, "lLoading");
            this.lLoading.Name = "lLoading";
            // 
            // pnlMain
            // 
            this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlMain.Controls.Add(this.lLoading);
            this.pnlMain.Controls.Add(this.webBrowser);
            this.pnlMain.Controls.Add(this.tsDownload);
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Name = "pnlMain";
            // 
            // tsDownload
            // 
            resources.ApplyResources(this.tsDownload, "tsDownload");
            this.tsDownload.Name = "tsDownload";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlFunctions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.Name = "ReportDialog";
            this.ShowInTaskbar = true;
            this.Closed += new System.EventHandler(this.ReportDialog_Closed);
            this.Load += new System.EventHandler(this.ReportDialog_Load);
            this.pnlFunctions.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.pnlCSV.ResumeLayout(false);
            this.pnlTxt.ResumeLayout(false);
            this.pnlZIP.ResumeLayout(false);
            this.pnlExcel.ResumeLayout(false);
            this.pnlPDF.ResumeLayout(false);
            this.pnlView.ResumeLayout(false);
            this.pnlDates.ResumeLayout(false);
            this.pnlPeriod.ResumeLayout(false);
            this.pnlBaseSymbol.ResumeLayout(false);
            this.pnlAccounts.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Events
        private void ReportDialog_Load(object sender, EventArgs e)
        {
            // Skips loading the main form's icon in the designer.
            if (!DesignMode)
            {
                if (UIGlobal.MainForm != null)
                    Icon = UIGlobal.MainForm.Icon;
            }
            pnlDates.Visible = ShowDate;
            pnlTxt.Visible = ShowExportToTXTButton;
            pnlZIP.Visible = ShowExportToZIPButton;
            pnlCSV.Visible = ShowExportToCSVButton;
            pnlPDF.Visible = ShowExportToPDFButton;
            pnlExcel.Visible = ShowExportToExcelButton;
            pnlPeriod.Visible = PeriodT != PeriodType.None;
            if (ShowDate)
            {
                // Setting dpBegin first raises dpEnd.MinDate to today through
                // dpBegin_ValueChanged, so the end values set below must not be earlier than
                // today.
                dpBegin.Value = DateTime.Today;
                // Lets the start date go back to 1 January of the previous year. For example, on
                // any day in 2024 the earliest selectable date is 1 Jan 2023.
                dpBegin.MinDate = new DateTime(DateTime.Today.Year - 1, 1, 1);
                if (!ShowTime)
                {
                    dpBegin.Format = DateTimePickerFormat.Short;
                    dpEnd.Format = DateTimePickerFormat.Short;
                    dpEnd.Value = DateTime.Today;
                }
                else
                    dpEnd.Value = DateTime.Today.AddDays(1).AddMilliseconds(-1);
            }

            if (pnlPeriod.Visible)
            {
                cbPeriod.DisplayMember = "Name";
                cbPeriod.ValueMember = "ID";
                // Attached before DataSource and SelectedValue are set, so those selections raise
                // it and apply the default period's dates to the pickers.
                cbPeriod.SelectedIndexChanged+= cbPeriod_SelectedIndexChanged;
                var pic = new PeriodItemCollection(PeriodT);
                cbPeriod.DataSource = pic;
                cbPeriod.SelectedValue= pic.GetDefaultPeriodItemType();
            }
            if (!DesignMode)
            {
                // Accounts are sorted by Spec, and the "All" entry is added only when there are at
                // least two.
                var accounts = Global.Client.Accounts.Get().OrderBy(x => x.Spec).ToArray();
                cbAccount.Items.Clear();
                if (accounts.Length > 1)
                    cbAccount.Items.Add(Resources.Localize("All"));
                cbAccount.Items.AddRange(accounts);
                // IndexOf returns -1 when the given account is not in the list, which leaves
                // nothing selected.
                cbAccount.SelectedIndex = SelectedAccount != null ? cbAccount.Items.IndexOf(SelectedAccount) : (cbAccount.Items.Count > 0 ? 0 : -1);
                if (ShowDate && !ShowTime)
                {
                    // The chained assignments give both pickers the end picker's old width minus
                    // 40, and give the end picker and its label its old left edge minus 40. The
                    // panel shrinks by the 80 pixels saved.
                    dpBegin.Width = dpEnd.Width = dpEnd.Width - 40;
                    lEndDate.Left = dpEnd.Left = dpEnd.Left - 40;
                    pnlDates.Width -= 80;
                }
                // Shows the report with the default filters as soon as the form loads.
                OpenReport(string.Empty);
            }
        }
        private void cbPeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            var pi = cbPeriod.SelectedItem as PeriodItem;
            // Only the Custom period exposes the date pickers. Every other period computes its
            // range from the current picker values through GetPeriod.
            pnlDates.Visible = pi.ID == PeriodItemType.Custom;
            if (pi.ID != PeriodItemType.Custom)
            {
                var dateStart = dpBegin.Value;
                var dateEnd = dpEnd.Value;
                pi.GetPeriod(ref dateStart, ref dateEnd);
                // Setting the start date first moves dpEnd.MinDate before the end date is
                // assigned.
                dpBegin.Value = dateStart;
                dpEnd.Value = dateEnd;
                return;
            }
            if (dpBegin.Value == new DateTime(2100, 1, 1))
            {
                dpBegin.Value = DateTime.Today;
                dpEnd.Value = DateTime.Today;
            }
        }

        private void ReportDialog_Closed(object sender, EventArgs e)
        { }

        private void miPDF_Click(object sender, EventArgs e)
        {
            DownLoadFile("pdf");
        }

        private void miClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            OpenReport(string.Empty);
        }

        /// <summary>
        /// Runs whenever the panel becomes visible and hides it again unless SelectAccount is set.
        /// The resulting second event sees Visible false and stops there.
        /// </summary>
        private void pnlAccounts_VisibleChanged(object sender, EventArgs e)
        {
            if (pnlAccounts.Visible)
                pnlAccounts.Visible = SelectAccount;
        }

        private void miExcel_Click(object sender, EventArgs e)
        {
            DownLoadFile("xls");
        }
       
        private void pnlBaseSymbol_VisibleChanged(object sender, EventArgs e)
        {
            if (pnlBaseSymbol.Visible)
                pnlBaseSymbol.Visible = SelectBaseSymbol;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The URL carries no query string, because the parameters reach the server by the form
        /// submit in webBrowser_DocumentCompleted. ext_parameters is appended unencoded. Disposed
        /// or COM browser errors are shown as localized alerts instead of being thrown.
        /// </summary>
        public void OpenReport(string ext_parameters)
        {
            try
            {
                var url = Global.LoginSettings.WebServerUrl + "/Reports/Report.aspx";
                _ParametersForSubmit = CreateParameters(true) + ext_parameters;
                webBrowser.Navigate(url);
            }
            catch (ObjectDisposedException)
            {
                MessageDialog.AlertLocalized(this, "The web browser component is not ready, please close reports and try again");
            }
            catch (COMException)
            {
                MessageDialog.AlertLocalized(this, "The web browser component is not ready, please try again later");
            }
        }

        public void DownLoadFile(string ext, string fileid = "")
        {
            this.tsDownload.Visible = true;

            // For example, "pdf" gives &format=pdf&ext=.pdf, and a non-empty fileid adds
            // &fileid=... after it.
            var extpar = "&format=" + ext + "&ext=." + ext;

            var ServerUrl = Global.LoginSettings.WebServerUrl + "/Reports/Report.aspx?";
            var Parameters = CreateParameters(true) + extpar + (string.IsNullOrEmpty(fileid) ? "" : string.Format("&fileid={0}", fileid));
            Image ProgressImg = Properties.Resources.progress;
            // This local shadows the tsDownload field, so the strip itself is reached through
            // this.tsDownload in this method.
            Controls.DownloadTSButton tsDownload;
            tsDownload = new Controls.DownloadTSButton(new Uri(ServerUrl), DownloadFolder, Parameters, ProgressImg);
            
            if (this.tsDownload.Items.Count > 0)
            {
                // New buttons go at index 0 with a separator after them, so the strip lists the
                // newest download first.
                this.tsDownload.Items.Insert(0, new ToolStripSeparator());
            }
            this.tsDownload.Items.Insert(0, tsDownload);

            tsDownload.Cancelled += OnCancelled;
            tsDownload.DownloadFile();
        }  

        /// <summary>
        /// Here tsDownload is the strip field. Buttons and separators alternate, so the separator
        /// to drop is the one that moves into the removed button's slot, or the one before it when
        /// the button was last. For example, cancelling B1 in [B2, S, B1] gives idx 2, the last
        /// index, so idx becomes 1 and removing B1 then S leaves [B2]. A lone button gives idx -1,
        /// and the emptied strip is hidden.
        /// </summary>
        private void OnCancelled(object sender, EventArgs e)
        {
            var downloadButton = (Controls.DownloadTSButton)sender;
            int idx = tsDownload.Items.IndexOf(downloadButton);
            if (idx == tsDownload.Items.Count - 1)
                idx--;
            this.tsDownload.Items.Remove(downloadButton);

            if (this.tsDownload.Items.Count > 0)
            {
                var separator = this.tsDownload.Items[idx] as ToolStripSeparator;
                if (separator != null)
                    this.tsDownload.Items.Remove(separator);
            }
            if (this.tsDownload.Items.Count == 0)
                tsDownload.Visible = false;
        }

        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // No pending parameters means this page is the submitted result, so its download links
            // are wired up and the loading label is hidden.
            if (_ParametersForSubmit == null)
            {
                ProcessDownloadElements();
                lLoading.Visible = false;
                return;
            }
            var document = webBrowser.Document;
            var element = document?.GetElementById("HiddenQueryString");
            if (element != null)
            {
                // The parameters, including the password, travel in the posted form rather than
                // the URL. They are cleared even when the hidden field is missing, so nothing is
                // submitted twice.
                element.SetAttribute("Value", _ParametersForSubmit);
                document.GetElementById("ReportMainForm").InvokeMember("submit");
            }
            _ParametersForSubmit = null;

        }

        private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
        }

        /// <summary>
        /// GetAttribute returns an empty string for a missing attribute. Each element with a fileid
        /// and no hc marker has its href and onclick neutralized, is marked with hc="1" and gets a
        /// click handler. The marker keeps a repeated pass from attaching the handler twice.
        /// </summary>
        private void ProcessDownloadElements()
        {
            var elements= webBrowser.Document.All;
            for (int i = 0; i < elements.Count; i++)
            { 
                if ((elements[i].GetAttribute("fileid") != string.Empty) && (elements[i].GetAttribute("hc") == string.Empty))
                {
                    if (elements[i].GetAttribute("href") != string.Empty)
                        elements[i].SetAttribute("href", "#");
                    if (elements[i].GetAttribute("onclick") != string.Empty)
                        elements[i].SetAttribute("onclick", "");
                    elements[i].SetAttribute("hc", "1");
                    elements[i].Click += ReportDialog_Click;
                }
             }
        }

        private void ReportDialog_Click(object sender, HtmlElementEventArgs e)
        {
           var element= (HtmlElement)sender;
           var fileid = element.GetAttribute("fileid");
           // Downloads as PDF when the element has no fileformat attribute.
           var fileformat= element.GetAttribute("fileformat")!= string.Empty? element.GetAttribute("fileformat"):"pdf";

           // Stops bubbling and the element's default action, so the browser does not navigate and
           // the file comes only through DownLoadFile.
           e.BubbleEvent = false;
           e.ReturnValue = false;
           DownLoadFile(fileformat, fileid);
        }

        private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Hidden again only in the no-pending-parameters branch of
            // webBrowser_DocumentCompleted.
            lLoading.Visible = true;
        }
        private void btnTxt_Click(object sender, EventArgs e)
        {
            DownLoadFile("txt");
        }

        private void dpBegin_ValueChanged(object sender, EventArgs e)
        {
            // Keeps the end from preceding the start. A DateTimePicker whose value falls below a
            // new MinDate is moved up to it.
            dpEnd.MinDate = dpBegin.Value;
        }

        private void btnZIP_Click(object sender, EventArgs e)
        {
            DownLoadFile("zip");
        }

        private void btnCSV_Click(object sender, EventArgs e)
        {
            DownLoadFile("csv");
        }
 

        #endregion
    }
}
