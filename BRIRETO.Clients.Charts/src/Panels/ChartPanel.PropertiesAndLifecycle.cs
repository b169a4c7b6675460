/*
 * Wires a chart panel's menu actions, persisted layout properties and show/hide lifecycle to its
 * chart control, profile and load state. OnLoad fills every action's case list once, using the
 * filled _typeImages map as its done marker. OnShow subscribes to data, indicator and timer
 * events, and OnHide removes each of them in turn. Setting Profile installs a clone of the
 * assigned profile into ChartControl and moves event handlers onto it. Setting State copies the
 * view window and timeframe onto every source before reloading. RefreshData turns the cursor or
 * last bar position into the data box rows built by GetData.
 */
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Properties;
using BRIRETO.Clients.Charts.Threading;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Domain.Common;
using BRIRETO.SimpleInjector;
using BRIRETO.WinForms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.TradeMode;
using Action = BRIRETO.WinForms.ActionList.Action;
using Resources = BRIRETO.Clients.Charts.Properties.Resources;

namespace BRIRETO.Clients.Charts.Panels;

public partial class ChartPanel : BasePanel, IManualDropView
{
    private void actDefaultChartExecution_CaseClick(Action sender, object Case)
    {
        // The mode is stored in the shared ChartConfig.Instance rather than on the profile, and
        // Pool.Reset() runs before the master series is recalculated with Insert; without a
        // profile only the setting and the reset happen.
        ChartConfig.Instance.ChartExecutionMode = (ChartExecutionMode)Case;
        Pool.Reset();
        if (Profile != null)
        {
            ChartControl.Recalculate(Profile.MasterSeries, DataChangedMode.Insert);
        }
    }

    private void actDefaultChartExecution_CaseDetails(Action sender, ActionCaseDetails details)
    {
        // Menu text is the enum case name with its camel casing expanded, so each
        // ChartExecutionMode value labels itself without a separate resource string.
        details.Text = BRIRETO.WinForms.Classes.Tools.ExpandCamelCasing(details.Case.ToString());
    }

    private void actDefaultChartExecution_Update(object sender, EventArgs e)
    {
        // Re-reads the shared setting on every update pass so the selected case follows the config
        // even when it was changed outside this menu.
        actDefaultChartExecution.SelectedCase = ChartConfig.Instance.ChartExecutionMode;
    }

    /// <summary>
    /// The four z-order handlers below share one shape: the null-conditional call does nothing when
    /// the selected series has no assigned area.
    /// </summary>
    private void actSeriesBringToFront_Click(object sender, EventArgs e)
    {
        ChartControl.SelectedSeries.AssignedArea?.MoveTimeSeriesToFront(ChartControl.SelectedSeries.TimeSeries);
    }
    private void actSeriesSendToBack_Click(object sender, EventArgs e)
    {
        ChartControl.SelectedSeries.AssignedArea?.MoveTimeSeriesToBack(ChartControl.SelectedSeries.TimeSeries);
    }
    private void actSeriesBringForward_Click(object sender, EventArgs e)
    {
        ChartControl.SelectedSeries.AssignedArea?.MoveTimeSeriesForward(ChartControl.SelectedSeries.TimeSeries);
    }

    private void actSeriesSendBackward_Click(object sender, EventArgs e)
    {
        ChartControl.SelectedSeries.AssignedArea?.MoveTimeSeriesBackward(ChartControl.SelectedSeries.TimeSeries);
    }

    private void actTradeModeShowToolbar_Click(object sender, EventArgs e)
    {
        // Only flips the shared config flag; this handler does not touch any toolbar directly.
        ChartConfig.Instance.ShowTradeModeToolbar = !ChartConfig.Instance.ShowTradeModeToolbar;
    }

    public event CustomInitialRequestEvent CustomInitialRequest;
    public event CustomInitialRequestEvent CustomInitialRequest2;

    /// <summary>
    /// Being an iterator, the profile list is read afresh each time the menu enumerates it, so
    /// saved or deleted profiles appear on the next opening; the string.Empty and null entries sit
    /// between the profile list and the two action groups.
    /// </summary>
    IEnumerable ProfileSubmenu
    {
        get
        {
            foreach (ChartProfile prof in ProfileStorage.Instance.List)
                yield return prof;
            yield return string.Empty;
            yield return actManageProfiles;
            yield return actSaveProfile;
            yield return actSetDefaultProfile;
            yield return null;
            yield return actExport;
            yield return actImport;
        }
    }

    protected void RefreshIndicators()
    {
        // Rebuilds three menus from the current indicator contexts; runs from OnLoad and again on
        // each IndicatorListChanged while the panel is shown.
        ArrayList cases = new ();
        cases.AddRange(CategorizedIndicators.Select(context => new IndicatorStub(context, false)).ToList());
        // Sorting happens before actVolume is added, so the sort compares only IndicatorStub items
        // and volume always stays last in the list.
        cases.Sort();
        cases.Add(actVolume);
        actIndicatorMenuTree.Cases = cases;
        // A copy is made so the extra actions appended for the add menu do not also show up in the
        // indicator tree menu.
        ArrayList listCases = new (cases);
        listCases.AddRange(new object[] { string.Empty, actSeriesList, actIndicatorTree, string.Empty, actCreateRapid, actShowLibrary, actShowIndicatorStore });
        actIndicatorAdd.Cases = listCases;
        // custom indicators

        List<IndicatorStub> customs = CustomCategorizedIndicators.Select(context => new IndicatorStub(context, true)).ToList();
        // Custom stubs are built with the flag set to true and sorted on their own, separate from
        // the full list above.
        customs.Sort();
        actCustomIndicators.Cases = customs;
    }

    /// <summary>
    /// Calls _getTimeSeriesContexts.Get() on every enumeration, so each menu rebuild sees the
    /// current set; the custom list below is the same set minus internal contexts.
    /// </summary>
    IEnumerable<TimeSeriesContext> CategorizedIndicators => _getTimeSeriesContexts.Get().Where(context => context.IsIndicator);

    IEnumerable<TimeSeriesContext> CustomCategorizedIndicators => CategorizedIndicators.Where(context => !context.IsInternal);

    [XmlSerializable]
    public bool ToolsVisible
    {
        get
        {
            // The tools pane is Panel2 of the split container, so visible means not collapsed.
            return !splitContainer.Panel2Collapsed;
        }

        set
        {
            // The collapse flag is flipped only when it currently contradicts the request, e.g.
            // value true with Panel2Collapsed true sets it to false.
            if (splitContainer.Panel2Collapsed == value)
            {
                splitContainer.Panel2Collapsed = !value;
            }

            if (value)
            {
                // Caps the tools pane at 250 px: width 1000 with Panel2 at 400 gives distance 750;
                // with Panel2 at 180 it gives 820 and keeps 180.
                splitContainer.SplitterDistance = splitContainer.Width - Math.Min(250, splitContainer.Panel2.Width);
                RefreshData();
            }

            // Button image and height follow the resulting collapse state, not the requested
            // value, so they stay consistent if nothing changed.
            if (splitContainer.Panel2Collapsed)
            {
                btnHideLeftPanel.ImageKey = "Collapse Left";
                btnHideLeftPanel.Height = 11;
            }
            else
            {
                btnHideLeftPanel.ImageKey = "Collapse Right";
                btnHideLeftPanel.Height = 19;
            }
        }
    }

    [XmlSerializable]
    [DefaultValue(false)]
    public bool HelpPaneToolsVisible
    {
        get => propertyGrid.HelpVisible;
        set => propertyGrid.HelpVisible = value;
    }

    [XmlSerializable]
    public double SplitterRatio
    {
        // Multiplying by 1.0 forces floating division, e.g. distance 750 over width 1000 gives
        // 0.75.
        get { return 1.0 * splitContainer.SplitterDistance / splitContainer.Width; }
        set
        {
            try
            {
                // The ratio is truncated to whole pixels; any exception from the split container
                // is swallowed and leaves the previous distance in place.
                splitContainer.SplitterDistance = (int)(value * splitContainer.Width);
            }
            catch { }
        }
    }

    [XmlSerializable]
    public Rectangle DataBoxBounds
    {
        get { return _dataBox.Bounds; }
        set { _dataBox.Bounds = value; }
    }

    [XmlSerializable]
    public ChartProfile Profile
    {
        get { return ChartControl.CurrentProfile; }
        set
        {
            // Handlers are removed from the outgoing profile first so it no longer drives this
            // panel after the swap.
            if (Profile != null)
            {
                Profile.DataBoxStyleChanged -= Profile_DataBoxStyleChanged;
                if (Profile.MasterSeries != null)
                {
                    Profile.MasterSeries.SessionTimeChanged -= MasterSeries_SessionTimeChanged;
                }
            }
            // Clearing _tradingChartConfig here drops any trading config held for the outgoing
            // profile.
            _tradingChartConfig = null;

            // The panel stores value.Clone(), not value, so Profile reads back the clone; a null
            // value throws here, after the old handlers are already detached.
            var profile = value.Clone();
            profile.EnsureMasterSeries();
            ChartControl.CurrentProfile = profile;
            // Profile now returns the newly installed clone, so the handlers attach to it, and the
            // direct call with nulls applies its data box style at once.
            Profile.DataBoxStyleChanged += Profile_DataBoxStyleChanged;
            Profile_DataBoxStyleChanged(null, null);

            if (Profile.MasterSeries != null)
            {
                Profile.MasterSeries.SessionTimeChanged += MasterSeries_SessionTimeChanged;
                // The bar style icon changes only for chart types in _typeImages, which stays
                // empty until OnLoad runs InitTypes.
                if (_typeImages.ContainsKey(Profile.MasterSeries.ChartType))
                    actBarStyle.Image = _typeImages[Profile.MasterSeries.ChartType];
            }
            if (ShowStatus)
                cmbObjects.Panel = this;

            if (Profile.HistogramVisible)
            {
                ShowHistogram();
            }
            else
            {
                HideHistogram();
            }
            UpdateStrategyHost();
        }
    }

    public override void OnTabHeaderRenamed(string text)
    {
        CustomTabHeaderText = text;
    }

    public override ContextMenuStrip ContextMenu => contextMenuStrip;

    public override string CustomTabHeaderForRename
    {
        get
        {
            // A user-entered tab name wins; otherwise the text is the symbol plus timeframe, e.g.
            // symbol ABC gives "ABC " followed by the timeframe text.
            if (!string.IsNullOrEmpty(CustomTabHeaderText))
            {
                return CustomTabHeaderText;
            }
            HistoryTimeSeries master = ChartControl.CurrentProfile.MasterSeries;
            string text = State.Timeframe.ToString();
            if (master != null && !string.IsNullOrEmpty(master.Symbol))
            {
                text = $"{master.Symbol} {text}";
            }

            return text;
        }
    }

    private IEnumerable Timeframes
    {
        get
        {
            // Volume is assumed available when the master series has no contract info; without a
            // master series it is treated as unavailable.
            var hasVolume = Profile.MasterSeries != null && (Profile.MasterSeries.ContractInfo == null || Profile.MasterSeries.ContractInfo.HasVolumeData);
            // Enumerating this list has a side effect: the current timeframe is appended to
            // CustomTimeframes if it was missing, so the active choice is always listed.
            if (State != null && CustomTimeframes.IndexOf(State.Timeframe) == -1)
            {
                CustomTimeframes.Add(State.Timeframe);
            }

            foreach (Timeframe tf in CustomTimeframes)
            {
                // Volume-based timeframes are hidden for instruments without volume data, while
                // the two localized entries are always appended last.
                if (hasVolume || !tf.IsVolumeBased)
                {
                    yield return tf;
                }
            }
            yield return CustomTimeframe.Localize();
            yield return EditListTimeframe.Localize();
        }
    }

    internal IEnumerable<EditableObject> Objects
    {
        // Yields profile objects first, then each annotation provider wrapped in an
        // EditableObject, then the trading config only while trading is enabled.
        get
        {
            foreach (EditableObject obj in Profile.Objects)
            {
                yield return obj;
            }
            foreach (Object obj in ChartControl.AnnotationProviderInstances)
            {
                yield return new EditableObject(obj);
            }
            if (TradingEnabled)
            {
                yield return new EditableObject(TradingChartConfig);
            }
        }
    }

    /// <summary>
    /// Besides mapping chart types to icons, a non-empty map tells OnLoad that initialization
    /// already ran.
    /// </summary>
    readonly Dictionary<SeriesChartType, Image> _typeImages = new ();

    private void InitTypes()
    {
        _typeImages.Add(SeriesChartType.OHLC, images.OHLC);
        _typeImages.Add(SeriesChartType.HLC, images.HLC);
        _typeImages.Add(SeriesChartType.HL, images.HL);
        _typeImages.Add(SeriesChartType.CandleStick, images.CandleStick);
        _typeImages.Add(SeriesChartType.Line, images.Line);
        _typeImages.Add(SeriesChartType.Point, images.Point);
        _typeImages.Add(SeriesChartType.StepLine, images.StepLine);
        _typeImages.Add(SeriesChartType.Area, images.Area);
        _typeImages.Add(SeriesChartType.Column, images.Column);
        _typeImages.Add(SeriesChartType.Spline, images.Spline);
        _typeImages.Add(SeriesChartType.Range, images.Range);
        _typeImages.Add(SeriesChartType.Stripe, images.Stripes);
    }

    protected override void OnLoad(EventArgs e)
    {
        // A repeated load only runs the base handler, so the case lists and event subscriptions
        // below are set up once.
        if (_typeImages.Count > 0)
        {
            base.OnLoad(e);
            return;
        }
        if (!DesignMode)
        {
            // Falls back to the default profile so the code below can rely on CurrentProfile being
            // set.
            if (ChartControl.CurrentProfile == null)
                ChartControl.CurrentProfile = ChartProfile.Default();
            base.OnLoad(e);
            RefreshIndicators();
            // The Timeframes iterator itself is assigned, so its contents are recomputed whenever
            // the action enumerates it.
            actPeriods.Cases = Timeframes;
            actSelectProfile.Cases = ProfileSubmenu;
            actApplyTemplate.Cases = ProfileStorage.Instance.List;
            // Predefined zoom spans are 1, 2, 3, 7 and 31 days, followed by the scroll, limits and
            // selection actions.
            actPredefinedZoom.Cases = new Object[] { new Timeframe(BarUnit.Days, 1), new Timeframe(BarUnit.Days, 2), new Timeframe(BarUnit.Days, 3), new Timeframe(BarUnit.Days, 7), new Timeframe(BarUnit.Days, 31), string.Empty, actAutoScroll, actOffset, string.Empty, actAutoLimits, actFreeze, string.Empty, actSelection };
            actZoomPercents.Cases = new Object[] { "10%", "25%", "50%", "75%", "100%" };
            actZoomInterval.Cases = new Object[] { new Timeframe(BarUnit.Days, 1), new Timeframe(BarUnit.Days, 2), new Timeframe(BarUnit.Days, 3), new Timeframe(BarUnit.Days, 7), new Timeframe(BarUnit.Days, 31) };
            actDefaultChartExecution.Cases = GFEnum<ChartExecutionMode>.GetValues();
            actDefaultChartExecution.SelectedCase = ChartConfig.Instance.ChartExecutionMode;
            actMoveToAnotherArea.Cases = ProperMoveToAreas;
            InitializeDrawingTools();
            _dataBox.Bounds = new Rectangle(0, 0, 50, 50);
            _dataBox.chart = ChartControl;
            Controls.Add(_dataBox);
            actBarStyle.Cases = new SeriesChartType[] { SeriesChartType.OHLC, SeriesChartType.HLC, SeriesChartType.HL, SeriesChartType.CandleStick, SeriesChartType.Line, SeriesChartType.Point, SeriesChartType.StepLine, SeriesChartType.Area, SeriesChartType.Column, SeriesChartType.Range, SeriesChartType.Spline, SeriesChartType.Stripe };
            var items = new List<Action>();
            // The drawing tools submenu lists every action of groupDrawing except actDrawingTools
            // itself, which would otherwise contain itself.
            foreach (Action action in groupDrawing.Actions.OfType<Action>())
            {
                if (action != actDrawingTools)
                {
                    items.Add(action);
                }
            }
            actDrawingTools.Cases = items;
            InitTypes();
            actBarStyle.CaseDetails += actBarStyle_CaseDetails;
            ArrayList cases = new ArrayList(GFEnum<CrosshairOnMouse>.GetValues());
            cases.AddRange(new object[] { actCH_Global, string.Empty, actCrosshairProps });
            actCrosshair.Cases = cases;
            // Column choices are 1 to 4 or OneRow; UpdateDataBoxActions maps a stored 100 back to
            // OneRow.
            actDBColumns.Cases = new object[] { 1, 2, 3, 4, OneRow };
            _dataBox.ContextMenuStrip = cmDataBox;
            ChartControl.CursorX.PositionChanged += CursorX_PositionChanged;
            ChartControl.DataChanged += chart_DataChanged;
            // Reading State creates a default ChartLoadState when none was assigned, so the chart
            // control always receives one.
            ChartControl.State = State;
            actOnTop.Image = Resources.Push_Pin;
            actCH_Free.Tag = CrosshairOnMouse.Free;
            actCH_Hidden.Tag = CrosshairOnMouse.Hidden;
            actCH_Mouse.Tag = CrosshairOnMouse.Mouse;
            actCH_Sticky.Tag = CrosshairOnMouse.Sticky;
            actCH_StickyClick.Tag = CrosshairOnMouse.StickyClick;
            btnHideLeftPanel.BringToFront();
            // Pins the button to the right edge with a 1 px margin.
            btnHideLeftPanel.Left = ClientSize.Width - btnHideLeftPanel.Width - 1;
            // Fills standard timeframes when the list is empty, then makes sure the current
            // timeframe is present before it is selected.
            ValidateTimeframes();
            if (CustomTimeframes.IndexOf(State.Timeframe) == -1)
                CustomTimeframes.Add(State.Timeframe);
            actPeriods.SelectedCase = State.Timeframe;
            // Providers are created only when none exist, so providers already added are kept.
            if (ChartControl.AnnotationProviders.Count == 0)
            {
                InitializeAnnotationProviders();
            }
            _dataBox.BringToFront();
            ChartControl.Refresh();
            OnLoad_TradingRelated();
            _timeframeSelector.Parent = this;
            cmbObjects.Panel = this;
            SelectedObject = ChartControl.CurrentProfile;

            AddNewsContextMenuItem();
        }
    }

    /// <summary>
    /// On each action list update, the news store's context is set to the contract currently
    /// selected in Hub.Instance.
    /// </summary>
    void AddNewsContextAction()
    {
        actionList.Update += (_, __) =>
        {
            _newsActionStore.SetContext(Hub.Instance.SelectedContract.Value);
        };
        _newsActionStore.AddToActionList(actionList);
    }

    void AddNewsContextMenuItem()
    {
        // Inserting at the current item count places the news entries at the end of the context
        // menu.
        _newsActionStore.AddToToolStrip(ContextMenu, ContextMenu.Items.Count, actionList);
    }

    private void ValidateTimeframes()
    {
        if (CustomTimeframes.Count == 0)
        {
            // Runs only on an empty list, so custom timeframe lists are never mixed with the
            // standard ones.
            CustomTimeframes.InsertRange(0, Timeframe.StandardValues);
        }
    }

    protected override void OnShow()
    {
        // Each subscription here has a matching removal in OnHide, so repeated show and hide
        // cycles do not stack handlers.
        base.OnShow();
        DataHub.Instance.Loading += chart_Loading;
        _indicatorListChangedEvent.IndicatorListChanged += RefreshIndicators;
        ChartControl.Activate();
        ReloadSources();
        countDownTimer.Enabled = true;
        countDownTimer.Start();
        countDownTimer.Tick += countDownTimer_Tick;
        OnShow_TradingRelated();
    }
    protected override void OnHide()
    {
        // Hiding reverses OnShow, starting with the trading part; the cleared time caption lets
        // UpdateHeader fall back to the plain chart name.
        OnHide_TradingRelated();
        base.OnHide();
        _indicatorListChangedEvent.IndicatorListChanged -= RefreshIndicators;
        DataHub.Instance.Loading -= chart_Loading;
        ChartControl.Deactivate();
        countDownTimer.Enabled = false;
        countDownTimer.Stop();
        countDownTimer.Tick -= countDownTimer_Tick;
        _timeCaption = string.Empty;
        UpdateHeader();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        // The confirmation setting is passed by ref, so the dialog can write to it. Cancel aborts
        // closing, Yes saves the profile and then closes, and No closes without saving.
        DialogResult result = MessageDialog.Show(FindForm(), ref Global.GlobalConfig.Alerts.ConfirmationSaveChartTemplate,
            "Do you want to save chart as a template?".Localize(), UIGlobal.Labeling.AppTitle.Localize(), MessageBoxButtons.YesNoCancel);
        e.Cancel = result == DialogResult.Cancel;
        if (result == DialogResult.Yes)
            actSaveProfile.Execute();
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        if (propertyGrid != null)
        {
            // Clamps the drop-down to 8..100 rows, e.g. grid height 400 and item height 16 give 25
            // rows, while height 80 gives 5, raised to 8.
            cmbObjects.MaxDropDownItems = Math.Min(Math.Max(8, propertyGrid.Height / cmbObjects.ItemHeight), 100);
        }
    }

    [XmlSerializable]
    public ChartLoadState State
    {
        get
        {
            // Created lazily so readers such as OnLoad and ChartName never see a null state.
            return _state ?? (_state = new ChartLoadState());
        }
        set
        {
            var oldState = _state;
            _state = value;
            ChartControl.State = value;
            // On replacement, the right edge of the view is kept and the first visible point is
            // moved back by twice the old view size in new timeframe minutes.
            if (oldState != null)
            {
                _state.ViewRightSideTime = oldState.ViewRightSideTime;
                var ViewRightSideTime = _state.ViewRightSideTime;
                if (ViewRightSideTime == DateTime.MaxValue)
                    ViewRightSideTime = DateTime.Now;
                double minutes = _state.Timeframe.Minutes;
                // A timeframe reporting 0 minutes uses 10 minutes per point for this window.
                if (minutes == 0)
                    minutes = 10;
                // E.g. old ViewSize 100 and a 5-minute timeframe put FirstPointTime 1000 minutes
                // before the right edge.
                _state.FirstPointTime = ViewRightSideTime.AddMinutes(-2 * oldState.ViewSize * minutes);
            }
            foreach (var src in Profile.Sources)
            {
                src.CurrentTimeframe = _state.Timeframe;
                var src_state = src.LoadingState;
                // Resetting LastRequest and OldBarsCount makes each source's load state start over
                // for the new timeframe.
                src_state.LastRequest = DateTime.MaxValue;
                src_state.OldBarsCount = 0;
                if (oldState != null)
                {
                    var newIsTick = _state.Timeframe.Unit == BarUnit.Ticks && _state
                        .Timeframe.Size == 1;
                    var oldIsTick = oldState.Timeframe.Unit == BarUnit.Ticks && oldState
                        .Timeframe.Size == 1;
                    // Both flags are true for any unit that is neither NLineBreakBar nor a 1-tick
                    // timeframe.
                    var newIsNLine = _state.Timeframe.Unit != BarUnit.NLineBreakBar && !newIsTick;
                    var oldIsNLine = oldState.Timeframe.Unit != BarUnit.NLineBreakBar && !oldIsTick;
                    // Branch order matters: moving from 1 tick to 5 minutes hits the first branch
                    // and switches to candlesticks; moving into 1 tick gives lines, and moving
                    // into N-line-break gives stripes.
                    if (newIsNLine && !oldIsNLine)
                    {
                        src.MainSeries.Style.ChartType = SeriesChartType.CandleStick;
                    }
                    else if (newIsTick && !oldIsTick)
                    {
                        src.MainSeries.Style.ChartType = SeriesChartType.Line;
                    }
                    else if (_state.Timeframe.Unit == BarUnit.NLineBreakBar && oldState.Timeframe.Unit != BarUnit.NLineBreakBar)
                    {
                        src.MainSeries.Style.ChartType = SeriesChartType.Stripe;
                    }
                }
            }
            // Reload runs after every source has its new timeframe and reset state.
            ReloadSources();
        }
    }

    protected internal object SelectedObject
    {
        get => propertyGrid.SelectedObject;
        set
        {
            // The grid is reassigned only for a new non-null object; a repeat or null assignment
            // just refreshes the grid.
            if (propertyGrid.SelectedObject != value && value != null)
            {
                try
                {
                    propertyGrid.SelectedObject = value;
                }
                catch (NotSupportedException) { }
                catch (NullReferenceException) { }
                // NotSupportedException and NullReferenceException from the grid are swallowed,
                // and the expansion still runs.
                propertyGrid.ExpandAllGridItems();
            }
            else
            {
                propertyGrid.Refresh();
            }

            // The combo box selection is set only after cmbObjects.Panel has been assigned;
            // otherwise it is cleared.
            cmbObjects.SelectedValue = cmbObjects.Panel != null ? new EditableObject(value) : null;
        }
    }
    internal void RefreshData()
    {
        // Nothing happens without a master series or while the status is hidden.
        if (Profile?.MasterSeries == null)
        {
            return;
        }

        if (!ShowStatus)
        {
            return;
        }

        // Data box visibility is resynced only when it disagrees with the profile setting.
        if (_dataBox.Visible != Profile.DataBoxVisible)
        {
            CheckDataBoxVisibility();
        }

        var data = DataBoxData;
        if (_dataBox.Visible)
        {
            _dataBox.CursorData = data;
        }
    }

    private NamedDataPairs DataBoxData
    {
        get
        {
            var position = DataBoxPosition;
            // A negative position gives null data.
            if (position < 0)
            {
                return null;
            }
            return GetData(position);
        }
    }

    [Browsable(false)]
    private int DataBoxPosition
    {
        get
        {
            // Returns 0 when there is no master series or it has no bars.
            if (Profile?.MasterSeries == null || Profile.MasterSeries.MainSeries.Count == 0)
            {
                return 0;
            }

            // With any visible crosshair mode the cursor column is used; with Hidden, the last
            // bar's IndexX, or 0 when that is null.
            if (Profile.CrosshairOnMouse != CrosshairOnMouse.Hidden)
            {
                return ChartControl.CursorX.Position;
            }

            var indexX = Profile.MasterSeries.MainSeries[Profile.MasterSeries.MainSeries.Count - 1].IndexX;
            return indexX == null ? 0 : (int)indexX;
        }
    }

    private NamedDataPairs GetData(int Position)
    {
        // The first row shows the bar's date, with time added unless the timeframe is daily, and
        // the second shows the master series update time.
        var result = new NamedDataPairs
        {
            new DateTimeDataPair(Profile.MasterSeries.MainSeries, Position, !State.Timeframe.IsDaily, Profile.MasterSeries.Color),
            new UpdateDateTimeDataPair(Profile.MasterSeries)
        };
        foreach (Area a in ChartControl.Areas)
        {
            // Area headers appear only when there is more than one area.
            if (ChartControl.Areas.Count > 1)
                result.Add(new HeaderDataPair(a.Name));
            // Series with scale None are skipped, and only visible sub-series add their rows for
            // this position.
            foreach (TimeSeriesBase TS in a.AreaProfile.SeriesList.Where(timeSeries => timeSeries.Scale != AreaScale.None))
            {
                for (var i = 0; i < TS.SubSeries.Count; i++)
                {
                    if (TS.SubSeries[i].Visible)
                        TS.SubSeries[i].GetDataBoxData(Position, result);
                }
            }
        }
        return result;
    }

    private void UpdateDataBoxActions()
    {
        // The stored column count 100 is shown as the OneRow case.
        if (Profile.DataBoxColumns == 100)
            actDBColumns.SelectedCase = OneRow;
        else
            actDBColumns.SelectedCase = Profile.DataBoxColumns;
        actDBShowOHLC.Checked = Profile.DataBoxShowOHLC;
        actDBVisible.Checked = Profile.DataBoxVisible;
    }

    public string ChartName
    {
        get
        {
            // E.g. symbol ABC, timeframe text T and profile name P give "ABC: T (P)"; without a
            // profile it is the localized word Chart.
            if (ChartControl.CurrentProfile == null)
                return "Chart".Localize();
            var str = string.Empty;
            var master = ChartControl.CurrentProfile.MasterSeries;
            if (!string.IsNullOrEmpty(master?.Symbol))
                str += master.Symbol + ": ";
            str += State.Timeframe.ToString();
            if (!string.IsNullOrEmpty(ChartControl.CurrentProfile.Name))
                str = str + " (" + ChartControl.CurrentProfile.Name.LocalizeIf() + ")";
            return str;
        }
    }

    private void UpdateHeader()
    {
        // The time caption is appended only while the status is shown and the caption is
        // non-empty; the tab header always gets the plain name.
        HeaderText = ShowStatus && !string.IsNullOrEmpty(_timeCaption) ? ChartName + " : " + _timeCaption : ChartName;
        TabHeader = ChartName;
    }
}
