using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.Charts.Panels
{
	public partial class ChartPanel : BRIRETO.WinForms.Docking.BasePanel, BRIRETO.WinForms.Docking.IManualDropView
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			BRIRETO.Clients.Charts.Profiles.ChartProfile chartProfile1 = new BRIRETO.Clients.Charts.Profiles.ChartProfile();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor1 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor2 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor3 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Details.Lines.LineProperties lineProperties1 = new BRIRETO.Clients.Charts.Details.Lines.LineProperties();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor4 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Details.Lines.LineProperties lineProperties2 = new BRIRETO.Clients.Charts.Details.Lines.LineProperties();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor5 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor6 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Details.StoredFont storedFont1 = new BRIRETO.Clients.Charts.Details.StoredFont();
			BRIRETO.Clients.Charts.Utils.GridSettings gridSettings1 = new BRIRETO.Clients.Charts.Utils.GridSettings();
			BRIRETO.Clients.Charts.Details.Lines.LineProperties lineProperties3 = new BRIRETO.Clients.Charts.Details.Lines.LineProperties();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor7 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor8 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Details.StoredFont storedFont2 = new BRIRETO.Clients.Charts.Details.StoredFont();
			BRIRETO.Clients.Charts.Details.Lines.LineProperties lineProperties4 = new BRIRETO.Clients.Charts.Details.Lines.LineProperties();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor9 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Details.Lines.LineProperties lineProperties5 = new BRIRETO.Clients.Charts.Details.Lines.LineProperties();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor10 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor11 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Details.StoredFont storedFont3 = new BRIRETO.Clients.Charts.Details.StoredFont();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor12 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Details.Lines.LineProperties lineProperties6 = new BRIRETO.Clients.Charts.Details.Lines.LineProperties();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor13 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor14 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor15 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			BRIRETO.Clients.Charts.Custom.Colors.StoredColor storedColor16 = new BRIRETO.Clients.Charts.Custom.Colors.StoredColor();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartPanel));
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.propertiesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
			this.periodToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.crosshairToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.addIndicatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.profileToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.dataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dataBoxToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.showTableToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveXmlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.loadMoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.alertsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.creataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.alertListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ignoreNewBarAlertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tradingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tradeModeToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.tradeModeSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
			this.strategyManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.backTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.autoTradingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showLibraryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
			this.tracedOrdersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.areaSubmenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.areaRemoveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.autoLimitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.freezeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.seriesSubmenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moveToNewAreaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsDefaultSeriesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.moveToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.bringToFrontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.sendToBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.bringForwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.sendBackwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.chartPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
			this.histQuotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.timeAndSaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newChartToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.newTabToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.groupDefault = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actIndicatorAdd = new BRIRETO.WinForms.ActionList.Action();
			this.actIndicatorTree = new BRIRETO.WinForms.ActionList.Action();
			this.actIndicatorMenuTree = new BRIRETO.WinForms.ActionList.Action();
			this.actCustomIndicators = new BRIRETO.WinForms.ActionList.Action();
			this.actShowLibrary = new BRIRETO.WinForms.ActionList.Action();
			this.actCreateRapid = new BRIRETO.WinForms.ActionList.Action();
			this.actShowIndicatorStore = new BRIRETO.WinForms.ActionList.Action();
			this.actPeriods = new BRIRETO.WinForms.ActionList.Action();
			this.actProperties = new BRIRETO.WinForms.ActionList.Action();
			this.actRemove = new BRIRETO.WinForms.ActionList.Action();
			this.actChartProperties = new BRIRETO.WinForms.ActionList.Action();
			this.actOnTop = new BRIRETO.WinForms.ActionList.Action();
			this.actCH_Global = new BRIRETO.WinForms.ActionList.Action();
			this.groupArea = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actAreaProps = new BRIRETO.WinForms.ActionList.Action();
			this.actAreaRemove = new BRIRETO.WinForms.ActionList.Action();
			this.actFreeze = new BRIRETO.WinForms.ActionList.Action();
			this.actAutoLimits = new BRIRETO.WinForms.ActionList.Action();
			this.groupSeries = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actMoveToNewArea = new BRIRETO.WinForms.ActionList.Action();
			this.actSetDefault = new BRIRETO.WinForms.ActionList.Action();
			this.actBarStyle = new BRIRETO.WinForms.ActionList.Action();
			this.actSeriesList = new BRIRETO.WinForms.ActionList.Action();
			this.actMoveToAnotherArea = new BRIRETO.WinForms.ActionList.Action();
			this.actSeriesBringToFront = new BRIRETO.WinForms.ActionList.Action();
			this.actSeriesSendToBack = new BRIRETO.WinForms.ActionList.Action();
			this.actSeriesBringForward = new BRIRETO.WinForms.ActionList.Action();
			this.actSeriesSendBackward = new BRIRETO.WinForms.ActionList.Action();
			this.timerProgress = new System.Windows.Forms.Timer(this.components);
			this.groupData = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actVolume = new BRIRETO.WinForms.ActionList.Action();
			this.actLoadAdditionally = new BRIRETO.WinForms.ActionList.Action();
			this.actRefresh = new BRIRETO.WinForms.ActionList.Action();
			this.actImportData = new BRIRETO.WinForms.ActionList.Action();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.splitHistogram = new System.Windows.Forms.SplitContainer();
			this.splitHistogramLeft = new System.Windows.Forms.SplitContainer();
			this.ChartControl = new BRIRETO.Clients.Charts.Controls.Chart.ChartControl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.propertyGrid = new BRIRETO.Clients.Charts.Controls.PropertyGrid(this.components);
			this.panel2 = new System.Windows.Forms.Panel();
			this.cmbObjects = new BRIRETO.Clients.Charts.Utils.ComboBoxEditObjects();
			this.groupDrawing = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actPointer = new BRIRETO.WinForms.ActionList.Action();
			this.actCallout = new BRIRETO.WinForms.ActionList.Action();
			this.actLine = new BRIRETO.WinForms.ActionList.Action();
			this.actTrend = new BRIRETO.WinForms.ActionList.Action();
			this.actText = new BRIRETO.WinForms.ActionList.Action();
			this.actHorizontal = new BRIRETO.WinForms.ActionList.Action();
			this.actVerticalLine = new BRIRETO.WinForms.ActionList.Action();
			this.actParallelLine = new BRIRETO.WinForms.ActionList.Action();
			this.actArrow = new BRIRETO.WinForms.ActionList.Action();
			this.actDrawingTools = new BRIRETO.WinForms.ActionList.Action();
			this.actFiboArcs = new BRIRETO.WinForms.ActionList.Action();
			this.actFiboRetracements = new BRIRETO.WinForms.ActionList.Action();
			this.actFiboFans = new BRIRETO.WinForms.ActionList.Action();
			this.actGannLine = new BRIRETO.WinForms.ActionList.Action();
			this.actGannFans = new BRIRETO.WinForms.ActionList.Action();
			this.actAndrewPitchfork = new BRIRETO.WinForms.ActionList.Action();
			this.actFiboExtension = new BRIRETO.WinForms.ActionList.Action();
			this.actRectangle = new BRIRETO.WinForms.ActionList.Action();
			this.actEllipse = new BRIRETO.WinForms.ActionList.Action();
			this.groupDrawingSettings = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actDTProperties = new BRIRETO.WinForms.ActionList.Action();
			this.actDTRemove = new BRIRETO.WinForms.ActionList.Action();
			this.actDTSelectAll = new BRIRETO.WinForms.ActionList.Action();
			this.actSendToBack = new BRIRETO.WinForms.ActionList.Action();
			this.actBringToFront = new BRIRETO.WinForms.ActionList.Action();
			this.actDTSelecting = new BRIRETO.WinForms.ActionList.Action();
			this.actDTList = new BRIRETO.WinForms.ActionList.Action();
			this.actSnapLines = new BRIRETO.WinForms.ActionList.Action();
			this.actLockUnlock = new BRIRETO.WinForms.ActionList.Action();
			this.ilDummy = new System.Windows.Forms.ImageList(this.components);
			this.groupPrint = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actPrint = new BRIRETO.WinForms.ActionList.Action();
			this.actSaveImage = new BRIRETO.WinForms.ActionList.Action();
			this.actSaveXML = new BRIRETO.WinForms.ActionList.Action();
			this.actCopyToClipboard = new BRIRETO.WinForms.ActionList.Action();
			this.actShowTable = new BRIRETO.WinForms.ActionList.Action();
			this.actCopyDrawingObjects = new BRIRETO.WinForms.ActionList.Action();
			this.actPasteFromClipboard = new BRIRETO.WinForms.ActionList.Action();
			this.sfdImage = new System.Windows.Forms.SaveFileDialog();
			this.sfdSerialize = new System.Windows.Forms.SaveFileDialog();
			this.cmDataBox = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.showOHLCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.visibleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.columnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.btnHideLeftPanel = new System.Windows.Forms.Button();
			this.groupCrosshair = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actCrosshair = new BRIRETO.WinForms.ActionList.Action();
			this.actCrosshairProps = new BRIRETO.WinForms.ActionList.Action();
			this.actCH_Hidden = new BRIRETO.WinForms.ActionList.Action();
			this.actCH_Mouse = new BRIRETO.WinForms.ActionList.Action();
			this.actCH_Free = new BRIRETO.WinForms.ActionList.Action();
			this.actCH_Sticky = new BRIRETO.WinForms.ActionList.Action();
			this.actCH_StickyClick = new BRIRETO.WinForms.ActionList.Action();
			this.ofdImportData = new System.Windows.Forms.OpenFileDialog();
			this.countDownTimer = new System.Windows.Forms.Timer(this.components);
			this.ofdImportFile = new System.Windows.Forms.OpenFileDialog();
			this.groupProfile = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actSelectProfile = new BRIRETO.WinForms.ActionList.Action();
			this.actSaveProfile = new BRIRETO.WinForms.ActionList.Action();
			this.actDeleteProfile = new BRIRETO.WinForms.ActionList.Action();
			this.actSetDefaultProfile = new BRIRETO.WinForms.ActionList.Action();
			this.actManageProfiles = new BRIRETO.WinForms.ActionList.Action();
			this.actApplyTemplate = new BRIRETO.WinForms.ActionList.Action();
			this.actExport = new BRIRETO.WinForms.ActionList.Action();
			this.actImport = new BRIRETO.WinForms.ActionList.Action();
			this.groupZoom = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actPredefinedZoom = new BRIRETO.WinForms.ActionList.Action();
			this.actZoomIn = new BRIRETO.WinForms.ActionList.Action();
			this.actZoomOut = new BRIRETO.WinForms.ActionList.Action();
			this.actZoomInterval = new BRIRETO.WinForms.ActionList.Action();
			this.actZoomPercents = new BRIRETO.WinForms.ActionList.Action();
			this.actAutoScroll = new BRIRETO.WinForms.ActionList.Action();
			this.actOffset = new BRIRETO.WinForms.ActionList.Action();
			this.actSelection = new BRIRETO.WinForms.ActionList.Action();
			this.groupDataBox = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actDBColumns = new BRIRETO.WinForms.ActionList.Action();
			this.actDBShowOHLC = new BRIRETO.WinForms.ActionList.Action();
			this.actDBVisible = new BRIRETO.WinForms.ActionList.Action();
			this.groupAlerts = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actAlertList = new BRIRETO.WinForms.ActionList.Action();
			this.actCreateAlert = new BRIRETO.WinForms.ActionList.Action();
			this.actIgnoreNewBarAlert = new BRIRETO.WinForms.ActionList.Action();
			this.actDTSnapLines = new BRIRETO.WinForms.ActionList.Action();
			this.SnapLines = new BRIRETO.WinForms.ActionList.Action();
			this.actChangeContract = new BRIRETO.WinForms.ActionList.Action();
			this.groupTORLAFEN = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actDOM = new BRIRETO.WinForms.ActionList.Action();
			this.actChartProfileSettings = new BRIRETO.WinForms.ActionList.Action();
			this.actAddContract = new BRIRETO.WinForms.ActionList.Action();
			this.actHistogram = new BRIRETO.WinForms.ActionList.Action();
			this.actLinkToQuotes = new BRIRETO.WinForms.ActionList.Action();
			this.actRollForward = new BRIRETO.WinForms.ActionList.Action();
			this.actRollBackward = new BRIRETO.WinForms.ActionList.Action();
			this.actHistoricalQuotes = new BRIRETO.WinForms.ActionList.Action();
			this.actShowTimeAndSales = new BRIRETO.WinForms.ActionList.Action();
			this.actOptionsChain = new BRIRETO.WinForms.ActionList.Action();
			this.actDefaultChartExecution = new BRIRETO.WinForms.ActionList.Action();
			this.groupTrading = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actSwitchMode = new BRIRETO.WinForms.ActionList.Action();
			this.actTracedOrders = new BRIRETO.WinForms.ActionList.Action();
			this.actOrderDisplaySettings = new BRIRETO.WinForms.ActionList.Action();
			this.actTradeModeSettings = new BRIRETO.WinForms.ActionList.Action();
			this.actManageStrategies = new BRIRETO.WinForms.ActionList.Action();
			this.actBackTest = new BRIRETO.WinForms.ActionList.Action();
			this.actAutoTrading = new BRIRETO.WinForms.ActionList.Action();
			this.actTradeModeShowToolbar = new BRIRETO.WinForms.ActionList.Action();
			this.actAccount = new BRIRETO.WinForms.ActionList.Action();
			this.actBuyMKT = new BRIRETO.WinForms.ActionList.Action();
			this.actSellMKT = new BRIRETO.WinForms.ActionList.Action();
			this.actExitPos = new BRIRETO.WinForms.ActionList.Action();
			this.actReversePos = new BRIRETO.WinForms.ActionList.Action();
			this.actShowNumpad = new BRIRETO.WinForms.ActionList.Action();
			this.toolStripTrading = new BRIRETO.WinForms.Docking.ToolStrips.ToolStripUnhidden();
			this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
			this.tbNumPad = new System.Windows.Forms.ToolStripButton();
			this.tsQtyEditor = new BRIRETO.Clients.Charts.Controls.ToolQtyEditor();
			this.tslPos = new System.Windows.Forms.ToolStripLabel();
			this.tstbPos = new System.Windows.Forms.ToolStripTextBox();
			this.tslPLCap = new System.Windows.Forms.ToolStripLabel();
			this.tstbPnL = new System.Windows.Forms.ToolStripTextBox();
			this.tsbBuyMKT = new System.Windows.Forms.ToolStripButton();
			this.tsbSellMKT = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
			this.toolButton3 = new System.Windows.Forms.ToolStripButton();
			this.toolButton4 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			this.toolSeparator1 = new BRIRETO.WinForms.Docking.ToolStrips.ToolSeparator();
			this.toolButton2 = new System.Windows.Forms.ToolStripButton();
			this.toolButton1 = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
			this.tsbStrategy = new BRIRETO.WinForms.Docking.ToolStrips.ToolSplitButton();
			this.actionListTrade = new BRIRETO.WinForms.ActionList.ActionList(this.components);
			this.groupTrade = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actCancelAll = new BRIRETO.WinForms.ActionList.Action();
			this.actCancelOffers = new BRIRETO.WinForms.ActionList.Action();
			this.actCancelBids = new BRIRETO.WinForms.ActionList.Action();
			this.groupSettings = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actExtOrderOptions = new BRIRETO.WinForms.ActionList.Action();
			this.actDisplaySettings = new BRIRETO.WinForms.ActionList.Action();
			this.actStrategy = new BRIRETO.WinForms.ActionList.Action();
			this.actAttachOrders = new BRIRETO.WinForms.ActionList.Action();
			this.actPnlMode = new BRIRETO.WinForms.ActionList.Action();
			this.contextMenuPnL = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newQuotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newCustomIndicatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.profileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAllProfilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.manageProfilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mainSaveXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.recentChartsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.closeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomIntervalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.autoScrollToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.rightMarginToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolbarsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.loadMoreDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.rollForwardtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.rollBackwardtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showDataBoxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dataBoxColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.minMaxPriceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.auToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.freezeLimitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
			this.allActiveIndicatorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.indicatorTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.quotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tradeModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tradeModeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.showToolbarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.insertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.drawingToolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.indicatorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.customIndicatorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addContractToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.alertsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.chartProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.orderDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tradeModeToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.actDefaultChartExecutionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolboxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.userGuideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contactUsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.groupHelp = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actHelpTORLAFENTraderUserGuide = new BRIRETO.WinForms.ActionList.Action();
			this.actHelpContactUs = new BRIRETO.WinForms.ActionList.Action();
			this.awcNumpad = new BRIRETO.WinForms.Dialogs.AutoWindowController(this.components);
			this.groupFile = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actNewChart = new BRIRETO.WinForms.ActionList.Action();
			this.actNewQuotes = new BRIRETO.WinForms.ActionList.Action();
			this.actNewTab = new BRIRETO.WinForms.ActionList.Action();
			this.actClose = new BRIRETO.WinForms.ActionList.Action();
			this.actCloseAll = new BRIRETO.WinForms.ActionList.Action();
			this.actRecentCharts = new BRIRETO.WinForms.ActionList.Action();
			this.actToolbars = new BRIRETO.WinForms.ActionList.Action();
			this.actionListHistogram = new BRIRETO.WinForms.ActionList.ActionList(this.components);
			this.groupHistogram = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actGeneralProperties = new BRIRETO.WinForms.ActionList.Action();
			this.actSeriesProperties = new BRIRETO.WinForms.ActionList.Action();
			this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHistogram = new System.Windows.Forms.ContextMenuStrip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.splitHistogram.Panel1.SuspendLayout();
			this.splitHistogram.SuspendLayout();
			this.splitHistogramLeft.Panel2.SuspendLayout();
			this.splitHistogramLeft.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.cmDataBox.SuspendLayout();
			this.toolStripTrading.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.actionListTrade)).BeginInit();
			this.menuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.actionListHistogram)).BeginInit();
			this.menuHistogram.SuspendLayout();
			this.SuspendLayout();
			// actionList
			this.actionList.ActionGroups.Add(this.groupFile);
			this.actionList.ActionGroups.Add(this.groupZoom);
			this.actionList.ActionGroups.Add(this.groupTORLAFEN);
			this.actionList.ActionGroups.Add(this.groupTrading);
			this.actionList.ActionGroups.Add(this.groupDefault);
			this.actionList.ActionGroups.Add(this.groupProfile);
			this.actionList.ActionGroups.Add(this.groupArea);
			this.actionList.ActionGroups.Add(this.groupSeries);
			this.actionList.ActionGroups.Add(this.groupData);
			this.actionList.ActionGroups.Add(this.groupDrawing);
			this.actionList.ActionGroups.Add(this.groupDrawingSettings);
			this.actionList.ActionGroups.Add(this.groupPrint);
			this.actionList.ActionGroups.Add(this.groupDataBox);
			this.actionList.ActionGroups.Add(this.groupAlerts);
			this.actionList.ActionGroups.Add(this.groupCrosshair);
			this.actionList.ActionGroups.Add(this.groupHelp);
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// imageList
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			this.imageList.Images.SetKeyName(3, "");
			this.imageList.Images.SetKeyName(4, "");
			this.imageList.Images.SetKeyName(5, "");
			this.imageList.Images.SetKeyName(6, "");
			this.imageList.Images.SetKeyName(7, "");
			this.imageList.Images.SetKeyName(8, "");
			this.imageList.Images.SetKeyName(9, "");
			this.imageList.Images.SetKeyName(10, "");
			this.imageList.Images.SetKeyName(11, "");
			this.imageList.Images.SetKeyName(12, "");
			this.imageList.Images.SetKeyName(13, "");
			this.imageList.Images.SetKeyName(14, "");
			this.imageList.Images.SetKeyName(15, "");
			this.imageList.Images.SetKeyName(16, "");
			this.imageList.Images.SetKeyName(17, "");
			this.imageList.Images.SetKeyName(18, "");
			this.imageList.Images.SetKeyName(19, "");
			this.imageList.Images.SetKeyName(20, "");
			this.imageList.Images.SetKeyName(21, "");
			this.imageList.Images.SetKeyName(22, "");
			this.imageList.Images.SetKeyName(23, "");
			this.imageList.Images.SetKeyName(24, "");
			this.imageList.Images.SetKeyName(25, "");
			this.imageList.Images.SetKeyName(26, "");
			this.imageList.Images.SetKeyName(27, "");
			this.imageList.Images.SetKeyName(28, "Zoom Out.png");
			this.imageList.Images.SetKeyName(29, "Alerts.png");
			this.imageList.Images.SetKeyName(30, "Chart Bar.png");
			this.imageList.Images.SetKeyName(31, "Chart Line.png");
			this.imageList.Images.SetKeyName(32, "Clipboard.png");
			this.imageList.Images.SetKeyName(33, "Collapse Left");
			this.imageList.Images.SetKeyName(34, "Collapse Right");
			this.imageList.Images.SetKeyName(35, "Configuration Tools.png");
			this.imageList.Images.SetKeyName(36, "Configuration.png");
			this.imageList.Images.SetKeyName(37, "Copy.png");
			this.imageList.Images.SetKeyName(38, "Favorites.png");
			this.imageList.Images.SetKeyName(39, "Fit to Height.png");
			this.imageList.Images.SetKeyName(40, "Fit to Width.png");
			this.imageList.Images.SetKeyName(41, "Presentation.png");
			this.imageList.Images.SetKeyName(42, "Printer 3.png");
			this.imageList.Images.SetKeyName(43, "Refresh.png");
			this.imageList.Images.SetKeyName(44, "Save As.png");
			this.imageList.Images.SetKeyName(45, "Save.png");
			this.imageList.Images.SetKeyName(46, "Selection.png");
			this.imageList.Images.SetKeyName(47, "Symbol Delete.png");
			this.imageList.Images.SetKeyName(48, "Symbol Security.png");
			this.imageList.Images.SetKeyName(49, "Window Right Pane.png");
			this.imageList.Images.SetKeyName(50, "Window.png");
			this.imageList.Images.SetKeyName(51, "Zoom In.png");
			this.imageList.Images.SetKeyName(52, "Arrow Left.png");
			this.imageList.Images.SetKeyName(53, "Chat.png");
			this.imageList.Images.SetKeyName(54, "Alerts Add.png");
			this.imageList.Images.SetKeyName(55, "Alerts Edit.png");
			this.imageList.Images.SetKeyName(56, "Mouse.png");
			this.imageList.Images.SetKeyName(57, "RefreshDocViewHS.png");
			this.imageList.Images.SetKeyName(58, "frozen.PNG");
			this.imageList.Images.SetKeyName(59, "ohlc.bmp");
			this.imageList.Images.SetKeyName(60, "Chart Dot Add.png");
			this.imageList.Images.SetKeyName(61, "Chart Dot Help.png");
			this.imageList.Images.SetKeyName(62, "Display Edit.png");
			this.imageList.Images.SetKeyName(63, "Email Help.png");
			this.imageList.Images.SetKeyName(64, "Globe Help.png");
			this.imageList.Images.SetKeyName(65, "History Add.png");
			this.imageList.Images.SetKeyName(66, "Mouse Check.png");
			this.imageList.Images.SetKeyName(67, "Navigation 1 Up Right.png");
			this.imageList.Images.SetKeyName(68, "Navigation 2 Up Right.png");
			this.imageList.Images.SetKeyName(69, "PDA.png");
			this.imageList.Images.SetKeyName(70, "Photograph Help.png");
			this.imageList.Images.SetKeyName(71, "Tech Support Blue Help.png");
			this.imageList.Images.SetKeyName(72, "Window Add.png");
			this.imageList.Images.SetKeyName(73, "Favorites Check.png");
			this.imageList.Images.SetKeyName(74, "Favorites Refresh.png");
			this.imageList.Images.SetKeyName(75, "App.ico");
			this.imageList.Images.SetKeyName(76, "");
			this.imageList.Images.SetKeyName(77, "toolbar.png");
			// contextMenuStrip
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesToolStripMenuItem1,
            this.toolStripMenuItem7,
            this.periodToolStripMenuItem,
            this.viewToolStripMenuItem1,
            this.crosshairToolStripMenuItem,
            this.toolStripMenuItem1,
            this.addIndicatorToolStripMenuItem,
            this.profileToolStripMenuItem1,
            this.dataToolStripMenuItem,
            this.toolStripMenuItem2,
            this.toolStripMenuItem8,
            this.toolStripMenuItem9,
            this.toolStripSeparator1,
            this.alertsToolStripMenuItem,
            this.tradingToolStripMenuItem,
            this.toolStripMenuItem4,
            this.areaSubmenuToolStripMenuItem,
            this.seriesSubmenuToolStripMenuItem,
            this.chartPropertiesToolStripMenuItem,
            this.removeToolStripMenuItem,
            this.toolStripMenuItem15,
            this.histQuotesToolStripMenuItem,
            this.timeAndSaleToolStripMenuItem,
            this.newToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// propertiesToolStripMenuItem1
			this.actionList.SetAction(this.propertiesToolStripMenuItem1, "actProperties");
			resources.ApplyResources(this.propertiesToolStripMenuItem1, "propertiesToolStripMenuItem1");
			this.propertiesToolStripMenuItem1.Name = "propertiesToolStripMenuItem1";
			// toolStripMenuItem7
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			resources.ApplyResources(this.toolStripMenuItem7, "toolStripMenuItem7");
			// periodToolStripMenuItem
			this.actionList.SetAction(this.periodToolStripMenuItem, "actPeriods");
			resources.ApplyResources(this.periodToolStripMenuItem, "periodToolStripMenuItem");
			this.periodToolStripMenuItem.Name = "periodToolStripMenuItem";
			// viewToolStripMenuItem1
			this.actionList.SetAction(this.viewToolStripMenuItem1, "actPredefinedZoom");
			resources.ApplyResources(this.viewToolStripMenuItem1, "viewToolStripMenuItem1");
			this.viewToolStripMenuItem1.Name = "viewToolStripMenuItem1";
			// crosshairToolStripMenuItem
			this.actionList.SetAction(this.crosshairToolStripMenuItem, "actCrosshair");
			resources.ApplyResources(this.crosshairToolStripMenuItem, "crosshairToolStripMenuItem");
			this.crosshairToolStripMenuItem.Name = "crosshairToolStripMenuItem";
			// toolStripMenuItem1
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// addIndicatorToolStripMenuItem
			this.actionList.SetAction(this.addIndicatorToolStripMenuItem, "actIndicatorAdd");
			resources.ApplyResources(this.addIndicatorToolStripMenuItem, "addIndicatorToolStripMenuItem");
			this.addIndicatorToolStripMenuItem.Name = "addIndicatorToolStripMenuItem";
			// profileToolStripMenuItem1
			this.actionList.SetAction(this.profileToolStripMenuItem1, "actSelectProfile");
			resources.ApplyResources(this.profileToolStripMenuItem1, "profileToolStripMenuItem1");
			this.profileToolStripMenuItem1.Name = "profileToolStripMenuItem1";
			// dataToolStripMenuItem
			this.dataToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dataBoxToolStripMenuItem1,
            this.showTableToolStripMenuItem1,
            this.toolStripMenuItem5,
            this.saveImageToolStripMenuItem,
            this.saveXmlToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.printToolStripMenuItem,
            this.toolStripMenuItem6,
            this.loadMoreToolStripMenuItem,
            this.refreshToolStripMenuItem});
			this.dataToolStripMenuItem.Name = "dataToolStripMenuItem";
			resources.ApplyResources(this.dataToolStripMenuItem, "dataToolStripMenuItem");
			// dataBoxToolStripMenuItem1
			this.actionList.SetAction(this.dataBoxToolStripMenuItem1, "actDBVisible");
			resources.ApplyResources(this.dataBoxToolStripMenuItem1, "dataBoxToolStripMenuItem1");
			this.dataBoxToolStripMenuItem1.Name = "dataBoxToolStripMenuItem1";
			// showTableToolStripMenuItem1
			this.actionList.SetAction(this.showTableToolStripMenuItem1, "actShowTable");
			resources.ApplyResources(this.showTableToolStripMenuItem1, "showTableToolStripMenuItem1");
			this.showTableToolStripMenuItem1.Name = "showTableToolStripMenuItem1";
			// toolStripMenuItem5
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
			// saveImageToolStripMenuItem
			this.actionList.SetAction(this.saveImageToolStripMenuItem, "actSaveImage");
			resources.ApplyResources(this.saveImageToolStripMenuItem, "saveImageToolStripMenuItem");
			this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
			// saveXmlToolStripMenuItem
			this.actionList.SetAction(this.saveXmlToolStripMenuItem, "actSaveXML");
			resources.ApplyResources(this.saveXmlToolStripMenuItem, "saveXmlToolStripMenuItem");
			this.saveXmlToolStripMenuItem.Name = "saveXmlToolStripMenuItem";
			// copyToolStripMenuItem
			this.actionList.SetAction(this.copyToolStripMenuItem, "actCopyToClipboard");
			resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			// printToolStripMenuItem
			this.actionList.SetAction(this.printToolStripMenuItem, "actPrint");
			resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
			this.printToolStripMenuItem.Name = "printToolStripMenuItem";
			// toolStripMenuItem6
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
			// loadMoreToolStripMenuItem
			this.actionList.SetAction(this.loadMoreToolStripMenuItem, "actLoadAdditionally");
			resources.ApplyResources(this.loadMoreToolStripMenuItem, "loadMoreToolStripMenuItem");
			this.loadMoreToolStripMenuItem.Name = "loadMoreToolStripMenuItem";
			// refreshToolStripMenuItem
			this.actionList.SetAction(this.refreshToolStripMenuItem, "actRefresh");
			resources.ApplyResources(this.refreshToolStripMenuItem, "refreshToolStripMenuItem");
			this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
			// toolStripMenuItem2
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
			// toolStripMenuItem8
			this.actionList.SetAction(this.toolStripMenuItem8, "actCopyDrawingObjects");
			resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
			this.toolStripMenuItem8.Name = "toolStripMenuItem8";
			// toolStripMenuItem9
			this.actionList.SetAction(this.toolStripMenuItem9, "actPasteFromClipboard");
			resources.ApplyResources(this.toolStripMenuItem9, "toolStripMenuItem9");
			this.toolStripMenuItem9.Name = "toolStripMenuItem9";
			// toolStripSeparator1
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// alertsToolStripMenuItem
			this.alertsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.creataToolStripMenuItem,
            this.alertListToolStripMenuItem,
            this.ignoreNewBarAlertToolStripMenuItem});
			this.alertsToolStripMenuItem.Name = "alertsToolStripMenuItem";
			resources.ApplyResources(this.alertsToolStripMenuItem, "alertsToolStripMenuItem");
			// creataToolStripMenuItem
			this.actionList.SetAction(this.creataToolStripMenuItem, "actCreateAlert");
			resources.ApplyResources(this.creataToolStripMenuItem, "creataToolStripMenuItem");
			this.creataToolStripMenuItem.Name = "creataToolStripMenuItem";
			// alertListToolStripMenuItem
			this.actionList.SetAction(this.alertListToolStripMenuItem, "actAlertList");
			resources.ApplyResources(this.alertListToolStripMenuItem, "alertListToolStripMenuItem");
			this.alertListToolStripMenuItem.Name = "alertListToolStripMenuItem";
			// ignoreNewBarAlertToolStripMenuItem
			this.actionList.SetAction(this.ignoreNewBarAlertToolStripMenuItem, "actIgnoreNewBarAlert");
			this.ignoreNewBarAlertToolStripMenuItem.Checked = true;
			this.ignoreNewBarAlertToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.ignoreNewBarAlertToolStripMenuItem, "ignoreNewBarAlertToolStripMenuItem");
			this.ignoreNewBarAlertToolStripMenuItem.Name = "ignoreNewBarAlertToolStripMenuItem";
			// tradingToolStripMenuItem
			this.tradingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tradeModeToolStripMenuItem2,
            this.tradeModeSettingsToolStripMenuItem,
            this.toolStripMenuItem13,
            this.strategyManagerToolStripMenuItem,
            this.backTestToolStripMenuItem,
            this.autoTradingToolStripMenuItem,
            this.showLibraryToolStripMenuItem,
            this.toolStripMenuItem14,
            this.tracedOrdersToolStripMenuItem});
			this.tradingToolStripMenuItem.Name = "tradingToolStripMenuItem";
			resources.ApplyResources(this.tradingToolStripMenuItem, "tradingToolStripMenuItem");
			// tradeModeToolStripMenuItem2
			this.actionList.SetAction(this.tradeModeToolStripMenuItem2, "actSwitchMode");
			resources.ApplyResources(this.tradeModeToolStripMenuItem2, "tradeModeToolStripMenuItem2");
			this.tradeModeToolStripMenuItem2.Name = "tradeModeToolStripMenuItem2";
			// tradeModeSettingsToolStripMenuItem
			this.actionList.SetAction(this.tradeModeSettingsToolStripMenuItem, "actTradeModeSettings");
			resources.ApplyResources(this.tradeModeSettingsToolStripMenuItem, "tradeModeSettingsToolStripMenuItem");
			this.tradeModeSettingsToolStripMenuItem.Name = "tradeModeSettingsToolStripMenuItem";
			// toolStripMenuItem13
			this.toolStripMenuItem13.Name = "toolStripMenuItem13";
			resources.ApplyResources(this.toolStripMenuItem13, "toolStripMenuItem13");
			// strategyManagerToolStripMenuItem
			this.actionList.SetAction(this.strategyManagerToolStripMenuItem, "actManageStrategies");
			resources.ApplyResources(this.strategyManagerToolStripMenuItem, "strategyManagerToolStripMenuItem");
			this.strategyManagerToolStripMenuItem.Name = "strategyManagerToolStripMenuItem";
			// backTestToolStripMenuItem
			this.actionList.SetAction(this.backTestToolStripMenuItem, "actBackTest");
			resources.ApplyResources(this.backTestToolStripMenuItem, "backTestToolStripMenuItem");
			this.backTestToolStripMenuItem.Name = "backTestToolStripMenuItem";
			// autoTradingToolStripMenuItem
			this.actionList.SetAction(this.autoTradingToolStripMenuItem, "actAutoTrading");
			this.autoTradingToolStripMenuItem.Name = "autoTradingToolStripMenuItem";
			resources.ApplyResources(this.autoTradingToolStripMenuItem, "autoTradingToolStripMenuItem");
			// showLibraryToolStripMenuItem
			this.actionList.SetAction(this.showLibraryToolStripMenuItem, "actShowLibrary");
			resources.ApplyResources(this.showLibraryToolStripMenuItem, "showLibraryToolStripMenuItem");
			this.showLibraryToolStripMenuItem.Name = "showLibraryToolStripMenuItem";
			// toolStripMenuItem14
			this.toolStripMenuItem14.Name = "toolStripMenuItem14";
			resources.ApplyResources(this.toolStripMenuItem14, "toolStripMenuItem14");
			// tracedOrdersToolStripMenuItem
			this.actionList.SetAction(this.tracedOrdersToolStripMenuItem, "actTracedOrders");
			resources.ApplyResources(this.tracedOrdersToolStripMenuItem, "tracedOrdersToolStripMenuItem");
			this.tracedOrdersToolStripMenuItem.Name = "tracedOrdersToolStripMenuItem";
			// toolStripMenuItem4
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
			// areaSubmenuToolStripMenuItem
			this.areaSubmenuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.propertiesToolStripMenuItem,
            this.areaRemoveToolStripMenuItem,
            this.toolStripMenuItem3,
            this.autoLimitsToolStripMenuItem,
            this.freezeToolStripMenuItem});
			this.areaSubmenuToolStripMenuItem.Name = "areaSubmenuToolStripMenuItem";
			resources.ApplyResources(this.areaSubmenuToolStripMenuItem, "areaSubmenuToolStripMenuItem");
			// propertiesToolStripMenuItem
			this.actionList.SetAction(this.propertiesToolStripMenuItem, "actAreaProps");
			resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
			this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
			// areaRemoveToolStripMenuItem
			this.actionList.SetAction(this.areaRemoveToolStripMenuItem, "actAreaRemove");
			resources.ApplyResources(this.areaRemoveToolStripMenuItem, "areaRemoveToolStripMenuItem");
			this.areaRemoveToolStripMenuItem.Name = "areaRemoveToolStripMenuItem";
			// toolStripMenuItem3
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
			// autoLimitsToolStripMenuItem
			this.actionList.SetAction(this.autoLimitsToolStripMenuItem, "actAutoLimits");
			resources.ApplyResources(this.autoLimitsToolStripMenuItem, "autoLimitsToolStripMenuItem");
			this.autoLimitsToolStripMenuItem.Name = "autoLimitsToolStripMenuItem";
			// freezeToolStripMenuItem
			this.actionList.SetAction(this.freezeToolStripMenuItem, "actFreeze");
			resources.ApplyResources(this.freezeToolStripMenuItem, "freezeToolStripMenuItem");
			this.freezeToolStripMenuItem.Name = "freezeToolStripMenuItem";
			// seriesSubmenuToolStripMenuItem
			this.seriesSubmenuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moveToNewAreaToolStripMenuItem,
            this.saveAsDefaultSeriesToolStripMenuItem,
            this.moveToToolStripMenuItem,
            this.bringToFrontToolStripMenuItem,
            this.sendToBackToolStripMenuItem,
            this.bringForwardToolStripMenuItem,
            this.sendBackwardToolStripMenuItem});
			this.seriesSubmenuToolStripMenuItem.Name = "seriesSubmenuToolStripMenuItem";
			resources.ApplyResources(this.seriesSubmenuToolStripMenuItem, "seriesSubmenuToolStripMenuItem");
			// moveToNewAreaToolStripMenuItem
			this.actionList.SetAction(this.moveToNewAreaToolStripMenuItem, "actMoveToNewArea");
			resources.ApplyResources(this.moveToNewAreaToolStripMenuItem, "moveToNewAreaToolStripMenuItem");
			this.moveToNewAreaToolStripMenuItem.Name = "moveToNewAreaToolStripMenuItem";
			// saveAsDefaultSeriesToolStripMenuItem
			this.actionList.SetAction(this.saveAsDefaultSeriesToolStripMenuItem, "actSetDefault");
			resources.ApplyResources(this.saveAsDefaultSeriesToolStripMenuItem, "saveAsDefaultSeriesToolStripMenuItem");
			this.saveAsDefaultSeriesToolStripMenuItem.Name = "saveAsDefaultSeriesToolStripMenuItem";
			// moveToToolStripMenuItem
			this.actionList.SetAction(this.moveToToolStripMenuItem, "actMoveToAnotherArea");
			this.moveToToolStripMenuItem.Name = "moveToToolStripMenuItem";
			resources.ApplyResources(this.moveToToolStripMenuItem, "moveToToolStripMenuItem");
			// bringToFrontToolStripMenuItem
			this.actionList.SetAction(this.bringToFrontToolStripMenuItem, "actSeriesBringToFront");
			resources.ApplyResources(this.bringToFrontToolStripMenuItem, "bringToFrontToolStripMenuItem");
			this.bringToFrontToolStripMenuItem.Name = "bringToFrontToolStripMenuItem";
			// sendToBackToolStripMenuItem
			this.actionList.SetAction(this.sendToBackToolStripMenuItem, "actSeriesSendToBack");
			this.sendToBackToolStripMenuItem.Name = "sendToBackToolStripMenuItem";
			resources.ApplyResources(this.sendToBackToolStripMenuItem, "sendToBackToolStripMenuItem");
			// bringForwardToolStripMenuItem
			this.actionList.SetAction(this.bringForwardToolStripMenuItem, "actSeriesBringForward");
			this.bringForwardToolStripMenuItem.Name = "bringForwardToolStripMenuItem";
			resources.ApplyResources(this.bringForwardToolStripMenuItem, "bringForwardToolStripMenuItem");
			// sendBackwardToolStripMenuItem
			this.actionList.SetAction(this.sendBackwardToolStripMenuItem, "actSeriesSendBackward");
			this.sendBackwardToolStripMenuItem.Name = "sendBackwardToolStripMenuItem";
			resources.ApplyResources(this.sendBackwardToolStripMenuItem, "sendBackwardToolStripMenuItem");
			// chartPropertiesToolStripMenuItem
			this.actionList.SetAction(this.chartPropertiesToolStripMenuItem, "actChartProperties");
			resources.ApplyResources(this.chartPropertiesToolStripMenuItem, "chartPropertiesToolStripMenuItem");
			this.chartPropertiesToolStripMenuItem.Name = "chartPropertiesToolStripMenuItem";
			// removeToolStripMenuItem
			this.actionList.SetAction(this.removeToolStripMenuItem, "actRemove");
			resources.ApplyResources(this.removeToolStripMenuItem, "removeToolStripMenuItem");
			this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
			// toolStripMenuItem15
			this.toolStripMenuItem15.Name = "toolStripMenuItem15";
			resources.ApplyResources(this.toolStripMenuItem15, "toolStripMenuItem15");
			// histQuotesToolStripMenuItem
			this.actionList.SetAction(this.histQuotesToolStripMenuItem, "actHistoricalQuotes");
			resources.ApplyResources(this.histQuotesToolStripMenuItem, "histQuotesToolStripMenuItem");
			this.histQuotesToolStripMenuItem.Name = "histQuotesToolStripMenuItem";
			// timeAndSaleToolStripMenuItem
			this.actionList.SetAction(this.timeAndSaleToolStripMenuItem, "actShowTimeAndSales");
			resources.ApplyResources(this.timeAndSaleToolStripMenuItem, "timeAndSaleToolStripMenuItem");
			this.timeAndSaleToolStripMenuItem.Name = "timeAndSaleToolStripMenuItem";
			// newToolStripMenuItem
			this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newChartToolStripMenuItem1,
            this.newTabToolStripMenuItem1});
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
			// newChartToolStripMenuItem1
			this.actionList.SetAction(this.newChartToolStripMenuItem1, "actNewChart");
			resources.ApplyResources(this.newChartToolStripMenuItem1, "newChartToolStripMenuItem1");
			this.newChartToolStripMenuItem1.Name = "newChartToolStripMenuItem1";
			// newTabToolStripMenuItem1
			this.actionList.SetAction(this.newTabToolStripMenuItem1, "actNewTab");
			resources.ApplyResources(this.newTabToolStripMenuItem1, "newTabToolStripMenuItem1");
			this.newTabToolStripMenuItem1.Name = "newTabToolStripMenuItem1";
			// groupDefault
			this.groupDefault.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actIndicatorAdd,
            this.actIndicatorTree,
            this.actIndicatorMenuTree,
            this.actCustomIndicators,
            this.actShowLibrary,
            this.actCreateRapid,
            this.actShowIndicatorStore});
			this.groupDefault.Name = "groupDefault";
			resources.ApplyResources(this.groupDefault, "groupDefault");
			// actIndicatorAdd
			this.actIndicatorAdd.HasCases = true;
			this.actIndicatorAdd.ImageIndex = 31;
			this.actIndicatorAdd.Name = "actIndicatorAdd";
			resources.ApplyResources(this.actIndicatorAdd, "actIndicatorAdd");
			this.actIndicatorAdd.TreeCases = true;
			this.actIndicatorAdd.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actIndicatorAdd_CaseClick);
			this.actIndicatorAdd.CaseDetails += new BRIRETO.WinForms.ActionList.CaseDetailsEventHandler(this.actIndicatorAdd_CaseDetails);
			// actIndicatorTree
			this.actIndicatorTree.Image = ((System.Drawing.Image)(resources.GetObject("actIndicatorTree.Image")));
			this.actIndicatorTree.Name = "actIndicatorTree";
			resources.ApplyResources(this.actIndicatorTree, "actIndicatorTree");
			this.actIndicatorTree.Click += new System.EventHandler(this.actIndicatorTree_Click);
			// actIndicatorMenuTree
			this.actIndicatorMenuTree.AutoUsing = false;
			this.actIndicatorMenuTree.Configurable = false;
			this.actIndicatorMenuTree.HasCases = true;
			this.actIndicatorMenuTree.ImageIndex = 31;
			this.actIndicatorMenuTree.IntroductionDate = new System.DateTime(2008, 2, 6, 13, 44, 4, 203);
			this.actIndicatorMenuTree.Name = "actIndicatorMenuTree";
			resources.ApplyResources(this.actIndicatorMenuTree, "actIndicatorMenuTree");
			this.actIndicatorMenuTree.TreeCases = true;
			this.actIndicatorMenuTree.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actIndicatorAdd_CaseClick);
			// actCustomIndicators
			this.actCustomIndicators.AutoUsing = false;
			this.actCustomIndicators.HasCases = true;
			this.actCustomIndicators.Image = ((System.Drawing.Image)(resources.GetObject("actCustomIndicators.Image")));
			this.actCustomIndicators.IntroductionDate = new System.DateTime(2008, 2, 7, 10, 3, 30, 828);
			this.actCustomIndicators.Name = "actCustomIndicators";
			resources.ApplyResources(this.actCustomIndicators, "actCustomIndicators");
			this.actCustomIndicators.TreeCases = true;
			this.actCustomIndicators.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actIndicatorAdd_CaseClick);
			// actShowLibrary
			this.actShowLibrary.Image = ((System.Drawing.Image)(resources.GetObject("actShowLibrary.Image")));
			this.actShowLibrary.IntroductionDate = new System.DateTime(2009, 4, 13, 13, 29, 40, 328);
			this.actShowLibrary.Name = "actShowLibrary";
			resources.ApplyResources(this.actShowLibrary, "actShowLibrary");
			this.actShowLibrary.Click += new System.EventHandler(this.actShowLibrary_Click);
			// actCreateRapid
			this.actCreateRapid.Image = ((System.Drawing.Image)(resources.GetObject("actCreateRapid.Image")));
			this.actCreateRapid.IntroductionDate = new System.DateTime(2009, 4, 13, 13, 36, 24, 765);
			this.actCreateRapid.Name = "actCreateRapid";
			resources.ApplyResources(this.actCreateRapid, "actCreateRapid");
			this.actCreateRapid.Click += new System.EventHandler(this.actCreateRapid_Click);
			// actShowIndicatorStore
			this.actShowIndicatorStore.Image = ((System.Drawing.Image)(resources.GetObject("actShowIndicatorStore.Image")));
			this.actShowIndicatorStore.IntroductionDate = new System.DateTime(2009, 4, 13, 16, 22, 47, 78);
			this.actShowIndicatorStore.Name = "actShowIndicatorStore";
			resources.ApplyResources(this.actShowIndicatorStore, "actShowIndicatorStore");
			this.actShowIndicatorStore.Click += new System.EventHandler(this.actShowIndicatorStore_Click);
			// actPeriods
			this.actPeriods.HasCases = true;
			this.actPeriods.ImageIndex = 40;
			this.actPeriods.Name = "actPeriods";
			resources.ApplyResources(this.actPeriods, "actPeriods");
			this.actPeriods.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actPeriods_CaseClick);
			// actProperties
			this.actProperties.ImageIndex = 6;
			this.actProperties.Name = "actProperties";
			resources.ApplyResources(this.actProperties, "actProperties");
			this.actProperties.Click += new System.EventHandler(this.actProperties_Click);
			// actRemove
			this.actRemove.ImageIndex = 21;
			this.actRemove.IsLocal = true;
			this.actRemove.Name = "actRemove";
			this.actRemove.Shortcut = System.Windows.Forms.Keys.Delete;
			resources.ApplyResources(this.actRemove, "actRemove");
			this.actRemove.Click += new System.EventHandler(this.actRemove_Click);
			// actChartProperties
			this.actChartProperties.ImageIndex = 49;
			this.actChartProperties.Name = "actChartProperties";
			resources.ApplyResources(this.actChartProperties, "actChartProperties");
			this.actChartProperties.Click += new System.EventHandler(this.actChartProperties_Click);
			// actOnTop
			this.actOnTop.Name = "actOnTop";
			resources.ApplyResources(this.actOnTop, "actOnTop");
			this.actOnTop.Click += new System.EventHandler(this.actOnTop_Click);
			// actCH_Global
			this.actCH_Global.Image = ((System.Drawing.Image)(resources.GetObject("actCH_Global.Image")));
			this.actCH_Global.IntroductionDate = new System.DateTime(2009, 2, 13, 17, 8, 25, 353);
			this.actCH_Global.Name = "actCH_Global";
			resources.ApplyResources(this.actCH_Global, "actCH_Global");
			this.actCH_Global.Click += new System.EventHandler(this.actCH_Global_Click);
			// groupArea
			this.groupArea.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actAreaProps,
            this.actAreaRemove,
            this.actFreeze,
            this.actAutoLimits});
			this.groupArea.Name = "groupArea";
			resources.ApplyResources(this.groupArea, "groupArea");
			// actAreaProps
			this.actAreaProps.ImageIndex = 6;
			this.actAreaProps.Name = "actAreaProps";
			resources.ApplyResources(this.actAreaProps, "actAreaProps");
			this.actAreaProps.Click += new System.EventHandler(this.actAreaProps_Click);
			// actAreaRemove
			this.actAreaRemove.ImageIndex = 21;
			this.actAreaRemove.Name = "actAreaRemove";
			resources.ApplyResources(this.actAreaRemove, "actAreaRemove");
			this.actAreaRemove.Click += new System.EventHandler(this.actAreaRemove_Click);
			// actFreeze
			this.actFreeze.ImageIndex = 58;
			this.actFreeze.Name = "actFreeze";
			resources.ApplyResources(this.actFreeze, "actFreeze");
			this.actFreeze.Click += new System.EventHandler(this.actFreeze_Click);
			// actAutoLimits
			this.actAutoLimits.ImageIndex = 39;
			this.actAutoLimits.Name = "actAutoLimits";
			resources.ApplyResources(this.actAutoLimits, "actAutoLimits");
			this.actAutoLimits.Click += new System.EventHandler(this.actAutoLimits_Click);
			// groupSeries
			this.groupSeries.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actMoveToNewArea,
            this.actSetDefault,
            this.actBarStyle,
            this.actSeriesList,
            this.actMoveToAnotherArea,
            this.actSeriesBringToFront,
            this.actSeriesSendToBack,
            this.actSeriesBringForward,
            this.actSeriesSendBackward});
			this.groupSeries.Name = "groupSeries";
			resources.ApplyResources(this.groupSeries, "groupSeries");
			// actMoveToNewArea
			this.actMoveToNewArea.ImageIndex = 11;
			this.actMoveToNewArea.Name = "actMoveToNewArea";
			resources.ApplyResources(this.actMoveToNewArea, "actMoveToNewArea");
			this.actMoveToNewArea.Click += new System.EventHandler(this.actMoveToNewArea_Click);
			// actSetDefault
			this.actSetDefault.ImageIndex = 73;
			this.actSetDefault.Name = "actSetDefault";
			resources.ApplyResources(this.actSetDefault, "actSetDefault");
			this.actSetDefault.Click += new System.EventHandler(this.actSetDefault_Click);
			// actBarStyle
			this.actBarStyle.HasCases = true;
			this.actBarStyle.Name = "actBarStyle";
			resources.ApplyResources(this.actBarStyle, "actBarStyle");
			this.actBarStyle.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actBarStyle_CaseClick);
			// actSeriesList
			this.actSeriesList.Image = ((System.Drawing.Image)(resources.GetObject("actSeriesList.Image")));
			this.actSeriesList.Name = "actSeriesList";
			resources.ApplyResources(this.actSeriesList, "actSeriesList");
			this.actSeriesList.Click += new System.EventHandler(this.actSeriesList_Click);
			// actMoveToAnotherArea
			this.actMoveToAnotherArea.HasCases = true;
			this.actMoveToAnotherArea.Name = "actMoveToAnotherArea";
			resources.ApplyResources(this.actMoveToAnotherArea, "actMoveToAnotherArea");
			this.actMoveToAnotherArea.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actMoveToAnotherArea_CaseClick);
			// actSeriesBringToFront
			this.actSeriesBringToFront.Name = "actSeriesBringToFront";
			resources.ApplyResources(this.actSeriesBringToFront, "actSeriesBringToFront");
			this.actSeriesBringToFront.Click += new System.EventHandler(this.actSeriesBringToFront_Click);
			// actSeriesSendToBack
			this.actSeriesSendToBack.Name = "actSeriesSendToBack";
			resources.ApplyResources(this.actSeriesSendToBack, "actSeriesSendToBack");
			this.actSeriesSendToBack.Click += new System.EventHandler(this.actSeriesSendToBack_Click);
			// actSeriesBringForward
			this.actSeriesBringForward.Name = "actSeriesBringForward";
			resources.ApplyResources(this.actSeriesBringForward, "actSeriesBringForward");
			this.actSeriesBringForward.Click += new System.EventHandler(this.actSeriesBringForward_Click);
			// actSeriesSendBackward
			this.actSeriesSendBackward.Name = "actSeriesSendBackward";
			resources.ApplyResources(this.actSeriesSendBackward, "actSeriesSendBackward");
			this.actSeriesSendBackward.Click += new System.EventHandler(this.actSeriesSendBackward_Click);
			// timerProgress
			this.timerProgress.Interval = 5000;
			this.timerProgress.Tick += new System.EventHandler(this.timerProgress_Tick);
			// groupData
			this.groupData.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actVolume,
            this.actLoadAdditionally,
            this.actRefresh,
            this.actImportData});
			this.groupData.Name = "groupData";
			resources.ApplyResources(this.groupData, "groupData");
			// actVolume
			this.actVolume.ImageIndex = 30;
			this.actVolume.Name = "actVolume";
			resources.ApplyResources(this.actVolume, "actVolume");
			this.actVolume.Click += new System.EventHandler(this.actVolume_Click);
			// actLoadAdditionally
			this.actLoadAdditionally.ImageIndex = 43;
			this.actLoadAdditionally.Name = "actLoadAdditionally";
			resources.ApplyResources(this.actLoadAdditionally, "actLoadAdditionally");
			this.actLoadAdditionally.Click += new System.EventHandler(this.actLoadAdditionally_Click);
			// actRefresh
			this.actRefresh.ImageIndex = 57;
			this.actRefresh.Name = "actRefresh";
			resources.ApplyResources(this.actRefresh, "actRefresh");
			this.actRefresh.Click += new System.EventHandler(this.actRefresh_Click);
			// actImportData
			this.actImportData.Name = "actImportData";
			resources.ApplyResources(this.actImportData, "actImportData");
			this.actImportData.Click += new System.EventHandler(this.actImportData_Click);
			// splitContainer
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.Name = "splitContainer";
			// splitContainer.Panel1
			this.splitContainer.Panel1.Controls.Add(this.splitHistogram);
			// splitContainer.Panel2
			this.splitContainer.Panel2.Controls.Add(this.panel1);
			// splitHistogram
			resources.ApplyResources(this.splitHistogram, "splitHistogram");
			this.splitHistogram.Name = "splitHistogram";
			// splitHistogram.Panel1
			this.splitHistogram.Panel1.Controls.Add(this.splitHistogramLeft);
			this.splitHistogram.Panel2Collapsed = true;
			// splitHistogramLeft
			resources.ApplyResources(this.splitHistogramLeft, "splitHistogramLeft");
			this.splitHistogramLeft.Name = "splitHistogramLeft";
			this.splitHistogramLeft.Panel1Collapsed = true;
			// splitHistogramLeft.Panel2
			this.splitHistogramLeft.Panel2.Controls.Add(this.ChartControl);
			// ChartControl
			this.ChartControl.AllowDrawingSelection = true;
			this.ChartControl.AllowDrop = true;
			this.ChartControl.ContextMenuStrip = this.contextMenuStrip;
			chartProfile1.AdditionalFractionalDigits = 1;
			storedColor1.FullName = "Silver";
			storedColor1.Name = "Silver";
			chartProfile1.AskColor = storedColor1;
			chartProfile1.AutoScroll = true;
			storedColor2.FullName = "White";
			storedColor2.Name = "White";
			chartProfile1.BackColor = storedColor2;
			storedColor3.FullName = "Silver";
			storedColor3.Name = "Silver";
			chartProfile1.BidColor = storedColor3;
			chartProfile1.CrosshairOnMouse = BRIRETO.Clients.Charts.Profiles.CrosshairOnMouse.Sticky;
			lineProperties1.Color = storedColor4;
			lineProperties1.Transparency = 0;
			chartProfile1.Cursor = lineProperties1;
			lineProperties2.Color = storedColor5;
			lineProperties2.Transparency = 0;
			lineProperties2.Width = 2;
			chartProfile1.DailySeparator = lineProperties2;
			storedColor6.FullName = "Transparent";
			storedColor6.Name = "Transparent";
			storedColor6.Transparency = 100;
			chartProfile1.DataBoxBackColor = storedColor6;
			storedFont1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			storedFont1.Size = 7F;
			chartProfile1.DataBoxFont = storedFont1;
			gridSettings1.DailySeparator = lineProperties2;
			lineProperties3.Color = storedColor7;
			lineProperties3.Transparency = 0;
			gridSettings1.Grid = lineProperties3;
			gridSettings1.LabelColor = storedColor8;
			storedFont2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			storedFont2.Size = 7F;
			gridSettings1.LabelFont = storedFont2;
			gridSettings1.ShowHorizontal = true;
			gridSettings1.ShowVertical = true;
			lineProperties4.Color = storedColor9;
			lineProperties4.Transparency = 0;
			gridSettings1.TickMarks = lineProperties4;
			gridSettings1.VisibleTickMarks = true;
			chartProfile1.Grid = gridSettings1;
			chartProfile1.GridAxisFont = storedFont2;
			chartProfile1.GridShowTickmarks = true;
			chartProfile1.GridStyle = lineProperties3;
			chartProfile1.GridTickmarkStyle = lineProperties4;
			lineProperties5.Color = storedColor10;
			lineProperties5.Style = System.Drawing.Drawing2D.DashStyle.Dash;
			lineProperties5.Transparency = 0;
			chartProfile1.HighLineProperties = lineProperties5;
			chartProfile1.HistogramBackColor = storedColor11;
			storedFont3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			storedFont3.Size = 7F;
			chartProfile1.HistogramNumbersFont = storedFont3;
			storedColor12.FullName = "Transparent";
			storedColor12.Name = "Transparent";
			storedColor12.Transparency = 100;
			chartProfile1.LastPriceColor = storedColor12;
			lineProperties6.Color = storedColor13;
			lineProperties6.Style = System.Drawing.Drawing2D.DashStyle.Dash;
			lineProperties6.Transparency = 0;
			chartProfile1.LowLineProperties = lineProperties6;
			chartProfile1.Name = "";
			chartProfile1.Offset = false;
			storedColor14.FullName = "Red";
			storedColor14.Name = "Red";
			chartProfile1.PriceIsDown = storedColor14;
			storedColor15.FullName = "LightGreen";
			storedColor15.Name = "LightGreen";
			chartProfile1.PriceIsUp = storedColor15;
			chartProfile1.SelectedArea = null;
			storedColor16.FullName = "Gray";
			storedColor16.Name = "Gray";
			chartProfile1.SelectionColor = storedColor16;
			chartProfile1.ShowOpenTimes = true;
			chartProfile1.ShowPrimaryAxis = true;
			chartProfile1.ShowSecondaryAxis = false;
			this.ChartControl.CurrentProfile = chartProfile1;
			this.ChartControl.DeactivatePrevious = true;
			resources.ApplyResources(this.ChartControl, "ChartControl");
			this.ChartControl.Name = "ChartControl";
			this.ChartControl.ShowLoadingImage = false;
			this.ChartControl.GetToolTipText += new BRIRETO.Clients.Charts.Controls.Chart.Details.GetToolTipTextDelegate(this.chart_GetToolTipText);
			this.ChartControl.ProfileChanged += new System.EventHandler(this.chart_ProfileChanged);
			this.ChartControl.SelectedObjectChanged += new System.EventHandler(this.chart_SelectedObjectChanged);
			this.ChartControl.AxisPnLFormatter += new BRIRETO.Clients.Charts.Details.FormatDelegate(this.chart_AxisPnLFormatter);
			this.ChartControl.CustomMinMax += new BRIRETO.Clients.Charts.CustomMinMaxEvent(this.chart_CustomMinMax);
			this.ChartControl.CustomPaint += new BRIRETO.Clients.Charts.CustomPaintEvent(this.chart_CustomPaint);
			this.ChartControl.XViewChanged += new System.EventHandler(this.chart_XViewChanged);
			this.ChartControl.UpdateLastBar += new System.EventHandler(this.chart_UpdateLastBar);
			this.ChartControl.DragDrop += new System.Windows.Forms.DragEventHandler(this.chart_DragDrop);
			this.ChartControl.DragOver += new System.Windows.Forms.DragEventHandler(this.chart_DragOver);
			this.ChartControl.DoubleClick += new System.EventHandler(this.chart_DoubleClick);
			this.ChartControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.chart_KeyDown);
			this.ChartControl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.chart_KeyUp);
			this.ChartControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chart_MouseDown);
			this.ChartControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chart_MouseMove);
			this.ChartControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chart_MouseUp);
			// panel1
			this.panel1.Controls.Add(this.propertyGrid);
			this.panel1.Controls.Add(this.panel2);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// propertyGrid
			resources.ApplyResources(this.propertyGrid, "propertyGrid");
			this.propertyGrid.Localized = false;
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.ToolbarVisible = false;
			this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			// panel2
			this.panel2.Controls.Add(this.cmbObjects);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// cmbObjects
			this.cmbObjects.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.cmbObjects.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			resources.ApplyResources(this.cmbObjects, "cmbObjects");
			this.cmbObjects.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbObjects.DropDownHeight = 150;
			this.cmbObjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbObjects.FormattingEnabled = true;
			this.cmbObjects.Name = "cmbObjects";
			this.cmbObjects.Panel = null;
			this.cmbObjects.SelectedValue = null;
			this.cmbObjects.SelectedValueChanged += new System.EventHandler(this.cmbObjects_SelectedValueChanged);
			// groupDrawing
			this.groupDrawing.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actPointer,
            this.actCallout,
            this.actLine,
            this.actTrend,
            this.actText,
            this.actHorizontal,
            this.actVerticalLine,
            this.actParallelLine,
            this.actArrow,
            this.actDrawingTools,
            this.actFiboArcs,
            this.actFiboRetracements,
            this.actFiboFans,
            this.actGannLine,
            this.actGannFans,
            this.actAndrewPitchfork,
            this.actFiboExtension,
            this.actRectangle,
            this.actEllipse});
			this.groupDrawing.Name = "groupDrawing";
			resources.ApplyResources(this.groupDrawing, "groupDrawing");
			// actPointer
			this.actPointer.ImageIndex = 27;
			this.actPointer.Name = "actPointer";
			resources.ApplyResources(this.actPointer, "actPointer");
			// actCallout
			this.actCallout.ImageIndex = 53;
			this.actCallout.Name = "actCallout";
			resources.ApplyResources(this.actCallout, "actCallout");
			// actLine
			this.actLine.ImageIndex = 0;
			this.actLine.Name = "actLine";
			resources.ApplyResources(this.actLine, "actLine");
			// actTrend
			this.actTrend.ImageIndex = 1;
			this.actTrend.Name = "actTrend";
			resources.ApplyResources(this.actTrend, "actTrend");
			// actText
			this.actText.ImageIndex = 32;
			this.actText.Name = "actText";
			resources.ApplyResources(this.actText, "actText");
			// actHorizontal
			this.actHorizontal.ImageIndex = 2;
			this.actHorizontal.Name = "actHorizontal";
			resources.ApplyResources(this.actHorizontal, "actHorizontal");
			// actVerticalLine
			this.actVerticalLine.ImageIndex = 3;
			this.actVerticalLine.Name = "actVerticalLine";
			resources.ApplyResources(this.actVerticalLine, "actVerticalLine");
			// actParallelLine
			this.actParallelLine.ImageIndex = 76;
			this.actParallelLine.IntroductionDate = new System.DateTime(2013, 3, 4, 17, 22, 0, 0);
			this.actParallelLine.Name = "actParallelLine";
			resources.ApplyResources(this.actParallelLine, "actParallelLine");
			// actArrow
			this.actArrow.ImageIndex = 52;
			this.actArrow.Name = "actArrow";
			resources.ApplyResources(this.actArrow, "actArrow");
			// actDrawingTools
			this.actDrawingTools.AutoUsing = false;
			this.actDrawingTools.HasCases = true;
			this.actDrawingTools.Image = ((System.Drawing.Image)(resources.GetObject("actDrawingTools.Image")));
			this.actDrawingTools.Name = "actDrawingTools";
			resources.ApplyResources(this.actDrawingTools, "actDrawingTools");
			// actFiboArcs
			this.actFiboArcs.Image = ((System.Drawing.Image)(resources.GetObject("actFiboArcs.Image")));
			this.actFiboArcs.Name = "actFiboArcs";
			resources.ApplyResources(this.actFiboArcs, "actFiboArcs");
			// actFiboRetracements
			this.actFiboRetracements.Image = ((System.Drawing.Image)(resources.GetObject("actFiboRetracements.Image")));
			this.actFiboRetracements.Name = "actFiboRetracements";
			resources.ApplyResources(this.actFiboRetracements, "actFiboRetracements");
			// actFiboFans
			this.actFiboFans.Image = ((System.Drawing.Image)(resources.GetObject("actFiboFans.Image")));
			this.actFiboFans.Name = "actFiboFans";
			resources.ApplyResources(this.actFiboFans, "actFiboFans");
			// actGannLine
			this.actGannLine.Image = ((System.Drawing.Image)(resources.GetObject("actGannLine.Image")));
			this.actGannLine.Name = "actGannLine";
			resources.ApplyResources(this.actGannLine, "actGannLine");
			// actGannFans
			this.actGannFans.Image = ((System.Drawing.Image)(resources.GetObject("actGannFans.Image")));
			this.actGannFans.Name = "actGannFans";
			resources.ApplyResources(this.actGannFans, "actGannFans");
			// actAndrewPitchfork
			this.actAndrewPitchfork.Image = ((System.Drawing.Image)(resources.GetObject("actAndrewPitchfork.Image")));
			this.actAndrewPitchfork.Name = "actAndrewPitchfork";
			resources.ApplyResources(this.actAndrewPitchfork, "actAndrewPitchfork");
			// actFiboExtension
			this.actFiboExtension.Image = ((System.Drawing.Image)(resources.GetObject("actFiboExtension.Image")));
			this.actFiboExtension.IntroductionDate = new System.DateTime(2008, 6, 18, 13, 23, 4, 859);
			this.actFiboExtension.Name = "actFiboExtension";
			resources.ApplyResources(this.actFiboExtension, "actFiboExtension");
			// actRectangle
			this.actRectangle.Image = ((System.Drawing.Image)(resources.GetObject("actRectangle.Image")));
			this.actRectangle.Name = "actRectangle";
			resources.ApplyResources(this.actRectangle, "actRectangle");
			// actEllipse
			this.actEllipse.Image = ((System.Drawing.Image)(resources.GetObject("actEllipse.Image")));
			this.actEllipse.Name = "actEllipse";
			resources.ApplyResources(this.actEllipse, "actEllipse");
			// groupDrawingSettings
			this.groupDrawingSettings.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actDTProperties,
            this.actDTRemove,
            this.actDTSelectAll,
            this.actSendToBack,
            this.actBringToFront,
            this.actDTSelecting,
            this.actDTList,
            this.actSnapLines,
            this.actLockUnlock});
			this.groupDrawingSettings.Name = "groupDrawingSettings";
			resources.ApplyResources(this.groupDrawingSettings, "groupDrawingSettings");
			// actDTProperties
			this.actDTProperties.ImageIndex = 6;
			this.actDTProperties.Name = "actDTProperties";
			resources.ApplyResources(this.actDTProperties, "actDTProperties");
			this.actDTProperties.Click += new System.EventHandler(this.actDTProperties_Click);
			// actDTRemove
			this.actDTRemove.ImageIndex = 21;
			this.actDTRemove.Name = "actDTRemove";
			resources.ApplyResources(this.actDTRemove, "actDTRemove");
			this.actDTRemove.Click += new System.EventHandler(this.actDTRemove_Click);
			// actDTSelectAll
			this.actDTSelectAll.ImageIndex = 46;
			this.actDTSelectAll.Name = "actDTSelectAll";
			resources.ApplyResources(this.actDTSelectAll, "actDTSelectAll");
			this.actDTSelectAll.Click += new System.EventHandler(this.actDTSelectAll_Click);
			// actSendToBack
			this.actSendToBack.ImageIndex = 22;
			this.actSendToBack.Name = "actSendToBack";
			resources.ApplyResources(this.actSendToBack, "actSendToBack");
			this.actSendToBack.Click += new System.EventHandler(this.actSendToBack_Click);
			// actBringToFront
			this.actBringToFront.ImageIndex = 23;
			this.actBringToFront.Name = "actBringToFront";
			resources.ApplyResources(this.actBringToFront, "actBringToFront");
			this.actBringToFront.Click += new System.EventHandler(this.actBringToFront_Click);
			// actDTSelecting
			this.actDTSelecting.ImageIndex = 9;
			this.actDTSelecting.Name = "actDTSelecting";
			resources.ApplyResources(this.actDTSelecting, "actDTSelecting");
			this.actDTSelecting.Click += new System.EventHandler(this.actDTSelecting_Click);
			// actDTList
			this.actDTList.Image = ((System.Drawing.Image)(resources.GetObject("actDTList.Image")));
			this.actDTList.Name = "actDTList";
			resources.ApplyResources(this.actDTList, "actDTList");
			this.actDTList.Click += new System.EventHandler(this.actDTList_Click);
			// actSnapLines
			this.actSnapLines.Image = ((System.Drawing.Image)(resources.GetObject("actSnapLines.Image")));
			this.actSnapLines.IntroductionDate = new System.DateTime(2007, 12, 7, 16, 42, 11, 984);
			this.actSnapLines.Name = "actSnapLines";
			resources.ApplyResources(this.actSnapLines, "actSnapLines");
			this.actSnapLines.Click += new System.EventHandler(this.actDTSnapLines_Click);
			// actLockUnlock
			this.actLockUnlock.Image = ((System.Drawing.Image)(resources.GetObject("actLockUnlock.Image")));
			this.actLockUnlock.IntroductionDate = new System.DateTime(2008, 8, 4, 1, 29, 52, 296);
			this.actLockUnlock.Name = "actLockUnlock";
			resources.ApplyResources(this.actLockUnlock, "actLockUnlock");
			this.actLockUnlock.Click += new System.EventHandler(this.actLockUnlock_Click);
			// ilDummy
			this.ilDummy.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDummy.ImageStream")));
			this.ilDummy.TransparentColor = System.Drawing.Color.Transparent;
			this.ilDummy.Images.SetKeyName(0, "CIRC1.ICO");
			this.ilDummy.Images.SetKeyName(1, "CIRC2.ICO");
			this.ilDummy.Images.SetKeyName(2, "CIRC3.ICO");
			this.ilDummy.Images.SetKeyName(3, "FACE01.ICO");
			this.ilDummy.Images.SetKeyName(4, "FACE02.ICO");
			this.ilDummy.Images.SetKeyName(5, "FACE03.ICO");
			this.ilDummy.Images.SetKeyName(6, "FACE04.ICO");
			this.ilDummy.Images.SetKeyName(7, "FACE05.ICO");
			this.ilDummy.Images.SetKeyName(8, "MISC05.ICO");
			this.ilDummy.Images.SetKeyName(9, "MISC06.ICO");
			this.ilDummy.Images.SetKeyName(10, "MSGBOX01.ICO");
			this.ilDummy.Images.SetKeyName(11, "MSGBOX02.ICO");
			this.ilDummy.Images.SetKeyName(12, "MSGBOX03.ICO");
			this.ilDummy.Images.SetKeyName(13, "MSGBOX04.ICO");
			this.ilDummy.Images.SetKeyName(14, "QUESTION.ICO");
			this.ilDummy.Images.SetKeyName(15, "W95MBX01.ICO");
			this.ilDummy.Images.SetKeyName(16, "W95MBX02.ICO");
			this.ilDummy.Images.SetKeyName(17, "W95MBX03.ICO");
			this.ilDummy.Images.SetKeyName(18, "W95MBX04.ICO");
			// groupPrint
			this.groupPrint.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actPrint,
            this.actSaveImage,
            this.actSaveXML,
            this.actCopyToClipboard,
            this.actShowTable,
            this.actCopyDrawingObjects,
            this.actPasteFromClipboard});
			this.groupPrint.Name = "groupPrint";
			resources.ApplyResources(this.groupPrint, "groupPrint");
			// actPrint
			this.actPrint.ImageIndex = 42;
			this.actPrint.Name = "actPrint";
			resources.ApplyResources(this.actPrint, "actPrint");
			this.actPrint.Click += new System.EventHandler(this.actPrint_Click);
			// actSaveImage
			this.actSaveImage.ImageIndex = 20;
			this.actSaveImage.Name = "actSaveImage";
			resources.ApplyResources(this.actSaveImage, "actSaveImage");
			this.actSaveImage.Click += new System.EventHandler(this.actSaveImage_Click);
			// actSaveXML
			this.actSaveXML.ImageIndex = 7;
			this.actSaveXML.Name = "actSaveXML";
			resources.ApplyResources(this.actSaveXML, "actSaveXML");
			this.actSaveXML.Click += new System.EventHandler(this.actSaveXML_Click);
			// actCopyToClipboard
			this.actCopyToClipboard.ImageIndex = 37;
			this.actCopyToClipboard.Name = "actCopyToClipboard";
			resources.ApplyResources(this.actCopyToClipboard, "actCopyToClipboard");
			this.actCopyToClipboard.Click += new System.EventHandler(this.actCopyToClipboard_Click);
			// actShowTable
			this.actShowTable.ImageIndex = 17;
			this.actShowTable.Name = "actShowTable";
			resources.ApplyResources(this.actShowTable, "actShowTable");
			this.actShowTable.Click += new System.EventHandler(this.actShowTable_Click);
			// actCopyDrawingObjects
			this.actCopyDrawingObjects.ImageIndex = 37;
			this.actCopyDrawingObjects.IntroductionDate = new System.DateTime(2009, 1, 14, 21, 6, 28, 590);
			this.actCopyDrawingObjects.IsLocal = true;
			this.actCopyDrawingObjects.Name = "actCopyDrawingObjects";
			this.actCopyDrawingObjects.Shortcut = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
			resources.ApplyResources(this.actCopyDrawingObjects, "actCopyDrawingObjects");
			this.actCopyDrawingObjects.Click += new System.EventHandler(this.actCopyDrawingObjects_Click);
			// actPasteFromClipboard
			this.actPasteFromClipboard.Image = ((System.Drawing.Image)(resources.GetObject("actPasteFromClipboard.Image")));
			this.actPasteFromClipboard.IntroductionDate = new System.DateTime(2009, 1, 14, 21, 12, 16, 671);
			this.actPasteFromClipboard.IsLocal = true;
			this.actPasteFromClipboard.Name = "actPasteFromClipboard";
			this.actPasteFromClipboard.Shortcut = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control)));
			resources.ApplyResources(this.actPasteFromClipboard, "actPasteFromClipboard");
			this.actPasteFromClipboard.Click += new System.EventHandler(this.actPasteFromClipboard_Click);
			// sfdImage
			resources.ApplyResources(this.sfdImage, "sfdImage");
			this.sfdImage.FilterIndex = 2;
			this.sfdImage.RestoreDirectory = true;
			// sfdSerialize
			resources.ApplyResources(this.sfdSerialize, "sfdSerialize");
			this.sfdSerialize.RestoreDirectory = true;
			// cmDataBox
			this.cmDataBox.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showOHLCToolStripMenuItem,
            this.visibleToolStripMenuItem,
            this.columnsToolStripMenuItem});
			this.cmDataBox.Name = "cmDataBox";
			resources.ApplyResources(this.cmDataBox, "cmDataBox");
			// showOHLCToolStripMenuItem
			this.actionList.SetAction(this.showOHLCToolStripMenuItem, "actDBShowOHLC");
			resources.ApplyResources(this.showOHLCToolStripMenuItem, "showOHLCToolStripMenuItem");
			this.showOHLCToolStripMenuItem.Name = "showOHLCToolStripMenuItem";
			// visibleToolStripMenuItem
			this.actionList.SetAction(this.visibleToolStripMenuItem, "actDBVisible");
			resources.ApplyResources(this.visibleToolStripMenuItem, "visibleToolStripMenuItem");
			this.visibleToolStripMenuItem.Name = "visibleToolStripMenuItem";
			// columnsToolStripMenuItem
			this.actionList.SetAction(this.columnsToolStripMenuItem, "actDBColumns");
			resources.ApplyResources(this.columnsToolStripMenuItem, "columnsToolStripMenuItem");
			this.columnsToolStripMenuItem.Name = "columnsToolStripMenuItem";
			// btnHideLeftPanel
			resources.ApplyResources(this.btnHideLeftPanel, "btnHideLeftPanel");
			this.btnHideLeftPanel.Cursor = System.Windows.Forms.Cursors.Default;
			this.btnHideLeftPanel.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.btnHideLeftPanel.ImageList = this.imageList;
			this.btnHideLeftPanel.Name = "btnHideLeftPanel";
			this.btnHideLeftPanel.TabStop = false;
			this.toolTip.SetToolTip(this.btnHideLeftPanel, resources.GetString("btnHideLeftPanel.ToolTip"));
			this.btnHideLeftPanel.Click += new System.EventHandler(this.btnHideLeftPanel_Click);
			// groupCrosshair
			this.groupCrosshair.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actCrosshair,
            this.actCrosshairProps,
            this.actCH_Hidden,
            this.actCH_Mouse,
            this.actCH_Free,
            this.actCH_Sticky,
            this.actCH_StickyClick,
            this.actCH_Global});
			this.groupCrosshair.Name = "groupCrosshair";
			resources.ApplyResources(this.groupCrosshair, "groupCrosshair");
			// actCrosshair
			this.actCrosshair.HasCases = true;
			this.actCrosshair.ImageIndex = 25;
			this.actCrosshair.Name = "actCrosshair";
			resources.ApplyResources(this.actCrosshair, "actCrosshair");
			this.actCrosshair.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actCrosshair_CaseClick);
			// actCrosshairProps
			this.actCrosshairProps.ImageIndex = 6;
			this.actCrosshairProps.Name = "actCrosshairProps";
			resources.ApplyResources(this.actCrosshairProps, "actCrosshairProps");
			this.actCrosshairProps.Click += new System.EventHandler(this.actCrosshairProps_Click);
			// actCH_Hidden
			this.actCH_Hidden.ImageIndex = 27;
			this.actCH_Hidden.Name = "actCH_Hidden";
			resources.ApplyResources(this.actCH_Hidden, "actCH_Hidden");
			this.actCH_Hidden.Click += new System.EventHandler(this.actCH_Hidden_Click);
			// actCH_Mouse
			this.actCH_Mouse.Image = ((System.Drawing.Image)(resources.GetObject("actCH_Mouse.Image")));
			this.actCH_Mouse.Name = "actCH_Mouse";
			resources.ApplyResources(this.actCH_Mouse, "actCH_Mouse");
			this.actCH_Mouse.Click += new System.EventHandler(this.actCH_Hidden_Click);
			// actCH_Free
			this.actCH_Free.Image = ((System.Drawing.Image)(resources.GetObject("actCH_Free.Image")));
			this.actCH_Free.Name = "actCH_Free";
			resources.ApplyResources(this.actCH_Free, "actCH_Free");
			this.actCH_Free.Click += new System.EventHandler(this.actCH_Hidden_Click);
			// actCH_Sticky
			this.actCH_Sticky.Image = ((System.Drawing.Image)(resources.GetObject("actCH_Sticky.Image")));
			this.actCH_Sticky.Name = "actCH_Sticky";
			resources.ApplyResources(this.actCH_Sticky, "actCH_Sticky");
			this.actCH_Sticky.Click += new System.EventHandler(this.actCH_Hidden_Click);
			// actCH_StickyClick
			this.actCH_StickyClick.Image = ((System.Drawing.Image)(resources.GetObject("actCH_StickyClick.Image")));
			this.actCH_StickyClick.Name = "actCH_StickyClick";
			resources.ApplyResources(this.actCH_StickyClick, "actCH_StickyClick");
			this.actCH_StickyClick.Click += new System.EventHandler(this.actCH_Hidden_Click);
			// ofdImportData
			this.ofdImportData.DefaultExt = "csv";
			resources.ApplyResources(this.ofdImportData, "ofdImportData");
			// countDownTimer
			this.countDownTimer.Interval = 1000;
			// ofdImportFile
			this.ofdImportFile.DefaultExt = "XML";
			resources.ApplyResources(this.ofdImportFile, "ofdImportFile");
			// groupProfile
			this.groupProfile.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actSelectProfile,
            this.actSaveProfile,
            this.actDeleteProfile,
            this.actSetDefaultProfile,
            this.actManageProfiles,
            this.actApplyTemplate,
            this.actExport,
            this.actImport});
			this.groupProfile.ImageIndex = 38;
			this.groupProfile.Name = "groupProfile";
			resources.ApplyResources(this.groupProfile, "groupProfile");
			// actSelectProfile
			this.actSelectProfile.HasCases = true;
			this.actSelectProfile.ImageIndex = 38;
			this.actSelectProfile.Name = "actSelectProfile";
			resources.ApplyResources(this.actSelectProfile, "actSelectProfile");
			this.actSelectProfile.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actSelectProfile_CaseClick);
			// actSaveProfile
			this.actSaveProfile.ImageIndex = 45;
			this.actSaveProfile.Name = "actSaveProfile";
			resources.ApplyResources(this.actSaveProfile, "actSaveProfile");
			this.actSaveProfile.Click += new System.EventHandler(this.actSaveProfile_Click);
			// actDeleteProfile
			this.actDeleteProfile.ImageIndex = 21;
			this.actDeleteProfile.Name = "actDeleteProfile";
			resources.ApplyResources(this.actDeleteProfile, "actDeleteProfile");
			this.actDeleteProfile.Click += new System.EventHandler(this.actDeleteProfile_Click);
			// actSetDefaultProfile
			this.actSetDefaultProfile.ImageIndex = 73;
			this.actSetDefaultProfile.Name = "actSetDefaultProfile";
			resources.ApplyResources(this.actSetDefaultProfile, "actSetDefaultProfile");
			this.actSetDefaultProfile.Click += new System.EventHandler(this.actSetDefaultProfile_Click);
			// actManageProfiles
			this.actManageProfiles.ImageIndex = 38;
			this.actManageProfiles.Name = "actManageProfiles";
			resources.ApplyResources(this.actManageProfiles, "actManageProfiles");
			this.actManageProfiles.Click += new System.EventHandler(this.actManageProfiles_Click);
			// actApplyTemplate
			this.actApplyTemplate.HasCases = true;
			this.actApplyTemplate.ImageIndex = 74;
			this.actApplyTemplate.Name = "actApplyTemplate";
			resources.ApplyResources(this.actApplyTemplate, "actApplyTemplate");
			this.actApplyTemplate.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actSelectProfile_CaseClick);
			// actExport
			this.actExport.ImageIndex = 44;
			this.actExport.IntroductionDate = new System.DateTime(2008, 2, 21, 9, 48, 55, 859);
			this.actExport.Name = "actExport";
			resources.ApplyResources(this.actExport, "actExport");
			this.actExport.Click += new System.EventHandler(this.actExport_Click);
			// actImport
			this.actImport.Image = ((System.Drawing.Image)(resources.GetObject("actImport.Image")));
			this.actImport.IntroductionDate = new System.DateTime(2008, 2, 21, 9, 59, 52, 515);
			this.actImport.Name = "actImport";
			resources.ApplyResources(this.actImport, "actImport");
			this.actImport.Click += new System.EventHandler(this.actImport_Click);
			// groupZoom
			this.groupZoom.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actPredefinedZoom,
            this.actZoomIn,
            this.actZoomOut,
            this.actZoomInterval,
            this.actZoomPercents,
            this.actAutoScroll,
            this.actOffset,
            this.actSelection});
			this.groupZoom.ImageIndex = 24;
			this.groupZoom.Name = "groupZoom";
			resources.ApplyResources(this.groupZoom, "groupZoom");
			// actPredefinedZoom
			this.actPredefinedZoom.HasCases = true;
			this.actPredefinedZoom.ImageIndex = 24;
			this.actPredefinedZoom.Name = "actPredefinedZoom";
			resources.ApplyResources(this.actPredefinedZoom, "actPredefinedZoom");
			this.actPredefinedZoom.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actZoomInterval_CaseClick);
			// actZoomIn
			this.actZoomIn.ImageIndex = 51;
			this.actZoomIn.Name = "actZoomIn";
			this.actZoomIn.Shortcut = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control)));
			resources.ApplyResources(this.actZoomIn, "actZoomIn");
			this.actZoomIn.Click += new System.EventHandler(this.actZoomIn_Click);
			// actZoomOut
			this.actZoomOut.ImageIndex = 28;
			this.actZoomOut.Name = "actZoomOut";
			this.actZoomOut.Shortcut = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
			resources.ApplyResources(this.actZoomOut, "actZoomOut");
			this.actZoomOut.Click += new System.EventHandler(this.actZoomOut_Click);
			// actZoomInterval
			this.actZoomInterval.HasCases = true;
			this.actZoomInterval.ImageIndex = 24;
			this.actZoomInterval.Name = "actZoomInterval";
			resources.ApplyResources(this.actZoomInterval, "actZoomInterval");
			this.actZoomInterval.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actZoomInterval_CaseClick);
			// actZoomPercents
			this.actZoomPercents.HasCases = true;
			this.actZoomPercents.ImageIndex = 24;
			this.actZoomPercents.Name = "actZoomPercents";
			resources.ApplyResources(this.actZoomPercents, "actZoomPercents");
			this.actZoomPercents.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actZoomPercents_CaseClick);
			// actAutoScroll
			this.actAutoScroll.ImageIndex = 48;
			this.actAutoScroll.Name = "actAutoScroll";
			resources.ApplyResources(this.actAutoScroll, "actAutoScroll");
			this.actAutoScroll.Click += new System.EventHandler(this.actAutoScroll_Click);
			// actOffset
			this.actOffset.ImageIndex = 15;
			this.actOffset.Name = "actOffset";
			resources.ApplyResources(this.actOffset, "actOffset");
			this.actOffset.Click += new System.EventHandler(this.actOffset_Click);
			// actSelection
			this.actSelection.ImageIndex = 46;
			this.actSelection.Name = "actSelection";
			resources.ApplyResources(this.actSelection, "actSelection");
			this.actSelection.Click += new System.EventHandler(this.actSelection_Click);
			// groupDataBox
			this.groupDataBox.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actDBColumns,
            this.actDBShowOHLC,
            this.actDBVisible});
			this.groupDataBox.ImageIndex = 50;
			this.groupDataBox.Name = "groupDataBox";
			resources.ApplyResources(this.groupDataBox, "groupDataBox");
			// actDBColumns
			this.actDBColumns.HasCases = true;
			this.actDBColumns.ImageIndex = 13;
			this.actDBColumns.Name = "actDBColumns";
			resources.ApplyResources(this.actDBColumns, "actDBColumns");
			this.actDBColumns.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actDBColumns_CaseClick);
			// actDBShowOHLC
			this.actDBShowOHLC.ImageIndex = 59;
			this.actDBShowOHLC.Name = "actDBShowOHLC";
			resources.ApplyResources(this.actDBShowOHLC, "actDBShowOHLC");
			this.actDBShowOHLC.Click += new System.EventHandler(this.actDBShowOHLC_Click);
			// actDBVisible
			this.actDBVisible.ImageIndex = 50;
			this.actDBVisible.Name = "actDBVisible";
			resources.ApplyResources(this.actDBVisible, "actDBVisible");
			this.actDBVisible.Click += new System.EventHandler(this.actDBVisible_Click);
			// groupAlerts
			this.groupAlerts.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actAlertList,
            this.actCreateAlert,
            this.actIgnoreNewBarAlert});
			this.groupAlerts.ImageIndex = 29;
			this.groupAlerts.Name = "groupAlerts";
			resources.ApplyResources(this.groupAlerts, "groupAlerts");
			// actAlertList
			this.actAlertList.ImageIndex = 55;
			this.actAlertList.Name = "actAlertList";
			resources.ApplyResources(this.actAlertList, "actAlertList");
			this.actAlertList.Click += new System.EventHandler(this.actAlertList_Click);
			// actCreateAlert
			this.actCreateAlert.ImageIndex = 54;
			this.actCreateAlert.Name = "actCreateAlert";
			resources.ApplyResources(this.actCreateAlert, "actCreateAlert");
			this.actCreateAlert.Click += new System.EventHandler(this.actCreateAlert_Click);
			// actIgnoreNewBarAlert
			this.actIgnoreNewBarAlert.Checked = true;
			this.actIgnoreNewBarAlert.Image = ((System.Drawing.Image)(resources.GetObject("actIgnoreNewBarAlert.Image")));
			this.actIgnoreNewBarAlert.IntroductionDate = new System.DateTime(2009, 1, 26, 22, 32, 46, 444);
			this.actIgnoreNewBarAlert.Name = "actIgnoreNewBarAlert";
			resources.ApplyResources(this.actIgnoreNewBarAlert, "actIgnoreNewBarAlert");
			this.actIgnoreNewBarAlert.Click += new System.EventHandler(this.actIgnoreNewBarAlert_Click);
			// actDTSnapLines
			this.actDTSnapLines.Image = ((System.Drawing.Image)(resources.GetObject("actDTSnapLines.Image")));
			this.actDTSnapLines.IntroductionDate = new System.DateTime(2007, 12, 7, 16, 42, 11, 984);
			this.actDTSnapLines.Name = "actDTSnapLines";
			resources.ApplyResources(this.actDTSnapLines, "actDTSnapLines");
			this.actDTSnapLines.Click += new System.EventHandler(this.actDTSnapLines_Click);
			// SnapLines
			this.SnapLines.Image = ((System.Drawing.Image)(resources.GetObject("SnapLines.Image")));
			this.SnapLines.IntroductionDate = new System.DateTime(2007, 12, 7, 16, 42, 11, 984);
			this.SnapLines.Name = "SnapLines";
			this.SnapLines.Click += new System.EventHandler(this.actDTSnapLines_Click);
			// actChangeContract
			this.actChangeContract.Image = global::BRIRETO.Clients.Charts.Properties.Resources.contract;
			this.actChangeContract.Name = "actChangeContract";
			resources.ApplyResources(this.actChangeContract, "actChangeContract");
			this.actChangeContract.Click += new System.EventHandler(this.actChangeContract_Click);
			// groupTORLAFEN
			this.groupTORLAFEN.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actPeriods,
            this.actProperties,
            this.actRemove,
            this.actChartProperties,
            this.actOnTop,
            this.actCH_Global,
            this.actChangeContract,
            this.actDOM,
            this.actChartProfileSettings,
            this.actAddContract,
            this.actHistogram,
            this.actLinkToQuotes,
            this.actRollForward,
            this.actRollBackward,
            this.actHistoricalQuotes,
            this.actShowTimeAndSales,
            this.actOptionsChain,
            this.actDefaultChartExecution});
			this.groupTORLAFEN.Name = "groupTORLAFEN";
			resources.ApplyResources(this.groupTORLAFEN, "groupTORLAFEN");
			// actDOM
			this.actDOM.ImageIndex = 69;
			this.actDOM.Name = "actDOM";
			resources.ApplyResources(this.actDOM, "actDOM");
			this.actDOM.Click += new System.EventHandler(this.actDOM_Click);
			// actChartProfileSettings
			this.actChartProfileSettings.ImageIndex = 49;
			this.actChartProfileSettings.Name = "actChartProfileSettings";
			resources.ApplyResources(this.actChartProfileSettings, "actChartProfileSettings");
			this.actChartProfileSettings.Click += new System.EventHandler(this.actChartProfileSettings_Click);
			// actAddContract
			this.actAddContract.Image = ((System.Drawing.Image)(resources.GetObject("actAddContract.Image")));
			this.actAddContract.Name = "actAddContract";
			resources.ApplyResources(this.actAddContract, "actAddContract");
			this.actAddContract.Click += new System.EventHandler(this.actAddContract_Click);
			// actHistogram
			this.actHistogram.Image = global::BRIRETO.Clients.Charts.Properties.Resources.chart_bar2;
			this.actHistogram.Name = "actHistogram";
			resources.ApplyResources(this.actHistogram, "actHistogram");
			this.actHistogram.Click += new System.EventHandler(this.actHistogram_Click);
			// actLinkToQuotes
			this.actLinkToQuotes.Image = global::BRIRETO.Clients.Charts.Properties.Resources.infinity_icon;
			this.actLinkToQuotes.Name = "actLinkToQuotes";
			resources.ApplyResources(this.actLinkToQuotes, "actLinkToQuotes");
			this.actLinkToQuotes.Click += new System.EventHandler(this.actLinkToQuotes_Click);
			// actRollForward
			this.actRollForward.Image = global::BRIRETO.Clients.Charts.Properties.Resources.RollForward;
			this.actRollForward.IntroductionDate = new System.DateTime(2009, 1, 15, 21, 36, 45, 74);
			this.actRollForward.Name = "actRollForward";
			resources.ApplyResources(this.actRollForward, "actRollForward");
			this.actRollForward.Click += new System.EventHandler(this.actRollForward_Click);
			// actRollBackward
			this.actRollBackward.Image = global::BRIRETO.Clients.Charts.Properties.Resources.RollBackward;
			this.actRollBackward.IntroductionDate = new System.DateTime(2009, 1, 15, 21, 42, 47, 885);
			this.actRollBackward.Name = "actRollBackward";
			resources.ApplyResources(this.actRollBackward, "actRollBackward");
			this.actRollBackward.Click += new System.EventHandler(this.actRollBackward_Click);
			// actHistoricalQuotes
			this.actHistoricalQuotes.Image = global::BRIRETO.Clients.Charts.Properties.Resources.HistoricalQuotes;
			this.actHistoricalQuotes.IntroductionDate = new System.DateTime(2009, 4, 27, 10, 54, 27, 906);
			this.actHistoricalQuotes.Name = "actHistoricalQuotes";
			resources.ApplyResources(this.actHistoricalQuotes, "actHistoricalQuotes");
			this.actHistoricalQuotes.Click += new System.EventHandler(this.actHistoricalQuotes_Click);
			// actShowTimeAndSales
			this.actShowTimeAndSales.Image = global::BRIRETO.Clients.Charts.Properties.Resources.Symbol_Clock;
			this.actShowTimeAndSales.IntroductionDate = new System.DateTime(2009, 4, 27, 10, 54, 28, 468);
			this.actShowTimeAndSales.Name = "actShowTimeAndSales";
			resources.ApplyResources(this.actShowTimeAndSales, "actShowTimeAndSales");
			this.actShowTimeAndSales.Click += new System.EventHandler(this.actShowTimeAndSales_Click);
			// actOptionsChain
			this.actOptionsChain.Image = global::BRIRETO.Clients.Charts.Properties.Resources.FindOptionsChain;
			this.actOptionsChain.IntroductionDate = new System.DateTime(2009, 10, 1, 17, 5, 35, 135);
			this.actOptionsChain.Name = "actOptionsChain";
			resources.ApplyResources(this.actOptionsChain, "actOptionsChain");
			this.actOptionsChain.Click += new System.EventHandler(this.actOptionsChain_Click);
			// actDefaultChartExecution
			this.actDefaultChartExecution.HasCases = true;
			this.actDefaultChartExecution.Name = "actDefaultChartExecution";
			resources.ApplyResources(this.actDefaultChartExecution, "actDefaultChartExecution");
			this.actDefaultChartExecution.Update += new System.EventHandler(this.actDefaultChartExecution_Update);
			this.actDefaultChartExecution.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actDefaultChartExecution_CaseClick);
			this.actDefaultChartExecution.CaseDetails += new BRIRETO.WinForms.ActionList.CaseDetailsEventHandler(this.actDefaultChartExecution_CaseDetails);
			// groupTrading
			this.groupTrading.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actSwitchMode,
            this.actTracedOrders,
            this.actOrderDisplaySettings,
            this.actTradeModeSettings,
            this.actManageStrategies,
            this.actBackTest,
            this.actAutoTrading,
            this.actTradeModeShowToolbar});
			this.groupTrading.Name = "groupTrading";
			resources.ApplyResources(this.groupTrading, "groupTrading");
			// actSwitchMode
			this.actSwitchMode.ImageIndex = 56;
			this.actSwitchMode.Name = "actSwitchMode";
			resources.ApplyResources(this.actSwitchMode, "actSwitchMode");
			this.actSwitchMode.Click += new System.EventHandler(this.actSwitchMode_Click);
			// actTracedOrders
			this.actTracedOrders.Image = ((System.Drawing.Image)(resources.GetObject("actTracedOrders.Image")));
			this.actTracedOrders.Name = "actTracedOrders";
			resources.ApplyResources(this.actTracedOrders, "actTracedOrders");
			this.actTracedOrders.Click += new System.EventHandler(this.actTracedOrders_Click);
			// actOrderDisplaySettings
			this.actOrderDisplaySettings.ImageIndex = 62;
			this.actOrderDisplaySettings.Name = "actOrderDisplaySettings";
			resources.ApplyResources(this.actOrderDisplaySettings, "actOrderDisplaySettings");
			this.actOrderDisplaySettings.Click += new System.EventHandler(this.actOrderDisplaySettings_Click);
			// actTradeModeSettings
			this.actTradeModeSettings.ImageIndex = 66;
			this.actTradeModeSettings.Name = "actTradeModeSettings";
			this.actTradeModeSettings.RefreshControlText = false;
			resources.ApplyResources(this.actTradeModeSettings, "actTradeModeSettings");
			this.actTradeModeSettings.Click += new System.EventHandler(this.actTradeModeSettings_Click);
			// actManageStrategies
			this.actManageStrategies.Image = ((System.Drawing.Image)(resources.GetObject("actManageStrategies.Image")));
			this.actManageStrategies.IntroductionDate = new System.DateTime(2009, 4, 13, 13, 46, 9, 640);
			this.actManageStrategies.Name = "actManageStrategies";
			resources.ApplyResources(this.actManageStrategies, "actManageStrategies");
			this.actManageStrategies.Click += new System.EventHandler(this.actManageStrategies_Click);
			// actBackTest
			this.actBackTest.Image = ((System.Drawing.Image)(resources.GetObject("actBackTest.Image")));
			this.actBackTest.IntroductionDate = new System.DateTime(2009, 4, 13, 13, 56, 3, 343);
			this.actBackTest.Name = "actBackTest";
			resources.ApplyResources(this.actBackTest, "actBackTest");
			this.actBackTest.Click += new System.EventHandler(this.actBackTest_Click);
			// actAutoTrading
			this.actAutoTrading.IntroductionDate = new System.DateTime(2009, 4, 13, 13, 59, 20, 718);
			this.actAutoTrading.Name = "actAutoTrading";
			resources.ApplyResources(this.actAutoTrading, "actAutoTrading");
			this.actAutoTrading.Click += new System.EventHandler(this.actAutoTrading_Click);
			// actTradeModeShowToolbar
			this.actTradeModeShowToolbar.ImageIndex = 77;
			this.actTradeModeShowToolbar.IntroductionDate = new System.DateTime(2015, 5, 25, 15, 39, 59, 864);
			this.actTradeModeShowToolbar.Name = "actTradeModeShowToolbar";
			resources.ApplyResources(this.actTradeModeShowToolbar, "actTradeModeShowToolbar");
			this.actTradeModeShowToolbar.Click += new System.EventHandler(this.actTradeModeShowToolbar_Click);
			// actAccount
			this.actAccount.HasCases = true;
			this.actAccount.ImageIndex = 53;
			this.actAccount.Name = "actAccount";
			resources.ApplyResources(this.actAccount, "actAccount");
			this.actAccount.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actAccount_CaseClick);
			// actBuyMKT
			this.actBuyMKT.Name = "actBuyMKT";
			resources.ApplyResources(this.actBuyMKT, "actBuyMKT");
			this.actBuyMKT.Click += new System.EventHandler(this.actBuyMKT_Click);
			// actSellMKT
			this.actSellMKT.Name = "actSellMKT";
			resources.ApplyResources(this.actSellMKT, "actSellMKT");
			this.actSellMKT.Click += new System.EventHandler(this.actSellMKT_Click);
			// actExitPos
			this.actExitPos.Name = "actExitPos";
			resources.ApplyResources(this.actExitPos, "actExitPos");
			this.actExitPos.Click += new System.EventHandler(this.actExitPos_Click);
			// actReversePos
			this.actReversePos.ImageIndex = 71;
			this.actReversePos.Name = "actReversePos";
			resources.ApplyResources(this.actReversePos, "actReversePos");
			this.actReversePos.Click += new System.EventHandler(this.actReversePos_Click);
			// actShowNumpad
			this.actShowNumpad.Image = global::BRIRETO.Clients.Charts.Properties.Resources.CalculatorHS;
			this.actShowNumpad.Name = "actShowNumpad";
			resources.ApplyResources(this.actShowNumpad, "actShowNumpad");
			this.actShowNumpad.Click += new System.EventHandler(this.actShowNumpad_Click);
			// toolStripTrading
			resources.ApplyResources(this.toolStripTrading, "toolStripTrading");
			this.toolStripTrading.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButton1,
            this.tbNumPad,
            this.tsQtyEditor,
            this.tslPos,
            this.tstbPos,
            this.tslPLCap,
            this.tstbPnL,
            this.tsbBuyMKT,
            this.tsbSellMKT,
            this.toolStripSeparator3,
            this.toolStripButton4,
            this.toolStripButton5,
            this.toolButton3,
            this.toolButton4,
            this.toolStripButton1,
            this.toolSeparator1,
            this.toolButton2,
            this.toolButton1,
            this.toolStripButton2,
            this.tsbStrategy});
			this.toolStripTrading.Name = "toolStripTrading";
			this.toolStripTrading.Stretch = true;
			// toolStripDropDownButton1
			this.actionListTrade.SetAction(this.toolStripDropDownButton1, "actAccount");
			this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.toolStripDropDownButton1, "toolStripDropDownButton1");
			this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
			// tbNumPad
			this.actionListTrade.SetAction(this.tbNumPad, "actShowNumpad");
			this.tbNumPad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tbNumPad, "tbNumPad");
			this.tbNumPad.Name = "tbNumPad";
			// tsQtyEditor
			resources.ApplyResources(this.tsQtyEditor, "tsQtyEditor");
			this.tsQtyEditor.BackColor = System.Drawing.Color.Transparent;
			this.tsQtyEditor.Increment = 1;
			this.tsQtyEditor.Maximum = 100;
			this.tsQtyEditor.Name = "tsQtyEditor";
			this.tsQtyEditor.Value = 1;
			this.tsQtyEditor.Changed += new System.EventHandler(this.txtQty_TextChanged);
			this.tsQtyEditor.Click += new System.EventHandler(this.tsQtyEditor_Click);
			// tslPos
			this.tslPos.Name = "tslPos";
			resources.ApplyResources(this.tslPos, "tslPos");
			// tstbPos
			resources.ApplyResources(this.tstbPos, "tstbPos");
			this.tstbPos.BackColor = System.Drawing.SystemColors.Window;
			this.tstbPos.Name = "tstbPos";
			this.tstbPos.ReadOnly = true;
			// tslPLCap
			this.tslPLCap.Name = "tslPLCap";
			resources.ApplyResources(this.tslPLCap, "tslPLCap");
			// tstbPnL
			resources.ApplyResources(this.tstbPnL, "tstbPnL");
			this.tstbPnL.BackColor = System.Drawing.SystemColors.Window;
			this.tstbPnL.Name = "tstbPnL";
			this.tstbPnL.ReadOnly = true;
			// tsbBuyMKT
			this.actionListTrade.SetAction(this.tsbBuyMKT, "actBuyMKT");
			this.tsbBuyMKT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.tsbBuyMKT, "tsbBuyMKT");
			this.tsbBuyMKT.Name = "tsbBuyMKT";
			// tsbSellMKT
			this.actionListTrade.SetAction(this.tsbSellMKT, "actSellMKT");
			this.tsbSellMKT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.tsbSellMKT, "tsbSellMKT");
			this.tsbSellMKT.Name = "tsbSellMKT";
			// toolStripSeparator3
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// toolStripButton4
			this.actionListTrade.SetAction(this.toolStripButton4, "actExitPos");
			this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.toolStripButton4, "toolStripButton4");
			this.toolStripButton4.Name = "toolStripButton4";
			// toolStripButton5
			this.actionListTrade.SetAction(this.toolStripButton5, "actReversePos");
			this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.toolStripButton5, "toolStripButton5");
			this.toolStripButton5.Name = "toolStripButton5";
			// toolButton3
			this.actionListTrade.SetAction(this.toolButton3, "actCancelOffers");
			this.toolButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.toolButton3, "toolButton3");
			this.toolButton3.Name = "toolButton3";
			// toolButton4
			this.actionListTrade.SetAction(this.toolButton4, "actCancelBids");
			this.toolButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.toolButton4, "toolButton4");
			this.toolButton4.Name = "toolButton4";
			// toolStripButton1
			this.actionListTrade.SetAction(this.toolStripButton1, "actCancelAll");
			this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
			this.toolStripButton1.Name = "toolStripButton1";
			// toolSeparator1
			this.toolSeparator1.Name = "toolSeparator1";
			resources.ApplyResources(this.toolSeparator1, "toolSeparator1");
			// toolButton2
			this.actionListTrade.SetAction(this.toolButton2, "actDisplaySettings");
			resources.ApplyResources(this.toolButton2, "toolButton2");
			this.toolButton2.Name = "toolButton2";
			// toolButton1
			this.actionListTrade.SetAction(this.toolButton1, "actExtOrderOptions");
			resources.ApplyResources(this.toolButton1, "toolButton1");
			this.toolButton1.Name = "toolButton1";
			// toolStripButton2
			this.actionListTrade.SetAction(this.toolStripButton2, "actAttachOrders");
			resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
			this.toolStripButton2.Name = "toolStripButton2";
			// tsbStrategy
			this.actionListTrade.SetAction(this.tsbStrategy, "actStrategy");
			this.tsbStrategy.Checked = false;
			resources.ApplyResources(this.tsbStrategy, "tsbStrategy");
			this.tsbStrategy.Name = "tsbStrategy";
			// actionListTrade
			this.actionListTrade.ActionGroups.Add(this.groupTrade);
			this.actionListTrade.ActionGroups.Add(this.groupSettings);
			this.actionListTrade.DesignAtRuntime = false;
			this.actionListTrade.Images = this.imageList;
			this.actionListTrade.UpdateEnabled = true;
			// groupTrade
			this.groupTrade.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actAccount,
            this.actBuyMKT,
            this.actSellMKT,
            this.actExitPos,
            this.actReversePos,
            this.actCancelAll,
            this.actShowNumpad,
            this.actCancelOffers,
            this.actCancelBids});
			this.groupTrade.Name = "groupTrade";
			resources.ApplyResources(this.groupTrade, "groupTrade");
			// actCancelAll
			this.actCancelAll.Name = "actCancelAll";
			resources.ApplyResources(this.actCancelAll, "actCancelAll");
			this.actCancelAll.Click += new System.EventHandler(this.actCancelAll_Click);
			// actCancelOffers
			this.actCancelOffers.Name = "actCancelOffers";
			resources.ApplyResources(this.actCancelOffers, "actCancelOffers");
			this.actCancelOffers.Click += new System.EventHandler(this.actCancelOffers_Click);
			// actCancelBids
			this.actCancelBids.Name = "actCancelBids";
			resources.ApplyResources(this.actCancelBids, "actCancelBids");
			this.actCancelBids.Click += new System.EventHandler(this.actCancelBids_Click);
			// groupSettings
			this.groupSettings.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actExtOrderOptions,
            this.actDisplaySettings,
            this.actStrategy,
            this.actAttachOrders,
            this.actPnlMode});
			this.groupSettings.Name = "groupSettings";
			resources.ApplyResources(this.groupSettings, "groupSettings");
			// actExtOrderOptions
			this.actExtOrderOptions.Image = global::BRIRETO.Clients.Charts.Properties.Resources.Configuration_Tools;
			this.actExtOrderOptions.Name = "actExtOrderOptions";
			resources.ApplyResources(this.actExtOrderOptions, "actExtOrderOptions");
			this.actExtOrderOptions.Click += new System.EventHandler(this.actExtOrderOptions_Click);
			// actDisplaySettings
			this.actDisplaySettings.Image = global::BRIRETO.Clients.Charts.Properties.Resources.Config;
			this.actDisplaySettings.Name = "actDisplaySettings";
			resources.ApplyResources(this.actDisplaySettings, "actDisplaySettings");
			this.actDisplaySettings.Click += new System.EventHandler(this.actDisplaySettings_Click);
			// actStrategy
			this.actStrategy.AutoUsing = false;
			this.actStrategy.HasCases = true;
			this.actStrategy.Image = global::BRIRETO.Clients.Charts.Properties.Resources.Thumbs_Up;
			this.actStrategy.IntroductionDate = new System.DateTime(2008, 1, 25, 10, 23, 20, 812);
			this.actStrategy.Name = "actStrategy";
			this.actStrategy.SplitButton = true;
			resources.ApplyResources(this.actStrategy, "actStrategy");
			// actAttachOrders
			this.actAttachOrders.Image = ((System.Drawing.Image)(resources.GetObject("actAttachOrders.Image")));
			this.actAttachOrders.Name = "actAttachOrders";
			resources.ApplyResources(this.actAttachOrders, "actAttachOrders");
			this.actAttachOrders.Click += new System.EventHandler(this.actAttachOrders_Click);
			// actPnlMode
			this.actPnlMode.HasCases = true;
			this.actPnlMode.Name = "actPnlMode";
			resources.ApplyResources(this.actPnlMode, "actPnlMode");
			this.actPnlMode.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actPnlMode_CaseClick);
			// contextMenuPnL
			this.actionListTrade.SetAction(this.contextMenuPnL, "actPnlMode");
			this.contextMenuPnL.Name = "contextMenuPnL";
			resources.ApplyResources(this.contextMenuPnL, "contextMenuPnL");
			// menuStrip
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.quotesToolStripMenuItem,
            this.tradeModeToolStripMenuItem,
            this.insertToolStripMenuItem,
            this.preferencesToolStripMenuItem,
            this.toolboxToolStripMenuItem,
            this.helpToolStripMenuItem});
			resources.ApplyResources(this.menuStrip, "menuStrip");
			this.menuStrip.Name = "menuStrip";
			// fileToolStripMenuItem
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newChartToolStripMenuItem,
            this.newQuotesToolStripMenuItem,
            this.newTabToolStripMenuItem,
            this.newCustomIndicatorToolStripMenuItem,
            this.profileToolStripMenuItem,
            this.saveProfileToolStripMenuItem,
            this.saveAllProfilesToolStripMenuItem,
            this.manageProfilesToolStripMenuItem,
            this.mainSaveXMLToolStripMenuItem,
            this.showTableToolStripMenuItem,
            this.recentChartsToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.closeAllToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
			// newChartToolStripMenuItem
			this.actionList.SetAction(this.newChartToolStripMenuItem, "actNewChart");
			resources.ApplyResources(this.newChartToolStripMenuItem, "newChartToolStripMenuItem");
			this.newChartToolStripMenuItem.Name = "newChartToolStripMenuItem";
			// newQuotesToolStripMenuItem
			this.actionList.SetAction(this.newQuotesToolStripMenuItem, "actNewQuotes");
			resources.ApplyResources(this.newQuotesToolStripMenuItem, "newQuotesToolStripMenuItem");
			this.newQuotesToolStripMenuItem.Name = "newQuotesToolStripMenuItem";
			// newTabToolStripMenuItem
			this.actionList.SetAction(this.newTabToolStripMenuItem, "actNewTab");
			resources.ApplyResources(this.newTabToolStripMenuItem, "newTabToolStripMenuItem");
			this.newTabToolStripMenuItem.Name = "newTabToolStripMenuItem";
			// newCustomIndicatorToolStripMenuItem
			this.actionList.SetAction(this.newCustomIndicatorToolStripMenuItem, "actCreateRapid");
			resources.ApplyResources(this.newCustomIndicatorToolStripMenuItem, "newCustomIndicatorToolStripMenuItem");
			this.newCustomIndicatorToolStripMenuItem.Name = "newCustomIndicatorToolStripMenuItem";
			// profileToolStripMenuItem
			this.actionList.SetAction(this.profileToolStripMenuItem, "actApplyTemplate");
			resources.ApplyResources(this.profileToolStripMenuItem, "profileToolStripMenuItem");
			this.profileToolStripMenuItem.Name = "profileToolStripMenuItem";
			// saveProfileToolStripMenuItem
			this.actionList.SetAction(this.saveProfileToolStripMenuItem, "actSaveProfile");
			resources.ApplyResources(this.saveProfileToolStripMenuItem, "saveProfileToolStripMenuItem");
			this.saveProfileToolStripMenuItem.Name = "saveProfileToolStripMenuItem";
			// saveAllProfilesToolStripMenuItem
			this.actionList.SetAction(this.saveAllProfilesToolStripMenuItem, "actSetDefaultProfile");
			resources.ApplyResources(this.saveAllProfilesToolStripMenuItem, "saveAllProfilesToolStripMenuItem");
			this.saveAllProfilesToolStripMenuItem.Name = "saveAllProfilesToolStripMenuItem";
			// manageProfilesToolStripMenuItem
			this.actionList.SetAction(this.manageProfilesToolStripMenuItem, "actManageProfiles");
			resources.ApplyResources(this.manageProfilesToolStripMenuItem, "manageProfilesToolStripMenuItem");
			this.manageProfilesToolStripMenuItem.Name = "manageProfilesToolStripMenuItem";
			// mainSaveXMLToolStripMenuItem
			this.actionList.SetAction(this.mainSaveXMLToolStripMenuItem, "actSaveXML");
			resources.ApplyResources(this.mainSaveXMLToolStripMenuItem, "mainSaveXMLToolStripMenuItem");
			this.mainSaveXMLToolStripMenuItem.Name = "mainSaveXMLToolStripMenuItem";
			// showTableToolStripMenuItem
			this.actionList.SetAction(this.showTableToolStripMenuItem, "actShowTable");
			resources.ApplyResources(this.showTableToolStripMenuItem, "showTableToolStripMenuItem");
			this.showTableToolStripMenuItem.Name = "showTableToolStripMenuItem";
			// recentChartsToolStripMenuItem
			this.actionList.SetAction(this.recentChartsToolStripMenuItem, "actRecentCharts");
			this.recentChartsToolStripMenuItem.Name = "recentChartsToolStripMenuItem";
			resources.ApplyResources(this.recentChartsToolStripMenuItem, "recentChartsToolStripMenuItem");
			// closeToolStripMenuItem
			this.actionList.SetAction(this.closeToolStripMenuItem, "actClose");
			resources.ApplyResources(this.closeToolStripMenuItem, "closeToolStripMenuItem");
			this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
			// closeAllToolStripMenuItem
			this.actionList.SetAction(this.closeAllToolStripMenuItem, "actCloseAll");
			resources.ApplyResources(this.closeAllToolStripMenuItem, "closeAllToolStripMenuItem");
			this.closeAllToolStripMenuItem.Name = "closeAllToolStripMenuItem";
			// viewToolStripMenuItem
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomIntervalToolStripMenuItem,
            this.zoomToolStripMenuItem,
            this.zoomInToolStripMenuItem,
            this.zoomOutToolStripMenuItem,
            this.autoScrollToolStripMenuItem,
            this.rightMarginToolStripMenuItem,
            this.toolbarsToolStripMenuItem,
            this.loadMoreDataToolStripMenuItem,
            this.rollForwardtoolStripMenuItem,
            this.rollBackwardtoolStripMenuItem,
            this.showDataBoxToolStripMenuItem,
            this.dataBoxColumnsToolStripMenuItem,
            this.selectionToolStripMenuItem,
            this.minMaxPriceToolStripMenuItem,
            this.toolStripMenuItem12,
            this.allActiveIndicatorsToolStripMenuItem,
            this.indicatorTreeToolStripMenuItem});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
			// zoomIntervalToolStripMenuItem
			this.actionList.SetAction(this.zoomIntervalToolStripMenuItem, "actZoomInterval");
			resources.ApplyResources(this.zoomIntervalToolStripMenuItem, "zoomIntervalToolStripMenuItem");
			this.zoomIntervalToolStripMenuItem.Name = "zoomIntervalToolStripMenuItem";
			// zoomToolStripMenuItem
			this.actionList.SetAction(this.zoomToolStripMenuItem, "actZoomPercents");
			resources.ApplyResources(this.zoomToolStripMenuItem, "zoomToolStripMenuItem");
			this.zoomToolStripMenuItem.Name = "zoomToolStripMenuItem";
			// zoomInToolStripMenuItem
			this.actionList.SetAction(this.zoomInToolStripMenuItem, "actZoomIn");
			resources.ApplyResources(this.zoomInToolStripMenuItem, "zoomInToolStripMenuItem");
			this.zoomInToolStripMenuItem.Name = "zoomInToolStripMenuItem";
			// zoomOutToolStripMenuItem
			this.actionList.SetAction(this.zoomOutToolStripMenuItem, "actZoomOut");
			resources.ApplyResources(this.zoomOutToolStripMenuItem, "zoomOutToolStripMenuItem");
			this.zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
			// autoScrollToolStripMenuItem
			this.actionList.SetAction(this.autoScrollToolStripMenuItem, "actAutoScroll");
			resources.ApplyResources(this.autoScrollToolStripMenuItem, "autoScrollToolStripMenuItem");
			this.autoScrollToolStripMenuItem.Name = "autoScrollToolStripMenuItem";
			// rightMarginToolStripMenuItem
			this.actionList.SetAction(this.rightMarginToolStripMenuItem, "actOffset");
			resources.ApplyResources(this.rightMarginToolStripMenuItem, "rightMarginToolStripMenuItem");
			this.rightMarginToolStripMenuItem.Name = "rightMarginToolStripMenuItem";
			// toolbarsToolStripMenuItem
			this.actionList.SetAction(this.toolbarsToolStripMenuItem, "actToolbars");
			this.toolbarsToolStripMenuItem.Name = "toolbarsToolStripMenuItem";
			resources.ApplyResources(this.toolbarsToolStripMenuItem, "toolbarsToolStripMenuItem");
			// loadMoreDataToolStripMenuItem
			this.actionList.SetAction(this.loadMoreDataToolStripMenuItem, "actLoadAdditionally");
			resources.ApplyResources(this.loadMoreDataToolStripMenuItem, "loadMoreDataToolStripMenuItem");
			this.loadMoreDataToolStripMenuItem.Name = "loadMoreDataToolStripMenuItem";
			// rollForwardtoolStripMenuItem
			this.actionList.SetAction(this.rollForwardtoolStripMenuItem, "actRollForward");
			resources.ApplyResources(this.rollForwardtoolStripMenuItem, "rollForwardtoolStripMenuItem");
			this.rollForwardtoolStripMenuItem.Name = "rollForwardtoolStripMenuItem";
			// rollBackwardtoolStripMenuItem
			this.actionList.SetAction(this.rollBackwardtoolStripMenuItem, "actRollBackward");
			resources.ApplyResources(this.rollBackwardtoolStripMenuItem, "rollBackwardtoolStripMenuItem");
			this.rollBackwardtoolStripMenuItem.Name = "rollBackwardtoolStripMenuItem";
			// showDataBoxToolStripMenuItem
			this.actionList.SetAction(this.showDataBoxToolStripMenuItem, "actDBVisible");
			resources.ApplyResources(this.showDataBoxToolStripMenuItem, "showDataBoxToolStripMenuItem");
			this.showDataBoxToolStripMenuItem.Name = "showDataBoxToolStripMenuItem";
			// dataBoxColumnsToolStripMenuItem
			this.actionList.SetAction(this.dataBoxColumnsToolStripMenuItem, "actDBColumns");
			resources.ApplyResources(this.dataBoxColumnsToolStripMenuItem, "dataBoxColumnsToolStripMenuItem");
			this.dataBoxColumnsToolStripMenuItem.Name = "dataBoxColumnsToolStripMenuItem";
			// selectionToolStripMenuItem
			this.actionList.SetAction(this.selectionToolStripMenuItem, "actSelection");
			resources.ApplyResources(this.selectionToolStripMenuItem, "selectionToolStripMenuItem");
			this.selectionToolStripMenuItem.Name = "selectionToolStripMenuItem";
			// minMaxPriceToolStripMenuItem
			this.minMaxPriceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.auToolStripMenuItem,
            this.freezeLimitsToolStripMenuItem});
			this.minMaxPriceToolStripMenuItem.Name = "minMaxPriceToolStripMenuItem";
			resources.ApplyResources(this.minMaxPriceToolStripMenuItem, "minMaxPriceToolStripMenuItem");
			// auToolStripMenuItem
			this.actionList.SetAction(this.auToolStripMenuItem, "actAutoLimits");
			resources.ApplyResources(this.auToolStripMenuItem, "auToolStripMenuItem");
			this.auToolStripMenuItem.Name = "auToolStripMenuItem";
			// freezeLimitsToolStripMenuItem
			this.actionList.SetAction(this.freezeLimitsToolStripMenuItem, "actFreeze");
			resources.ApplyResources(this.freezeLimitsToolStripMenuItem, "freezeLimitsToolStripMenuItem");
			this.freezeLimitsToolStripMenuItem.Name = "freezeLimitsToolStripMenuItem";
			// toolStripMenuItem12
			this.toolStripMenuItem12.Name = "toolStripMenuItem12";
			resources.ApplyResources(this.toolStripMenuItem12, "toolStripMenuItem12");
			// allActiveIndicatorsToolStripMenuItem
			this.actionList.SetAction(this.allActiveIndicatorsToolStripMenuItem, "actSeriesList");
			resources.ApplyResources(this.allActiveIndicatorsToolStripMenuItem, "allActiveIndicatorsToolStripMenuItem");
			this.allActiveIndicatorsToolStripMenuItem.Name = "allActiveIndicatorsToolStripMenuItem";
			// indicatorTreeToolStripMenuItem
			this.actionList.SetAction(this.indicatorTreeToolStripMenuItem, "actIndicatorTree");
			resources.ApplyResources(this.indicatorTreeToolStripMenuItem, "indicatorTreeToolStripMenuItem");
			this.indicatorTreeToolStripMenuItem.Name = "indicatorTreeToolStripMenuItem";
			// quotesToolStripMenuItem
			this.quotesToolStripMenuItem.Name = "quotesToolStripMenuItem";
			resources.ApplyResources(this.quotesToolStripMenuItem, "quotesToolStripMenuItem");
			// tradeModeToolStripMenuItem
			this.tradeModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tradeModeToolStripMenuItem1,
            this.showToolbarToolStripMenuItem});
			this.tradeModeToolStripMenuItem.Name = "tradeModeToolStripMenuItem";
			resources.ApplyResources(this.tradeModeToolStripMenuItem, "tradeModeToolStripMenuItem");
			// tradeModeToolStripMenuItem1
			this.actionList.SetAction(this.tradeModeToolStripMenuItem1, "actSwitchMode");
			resources.ApplyResources(this.tradeModeToolStripMenuItem1, "tradeModeToolStripMenuItem1");
			this.tradeModeToolStripMenuItem1.Name = "tradeModeToolStripMenuItem1";
			// showToolbarToolStripMenuItem
			this.actionList.SetAction(this.showToolbarToolStripMenuItem, "actTradeModeShowToolbar");
			resources.ApplyResources(this.showToolbarToolStripMenuItem, "showToolbarToolStripMenuItem");
			this.showToolbarToolStripMenuItem.Name = "showToolbarToolStripMenuItem";
			// insertToolStripMenuItem
			this.insertToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.drawingToolsToolStripMenuItem,
            this.indicatorsToolStripMenuItem,
            this.customIndicatorsToolStripMenuItem,
            this.addContractToolStripMenuItem,
            this.alertsToolStripMenuItem1});
			this.insertToolStripMenuItem.Name = "insertToolStripMenuItem";
			resources.ApplyResources(this.insertToolStripMenuItem, "insertToolStripMenuItem");
			// drawingToolsToolStripMenuItem
			this.actionList.SetAction(this.drawingToolsToolStripMenuItem, "actDrawingTools");
			resources.ApplyResources(this.drawingToolsToolStripMenuItem, "drawingToolsToolStripMenuItem");
			this.drawingToolsToolStripMenuItem.Name = "drawingToolsToolStripMenuItem";
			// indicatorsToolStripMenuItem
			this.actionList.SetAction(this.indicatorsToolStripMenuItem, "actIndicatorMenuTree");
			resources.ApplyResources(this.indicatorsToolStripMenuItem, "indicatorsToolStripMenuItem");
			this.indicatorsToolStripMenuItem.Name = "indicatorsToolStripMenuItem";
			// customIndicatorsToolStripMenuItem
			this.actionList.SetAction(this.customIndicatorsToolStripMenuItem, "actCustomIndicators");
			resources.ApplyResources(this.customIndicatorsToolStripMenuItem, "customIndicatorsToolStripMenuItem");
			this.customIndicatorsToolStripMenuItem.Name = "customIndicatorsToolStripMenuItem";
			// addContractToolStripMenuItem
			this.actionList.SetAction(this.addContractToolStripMenuItem, "actAddContract");
			resources.ApplyResources(this.addContractToolStripMenuItem, "addContractToolStripMenuItem");
			this.addContractToolStripMenuItem.Name = "addContractToolStripMenuItem";
			// alertsToolStripMenuItem1
			this.actionList.SetAction(this.alertsToolStripMenuItem1, "actAlertList");
			resources.ApplyResources(this.alertsToolStripMenuItem1, "alertsToolStripMenuItem1");
			this.alertsToolStripMenuItem1.Name = "alertsToolStripMenuItem1";
			// preferencesToolStripMenuItem
			this.preferencesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chartProfileToolStripMenuItem,
            this.orderDisplayToolStripMenuItem,
            this.tradeModeToolStripMenuItem3,
            this.actDefaultChartExecutionToolStripMenuItem});
			this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
			resources.ApplyResources(this.preferencesToolStripMenuItem, "preferencesToolStripMenuItem");
			// chartProfileToolStripMenuItem
			this.actionList.SetAction(this.chartProfileToolStripMenuItem, "actChartProfileSettings");
			resources.ApplyResources(this.chartProfileToolStripMenuItem, "chartProfileToolStripMenuItem");
			this.chartProfileToolStripMenuItem.Name = "chartProfileToolStripMenuItem";
			// orderDisplayToolStripMenuItem
			this.actionList.SetAction(this.orderDisplayToolStripMenuItem, "actOrderDisplaySettings");
			resources.ApplyResources(this.orderDisplayToolStripMenuItem, "orderDisplayToolStripMenuItem");
			this.orderDisplayToolStripMenuItem.Name = "orderDisplayToolStripMenuItem";
			// tradeModeToolStripMenuItem3
			this.actionList.SetAction(this.tradeModeToolStripMenuItem3, "actTradeModeSettings");
			resources.ApplyResources(this.tradeModeToolStripMenuItem3, "tradeModeToolStripMenuItem3");
			this.tradeModeToolStripMenuItem3.Name = "tradeModeToolStripMenuItem3";
			this.tradeModeToolStripMenuItem3.Click += new System.EventHandler(this.tradeModeToolStripMenuItem3_Click);
			// actDefaultChartExecutionToolStripMenuItem
			this.actionList.SetAction(this.actDefaultChartExecutionToolStripMenuItem, "actDefaultChartExecution");
			this.actDefaultChartExecutionToolStripMenuItem.Name = "actDefaultChartExecutionToolStripMenuItem";
			resources.ApplyResources(this.actDefaultChartExecutionToolStripMenuItem, "actDefaultChartExecutionToolStripMenuItem");
			// toolboxToolStripMenuItem
			this.toolboxToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.userGuideToolStripMenuItem});
			this.toolboxToolStripMenuItem.Name = "toolboxToolStripMenuItem";
			resources.ApplyResources(this.toolboxToolStripMenuItem, "toolboxToolStripMenuItem");
			// userGuideToolStripMenuItem
			this.actionList.SetAction(this.userGuideToolStripMenuItem, "actHelpTORLAFENTraderUserGuide");
			resources.ApplyResources(this.userGuideToolStripMenuItem, "userGuideToolStripMenuItem");
			this.userGuideToolStripMenuItem.Name = "userGuideToolStripMenuItem";
			// helpToolStripMenuItem
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contactUsToolStripMenuItem,
            this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
			// contactUsToolStripMenuItem
			this.actionList.SetAction(this.contactUsToolStripMenuItem, "actHelpContactUs");
			resources.ApplyResources(this.contactUsToolStripMenuItem, "contactUsToolStripMenuItem");
			this.contactUsToolStripMenuItem.Name = "contactUsToolStripMenuItem";
			// aboutToolStripMenuItem
			this.actionList.SetAction(this.aboutToolStripMenuItem, "actHelpAbout");
			resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			// groupHelp
			this.groupHelp.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actHelpTORLAFENTraderUserGuide,
            this.actHelpContactUs});
			this.groupHelp.Name = "groupHelp";
			resources.ApplyResources(this.groupHelp, "groupHelp");
			// actHelpTORLAFENTraderUserGuide
			this.actHelpTORLAFENTraderUserGuide.ImageIndex = 64;
			this.actHelpTORLAFENTraderUserGuide.Name = "actHelpTORLAFENTraderUserGuide";
			resources.ApplyResources(this.actHelpTORLAFENTraderUserGuide, "actHelpTORLAFENTraderUserGuide");
			this.actHelpTORLAFENTraderUserGuide.Click += new System.EventHandler(this.actHelpTORLAFENTraderUserGuide_Click);
			// actHelpContactUs
			this.actHelpContactUs.ImageIndex = 71;
			this.actHelpContactUs.Name = "actHelpContactUs";
			resources.ApplyResources(this.actHelpContactUs, "actHelpContactUs");
			this.actHelpContactUs.Click += new System.EventHandler(this.actHelpContactUs_Click);
			// awcNumpad
			this.awcNumpad.Alignment = System.Drawing.ContentAlignment.TopLeft;
			this.awcNumpad.AutoClose = false;
			this.awcNumpad.AutoPopup = false;
			this.awcNumpad.Caption = "Quantity";
			this.awcNumpad.Content = typeof(BRIRETO.Clients.WinForms.Controls.NumberPad);
			this.awcNumpad.Controlled = this;
			this.awcNumpad.EnterEsc = false;
			this.awcNumpad.InitialDelay = 200;
			this.awcNumpad.OutsideInterval = 500;
			this.awcNumpad.ControlDestroyed += new BRIRETO.WinForms.Dialogs.AutoWindowController.PoppedControlEvent(this.awcNumpad_ControlDestroyed);
			// groupFile
			this.groupFile.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actNewChart,
            this.actNewQuotes,
            this.actNewTab,
            this.actClose,
            this.actCloseAll,
            this.actRecentCharts,
            this.actToolbars,
            this.actCreateRapid});
			this.groupFile.Name = "groupFile";
			resources.ApplyResources(this.groupFile, "groupFile");
			// actNewChart
			this.actNewChart.ImageIndex = 72;
			this.actNewChart.Name = "actNewChart";
			resources.ApplyResources(this.actNewChart, "actNewChart");
			this.actNewChart.Click += new System.EventHandler(this.actNewChart_Click);
			// actNewQuotes
			this.actNewQuotes.ImageIndex = 65;
			this.actNewQuotes.Name = "actNewQuotes";
			resources.ApplyResources(this.actNewQuotes, "actNewQuotes");
			this.actNewQuotes.Click += new System.EventHandler(this.actNewQuotes_Click);
			// actNewTab
			this.actNewTab.ImageIndex = 60;
			this.actNewTab.Name = "actNewTab";
			resources.ApplyResources(this.actNewTab, "actNewTab");
			this.actNewTab.Click += new System.EventHandler(this.actNewTab_Click);
			// actClose
			this.actClose.ImageIndex = 67;
			this.actClose.Name = "actClose";
			resources.ApplyResources(this.actClose, "actClose");
			this.actClose.Click += new System.EventHandler(this.actClose_Click);
			// actCloseAll
			this.actCloseAll.ImageIndex = 68;
			this.actCloseAll.Name = "actCloseAll";
			resources.ApplyResources(this.actCloseAll, "actCloseAll");
			this.actCloseAll.Click += new System.EventHandler(this.actCloseAll_Click);
			// actRecentCharts
			this.actRecentCharts.HasCases = true;
			this.actRecentCharts.Name = "actRecentCharts";
			resources.ApplyResources(this.actRecentCharts, "actRecentCharts");
			this.actRecentCharts.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actRecentCharts_CaseClick);
			// actToolbars
			this.actToolbars.CustomChecked = true;
			this.actToolbars.HasCases = true;
			this.actToolbars.Name = "actToolbars";
			resources.ApplyResources(this.actToolbars, "actToolbars");
			this.actToolbars.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actToolbars_CaseClick);
			this.actToolbars.CaseDetails += new BRIRETO.WinForms.ActionList.CaseDetailsEventHandler(this.actToolbars_CaseDetails);
			// actionListHistogram
			this.actionListHistogram.ActionGroups.Add(this.groupHistogram);
			this.actionListHistogram.DesignAtRuntime = false;
			this.actionListHistogram.Images = null;
			this.actionListHistogram.UpdateEnabled = true;
			this.actionListHistogram.Update += new System.EventHandler(this.actionListHistogram_Update);
			// groupHistogram
			this.groupHistogram.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actGeneralProperties,
            this.actSeriesProperties});
			this.groupHistogram.Name = "groupHistogram";
			resources.ApplyResources(this.groupHistogram, "groupHistogram");
			// actGeneralProperties
			this.actGeneralProperties.Name = "actGeneralProperties";
			resources.ApplyResources(this.actGeneralProperties, "actGeneralProperties");
			this.actGeneralProperties.Click += new System.EventHandler(this.actGeneralProperties_Click);
			// actSeriesProperties
			this.actSeriesProperties.HasCases = true;
			this.actSeriesProperties.Name = "actSeriesProperties";
			resources.ApplyResources(this.actSeriesProperties, "actSeriesProperties");
			this.actSeriesProperties.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actSeriesProperties_CaseClick);
			// toolStripMenuItem10
			this.actionListHistogram.SetAction(this.toolStripMenuItem10, "actGeneralProperties");
			this.toolStripMenuItem10.Name = "toolStripMenuItem10";
			resources.ApplyResources(this.toolStripMenuItem10, "toolStripMenuItem10");
			// toolStripMenuItem11
			this.actionListHistogram.SetAction(this.toolStripMenuItem11, "actSeriesProperties");
			this.toolStripMenuItem11.Name = "toolStripMenuItem11";
			resources.ApplyResources(this.toolStripMenuItem11, "toolStripMenuItem11");
			// menuHistogram
			this.menuHistogram.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem10,
            this.toolStripMenuItem11});
			this.menuHistogram.Name = "menuHistogram";
			resources.ApplyResources(this.menuHistogram, "menuHistogram");
			// ChartPanel
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.toolStripTrading);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.menuStrip);
			this.Controls.Add(this.btnHideLeftPanel);
			this.MinimumSize = new System.Drawing.Size(300, 150);
			this.Name = "ChartPanel";
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.splitHistogram.Panel1.ResumeLayout(false);
			this.splitHistogram.ResumeLayout(false);
			this.splitHistogramLeft.Panel2.ResumeLayout(false);
			this.splitHistogramLeft.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.cmDataBox.ResumeLayout(false);
			this.toolStripTrading.ResumeLayout(false);
			this.toolStripTrading.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.actionListTrade)).EndInit();
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.actionListHistogram)).EndInit();
			this.menuHistogram.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
