/*
 * Lets the user pick an account, an optional contract and a date period, sends that as an
 * asynchronous report request to a performance-analysis web service, and shows the reply in
 * statistics, purchase-and-sale, open-position and chart tabs. The request click builds the
 * request, clears the lists and disables the action. The completion handler moves back to the UI
 * thread, re-enables the action, and either turns a failed status into an alert or passes the
 * response to ShowResult. ShowResult stores the response in currentResult, which Transactions,
 * OpenTransactions and ReloadChart all read. Handlers added in OnShow are removed in OnHide.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Controls.Selectors;
using BRIRETO.Clients.WinForms.Views.PerformanceAnalyze;
using BRIRETO.Clients.WinForms.Web_References.PerformanceAnalyzeService;
using BRIRETO.Domain.Common.Logging;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;
using LanguageExt.UnsafeValueAccess;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.WinForms.Panels
{
    [BusinessPanel("Performance Analyze", MultipleMode = MultipleMode.Single)]
    public class PerformanceAnalyzePanel : BasePanel
    {
        /// <summary>
        /// Indexed by the integer value of each DatePeriod, so the order must follow the enum's
        /// numeric values; FillPeriods falls back to the enum name for values outside the array.
        /// </summary>
        private static readonly string[] DataPeriodDescriptions = new[]
        {
            "Today (FIFO)", "Today", "Yesterday", "This Week", "Last Week", "This Month", "Last Month",
            "Last 3 Month", "Last 6 Month", "Last 12 Month", "This Year", "Last Year"
        };

        /// <summary>
        /// Built in the constructor and filled only by ReloadChart.
        /// </summary>
        private readonly PresentationChartControlBase chartControl;
        /// <summary>
        /// Holds the last response that reached ShowResult and stays null until then; ReloadChart
        /// checks for null and returns early.
        /// </summary>
        private ReportResponse currentResult;
        private PerformanceAnalyzeService service;

        public PerformanceAnalyzePanel()
        {
            // Must run first, because tpChart and cbPeriod are created here and used by the next
            // lines.
            InitializeComponent();
            chartControl = Classes.Global.ChartStub.CreateNewPresentationChart(this);
            tpChart.Controls.Add(chartControl);
            chartControl.Name = "chartControl";
            chartControl.Dock = DockStyle.Fill;
            FillPeriods();
        }

        /// <summary>
        /// Builds a fresh FillID lookup on every read, so callers copy it to a local once. If two
        /// transactions share a FillID, the later one wins, because the indexer overwrites instead
        /// of throwing like Add.
        /// </summary>
        private Dictionary<int, Transaction> Transactions
        {
            get
            {
                var result = new Dictionary<int, Transaction>(currentResult.RawData.Transactions.Length);
                foreach (var transaction in currentResult.RawData.Transactions)
                    result[transaction.FillID] = transaction;
                return result;
            }
        }

        /// <summary>
        /// Counts a transaction as open while its paired quantity is below its absolute quantity,
        /// for example Quantity -5 with PairedQty 3, and only if the client knows its base
        /// contract.
        /// </summary>
        private IEnumerable<Transaction> OpenTransactions =>
            currentResult.RawData.Transactions.NotNull()
                .Where(x => x.PairedQty < Math.Abs(x.Quantity) && Client.Contracts.Base.Get(BaseContractID.Create(x.BaseContractID)) != null);

        /// <summary>
        /// Created lazily, with the completion handler attached once at creation, so reusing this
        /// instance never stacks subscriptions.
        /// </summary>
        private PerformanceAnalyzeService Service
        {
            get
            {
                if (service == null)
                {
                    service = new PerformanceAnalyzeService();
                    service.GetAnalyzeReportCompleted += ServiceOnGetAnalyzeReportCompleted;
                }
                return service;
            }
        }

        /// <summary>
        /// The cast works because FillPeriods sets ValueMember to the Key, which holds the
        /// DatePeriod.
        /// </summary>
        private DatePeriod CurrentPeriod => (DatePeriod)cbPeriod.SelectedValue;

        /// <summary>
        /// Decides whether the Open Positions tab is shown for a request.
        /// </summary>
        private bool IsToday => CurrentPeriod == DatePeriod.Today || CurrentPeriod == DatePeriod.TodayFIFO;

        private ITalriTia Client => Global.Client;

        private void FillPeriods()
        {
            // Pairs each DatePeriod with its label; a value whose integer is 3 shows "This Week",
            // while a negative value or one of 12 or more shows its enum name.
            cbPeriod.DataSource = GFEnum<DatePeriod>.GetValues()
                .Select(
                    x =>
                    {
                        var realx = (int)x;
                        var value = realx >= 0 && realx < DataPeriodDescriptions.Length
                            ? DataPeriodDescriptions[realx]
                            : x.ToString();
                        return new KeyValuePair<DatePeriod, string>(x, value);
                    }).ToArray();

            cbPeriod.DisplayMember = "Value";
            cbPeriod.ValueMember = "Key";
        }

        /// <summary>
        /// Selects each tab page in turn, so every page is shown once, and then returns to the
        /// first page. This is skipped in the designer.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode)
                return;

            for (var i = 0; i < tabControl.TabPages.Count; i++)
            {
                tabControl.SelectedIndex = i;
            }
            tabControl.SelectedIndex = 0;
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Subscribed here and removed in OnHide, in matching pairs, so repeated show and hide
            // never adds the handler twice.
            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;

            lvOpenPositions.List.AllPricesReceived += ReloadChart;

            TrySelectFirstAvailableAccount();
        }

        protected override void OnHide()
        {
            lvOpenPositions.List.AllPricesReceived -= ReloadChart;

            Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
            base.OnHide();
        }

        private void TalriTia_OnLoginCompleted(ITalriTia a, LoginCompleteEventArgs __) => TrySelectFirstAvailableAccount();

        /// <summary>
        /// Account types that TrySelectFirstAvailableAccount prefers when it picks a default
        /// account.
        /// </summary>
        private static bool IsFutureAccount(AccountType accountType)
        {
            return accountType == AccountType.Margin ||
                accountType == AccountType.Banking ||
                accountType == AccountType.TradingDesk ||
                accountType == AccountType.Future ||
                accountType == AccountType.Trader;
        }

        /// <summary>
        /// Acts only when no account is selected and a multi-asset selection exists. It takes the
        /// first account with a preferred type, else the first account of the first allocation
        /// block, else the account of First, which may be null.
        /// </summary>
        private void TrySelectFirstAvailableAccount()
        {
            if (cbAccount.SelectedValue == null && Classes.Hub.Accounts.SelectedMultiAssetAob.Value != null)
            {
                cbAccount.SelectedValue = Classes.Hub.Accounts.SelectedMultiAssetAob.Value.AccountOrBlocks
                    .FirstOrDefault(x => IsFutureAccount(x.Account.Type))?.Account
                    ?? Classes.Hub.Accounts.SelectedMultiAssetAob.Value.AccountOrBlocks
                        .FirstOrDefault(x => x.AllocationBlock != null)?.AllocationBlock.Items.Values
                        .First().Account
                    ?? Classes.Hub.Accounts.SelectedMultiAssetAob.Value.First
                        .Map(aob => aob.Account).ValueUnsafe();
            }
        }

        /// <summary>
        /// Service callbacks can arrive off the UI thread, so the call is re-posted with
        /// BeginInvoke and handled again on the UI thread. A disposed panel ignores the callback.
        /// </summary>
        private void ServiceOnGetAnalyzeReportCompleted(object sender, GetAnalyzeReportCompletedEventArgs arg)
        {
            if (IsDisposed)
                return;

            if (InvokeRequired)
            {
                BeginInvoke(new GetAnalyzeReportCompletedEventHandler(ServiceOnGetAnalyzeReportCompleted), sender,
                    arg);
                return;
            }
            // Runs before the cancel check, so the Request action is re-enabled even when the call
            // was cancelled.
            ChangeRequestStatus(false);

            if (arg.Cancelled)
                return;

            tabControl.SelectedTab = tpStatistics;

            // An empty message means success: ShowResult ran, or the status was not matched by the
            // switch, and the method returns without an alert.
            var msg = string.Empty;

            if (arg.Error != null)
                msg = "Get Performance Analyze Report error: " + arg.Error.Message;
            else if (!arg.Result.RequestStatusSpecified)
                msg = "Request status is not specified";
            else
            {
                switch (arg.Result.RequestStatus)
                {
                    case RequestStatus.NotAuthorized:
                        msg = "The user is not authorized";
                        break;
                    case RequestStatus.IncorrectRequest:
                        msg = "Incorrect request";
                        break;
                    case RequestStatus.NoInitialLiq:
                        msg = "No Initial Liquidity for requested dates";
                        break;
                    case RequestStatus.DataConsistencyError:
                        msg = "Data consistency error";
                        break;
                    case RequestStatus.PositionsConsistencyError:
                        msg = "Wrong positions info";
                        break;
                    case RequestStatus.UnknownError:
                        msg = "Unknown Error";
                        break;
                    case RequestStatus.Done:
                        // A Done status with null or empty statistics counts as a failure for the
                        // user, so ShowResult is never called with empty statistics.
                        if (arg.Result.Statistics == null || arg.Result.Statistics.Length == 0)
                            msg = "Report done but no data received. Try to change report parameters and repeat request.";
                        else
                            ShowResult(arg.Result);
                        break;
                }
            }

            if (string.IsNullOrEmpty(msg))
                return;

            // The alert is shown first, then the same text is logged as an error.
            MessageDialog.AlertLocalized(FindForm(), msg);

            Log.WriteLine(Severity.Error, msg);
        }

        private void ShowResult(ReportResponse result)
        {
            lvStats.List.Clear();

            // Must be set before the Transactions property is read below, because that property
            // reads currentResult.
            currentResult = result;

            foreach (var stat in result.Statistics.NotNull())
            {
                lvStats.List.Add(new Statistics(stat));
            }

            var transactions = Transactions;

            // Each pair is joined to its two fills by FillID1 and FillID2; a fill ID missing from
            // the transactions makes the dictionary indexer throw.
            lvPurchaseAndSale.List.Load(result.RawData.Pairs.NotNull()
                .Select(pair => new PurchaseAndSale(pair, transactions[pair.FillID1], transactions[pair.FillID2])));

            lvOpenPositions.List.Load(OpenTransactions.Select(x => new OpenPosition(x)));

            ReloadChart();
        }

        /// <summary>
        /// Draws closed pairs and open transactions together. It is called after each result and
        /// again whenever the open-positions list reports that all prices have arrived, so open
        /// trades pick up current prices.
        /// </summary>
        private void ReloadChart()
        {
            if (currentResult == null)
                return;

            var transactions = Transactions;

            chartControl.ReloadChart(
                currentResult.RawData.Pairs.NotNull()
                    .Select(x => (ITrade)new Trade(x, transactions[x.FillID1], transactions[x.FillID2]))
                    .Concat(OpenTransactions.Select(TransactionToTrade)));
        }

        /// <summary>
        /// LastPrice is set only when the contract resolves and has a current price; otherwise it
        /// keeps whatever the Trade constructor gave it.
        /// </summary>
        private Trade TransactionToTrade(Transaction transaction)
        {
            var newtrade = new Trade(transaction);
            var price = Client.Contracts.GetElectronicOrPit(transaction.ContractID)?.CurrentPrice;
            if (price != null)
                newtrade.LastPrice = price.LastPrice;
            return newtrade;
        }

        private void actRequestReport_Click(object sender, EventArgs e)
        {
            var settings = Global.LoginSettings;
            // Two specific server values use the URL from UIGlobal; any other server gets the
            // service path appended. The URL is set even when no account is selected.
            if (settings.WebServerUrl != "http://dev-server-1.example/" && settings.WebServerUrl != "http://dev-server-2.example")
                Service.Url = settings.WebServerUrl + "/PerformanceAnalyze/PerformanceAnalyzeService.svc";
            else
                Service.Url = UIGlobal.PerformanceAnalyzeServiceUrl;
            if (cbAccount.SelectedValue == null)
                return;

            var request = new ReportRequest()
            {
                UserName = Global.LoggedUserName,
                Password = Global.LoggedUserPassword,
                Period = CurrentPeriod,
                AccountID = cbAccount.SelectedValue.ID.Value
            };
            // The contract is optional; ContractIDSpecified must be set with ContractID so the
            // value is sent.
            if (cbMarket.SelectedValue != null)
            {
                request.ContractID = Convert.ToInt32(cbMarket.SelectedValue.ID.Value);
                request.ContractIDSpecified = true;
            }

            // Order matters: old rows are cleared and the tabs reshaped before the action is
            // disabled and the asynchronous call starts.
            ClearData();
            SetupOpenPositionsTab(IsToday);
            ChangeRequestStatus(true);
            Service.GetAnalyzeReportAsync(request);
        }

        /// <summary>
        /// Removes the Open Positions tab for periods other than today. When it comes back, it is
        /// inserted before Purchase And Sale, which restores the designer order.
        /// </summary>
        private void SetupOpenPositionsTab(bool isToday)
        {
            if (!isToday)
            {
                tabControl.TabPages.Remove(tpOpenPositions);
                return;
            }

            if (tabControl.TabPages.IndexOf(tpOpenPositions) < 0)
            {
                tabControl.TabPages.Insert(tabControl.TabPages.IndexOf(tpPurchaseAndSale),
                    tpOpenPositions);
            }
        }

        /// <summary>
        /// Empties the three lists only; currentResult and the chart keep the previous report until
        /// the next ShowResult.
        /// </summary>
        private void ClearData()
        {
            lvStats.List.Clear();
            lvOpenPositions.List.Clear();
            lvPurchaseAndSale.List.Clear();
        }

        /// <summary>
        /// bRequest is bound to this action through actionList, so the button follows both the
        /// enabled state and the text.
        /// </summary>
        private void ChangeRequestStatus(bool isProcessing)
        {
            actRequestReport.Enabled = !isProcessing;
            actRequestReport.Text = isProcessing ? "Processing..." : "Request";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private IContainer components;
        private ActionGroup groupCommon;
        private Action actRequestReport;
        private TabControl tabControl;
        private TabPage tpStatistics;
        private StatisticsExtListView lvStats;
        private TabPage tpOpenPositions;
        private OpenPositionsExtListView lvOpenPositions;
        private TabPage tpPurchaseAndSale;
        private TabPage tpChart;
        private PurchaseAndSaleExtListView lvPurchaseAndSale;
        private ToolStrip toolStripChart;
        private ToolStripLabel toolStripLabel1;
        private ToolStripComboBox cmbFilter;
        private ToolStripLabel toolStripLabel2;
        private ToolStripComboBox cmbData;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButton1;
        private AccountCombo cbAccount;
        private ContractLookup cbMarket;
        private Label lbAccount;
        private Label label1;
        private Panel panel2;
        private Panel panel1;
        /// <summary>
        /// Has no click handler of its own; the SetAction binding routes its click to
        /// actRequestReport_Click.
        /// </summary>
        private Button bRequest;
        private Panel panel3;
        private Label label2;
        private ComboBox cbPeriod;

        /// <summary>
        /// Builds a top strip, panel2, holding the account, symbol, period and request inputs,
        /// above panel3, which holds the tabs. panel3 is added before panel2, so the top-docked
        /// strip takes its space first and the tabs fill the rest.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var openPositionExtView = new OpenPositionExtView();
            var purchaseAndSaleExtView = new PurchaseAndSaleExtView();
            tabControl = new TabControl();
            tpStatistics = new TabPage();
            lvStats = new StatisticsExtListView();
            tpOpenPositions = new TabPage();
            lvOpenPositions = new OpenPositionsExtListView();
            tpPurchaseAndSale = new TabPage();
            lvPurchaseAndSale = new PurchaseAndSaleExtListView();
            tpChart = new TabPage();
            toolStripChart = new ToolStrip();
            toolStripLabel1 = new ToolStripLabel();
            cmbFilter = new ToolStripComboBox();
            toolStripLabel2 = new ToolStripLabel();
            cmbData = new ToolStripComboBox();
            toolStripSeparator1 = new ToolStripSeparator();
            toolStripButton1 = new ToolStripButton();
            label1 = new Label();
            lbAccount = new Label();
            cbAccount = new AccountCombo();
            cbMarket = new ContractLookup();
            panel2 = new Panel();
            panel1 = new Panel();
            bRequest = new Button();
            panel3 = new Panel();
            groupCommon = new ActionGroup();
            actRequestReport = new Action();
            cbPeriod = new ComboBox();
            label2 = new Label();
            ((ISupportInitialize)(actionList)).BeginInit();
            tabControl.SuspendLayout();
            tpStatistics.SuspendLayout();
            tpOpenPositions.SuspendLayout();
            tpPurchaseAndSale.SuspendLayout();
            toolStripChart.SuspendLayout();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            panel3.SuspendLayout();
            SuspendLayout();
            // 
            // actionList
            // 
            actionList.ActionGroups.Add(groupCommon);
            // 
            // tabControl
            // 
            tabControl.Controls.Add(tpStatistics);
            tabControl.Controls.Add(tpOpenPositions);
            tabControl.Controls.Add(tpPurchaseAndSale);
            tabControl.Controls.Add(tpChart);
            tabControl.Dock = DockStyle.Fill;
            tabControl.Location = new System.Drawing.Point(0, 0);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.Size = new System.Drawing.Size(803, 431);
            tabControl.TabIndex = 1;
            // 
            // tpStatistics
            // 
            tpStatistics.Controls.Add(lvStats);
            tpStatistics.Location = new System.Drawing.Point(4, 22);
            tpStatistics.Name = "tpStatistics";
            tpStatistics.Size = new System.Drawing.Size(795, 405);
            tpStatistics.TabIndex = 0;
            tpStatistics.Text = "Statistics";
            tpStatistics.UseVisualStyleBackColor = true;
            // 
            // lvStats
            // 
            lvStats.AutoColumnWidth = false;
            lvStats.CustomColor = CustomColor.Fore;
            lvStats.Dock = DockStyle.Fill;
            lvStats.FullRowSelect = true;
            lvStats.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvStats.HideSelection = false;
            lvStats.Location = new System.Drawing.Point(0, 0);
            lvStats.MultiSelect = false;
            lvStats.Name = "lvStats";
            lvStats.Size = new System.Drawing.Size(795, 405);
            lvStats.SortColumn = "";
            lvStats.SortReverse = false;
            lvStats.TabIndex = 0;
            lvStats.UseCompatibleStateImageBehavior = false;
            lvStats.View = View.Details;
            lvStats.VirtualListSize = 43;
            lvStats.VirtualMode = true;
            // 
            // tpOpenPositions
            // 
            tpOpenPositions.Controls.Add(lvOpenPositions);
            tpOpenPositions.Location = new System.Drawing.Point(4, 22);
            tpOpenPositions.Name = "tpOpenPositions";
            tpOpenPositions.Size = new System.Drawing.Size(795, 405);
            tpOpenPositions.TabIndex = 1;
            tpOpenPositions.Text = "Open Positions";
            tpOpenPositions.UseVisualStyleBackColor = true;
            // 
            // lvOpenPositions
            // 
            lvOpenPositions.AllowColumnReorder = true;
            lvOpenPositions.ColumnView = openPositionExtView;
            lvOpenPositions.CustomColor = CustomColor.Fore;
            lvOpenPositions.Dock = DockStyle.Fill;
            lvOpenPositions.FullRowSelect = true;
            lvOpenPositions.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvOpenPositions.HideSelection = false;
            lvOpenPositions.Location = new System.Drawing.Point(0, 0);
            lvOpenPositions.MultiSelect = false;
            lvOpenPositions.Name = "lvOpenPositions";
            lvOpenPositions.SelectedObject = null;
            lvOpenPositions.Size = new System.Drawing.Size(795, 405);
            lvOpenPositions.SortColumn = "OpenPosition";
            lvOpenPositions.SortReverse = false;
            lvOpenPositions.TabIndex = 0;
            lvOpenPositions.UseCompatibleStateImageBehavior = false;
            lvOpenPositions.View = View.Details;
            lvOpenPositions.VirtualMode = true;
            // 
            // tpPurchaseAndSale
            // 
            tpPurchaseAndSale.Controls.Add(lvPurchaseAndSale);
            tpPurchaseAndSale.Location = new System.Drawing.Point(4, 22);
            tpPurchaseAndSale.Name = "tpPurchaseAndSale";
            tpPurchaseAndSale.Size = new System.Drawing.Size(795, 405);
            tpPurchaseAndSale.TabIndex = 2;
            tpPurchaseAndSale.Text = "Purchase And Sale";
            tpPurchaseAndSale.UseVisualStyleBackColor = true;
            // 
            // lvPurchaseAndSale
            // 
            lvPurchaseAndSale.AllowColumnReorder = true;
            lvPurchaseAndSale.ColumnView = purchaseAndSaleExtView;
            lvPurchaseAndSale.CustomColor = CustomColor.Fore;
            lvPurchaseAndSale.Dock = DockStyle.Fill;
            lvPurchaseAndSale.FullRowSelect = true;
            lvPurchaseAndSale.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvPurchaseAndSale.HideSelection = false;
            lvPurchaseAndSale.Location = new System.Drawing.Point(0, 0);
            lvPurchaseAndSale.MultiSelect = false;
            lvPurchaseAndSale.Name = "lvPurchaseAndSale";
            lvPurchaseAndSale.SelectedObject = null;
            lvPurchaseAndSale.Size = new System.Drawing.Size(795, 405);
            lvPurchaseAndSale.SortColumn = "PurchaseAndSale";
            lvPurchaseAndSale.SortReverse = false;
            lvPurchaseAndSale.TabIndex = 0;
            lvPurchaseAndSale.UseCompatibleStateImageBehavior = false;
            lvPurchaseAndSale.View = View.Details;
            lvPurchaseAndSale.VirtualMode = true;
            // 
            // tpChart
            // 
            tpChart.Location = new System.Drawing.Point(4, 22);
            tpChart.Name = "tpChart";
            tpChart.Size = new System.Drawing.Size(795, 405);
            tpChart.TabIndex = 2;
            tpChart.Text = "Charts";
            tpChart.UseVisualStyleBackColor = true;
            // 
            // toolStripChart
            // 
            toolStripChart.GripStyle = ToolStripGripStyle.Hidden;
            toolStripChart.Items.AddRange(new ToolStripItem[]
            {
                toolStripLabel1,
                cmbFilter,
                toolStripLabel2,
                cmbData,
                toolStripSeparator1,
                toolStripButton1
            });
            toolStripChart.Location = new System.Drawing.Point(0, 0);
            toolStripChart.Name = "toolStripChart";
            toolStripChart.Size = new System.Drawing.Size(100, 25);
            toolStripChart.TabIndex = 0;
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Size = new System.Drawing.Size(0, 22);
            // 
            // cmbFilter
            // 
            cmbFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFilter.Name = "cmbFilter";
            cmbFilter.Size = new System.Drawing.Size(121, 23);
            // 
            // toolStripLabel2
            // 
            toolStripLabel2.Name = "toolStripLabel2";
            toolStripLabel2.Size = new System.Drawing.Size(0, 0);
            // 
            // cmbData
            // 
            cmbData.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbData.Name = "cmbData";
            cmbData.Size = new System.Drawing.Size(121, 23);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 6);
            // 
            // toolStripButton1
            // 
            toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButton1.Name = "toolStripButton1";
            toolStripButton1.Size = new System.Drawing.Size(23, 4);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.ImeMode = ImeMode.NoControl;
            label1.Location = new System.Drawing.Point(209, 12);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(44, 13);
            label1.TabIndex = 14;
            label1.Text = "Symbol:";
            // 
            // lbAccount
            // 
            lbAccount.AutoSize = true;
            lbAccount.ImeMode = ImeMode.NoControl;
            lbAccount.Location = new System.Drawing.Point(15, 13);
            lbAccount.Name = "lbAccount";
            lbAccount.Size = new System.Drawing.Size(50, 13);
            lbAccount.TabIndex = 13;
            lbAccount.Text = "Account:";
            // 
            // cbAccount
            // 
            cbAccount.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            cbAccount.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            cbAccount.DrawMode = DrawMode.OwnerDrawFixed;
            cbAccount.DropDownHeight = 150;
            cbAccount.FormattingEnabled = true;
            cbAccount.IntegralHeight = false;
            cbAccount.Location = new System.Drawing.Point(71, 8);
            cbAccount.Name = "cbAccount";
            cbAccount.SelectedValue = null;
            cbAccount.Size = new System.Drawing.Size(121, 21);
            cbAccount.TabIndex = 2;
            // 
            // cbMarket
            // 
            cbMarket.BackColor = System.Drawing.Color.Transparent;
            cbMarket.Location = new System.Drawing.Point(259, 7);
            cbMarket.Name = "cbMarket";
            cbMarket.Size = new System.Drawing.Size(164, 21);
            cbMarket.TabIndex = 3;
            // 
            // panel2
            // 
            panel2.Controls.Add(label2);
            panel2.Controls.Add(cbPeriod);
            panel2.Controls.Add(panel1);
            panel2.Controls.Add(cbMarket);
            panel2.Controls.Add(cbAccount);
            panel2.Controls.Add(lbAccount);
            panel2.Controls.Add(label1);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Name = "panel2";
            panel2.Padding = new Padding(5);
            panel2.Size = new System.Drawing.Size(803, 70);
            panel2.TabIndex = 3;
            // 
            // panel1
            // 
            panel1.Controls.Add(bRequest);
            panel1.Dock = DockStyle.Right;
            panel1.Location = new System.Drawing.Point(704, 5);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(94, 60);
            panel1.TabIndex = 19;
            // 
            // bRequest
            // 
            actionList.SetAction(bRequest, "actRequestReport");
            bRequest.Location = new System.Drawing.Point(4, 3);
            bRequest.Name = "bRequest";
            bRequest.Size = new System.Drawing.Size(87, 23);
            bRequest.TabIndex = 0;
            bRequest.Text = "Request";
            bRequest.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            panel3.Controls.Add(tabControl);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new System.Drawing.Point(0, 70);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(803, 431);
            panel3.TabIndex = 4;
            // 
            // groupCommon
            // 
            groupCommon.Actions.AddRange(new Action[]
            {
                actRequestReport
            });
            groupCommon.Name = "groupCommon";
            groupCommon.Text = "Common";
            // 
            // actRequestReport
            // 
            actRequestReport.IntroductionDate = new System.DateTime(2013, 3, 20, 11, 43, 24, 515);
            actRequestReport.Name = "actRequestReport";
            actRequestReport.Text = "Request";
            actRequestReport.Click += actRequestReport_Click;
            // 
            // cbPeriod
            // 
            cbPeriod.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPeriod.FormattingEnabled = true;
            cbPeriod.Location = new System.Drawing.Point(71, 36);
            cbPeriod.Name = "cbPeriod";
            cbPeriod.Size = new System.Drawing.Size(121, 21);
            cbPeriod.TabIndex = 20;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.ImeMode = ImeMode.NoControl;
            label2.Location = new System.Drawing.Point(25, 39);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(40, 13);
            label2.TabIndex = 21;
            label2.Text = "Period:";
            // 
            // PerformanceAnalyzePanel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            Controls.Add(panel3);
            Controls.Add(panel2);
            Name = "PerformanceAnalyzePanel";
            Size = new System.Drawing.Size(803, 501);
            ((ISupportInitialize)(actionList)).EndInit();
            tabControl.ResumeLayout(false);
            tpStatistics.ResumeLayout(false);
            tpOpenPositions.ResumeLayout(false);
            tpPurchaseAndSale.ResumeLayout(false);
            toolStripChart.ResumeLayout(false);
            toolStripChart.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel1.ResumeLayout(false);
            panel3.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
