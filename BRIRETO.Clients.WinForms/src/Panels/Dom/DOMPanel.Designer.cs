using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.SPHeader;
using Action = BRIRETO.WinForms.ActionList.Action;
using ActionGroup = BRIRETO.WinForms.ActionList.ActionGroup;

namespace BRIRETO.Clients.WinForms.Panels.Dom
{
    partial class DOMPanel
    {
        private TableLayoutPanel tblMain, tblPos, tblBreakeven, tblQty, tblScale, tblButtons;
        private Label lbPos, lbPnL, lbBreakeven, lbQty, lbScaleQty;
        private TextBox tbPos, tbPL;
        private PriceEditBox edBreakeven;
        private NumericUpDown nudQty, nudScaleQty;
        private Button btnBreakeven, btnNumpad, btnScaleOut, btnScaleIn;
        private Button btnBuyMKT, btnSellMKT, btnBuyBid, btnSellAsk, btnExitAtMkt, btnReverse, btnCancelAll;
        private Header hdrTop, hdrBottom;
        private Panel pnlDOM;
        internal DOMListBox DOMList;
        private DOMOptionsControl domOptionsControl;
        private ContextMenuStrip contextMenuStripPnL;
        private AutoWindowController awcNumpad, awcOptions;

        private ActionGroup groupTrade, groupCancel, groupView, groupTools;
        private Action actBuyMKT, actSellMKT, actBuyBid, actSellAsk, actExit, actReverse, actBreakeven, actBreakevenType,
            actScaleOut, actScaleIn, actCancelBids, actCancelOffers, actCancelAll, actOCO, actOSO, actStrategy,
            actOptions, actFlags, actStops, actBrackets, actShowXxxBrackets, actHistogram, actNumpad, actGoToLast,
            actLinkToQuotes, actOnTop, actSwitch, actChart, actPosTask, actSelectAccount;

        private static Action NewAction(string name, string text, System.EventHandler click, Keys shortcut = Keys.None)
        {
            var action = new Action { Name = name, Text = text, ToolTipText = text };
            if (shortcut != Keys.None)
                action.Shortcut = shortcut;
            if (click != null)
                action.Click += click;
            return action;
        }

        private static TableLayoutPanel NewRow(params Control[] controls)
        {
            var row = new TableLayoutPanel
            {
                Dock = DockStyle.Fill, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
                ColumnCount = controls.Length, RowCount = 1, Margin = new Padding(0)
            };
            for (int i = 0; i < controls.Length; i++)
            {
                row.ColumnStyles.Add(controls[i] is Label ? new ColumnStyle(SizeType.AutoSize) : new ColumnStyle(SizeType.Percent, 100F / controls.Length));
                controls[i].Dock = DockStyle.Fill;
                row.Controls.Add(controls[i], i, 0);
            }
            return row;
        }

        private static Label NewLabel(string text) => new Label { Text = text, AutoSize = true, TextAlign = ContentAlignment.MiddleLeft, Anchor = AnchorStyles.Left };

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ((System.ComponentModel.ISupportInitialize)actionList).BeginInit();
            SuspendLayout();

            actBuyMKT = NewAction("actBuyMKT", "Buy MKT", actBuyMKT_Click);
            actSellMKT = NewAction("actSellMKT", "Sell MKT", actSellMKT_Click);
            actBuyBid = NewAction("actBuyBid", "Buy Bid", actBuyBid_Click);
            actSellAsk = NewAction("actSellAsk", "Sell Ask", actSellAsk_Click);
            actExit = NewAction("actExit", "Exit at Mkt", actExit_Click);
            actReverse = NewAction("actReverse", "Reverse", actReverse_Click);
            actBreakeven = NewAction("actBreakeven", "Breakeven", actBreakeven_Click);
            actBreakevenType = NewAction("actBreakevenType", "Breakeven Type", null);
            actBreakevenType.HasCases = true;
            actBreakevenType.CaseClick += actBreakevenType_CaseClick;
            actScaleOut = NewAction("actScaleOut", "Scale Out", actScaleOut_Click);
            actScaleIn = NewAction("actScaleIn", "Scale In", actScaleIn_Click);
            actCancelBids = NewAction("actCancelBids", "Cancel Bids", actCancelBids_Click);
            actCancelOffers = NewAction("actCancelOffers", "Cancel Offers", actCancelOffers_Click);
            actCancelAll = NewAction("actCancelAll", "Cancel All", actCancelAll_Click);
            actOCO = NewAction("actOCO", "OCO", actOCO_Click);
            actOSO = NewAction("actOSO", "OSO", actOSO_Click);
            actStrategy = NewAction("actStrategy", "Strategy", null);
            actStrategy.HasCases = true;
            actStrategy.SplitButton = true;
            actOptions = NewAction("actOptions", "Options...", actOptions_Click);
            actFlags = NewAction("actFlags", "Order Flags", actFlags_Click);
            actStops = NewAction("actStops", "Stops", actStops_Click);
            actBrackets = NewAction("actBrackets", "Brackets", actBrackets_Click);
            actShowXxxBrackets = NewAction("actShowXxxBrackets", "Breakout Brackets", actShowXxxBrackets_Click);
            actHistogram = NewAction("actHistogram", "Histogram", actHistogram_Click);
            actNumpad = NewAction("actNumpad", "Numpad", actNumpad_Click);
            actGoToLast = NewAction("actGoToLast", "Go to Last", actGoToLast_Click, Keys.Home);
            actLinkToQuotes = NewAction("actLinkToQuotes", "Link to Quotes", actLinkToQuotes_Click);
            actOnTop = NewAction("actOnTop", "Always on Top", actOnTop_Click);
            actSwitch = NewAction("actSwitch", "Switch...", actSwitch_Click);
            actChart = NewAction("actChart", "Chart", actChart_Click);
            actPosTask = NewAction("actPosTask", "Position Task...", actPosTask_Click);
            actSelectAccount = NewAction("actSelectAccount", "<Account>", null);
            actSelectAccount.HasCases = true;
            actSelectAccount.Visible = false;
            actSelectAccount.CaseClick += actSelectAccount_CaseClick;

            groupTrade = new ActionGroup { Name = "groupTrade", Text = "Trade" };
            groupTrade.Actions.AddRange(new[] { actBuyMKT, actSellMKT, actBuyBid, actSellAsk, actExit, actReverse, actBreakeven, actBreakevenType, actScaleOut, actScaleIn });
            groupCancel = new ActionGroup { Name = "groupCancel", Text = "Cancel" };
            groupCancel.Actions.AddRange(new[] { actCancelBids, actCancelOffers, actCancelAll });
            groupView = new ActionGroup { Name = "groupView", Text = "View" };
            groupView.Actions.AddRange(new[] { actOCO, actOSO, actStrategy, actOptions, actFlags, actStops, actBrackets, actShowXxxBrackets, actHistogram, actNumpad, actGoToLast });
            groupTools = new ActionGroup { Name = "groupTools", Text = "Tools" };
            groupTools.Actions.AddRange(new[] { actLinkToQuotes, actOnTop, actSwitch, actChart, actPosTask, actSelectAccount });
            actionList.ActionGroups.AddRange(new[] { groupTrade, groupCancel, groupView, groupTools });
            actionList.Update += actionList_Update;

            // position and P/L
            lbPos = NewLabel("Position:");
            tbPos = new TextBox { Name = "tbPos", ReadOnly = true, TabStop = false };
            lbPnL = NewLabel("Open P/L:");
            tbPL = new TextBox { Name = "tbPL", ReadOnly = true, TabStop = false };
            contextMenuStripPnL = new ContextMenuStrip(components);
            foreach (var mode in new[] { PnLShowMode.Currency, PnLShowMode.Points, PnLShowMode.Ticks, PnLShowMode.Hide })
            {
                var item = new ToolStripMenuItem(mode.ToString()) { Tag = mode.ToString(), CheckOnClick = true };
                item.Click += PnLToolStripMenuItem_Click;
                contextMenuStripPnL.Items.Add(item);
            }
            tbPL.ContextMenuStrip = lbPnL.ContextMenuStrip = tbPos.ContextMenuStrip = contextMenuStripPnL;
            tblPos = NewRow(lbPos, tbPos, lbPnL, tbPL);
            tblPos.Name = "tblPos";

            // breakeven
            lbBreakeven = NewLabel("Breakeven price:");
            edBreakeven = new PriceEditBox { Name = "edBreakeven", MinValue = 0, MaxValue = 1000000000D };
            edBreakeven.TextChanged += edBreakeven_TextChanged;
            btnBreakeven = new Button { Name = "btnBreakeven", UseVisualStyleBackColor = true };
            tblBreakeven = NewRow(lbBreakeven, edBreakeven, btnBreakeven);
            tblBreakeven.Name = "tblBreakeven";
            tblBreakeven.AutoSize = false;
            tblBreakeven.Dock = DockStyle.None;
            tblBreakeven.Anchor = AnchorStyles.Left | AnchorStyles.Right;

            // quantities
            lbQty = NewLabel("Qty:");
            nudQty = new NumericUpDown { Name = "nudQty", Minimum = 0, Maximum = 99999, Value = 1 };
            nudQty.ValueChanged += nudQty_ValueChanged;
            nudQty.Enter += NumericEditorEnter;
            btnNumpad = new Button { Name = "btnNumpad", UseVisualStyleBackColor = true };
            tblQty = NewRow(lbQty, nudQty, btnNumpad);
            tblQty.Name = "tblQty";

            lbScaleQty = NewLabel("Scale qty:");
            nudScaleQty = new NumericUpDown { Name = "nudScaleQty", Minimum = 0, Maximum = 99999 };
            nudScaleQty.ValueChanged += nudScaleQty_ValueChanged;
            nudScaleQty.Enter += NumericEditorEnter;
            btnScaleOut = new Button { Name = "btnScaleOut", UseVisualStyleBackColor = true };
            btnScaleIn = new Button { Name = "btnScaleIn", UseVisualStyleBackColor = true };
            tblScale = NewRow(lbScaleQty, nudScaleQty, btnScaleOut, btnScaleIn);
            tblScale.Name = "tblScale";

            // the ladder between its two headers
            hdrTop = new Header { Name = "hdrTop", Dock = DockStyle.Fill, Height = 20, Margin = new Padding(0) };
            hdrTop.DrawItem += hdrTop_DrawItem;
            hdrTop.MouseDown += hdrTop_MouseDown;
            hdrTop.MouseUp += hdrTop_MouseUp;
            hdrTop.SectionTracking += hdrTop_SectionTracking;
            hdrBottom = new Header { Name = "hdrBottom", Dock = DockStyle.Fill, Height = 20, Margin = new Padding(0) };
            hdrBottom.DrawItem += hdrTop_DrawItem;
            hdrBottom.MouseDown += hdrBottom_MouseDown;
            hdrBottom.MouseUp += hdrBottom_MouseUp;

            DOMList = new DOMListBox(components) { Name = "DOMList", Dock = DockStyle.Fill, AllowDrop = true, TabStop = true };
            DOMList.FormatPrice += DOMList_FormatPrice;
            DOMList.GetFormattedPnL = GetFormattedPrePnL;
            DOMList.Highlighted += DOMList_Highlighted;
            DOMList.CellClicked += DOMList_OnCellClicked;
            DOMList.CellDragged += DOMList_OnCellDragged;
            DOMList.CellMouseMove += DOMList_OnCellMouseMove;
            DOMList.CellMouseUp += DOMList_OnCellMouseUp;
            DOMList.CellSelecting += DOMList_OnCellSelecting;
            DOMList.CellsMarked += DOMList_OnCellsMarked;
            DOMList.CellAlerted += DOMList_OnCellHasAlert;
            DOMList.DragDrop += DOMList_DragDrop;
            DOMList.DragOver += DOMList_DragOver;
            DOMList.Resize += DOMList_Resize;
            pnlDOM = new Panel { Name = "pnlDOM", Dock = DockStyle.Fill, Margin = new Padding(0) };
            pnlDOM.Controls.Add(DOMList);
            pnlDOM.Layout += pnlDOM_Layout;

            // trade buttons
            btnBuyMKT = new Button { Name = "btnBuyMKT", BackColor = Color.FromArgb(144, 238, 144) };
            btnSellMKT = new Button { Name = "btnSellMKT", BackColor = Color.FromArgb(255, 128, 128) };
            btnBuyBid = new Button { Name = "btnBuyBid", BackColor = Color.FromArgb(144, 238, 144) };
            btnSellAsk = new Button { Name = "btnSellAsk", BackColor = Color.FromArgb(255, 128, 128) };
            btnExitAtMkt = new Button { Name = "btnExitAtMkt", Text = "Exit at Mkt", UseVisualStyleBackColor = true };
            btnReverse = new Button { Name = "btnReverse", Text = "Reverse", UseVisualStyleBackColor = true };
            btnCancelAll = new Button { Name = "btnCancelAll", UseVisualStyleBackColor = true };
            tblButtons = new TableLayoutPanel { Name = "tblButtons", Dock = DockStyle.Fill, AutoSize = true, ColumnCount = 2, RowCount = 4, Margin = new Padding(0) };
            tblButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tblButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            var buttons = new[] { btnBuyMKT, btnSellMKT, btnBuyBid, btnSellAsk, btnExitAtMkt, btnReverse, btnCancelAll };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Dock = DockStyle.Fill;
                tblButtons.Controls.Add(buttons[i], i % 2, i / 2);
            }

            domOptionsControl = new DOMOptionsControl { Name = "domOptionsControl", Dock = DockStyle.Fill, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, MinimumSize = System.Drawing.Size.Empty };

            tblMain = new TableLayoutPanel { Name = "tblMain", Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 10, Margin = new Padding(0) };
            tblMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            var rows = new Control[] { tblPos, tblBreakeven, tblQty, tblScale, hdrTop, pnlDOM, hdrBottom, tblButtons, domOptionsControl };
            for (int i = 0; i < rows.Length; i++)
            {
                tblMain.RowStyles.Add(rows[i] == pnlDOM ? new RowStyle(SizeType.Percent, 100F)
                    : rows[i] is Header ? new RowStyle(SizeType.Absolute, 20F) : new RowStyle(SizeType.AutoSize));
                tblMain.Controls.Add(rows[i], 0, i);
            }

            awcNumpad = new AutoWindowController(components) { Content = typeof(NumberPad), Controlled = btnNumpad, AutoPopup = false, Alignment = ContentAlignment.BottomRight };
            awcNumpad.ControlDestroyed += awcNumpad_ControlDestroyed;
            awcOptions = new AutoWindowController(components) { AutoPopup = false };
            awcOptions.ControlDestroyed += awcOptions_ControlDestroyed;

            actionList.SetAction(btnBreakeven, "actBreakeven");
            actionList.SetAction(btnNumpad, "actNumpad");
            actionList.SetAction(btnScaleOut, "actScaleOut");
            actionList.SetAction(btnScaleIn, "actScaleIn");
            actionList.SetAction(btnBuyMKT, "actBuyMKT");
            actionList.SetAction(btnSellMKT, "actSellMKT");
            actionList.SetAction(btnBuyBid, "actBuyBid");
            actionList.SetAction(btnSellAsk, "actSellAsk");
            actionList.SetAction(btnExitAtMkt, "actExit");
            actionList.SetApplyActionText(btnExitAtMkt, false);
            actionList.SetAction(btnReverse, "actReverse");
            actionList.SetApplyActionText(btnReverse, false);
            actionList.SetAction(btnCancelAll, "actCancelAll");

            Controls.Add(tblMain);
            Name = "DOMPanel";
            Text = "Depth of Market";
            Size = new Size(300, 560);
            ((System.ComponentModel.ISupportInitialize)actionList).EndInit();
            ResumeLayout(false);
        }
    }
}
