using System.Windows.Forms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.Clients.AutoX.Maps.Account;
using BRIRETO.Clients.AutoX.Maps.Extended;
using BRIRETO.Clients.AutoX.Maps.Symbol;
using BRIRETO.Clients.WinForms.Controls.Selectors;

namespace BRIRETO.Clients.AutoX.TS {
    public partial class TSCaptureSettingsForm {
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox1;
        private OpenFileDialog ofdWorkspace;
        private TextBox tbFrom;
        private Label label2;
        private GroupBox groupBox3;
        private CheckBox chkUseOutgoingSMTP;
        private GroupBox gbAuth;
        private CheckBox chkUseAuthentication;
        private TextBox tbPwd;
        private Label label4;
        private TextBox tbUser;
        private Label label3;
        private NumericUpDown nudRedirectPort;
        private Label label6;
        private TextBox tbHost;
        private Label label7;
        private GroupBox gbAccountMapping;
        private SplitContainer splitContainer1;
        private TabControl tabControl;
        private TabPage tpSimple;
        private AccountOrBlockCombo accountOrBlockCombo;
        private Panel panel1;
        private Button btnRemove;
        private Button btnAdd;
        private AccountMappingListView lvAccounts;
        private TabPage tpExtended;
        private GroupBox gbSymbols;
        private Button btnEdit;
        private Button btnRemoveSymbol;
        private Button btnAddSymbol;
        private SymbolMappingListView lvSymbols;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Button btnOK;
        private Button btnCancel;
        private ActionList actionList;
        private ActionGroup groupSymbols;
        private Action actAddSymbol;
        private Action actEditSymbol;
        private Action actRemoveSymbol;
        private ActionGroup groupAccounts;
        private Action actAddAccount;
        private Action actRemoveAccount;
        private CheckBox chkConfirmation;
        private CheckBox chkEnabled;
        private GroupBox groupBox2;
        private RadioButton rbConvertOnFilled;
        private RadioButton rbMarketOnFilled;
        private RadioButton rbSendASIS;
        private Label label5;
        private NumericUpDown nudFilledTimeout;
        private Label label1;
        private Label label9;
        private NumericUpDown nudDesynch;
        private Label label8;
        private CheckBox chkLimitIPE;
        private Action actDefaultSymbolMap;
        private Button button2;
        private ExtendedMapLineListView lvExtended;
        private Button btnRemoveExt;
        private Button button3;
        private ActionGroup groupExtended;
        private Action actAddExt;
        private Action actRemoveExt;
        private Action actEditExt;
        private Button button4;
        private Label label10;
        private TextBox tbNotifications;
        private Button btnSendTestMessage;
        private ActionGroup groupSMTP;
        private Action actTestMessage;
        private CheckBox chkRedirect;
        private CheckBox chkAddComment;
        private CheckBox chkSendMarketOnActive;
        private NumericUpDown nudPort;
        private Label label11;
        private NumericUpDown nudTicksDisplaced;
        private Label lbTicksDisplaced;

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TSCaptureSettingsForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkSendMarketOnActive = new System.Windows.Forms.CheckBox();
            this.chkLimitIPE = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.nudDesynch = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.nudTicksDisplaced = new System.Windows.Forms.NumericUpDown();
            this.lbTicksDisplaced = new System.Windows.Forms.Label();
            this.nudFilledTimeout = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.rbConvertOnFilled = new System.Windows.Forms.RadioButton();
            this.rbMarketOnFilled = new System.Windows.Forms.RadioButton();
            this.rbSendASIS = new System.Windows.Forms.RadioButton();
            this.chkConfirmation = new System.Windows.Forms.CheckBox();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.nudPort = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chkAddComment = new System.Windows.Forms.CheckBox();
            this.chkRedirect = new System.Windows.Forms.CheckBox();
            this.btnSendTestMessage = new System.Windows.Forms.Button();
            this.tbNotifications = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.chkUseOutgoingSMTP = new System.Windows.Forms.CheckBox();
            this.gbAuth = new System.Windows.Forms.GroupBox();
            this.chkUseAuthentication = new System.Windows.Forms.CheckBox();
            this.tbPwd = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbUser = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nudRedirectPort = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.tbHost = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbFrom = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gbAccountMapping = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpSimple = new System.Windows.Forms.TabPage();
            this.lvAccounts = new BRIRETO.Clients.AutoX.Maps.Account.AccountMappingListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.accountOrBlockCombo = new BRIRETO.Clients.WinForms.Controls.Selectors.AccountOrBlockCombo();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.tpExtended = new System.Windows.Forms.TabPage();
            this.button4 = new System.Windows.Forms.Button();
            this.btnRemoveExt = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.lvExtended = new BRIRETO.Clients.AutoX.Maps.Extended.ExtendedMapLineListView();
            this.gbSymbols = new System.Windows.Forms.GroupBox();
            this.button2 = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnRemoveSymbol = new System.Windows.Forms.Button();
            this.btnAddSymbol = new System.Windows.Forms.Button();
            this.lvSymbols = new BRIRETO.Clients.AutoX.Maps.Symbol.SymbolMappingListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.actionList = new BRIRETO.WinForms.ActionList.ActionList(this.components);
            this.groupSymbols = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actAddSymbol = new BRIRETO.WinForms.ActionList.Action();
            this.actEditSymbol = new BRIRETO.WinForms.ActionList.Action();
            this.actRemoveSymbol = new BRIRETO.WinForms.ActionList.Action();
            this.actDefaultSymbolMap = new BRIRETO.WinForms.ActionList.Action();
            this.groupAccounts = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actAddAccount = new BRIRETO.WinForms.ActionList.Action();
            this.actRemoveAccount = new BRIRETO.WinForms.ActionList.Action();
            this.groupExtended = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actAddExt = new BRIRETO.WinForms.ActionList.Action();
            this.actRemoveExt = new BRIRETO.WinForms.ActionList.Action();
            this.actEditExt = new BRIRETO.WinForms.ActionList.Action();
            this.groupSMTP = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actTestMessage = new BRIRETO.WinForms.ActionList.Action();
            this.ofdWorkspace = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDesynch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTicksDisplaced)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilledTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.gbAuth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRedirectPort)).BeginInit();
            this.gbAccountMapping.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tpSimple.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tpExtended.SuspendLayout();
            this.gbSymbols.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.chkSendMarketOnActive);
            this.groupBox1.Controls.Add(this.chkLimitIPE);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.nudDesynch);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.nudTicksDisplaced);
            this.groupBox1.Controls.Add(this.lbTicksDisplaced);
            this.groupBox1.Controls.Add(this.nudFilledTimeout);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.rbConvertOnFilled);
            this.groupBox1.Controls.Add(this.rbMarketOnFilled);
            this.groupBox1.Controls.Add(this.rbSendASIS);
            this.groupBox1.Controls.Add(this.chkConfirmation);
            this.groupBox1.Controls.Add(this.chkEnabled);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chkSendMarketOnActive
            // 
            resources.ApplyResources(this.chkSendMarketOnActive, "chkSendMarketOnActive");
            this.chkSendMarketOnActive.Name = "chkSendMarketOnActive";
            this.chkSendMarketOnActive.UseVisualStyleBackColor = true;
            // 
            // chkLimitIPE
            // 
            resources.ApplyResources(this.chkLimitIPE, "chkLimitIPE");
            this.chkLimitIPE.Name = "chkLimitIPE";
            this.chkLimitIPE.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // nudDesynch
            // 
            resources.ApplyResources(this.nudDesynch, "nudDesynch");
            this.nudDesynch.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudDesynch.Name = "nudDesynch";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // nudTicksDisplaced
            // 
            resources.ApplyResources(this.nudTicksDisplaced, "nudTicksDisplaced");
            this.nudTicksDisplaced.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudTicksDisplaced.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudTicksDisplaced.Name = "nudTicksDisplaced";
            this.nudTicksDisplaced.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // lbTicksDisplaced
            // 
            resources.ApplyResources(this.lbTicksDisplaced, "lbTicksDisplaced");
            this.lbTicksDisplaced.Name = "lbTicksDisplaced";
            // 
            // nudFilledTimeout
            // 
            resources.ApplyResources(this.nudFilledTimeout, "nudFilledTimeout");
            this.nudFilledTimeout.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudFilledTimeout.Name = "nudFilledTimeout";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // rbConvertOnFilled
            // 
            resources.ApplyResources(this.rbConvertOnFilled, "rbConvertOnFilled");
            this.rbConvertOnFilled.Name = "rbConvertOnFilled";
            this.rbConvertOnFilled.TabStop = true;
            this.rbConvertOnFilled.UseVisualStyleBackColor = true;
            // 
            // rbMarketOnFilled
            // 
            resources.ApplyResources(this.rbMarketOnFilled, "rbMarketOnFilled");
            this.rbMarketOnFilled.Name = "rbMarketOnFilled";
            this.rbMarketOnFilled.TabStop = true;
            this.rbMarketOnFilled.UseVisualStyleBackColor = true;
            this.rbMarketOnFilled.CheckedChanged += new System.EventHandler(this.rbMarketOnFilled_CheckedChanged);
            // 
            // rbSendASIS
            // 
            resources.ApplyResources(this.rbSendASIS, "rbSendASIS");
            this.rbSendASIS.Name = "rbSendASIS";
            this.rbSendASIS.TabStop = true;
            this.rbSendASIS.UseVisualStyleBackColor = true;
            // 
            // chkConfirmation
            // 
            resources.ApplyResources(this.chkConfirmation, "chkConfirmation");
            this.chkConfirmation.Name = "chkConfirmation";
            this.chkConfirmation.UseVisualStyleBackColor = true;
            // 
            // chkEnabled
            // 
            resources.ApplyResources(this.chkEnabled, "chkEnabled");
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // nudPort
            // 
            resources.ApplyResources(this.nudPort, "nudPort");
            this.nudPort.Maximum = new decimal(new int[] {
            16000,
            0,
            0,
            0});
            this.nudPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudPort.Name = "nudPort";
            this.nudPort.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.nudPort);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Controls.Add(this.tbFrom);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chkAddComment);
            this.groupBox3.Controls.Add(this.chkRedirect);
            this.groupBox3.Controls.Add(this.btnSendTestMessage);
            this.groupBox3.Controls.Add(this.tbNotifications);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.chkUseOutgoingSMTP);
            this.groupBox3.Controls.Add(this.gbAuth);
            this.groupBox3.Controls.Add(this.nudRedirectPort);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.tbHost);
            this.groupBox3.Controls.Add(this.label7);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // chkAddComment
            // 
            resources.ApplyResources(this.chkAddComment, "chkAddComment");
            this.chkAddComment.Name = "chkAddComment";
            this.chkAddComment.UseVisualStyleBackColor = true;
            // 
            // chkRedirect
            // 
            resources.ApplyResources(this.chkRedirect, "chkRedirect");
            this.chkRedirect.Name = "chkRedirect";
            this.chkRedirect.UseVisualStyleBackColor = true;
            // 
            // btnSendTestMessage
            // 
            this.actionList.SetAction(this.btnSendTestMessage, "actTestMessage");
            resources.ApplyResources(this.btnSendTestMessage, "btnSendTestMessage");
            this.btnSendTestMessage.Name = "btnSendTestMessage";
            this.btnSendTestMessage.UseVisualStyleBackColor = true;
            // 
            // tbNotifications
            // 
            resources.ApplyResources(this.tbNotifications, "tbNotifications");
            this.tbNotifications.Name = "tbNotifications";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // chkUseOutgoingSMTP
            // 
            resources.ApplyResources(this.chkUseOutgoingSMTP, "chkUseOutgoingSMTP");
            this.chkUseOutgoingSMTP.Name = "chkUseOutgoingSMTP";
            this.chkUseOutgoingSMTP.UseVisualStyleBackColor = true;
            // 
            // gbAuth
            // 
            this.gbAuth.Controls.Add(this.chkUseAuthentication);
            this.gbAuth.Controls.Add(this.tbPwd);
            this.gbAuth.Controls.Add(this.label4);
            this.gbAuth.Controls.Add(this.tbUser);
            this.gbAuth.Controls.Add(this.label3);
            resources.ApplyResources(this.gbAuth, "gbAuth");
            this.gbAuth.Name = "gbAuth";
            this.gbAuth.TabStop = false;
            // 
            // chkUseAuthentication
            // 
            resources.ApplyResources(this.chkUseAuthentication, "chkUseAuthentication");
            this.chkUseAuthentication.Name = "chkUseAuthentication";
            this.chkUseAuthentication.UseVisualStyleBackColor = true;
            // 
            // tbPwd
            // 
            resources.ApplyResources(this.tbPwd, "tbPwd");
            this.tbPwd.Name = "tbPwd";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbUser
            // 
            resources.ApplyResources(this.tbUser, "tbUser");
            this.tbUser.Name = "tbUser";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // nudRedirectPort
            // 
            resources.ApplyResources(this.nudRedirectPort, "nudRedirectPort");
            this.nudRedirectPort.Maximum = new decimal(new int[] {
            16000,
            0,
            0,
            0});
            this.nudRedirectPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRedirectPort.Name = "nudRedirectPort";
            this.nudRedirectPort.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbHost
            // 
            resources.ApplyResources(this.tbHost, "tbHost");
            this.tbHost.Name = "tbHost";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbFrom
            // 
            resources.ApplyResources(this.tbFrom, "tbFrom");
            this.tbFrom.Name = "tbFrom";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // gbAccountMapping
            // 
            this.gbAccountMapping.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.gbAccountMapping, "gbAccountMapping");
            this.gbAccountMapping.Name = "gbAccountMapping";
            this.gbAccountMapping.TabStop = false;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabControl);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gbSymbols);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tpSimple);
            this.tabControl.Controls.Add(this.tpExtended);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tpSimple
            // 
            this.tpSimple.Controls.Add(this.lvAccounts);
            this.tpSimple.Controls.Add(this.accountOrBlockCombo);
            this.tpSimple.Controls.Add(this.panel1);
            resources.ApplyResources(this.tpSimple, "tpSimple");
            this.tpSimple.Name = "tpSimple";
            this.tpSimple.UseVisualStyleBackColor = true;
            // 
            // lvAccounts
            // 
            this.lvAccounts.AllowColumnReorder = true;
            this.lvAccounts.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            resources.ApplyResources(this.lvAccounts, "lvAccounts");
            this.lvAccounts.FullRowSelect = true;
            this.lvAccounts.Name = "lvAccounts";
            this.lvAccounts.SelectedObject = null;
            this.lvAccounts.SortColumn = "AccountMapping";
            this.lvAccounts.SortReverse = false;
            this.lvAccounts.UseCompatibleStateImageBehavior = false;
            this.lvAccounts.View = System.Windows.Forms.View.Details;
            this.lvAccounts.VirtualMode = true;
            this.lvAccounts.EditorHidden += new BRIRETO.WinForms.ExtListView.EditableListView<AccountMapping, AccountMappingExtList>.OnHideEditorEvent(this.lvAccounts_OnHideEditor);
            this.lvAccounts.EditorShown += new BRIRETO.WinForms.ExtListView.EditableListView<AccountMapping, AccountMappingExtList>.OnShowEditorEvent(this.lvAccounts_OnShowEditor);
            this.lvAccounts.SelectedObjectChanged += new BRIRETO.WinForms.ExtListView.BaseExtListView<AccountMapping, AccountMappingExtList>.OnSelectedObjectChangedEvent(this.lvAccounts_OnSelectedObjectChanged);
            this.lvAccounts.SelectedIndexChanged += new System.EventHandler(this.lvAccounts_SelectedIndexChanged);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // accountOrBlockCombo
            // 
            this.accountOrBlockCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.accountOrBlockCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.accountOrBlockCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.accountOrBlockCombo.DropDownHeight = 150;
            this.accountOrBlockCombo.FormattingEnabled = true;
            resources.ApplyResources(this.accountOrBlockCombo, "accountOrBlockCombo");
            this.accountOrBlockCombo.Name = "accountOrBlockCombo";
            this.accountOrBlockCombo.SelectedValue = null;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnRemove);
            this.panel1.Controls.Add(this.btnAdd);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnRemove
            // 
            this.actionList.SetAction(this.btnRemove, "actRemoveAccount");
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            // 
            // btnAdd
            // 
            this.actionList.SetAction(this.btnAdd, "actAddAccount");
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // tpExtended
            // 
            this.tpExtended.Controls.Add(this.button4);
            this.tpExtended.Controls.Add(this.btnRemoveExt);
            this.tpExtended.Controls.Add(this.button3);
            this.tpExtended.Controls.Add(this.lvExtended);
            resources.ApplyResources(this.tpExtended, "tpExtended");
            this.tpExtended.Name = "tpExtended";
            this.tpExtended.UseVisualStyleBackColor = true;
            // 
            // button4
            // 
            this.actionList.SetAction(this.button4, "actEditExt");
            resources.ApplyResources(this.button4, "button4");
            this.button4.Name = "button4";
            this.button4.UseVisualStyleBackColor = true;
            // 
            // btnRemoveExt
            // 
            this.actionList.SetAction(this.btnRemoveExt, "actRemoveExt");
            resources.ApplyResources(this.btnRemoveExt, "btnRemoveExt");
            this.btnRemoveExt.Name = "btnRemoveExt";
            this.btnRemoveExt.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            this.actionList.SetAction(this.button3, "actAddExt");
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // lvExtended
            // 
            this.lvExtended.AllowColumnReorder = true;
            resources.ApplyResources(this.lvExtended, "lvExtended");
            this.lvExtended.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            this.lvExtended.FullRowSelect = true;
            this.lvExtended.Name = "lvExtended";
            this.lvExtended.SelectedObject = null;
            this.lvExtended.SortColumn = "ExtendedMapLine";
            this.lvExtended.SortReverse = false;
            this.lvExtended.UseCompatibleStateImageBehavior = false;
            this.lvExtended.View = System.Windows.Forms.View.Details;
            this.lvExtended.VirtualMode = true;
            // 
            // gbSymbols
            // 
            this.gbSymbols.Controls.Add(this.button2);
            this.gbSymbols.Controls.Add(this.btnEdit);
            this.gbSymbols.Controls.Add(this.btnRemoveSymbol);
            this.gbSymbols.Controls.Add(this.btnAddSymbol);
            this.gbSymbols.Controls.Add(this.lvSymbols);
            resources.ApplyResources(this.gbSymbols, "gbSymbols");
            this.gbSymbols.Name = "gbSymbols";
            this.gbSymbols.TabStop = false;
            // 
            // button2
            // 
            this.actionList.SetAction(this.button2, "actDefaultSymbolMap");
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // btnEdit
            // 
            this.actionList.SetAction(this.btnEdit, "actEditSymbol");
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            // 
            // btnRemoveSymbol
            // 
            this.actionList.SetAction(this.btnRemoveSymbol, "actRemoveSymbol");
            resources.ApplyResources(this.btnRemoveSymbol, "btnRemoveSymbol");
            this.btnRemoveSymbol.Name = "btnRemoveSymbol";
            this.btnRemoveSymbol.UseVisualStyleBackColor = true;
            // 
            // btnAddSymbol
            // 
            this.actionList.SetAction(this.btnAddSymbol, "actAddSymbol");
            resources.ApplyResources(this.btnAddSymbol, "btnAddSymbol");
            this.btnAddSymbol.Name = "btnAddSymbol";
            this.btnAddSymbol.UseVisualStyleBackColor = true;
            // 
            // lvSymbols
            // 
            this.lvSymbols.AllowColumnReorder = true;
            resources.ApplyResources(this.lvSymbols, "lvSymbols");
            this.lvSymbols.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            this.lvSymbols.FullRowSelect = true;
            this.lvSymbols.HideSelection = false;
            this.lvSymbols.Name = "lvSymbols";
            this.lvSymbols.SelectedObject = null;
            this.lvSymbols.SortColumn = "SymbolMapping";
            this.lvSymbols.SortReverse = false;
            this.lvSymbols.UseCompatibleStateImageBehavior = false;
            this.lvSymbols.View = System.Windows.Forms.View.Details;
            this.lvSymbols.VirtualMode = true;
            this.lvSymbols.DoubleClick += new System.EventHandler(this.lvSymbols_DoubleClick);
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader7
            // 
            resources.ApplyResources(this.columnHeader7, "columnHeader7");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupSymbols);
            this.actionList.ActionGroups.Add(this.groupAccounts);
            this.actionList.ActionGroups.Add(this.groupExtended);
            this.actionList.ActionGroups.Add(this.groupSMTP);
            this.actionList.DesignAtRuntime = false;
            this.actionList.Images = null;
            this.actionList.UpdateEnabled = true;
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // groupSymbols
            // 
            this.groupSymbols.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actAddSymbol,
            this.actEditSymbol,
            this.actRemoveSymbol,
            this.actDefaultSymbolMap});
            this.groupSymbols.Name = "groupSymbols";
            resources.ApplyResources(this.groupSymbols, "groupSymbols");
            // 
            // actAddSymbol
            // 
            this.actAddSymbol.Name = "actAddSymbol";
            resources.ApplyResources(this.actAddSymbol, "actAddSymbol");
            this.actAddSymbol.Click += new System.EventHandler(this.actAddSymbol_Click);
            // 
            // actEditSymbol
            // 
            this.actEditSymbol.Name = "actEditSymbol";
            resources.ApplyResources(this.actEditSymbol, "actEditSymbol");
            this.actEditSymbol.Click += new System.EventHandler(this.actEditSymbol_Click);
            // 
            // actRemoveSymbol
            // 
            this.actRemoveSymbol.Name = "actRemoveSymbol";
            resources.ApplyResources(this.actRemoveSymbol, "actRemoveSymbol");
            this.actRemoveSymbol.Click += new System.EventHandler(this.actRemoveSymbol_Click);
            // 
            // actDefaultSymbolMap
            // 
            this.actDefaultSymbolMap.Name = "actDefaultSymbolMap";
            resources.ApplyResources(this.actDefaultSymbolMap, "actDefaultSymbolMap");
            this.actDefaultSymbolMap.Click += new System.EventHandler(this.actDefaultSymbolMap_Click);
            // 
            // groupAccounts
            // 
            this.groupAccounts.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actAddAccount,
            this.actRemoveAccount});
            this.groupAccounts.Name = "groupAccounts";
            resources.ApplyResources(this.groupAccounts, "groupAccounts");
            // 
            // actAddAccount
            // 
            this.actAddAccount.Name = "actAddAccount";
            resources.ApplyResources(this.actAddAccount, "actAddAccount");
            this.actAddAccount.Click += new System.EventHandler(this.actAddAccount_Click);
            // 
            // actRemoveAccount
            // 
            this.actRemoveAccount.Name = "actRemoveAccount";
            resources.ApplyResources(this.actRemoveAccount, "actRemoveAccount");
            this.actRemoveAccount.Click += new System.EventHandler(this.actRemoveAccount_Click);
            // 
            // groupExtended
            // 
            this.groupExtended.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actAddExt,
            this.actRemoveExt,
            this.actEditExt});
            this.groupExtended.Name = "groupExtended";
            resources.ApplyResources(this.groupExtended, "groupExtended");
            // 
            // actAddExt
            // 
            this.actAddExt.Name = "actAddExt";
            resources.ApplyResources(this.actAddExt, "actAddExt");
            this.actAddExt.Click += new System.EventHandler(this.actAddExt_Click);
            // 
            // actRemoveExt
            // 
            this.actRemoveExt.Name = "actRemoveExt";
            resources.ApplyResources(this.actRemoveExt, "actRemoveExt");
            this.actRemoveExt.Click += new System.EventHandler(this.actRemoveExt_Click);
            // 
            // actEditExt
            // 
            this.actEditExt.Name = "actEditExt";
            resources.ApplyResources(this.actEditExt, "actEditExt");
            this.actEditExt.Click += new System.EventHandler(this.actEditExt_Click);
            // 
            // groupSMTP
            // 
            this.groupSMTP.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actTestMessage});
            this.groupSMTP.Name = "groupSMTP";
            resources.ApplyResources(this.groupSMTP, "groupSMTP");
            // 
            // actTestMessage
            // 
            this.actTestMessage.Name = "actTestMessage";
            resources.ApplyResources(this.actTestMessage, "actTestMessage");
            this.actTestMessage.Click += new System.EventHandler(this.actTestMessage_Click);
            // 
            // ofdWorkspace
            // 
            this.ofdWorkspace.AddExtension = false;
            this.ofdWorkspace.CheckFileExists = false;
            this.ofdWorkspace.CheckPathExists = false;
            this.ofdWorkspace.DefaultExt = "tsw";
            // 
            // TSCaptureSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gbAccountMapping);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "TSCaptureSettingsForm";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDesynch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTicksDisplaced)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilledTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.gbAuth.ResumeLayout(false);
            this.gbAuth.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRedirectPort)).EndInit();
            this.gbAccountMapping.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tpSimple.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tpExtended.ResumeLayout(false);
            this.gbSymbols.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
