/*
 * Holds the state and start-up of the chart panel: per-instance fields for chart loading, trading,
 * traced orders, order dragging and designer controls, plus a static constructor that turns
 * trading and traced orders on for every panel and assigns PriceToString as the shared DataHub's
 * Format. The instance constructor builds the designer controls first, then sets layout values,
 * hooks the DataHub, creates the log writer, runs TradingRelatedInitialization, and only after
 * that reads the indicator and time-series services from StaticAccess. The global client, its
 * aggregated connection, its orders API and the global config are read through properties on every
 * access instead of being cached in fields. Two handlers forward X-cursor moves to RefreshData and
 * give bar-style menu cases their images when an image exists for that chart type. The aliases at
 * the top make Action, Cursor, DataHub, Color, Image, Point, Application and
 * ToolStripDropDownButton resolve to the listed types throughout the class.
 */
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRIRETO.Api.Connection;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Controls;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Custom.Logs;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Properties;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes.Strategy.Management;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.WinForms.Storage;
using Action = BRIRETO.WinForms.ActionList.Action;
using Cursor = System.Windows.Forms.Cursor;
using DataHub = BRIRETO.Clients.Charts.Utils.DataHub;
using Application = System.Windows.Forms.Application;
using System.Linq;
using BRIRETO.WinForms.Docking;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.ActionList;
using BRIRETO.Api.Internal;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Custom.Strategy;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.Clients.Charts.TradeMode;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Point = System.Drawing.Point;
using BRIRETO.Api.Orders;
using BRIRETO.WinForms.Classes;
using ToolStripDropDownButton = BRIRETO.WinForms.Docking.ToolStrips.ToolDropDownButton;


namespace BRIRETO.Clients.Charts.Panels
{
	[BusinessPanel("Charts", CreateViewMethodName = "CreateNewView", MultipleMode = MultipleMode.MultipleExtendedMenu, ActivateInForm = true, DefaultWidth = 800, DefaultHeight = 500, DefaultShowTools = true)]
    public partial class ChartPanel : BasePanel, IManualDropView
    {
        /// <summary>
        /// Static, so one value is shared by every ChartPanel. Each instance constructor overwrites
        /// it with StaticAccess.CreateHistoryTimeSeries, so at any moment it holds what the most
        /// recently constructed panel read, not a per-panel value.
        /// </summary>
        private static TimeSeries.ICreateHistoryTimeSeries _createHistoryTimeSeries;
        /// <summary>
        /// Public but readonly: assigned once in the constructor, bound to this panel, and never
        /// replaced afterwards. Browsable(false) keeps it out of property grids that honour
        /// System.ComponentModel attributes.
        /// </summary>
        [Browsable(false)] public readonly LogWriter Log;

        /// <summary>
        /// Services taken from StaticAccess in the constructor. Being readonly, they can only be
        /// assigned there or in an initializer. They are still null during any constructor step
        /// that runs before their assignment, including TradingRelatedInitialization and the
        /// HandleCreated subscription.
        /// </summary>
        private readonly IIndicatorListChangedEvent _indicatorListChangedEvent;
        private readonly ICleanupIndicators _cleanupIndicators;
        private readonly IGetTimeSeriesContexts _getTimeSeriesContexts;
        private readonly IGetTimeSeriesContextDefinitions _getTimeSeriesContextDefinitions;
        private readonly ICreateVolumeSeries _createVolumeSeries;

        /// <summary>
        /// Backing field for SyncRoot; it stays null until that property is first read, so code
        /// should go through SyncRoot rather than this field.
        /// </summary>
        private object _syncRoot;
       
        #region Constants

        /// <summary>
        /// Private constants of ChartPanel: fixed at compile time, not changeable at run time, and
        /// reachable only from code in this class.
        /// </summary>
        private const int ServerLimit = 100000;
        private const string OneRow = "Max";
        private const string CustomTimeframe = "Custom...";
        private const string EditListTimeframe = "Edit list...";
        private const string PropertiesString = "Properties...";
        private const string DrawingObjectsFormatName = "Serialized drawing objects from the chart";
        #endregion
        #region Attributes

        /// <summary>
        /// Load state of the chart; it starts at the enum's zero value until code elsewhere in the
        /// class assigns it.
        /// </summary>
        private ChartLoadState _state;

        #endregion
        #region Storage
        /// <summary>
        /// Created with the panel, so it is not null when the constructor body runs.
        /// </summary>
        private DomOptions _domOptions = new DomOptions();
        /// <summary>
        /// Public and marked XmlSerializable, like TracedMode, LinkToQuotes, CustomTimeframes and
        /// Storage below. Unlike the list and storage fields, this string has no initializer and
        /// starts null. The constructor sets AllowTabHeaderRename to true alongside it.
        /// </summary>
        [XmlSerializable]
        public string CustomTabHeaderText;
        #endregion

        #region Trading
        /// <summary>
        /// Static, so both flags are shared by all ChartPanel instances. The static constructor
        /// sets both to true before the first panel exists, and any later change applies to every
        /// panel at once rather than to one chart.
        /// </summary>
        public static bool TradingEnabled;
        public static bool TracedOrdersEnabled;
        private readonly bool _quickTracedOrderMode;
        private TracingService _tracingService;
        private string _attachExpression;
        private TradingChartConfig _tradingChartConfig;
        /// <summary>
        /// _tradingMode, _ocoMode and _osoMode have no initializer, so each panel starts with all
        /// three false, the bool default, before the constructor body runs.
        /// </summary>
        private bool _tradingMode;
        private bool _ocoMode;
        private bool _osoMode;
        /// <summary>
        /// DefaultValue(false) only tells designers and serializers what the default is; it does
        /// not assign the field, which starts false anyway as a bool.
        /// </summary>
        [XmlSerializable]
        [DefaultValue(false)]
        public bool TracedMode;
        /// <summary>
        /// _selectedOrder, _lastPressBox and _highlightedOrder start null, so reading code has to
        /// allow for no order being selected, pressed or highlighted.
        /// </summary>
        private TracedOrder _selectedOrder;
        private TracedOrderBox _lastPressBox;
        /// <summary>
        /// Static, so this flag is shared by all panels instead of being tracked per chart.
        /// </summary>
        private static bool _playNewBarSoundCalled;
        [XmlSerializable]
        public bool LinkToQuotes;
        private WinForms.Classes.AccountOrBlocks.IAccountOrBlock _accountOrBlock;
        private WinForms.Controls.NumberPad _numberPad;
        private TracedOrder _highlightedOrder;
        /// <summary>
        /// _lastAvgPrice and _lastNet start at zero, which is also what they read before any value
        /// has been stored in them.
        /// </summary>
        private double _lastAvgPrice;
        private int _lastNet;
        private Custom.Strategy.Host _strategyHost;
        #endregion

        #region Constructors

        /// <summary>
        /// Runs once per application domain, before the first ChartPanel is created or a static
        /// member is used. The two flags and the DataHub format are therefore in place before any
        /// instance field initializer or constructor runs.
        /// </summary>
        static ChartPanel()
        {
            TradingEnabled = true;
            TracedOrdersEnabled = true;
            // Assigns the PriceToString method group as the DataHub instance's Format. This is
            // done once here in the static constructor, not once per panel.
            DataHub.Instance.Format = PriceToString;
        }
        /// <summary>
        /// Instance field initializer: it runs before the constructor body, so this store exists
        /// before InitializeComponent and before AddNewsContextAction is called. The static Client
        /// property is read at that moment, so the store gets the global client current at
        /// construction time.
        /// </summary>
        private readonly BRIRETO.Clients.WinForms.News.NewsActionStore _newsActionStore = new BRIRETO.Clients.WinForms.News.NewsActionStore(Client);
        /// <summary>
        /// Order matters here: the designer controls come from InitializeComponent, so every line
        /// that touches splitContainer, cmbObjects or another designer field must come after that
        /// call.
        /// </summary>
        public ChartPanel()
        {
            InitializeComponent();
            AllowTabHeaderRename = true;
            // HistogramSplitterRatio is set to 0.9. Panel2MinSize is measured in pixels, so the
            // second panel of splitContainer keeps at least 250 pixels when the splitter is moved.
            HistogramSplitterRatio = 0.9;
            splitContainer.Panel2MinSize = 250;
            // Hook is called on the DataHub instance once for each panel that is constructed.
            DataHub.Instance.Hook();
            // Created after InitializeComponent and given this panel, so each panel gets its own
            // writer over the shared chart log storage.
            Log = new LogWriter(StaticAccess.FileChartLogStorage, this);
            // Runs before the StaticAccess services below are read, so the readonly service fields
            // are still null while it executes.
            TradingRelatedInitialization();
            // Reassigns SelectedObject to its current value when the combo box gets a native
            // handle, so the setter runs again against a live control. HandleCreated fires each
            // time the handle is created, so a recreated handle repeats this.
            cmbObjects.HandleCreated += (o, e) => SelectedObject = SelectedObject;
            
            // These reads come last among the service setup; the readonly fields must be assigned
            // in a constructor, so they cannot be moved to a later method.
            _indicatorListChangedEvent = StaticAccess.IndicatorListChangedEvent;
            _cleanupIndicators = StaticAccess.CleanupIndicators;
            _getTimeSeriesContexts = StaticAccess.GetTimeSeriesContexts;
            _getTimeSeriesContextDefinitions = StaticAccess.GetTimeSeriesContextDefinitions;
            // Writes the static field shared by all panels, not an instance field, so constructing
            // another panel replaces it for every panel.
            _createHistoryTimeSeries = StaticAccess.CreateHistoryTimeSeries;
            _createVolumeSeries = StaticAccess.CreateVolumeSeries;
            // Runs last, after the news store from the field initializer already exists.
            AddNewsContextAction();
        }
        #region StrategyManager
        /// <summary>
        /// Created by its field initializer before the constructor body runs, like the data box and
        /// timeframe selector.
        /// </summary>
        readonly StrategyUIHost _strategyUiHost = new StrategyUIHost();
        #endregion
        #endregion
        #region Properties

        /// <summary>
        /// Creates the lock object on the first read and returns the same object on every later
        /// read.
        /// </summary>
        private object SyncRoot => _syncRoot ?? (_syncRoot = new object());

        /// <summary>
        /// Static and read through on each access, so panels always use the current global client
        /// rather than a copy taken at construction; if the global is replaced, every panel
        /// follows.
        /// </summary>
        static IGFAdminClient Client => BRIRETO.Clients.WinForms.Classes.Global.Global.Client;
        /// <summary>
        /// Evaluates Client.Connection.Aggregate on every access, so it follows any change in the
        /// client's connection.
        /// </summary>
        static IServerConnectionApi ConnectionApi => Client.Connection.Aggregate;
        /// <summary>
        /// Instance property over the same static Client, so all panels reach the orders API of the
        /// one global client.
        /// </summary>
        IOrdersApi Orders => Client.Orders;

        /// <summary>
        /// Like Client, reads the global config on each access instead of caching it.
        /// </summary>
        private static BRIRETO.Clients.WinForms.Classes.Global.GlobalConfig GlobalConfig => BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig;
        #endregion

        #region actSeriesProps_Enabled

        /// <summary>
        /// If the actSeriesProps should be enabled (based on the selected object in the ComboBox).
        /// </summary>
        private bool _actSeriesProps_Enabled = true;
        #endregion
        #region actSeriesRemove_Enabled

        /// <summary>
        /// If the actSeriesRemove should be enabled (based on the selected object in the ComboBox).
        /// </summary>
        private bool _actSeriesRemove_Enabled = true;
        #endregion

        #region DataBox
        /// <summary>
        /// Created once per panel; being readonly, the reference stays the same for the panel's
        /// lifetime, though the panel itself can still be changed or shown.
        /// </summary>
        private readonly DataBoxPanel _dataBox = new DataBoxPanel();
        #endregion

        #region TimeframeSelector
        /// <summary>
        /// Created with the panel and readonly, like the data box, so each chart keeps its own
        /// selector instance.
        /// </summary>
        private readonly FloatingTimeframeSelector _timeframeSelector = new FloatingTimeframeSelector();
        #endregion

        #region CustomTimeframes
        /// <summary>
        /// A list of user-defined timeframes.
        /// </summary>
        [XmlSerializable]
        public List<Timeframe> CustomTimeframes = new List<Timeframe>();
        #endregion

        #region Storage
        ///<summary> Object to store any settings.</summary>
        [XmlSerializable]
        public TypedStorage Storage = new TypedStorage();
        #endregion

        #region TimeCaption, LastSubscription
        /// <summary>
        /// The time caption
        /// </summary>
        private string _timeCaption = String.Empty;
        /// <summary>
        /// The lastSubscription time
        /// </summary>
        private DateTime _lastSubscription = DateTime.MinValue;

        #endregion

        #region _startDraggingOrder

        /// <summary>
        /// Point is System.Drawing.Point through the file's alias: a value type that starts at (0,
        /// 0), not null.
        /// </summary>
        private Point _startDraggingOrder;
        /// <summary>
        /// NaN marks that no price line is set. NaN compares unequal to everything, itself
        /// included, so a check for it has to use double.IsNaN rather than ==.
        /// </summary>
        private double _startDraggingOrderPriceLine = Double.NaN;
        #endregion
        #region TradingPreviewOrders

        /// <summary>
        /// Public and created empty, so callers can read or add to it without a null check; it is
        /// not readonly, so other code can also replace the whole list.
        /// </summary>
        public List<TracedOrder> TradingPreviewOrders = new List<TracedOrder>();
        #endregion

        #region Indicator RealTime subscription-related private stuff
        /// <summary>
        /// When the last price from the server has arrived.
        /// </summary>
        private DateTime _lastPriceTime = DateTime.MinValue;
        #endregion Indicator RealTime subscription-related private stuff

        #region Event handlers

        /// <summary>
        /// Every X cursor position change triggers a full RefreshData call; nothing in this handler
        /// skips or merges repeated moves.
        /// </summary>
        private void CursorX_PositionChanged(object sender, EventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Action is the ActionList Action through the file's alias, not System.Action.
        /// details.Case is cast to SeriesChartType and used as the key into _typeImages.
        /// </summary>
        private void actBarStyle_CaseDetails(Action sender, ActionCaseDetails details)
        {
            // Only cases with an entry get an image: for a chart type missing from the dictionary,
            // details.Image keeps whatever it already held and no KeyNotFoundException is raised.
            if (_typeImages.ContainsKey((SeriesChartType)details.Case))
                details.Image = _typeImages[(SeriesChartType)details.Case];
        }

        #endregion

        #region Designer fields

        /// <summary>
        /// None of these fields has an initializer, so each is null until assigned, for example by
        /// InitializeComponent, which the constructor calls first. Most are private; the public,
        /// protected and internal ones can be reached from other code or subclasses.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Public, so code outside the panel can read and change this split container; the
        /// constructor sets its Panel2MinSize to 250.
        /// </summary>
        public System.Windows.Forms.SplitContainer splitContainer;
        private BRIRETO.WinForms.ActionList.ActionGroup groupDefault;
        private System.Windows.Forms.Button btnHideLeftPanel;
        private BRIRETO.WinForms.ActionList.Action actAreaProps;
        private BRIRETO.WinForms.ActionList.Action actAreaRemove;
        protected BRIRETO.WinForms.ActionList.Action actIndicatorAdd;
        protected BRIRETO.WinForms.ActionList.Action actPeriods;
        private BRIRETO.WinForms.ActionList.ActionGroup groupProfile;
        private BRIRETO.WinForms.ActionList.Action actSelectProfile;
        protected BRIRETO.WinForms.ActionList.Action actSaveProfile;
        private BRIRETO.WinForms.ActionList.Action actDeleteProfile;
        /// <summary>
        /// Public, so other code can reach this context menu and its items directly.
        /// </summary>
        public System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private BRIRETO.WinForms.ActionList.ActionGroup groupArea;
        private BRIRETO.WinForms.ActionList.Action actFreeze;
        private BRIRETO.WinForms.ActionList.Action actAutoLimits;
        private BRIRETO.WinForms.ActionList.ActionGroup groupSeries;
        private BRIRETO.WinForms.ActionList.Action actMoveToNewArea;
        private BRIRETO.WinForms.ActionList.Action actSeriesBringToFront;
        private BRIRETO.WinForms.ActionList.Action actSeriesSendToBack;
        private BRIRETO.WinForms.ActionList.Action actSeriesBringForward;
        private BRIRETO.WinForms.ActionList.Action actSeriesSendBackward;
        private BRIRETO.WinForms.ActionList.Action actAutoScroll;
        private BRIRETO.WinForms.ActionList.Action actOffset;
        protected BRIRETO.WinForms.ActionList.Action actVolume;
        /// <summary>
        /// A System.Windows.Forms.Timer raises Tick on the UI thread, so its handlers can touch
        /// controls directly; protected, so subclasses can reach it too.
        /// </summary>
        protected System.Windows.Forms.Timer timerProgress;
        private BRIRETO.WinForms.ActionList.ActionGroup groupData;
        protected BRIRETO.WinForms.ActionList.Action actLoadAdditionally;
        private BRIRETO.WinForms.ActionList.Action actSetDefault;
        private BRIRETO.WinForms.ActionList.Action actSetDefaultProfile;
        private BRIRETO.WinForms.ActionList.ActionGroup groupZoom;
        private BRIRETO.WinForms.ActionList.Action actZoomIn;
        private BRIRETO.WinForms.ActionList.Action actZoomOut;
        protected BRIRETO.WinForms.ActionList.ActionGroup groupDrawing;
        private BRIRETO.WinForms.ActionList.Action actPointer;
        private BRIRETO.WinForms.ActionList.Action actCallout;
        private BRIRETO.WinForms.ActionList.Action actLine;
        private BRIRETO.WinForms.ActionList.ActionGroup groupDrawingSettings;
        private BRIRETO.WinForms.ActionList.Action actTrend;
        private BRIRETO.WinForms.ActionList.Action actText;
        private BRIRETO.WinForms.ActionList.Action actHorizontal;
        private BRIRETO.WinForms.ActionList.Action actVerticalLine;
        private BRIRETO.WinForms.ActionList.Action actArrow;
        private BRIRETO.WinForms.ActionList.Action actDTProperties;
        private BRIRETO.WinForms.ActionList.Action actDTRemove;
        private System.Windows.Forms.ToolStripMenuItem addIndicatorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem periodToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem areaSubmenuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem areaRemoveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem freezeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoLimitsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem seriesSubmenuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveToNewAreaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsDefaultSeriesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private BRIRETO.WinForms.ActionList.Action actDTSelectAll;
        private System.Windows.Forms.ImageList ilDummy;
        private BRIRETO.WinForms.ActionList.Action actSelection;
        private BRIRETO.WinForms.ActionList.Action actSendToBack;
        private BRIRETO.WinForms.ActionList.Action actBringToFront;
        private BRIRETO.WinForms.ActionList.Action actDTSelecting;
        private BRIRETO.WinForms.ActionList.ActionGroup groupPrint;
        private BRIRETO.WinForms.ActionList.Action actPrint;
        private BRIRETO.WinForms.ActionList.Action actSaveImage;
        private BRIRETO.WinForms.ActionList.Action actSaveXML;
        /// <summary>
        /// Two separate save dialogs, one for images and one for serialized data, so each keeps its
        /// own settings between uses.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog sfdImage;
        private System.Windows.Forms.SaveFileDialog sfdSerialize;
        private BRIRETO.WinForms.ActionList.Action actCopyToClipboard;
        private BRIRETO.WinForms.ActionList.Action actBarStyle;
        private BRIRETO.WinForms.ActionList.Action actCrosshair;
        private System.Windows.Forms.ToolStripMenuItem crosshairToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.ActionGroup groupDataBox;
        private BRIRETO.WinForms.ActionList.Action actDBColumns;
        private BRIRETO.WinForms.ActionList.Action actDBShowOHLC;
        private System.Windows.Forms.ContextMenuStrip cmDataBox;
        private System.Windows.Forms.ToolStripMenuItem columnsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showOHLCToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.Action actDBVisible;
        private System.Windows.Forms.ToolStripMenuItem visibleToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.Action actSeriesList;
        private BRIRETO.WinForms.ActionList.Action actShowTable;
        private BRIRETO.WinForms.ActionList.Action actProperties;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private BRIRETO.WinForms.ActionList.Action actRemove;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        protected BRIRETO.WinForms.ActionList.ActionGroup groupAlerts;
        protected BRIRETO.WinForms.ActionList.Action actAlertList;
        protected BRIRETO.WinForms.ActionList.Action actCreateAlert;
        protected System.Windows.Forms.ToolStripMenuItem alertsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alertListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem creataToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem tradingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadMoreToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip;
        private BRIRETO.WinForms.ActionList.Action actChartProperties;
        private System.Windows.Forms.ToolStripMenuItem chartPropertiesToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.Action actPredefinedZoom;
        private System.Windows.Forms.ToolStripMenuItem profileToolStripMenuItem1;
        private BRIRETO.WinForms.ActionList.Action actCrosshairProps;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem dataBoxToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem showTableToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem saveImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveXmlToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private BRIRETO.WinForms.ActionList.ActionGroup groupCrosshair;
        private BRIRETO.WinForms.ActionList.Action actManageProfiles;
        private BRIRETO.WinForms.ActionList.Action actRefresh;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.Action actZoomPercents;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Protected, so subclasses can reach the property grid directly.
        /// </summary>
        protected BRIRETO.Clients.Charts.Controls.PropertyGrid propertyGrid;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Internal, so other types in this assembly can reach the combo box. The constructor
        /// subscribes to its HandleCreated event to reapply SelectedObject.
        /// </summary>
        internal BRIRETO.Clients.Charts.Utils.ComboBoxEditObjects cmbObjects;
        private BRIRETO.WinForms.ActionList.Action actApplyTemplate;
        private BRIRETO.WinForms.ActionList.Action actZoomInterval;
        private BRIRETO.WinForms.ActionList.Action actImportData;
        /// <summary>
        /// One of two open dialogs, with ofdImportFile; keeping them separate lets data import and
        /// file import each hold their own settings.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog ofdImportData;
        private BRIRETO.WinForms.ActionList.Action actDrawingTools;
        private BRIRETO.WinForms.ActionList.Action actMoveToAnotherArea;
        private System.Windows.Forms.ToolStripMenuItem moveToToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.Action actFiboArcs;
        private BRIRETO.WinForms.ActionList.Action actFiboRetracements;
        private BRIRETO.WinForms.ActionList.Action actFiboFans;
        private BRIRETO.WinForms.ActionList.Action actGannLine;
        private BRIRETO.WinForms.ActionList.Action actGannFans;
        private BRIRETO.WinForms.ActionList.Action actAndrewPitchfork;
        private BRIRETO.WinForms.ActionList.Action actRectangle;
        private BRIRETO.WinForms.ActionList.Action actEllipse;
        /// <summary>
        /// Public field, so code outside the panel can reach the chart control directly.
        /// </summary>
        public BRIRETO.Clients.Charts.Controls.Chart.ChartControl ChartControl;
        public System.Windows.Forms.SplitContainer splitHistogram;
        private BRIRETO.WinForms.ActionList.Action actDTList;
        private BRIRETO.WinForms.ActionList.Action actOnTop;
        private BRIRETO.WinForms.ActionList.Action actCH_Hidden;
        private BRIRETO.WinForms.ActionList.Action actCH_Free;
        private BRIRETO.WinForms.ActionList.Action actCH_Sticky;
        private BRIRETO.WinForms.ActionList.Action actCH_StickyClick;
        private BRIRETO.WinForms.ActionList.Action actCH_Mouse;
        protected System.Windows.Forms.SplitContainer splitHistogramLeft;
        private BRIRETO.WinForms.ActionList.Action actIndicatorTree;
        /// <summary>
        /// Also a System.Windows.Forms.Timer, so its Tick runs on the UI thread like timerProgress.
        /// </summary>
        private System.Windows.Forms.Timer countDownTimer;
        private BRIRETO.WinForms.ActionList.Action actSnapLines;
        private BRIRETO.WinForms.ActionList.Action actDTSnapLines;
        private BRIRETO.WinForms.ActionList.Action SnapLines;
        private BRIRETO.WinForms.ActionList.Action actIndicatorMenuTree;
        private BRIRETO.WinForms.ActionList.Action actCustomIndicators;
        private BRIRETO.WinForms.ActionList.Action actExport;
        private BRIRETO.WinForms.ActionList.Action actImport;
        private System.Windows.Forms.OpenFileDialog ofdImportFile;
        private BRIRETO.WinForms.ActionList.Action actFiboExtension;
        private BRIRETO.WinForms.ActionList.Action actLockUnlock;
        protected BRIRETO.WinForms.ActionList.Action actCopyDrawingObjects;
        protected BRIRETO.WinForms.ActionList.Action actPasteFromClipboard;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem9;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private BRIRETO.WinForms.ActionList.Action actIgnoreNewBarAlert;
        private System.Windows.Forms.ToolStripMenuItem ignoreNewBarAlertToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.Action actCH_Global;
        private BRIRETO.WinForms.ActionList.Action actChangeContract;
        private BRIRETO.WinForms.ActionList.Action actSwitchMode;
        private BRIRETO.WinForms.ActionList.Action actTracedOrders;
        private BRIRETO.WinForms.ActionList.ActionGroup groupTORLAFEN;
        private BRIRETO.WinForms.ActionList.ActionGroup groupTrading;
        private BRIRETO.WinForms.ActionList.Action actDOM;
        private BRIRETO.WinForms.ActionList.Action actAccount;
        private BRIRETO.WinForms.ActionList.Action actBuyMKT;
        private BRIRETO.WinForms.ActionList.Action actSellMKT;
        private BRIRETO.WinForms.ActionList.Action actExitPos;
        private BRIRETO.WinForms.ActionList.Action actReversePos;
        private BRIRETO.WinForms.ActionList.Action actShowNumpad;
        private BRIRETO.WinForms.Docking.ToolStrips.ToolStripUnhidden toolStripTrading;
        /// <summary>
        /// Written out as System.Windows.Forms.ToolStripDropDownButton, so this is the standard
        /// WinForms type, not the ToolDropDownButton that the file's alias maps the short name
        /// ToolStripDropDownButton to.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripButton tsbBuyMKT;
        private System.Windows.Forms.ToolStripButton tsbSellMKT;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private BRIRETO.Clients.Charts.Controls.ToolQtyEditor tsQtyEditor;
        private BRIRETO.WinForms.Dialogs.AutoWindowController awcNumpad;
        /// <summary>
        /// One of two ActionList fields here, with actionListHistogram, so trade actions sit in
        /// their own list apart from the histogram ones.
        /// </summary>
        private BRIRETO.WinForms.ActionList.ActionList actionListTrade;
        private BRIRETO.WinForms.ActionList.ActionGroup groupTrade;
        private BRIRETO.WinForms.ActionList.Action actCancelAll;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton tbNumPad;
        /// <summary>
        /// The panel's own menu bar; contextMenuStrip, cmDataBox, menuHistogram and contextMenuPnL
        /// are separate context menus.
        /// </summary>
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newChartToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newQuotesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newTabToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem profileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveProfileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAllProfilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quotesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tradeModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolboxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem manageProfilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mainSaveXMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showTableToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem recentChartsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tradeModeToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem drawingToolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem indicatorsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alertsToolStripMenuItem1;
        private BRIRETO.WinForms.ActionList.ActionGroup groupHelp;
        private BRIRETO.WinForms.ActionList.Action actHelpTORLAFENTraderUserGuide;
        private BRIRETO.WinForms.ActionList.Action actHelpContactUs;
        private BRIRETO.WinForms.ActionList.ActionGroup groupSettings;
        private BRIRETO.WinForms.ActionList.Action actExtOrderOptions;
        private System.Windows.Forms.ToolStripButton toolButton1;
        private BRIRETO.WinForms.ActionList.Action actDisplaySettings;
        private System.Windows.Forms.ToolStripButton toolButton2;
        private System.Windows.Forms.ToolStripLabel tslPos;
        private System.Windows.Forms.ToolStripLabel tslPLCap;
        private System.Windows.Forms.ToolStripTextBox tstbPos;
        private System.Windows.Forms.ToolStripTextBox tstbPnL;
        private BRIRETO.WinForms.ActionList.Action actCancelOffers;
        private BRIRETO.WinForms.ActionList.Action actCancelBids;
        private System.Windows.Forms.ToolStripButton toolButton3;
        private System.Windows.Forms.ToolStripButton toolButton4;
        private BRIRETO.WinForms.Docking.ToolStrips.ToolSeparator toolSeparator1;
        private System.Windows.Forms.ToolStripMenuItem userGuideToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contactUsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chartProfileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem actDefaultChartExecutionToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.Action actOrderDisplaySettings;
        private BRIRETO.WinForms.ActionList.Action actTradeModeSettings;
        private BRIRETO.WinForms.ActionList.Action actChartProfileSettings;
        private BRIRETO.WinForms.ActionList.Action actDefaultChartExecution;
        private System.Windows.Forms.ToolStripMenuItem orderDisplayToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.ActionGroup groupFile;
        private BRIRETO.WinForms.ActionList.Action actNewChart;
        private BRIRETO.WinForms.ActionList.Action actNewQuotes;
        private BRIRETO.WinForms.ActionList.Action actNewTab;
        private BRIRETO.WinForms.ActionList.Action actClose;
        private BRIRETO.WinForms.ActionList.Action actCloseAll;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomIntervalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomInToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomOutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoScrollToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rightMarginToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolbarsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadMoreDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showDataBoxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dataBoxColumnsToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.Action actToolbars;
        private System.Windows.Forms.ToolStripMenuItem tradeModeToolStripMenuItem3;
        private BRIRETO.WinForms.ActionList.Action actAddContract;
        private BRIRETO.WinForms.ActionList.Action actHistogram;
        private System.Windows.Forms.ToolStripMenuItem selectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem minMaxPriceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem freezeLimitsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem auToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addContractToolStripMenuItem;
        /// <summary>
        /// Separate ActionList for the histogram actions, next to actionListTrade.
        /// </summary>
        private BRIRETO.WinForms.ActionList.ActionList actionListHistogram;
        private BRIRETO.WinForms.ActionList.ActionGroup groupHistogram;
        private BRIRETO.WinForms.ActionList.Action actGeneralProperties;
        private BRIRETO.WinForms.ActionList.Action actSeriesProperties;
        /// <summary>
        /// Context menu for the histogram, separate from the chart's contextMenuStrip.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip menuHistogram;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
        protected BRIRETO.WinForms.ActionList.Action actRecentCharts;
        private BRIRETO.WinForms.ActionList.Action actAttachOrders;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private BRIRETO.WinForms.ActionList.Action actPnlMode;
        private System.Windows.Forms.ContextMenuStrip contextMenuPnL;
        private BRIRETO.WinForms.ActionList.Action actLinkToQuotes;
        private BRIRETO.WinForms.ActionList.Action actStrategy;
        private BRIRETO.WinForms.Docking.ToolStrips.ToolSplitButton tsbStrategy;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem allActiveIndicatorsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem indicatorTreeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem customIndicatorsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newCustomIndicatorToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.Action actRollForward;
        private BRIRETO.WinForms.ActionList.Action actRollBackward;
        private System.Windows.Forms.ToolStripMenuItem rollForwardtoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rollBackwardtoolStripMenuItem;
        private BRIRETO.WinForms.ActionList.Action actShowLibrary;
        private BRIRETO.WinForms.ActionList.Action actCreateRapid;
        private BRIRETO.WinForms.ActionList.Action actManageStrategies;
        private BRIRETO.WinForms.ActionList.Action actBackTest;
        private BRIRETO.WinForms.ActionList.Action actAutoTrading;
        private System.Windows.Forms.ToolStripMenuItem tradeModeToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem tradeModeSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem strategyManagerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem backTestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoTradingToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem14;
        private System.Windows.Forms.ToolStripMenuItem tracedOrdersToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.Action actShowIndicatorStore;
        private System.Windows.Forms.ToolStripMenuItem showLibraryToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.Action actHistoricalQuotes;
        private BRIRETO.WinForms.ActionList.Action actShowTimeAndSales;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem histQuotesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem timeAndSaleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newChartToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem newTabToolStripMenuItem1;
        private BRIRETO.WinForms.ActionList.Action actOptionsChain;
        private System.Windows.Forms.ToolStripMenuItem bringToFrontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendToBackToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bringForwardToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendBackwardToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.Action actParallelLine;
        private BRIRETO.WinForms.ActionList.Action actTradeModeShowToolbar;
        /// <summary>
        /// Last designer field; like the others in this region, it is null until assigned.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem showToolbarToolStripMenuItem;

        #endregion
    }
}
