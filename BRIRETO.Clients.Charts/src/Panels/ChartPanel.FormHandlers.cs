/*
 * Handles the chart panel's menu, toolbar, timer and drag-and-drop events by turning each user
 * action into calls on the shared Profile, ChartControl and tracing service. Alert creation first
 * picks a series reference and then, when a Line or Trend drawing object is selected, fills a
 * comparison that fires when the price crosses that object. The countdown timer recomputes the
 * header caption on every tick and redraws the header only when the text changes. Drawing objects
 * go through the clipboard as XML under a custom format and are shifted on paste so they land at
 * the context-menu mouse position. Drops accept indicators from the indicator tree and contracts
 * dragged as a list of contracts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Internal;
using BRIRETO.Clients.Charts.Alerts;
using BRIRETO.Clients.Charts.Controls;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Controls.Chart.Details;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.Dialogs;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TradeMode;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Strategy.Exit;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Domain.Common.Logging;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Storage;
using LanguageExt;
using Action = BRIRETO.WinForms.ActionList.Action;
using DrawingObjectList = BRIRETO.Clients.Charts.Profiles.DrawingObjectList;

namespace BRIRETO.Clients.Charts.Panels
{
    /// <summary>
    /// Chart panel for business application
    /// </summary>
    public partial class ChartPanel : BasePanel, IManualDropView
    {
        #region Form handlers

        /// <summary>
        /// A selected drawing tool wins over a selected time series; when neither is selected the
        /// command does nothing.
        /// </summary>
        private void actProperties_Click(object sender, EventArgs e)
        {
            if (ChartControl.SelectedDrawingTool != null)
            {
                actDTProperties.Execute();
            }
            else if (ChartControl.SelectedTimeSeries != null)
            {
                actSeriesProps_Click(sender, e);
            }
        }

        /// <summary>
        /// Uses the same precedence as the properties command: the drawing tool is removed if one
        /// is selected, otherwise the selected series is removed.
        /// </summary>
        private void actRemove_Click(object sender, EventArgs e)
        {
            if (ChartControl.SelectedDrawingTool != null)
            {
                actDTRemove.Execute();
            }
            else if (ChartControl.SelectedTimeSeries != null)
            {
                actSeriesRemove_Click(sender, e);
            }
        }

        private void actAlertList_Click(object sender, EventArgs e)
        {
            AlertsForm.Show(this);
        }

        /// <summary>
        /// Builds a default expression, then shows it in AlertForm for editing. The alert is linked
        /// to the profile's alert collection when it is created, but it is added to that collection
        /// only when the dialog returns true.
        /// </summary>
        private void actCreateAlert_Click(object sender, EventArgs e)
        {
            var pr = Profile;
            if (pr == null)
            {
                return;
            }

            Alert alert = null;
            SeriesReference Series = null;
            alert = new Alert(pr.Alerts);
            var dataSeries = ChartControl.SelectedSeries;
            // The selected series is used only if it has at least one Y value name and is not a
            // HistoryTimeSeries, and then only its first Y value is taken. In every other case the
            // master series' Close value is used.
            if (dataSeries != null
                && dataSeries.YValueNames != null
                && dataSeries.YValueNames.Length > 0
                && !(dataSeries.TimeSeries is HistoryTimeSeries))
            {
                Series = dataSeries.TimeSeries.GetReference(dataSeries.YValueNames[0]);
            }
            else
            {
                Series = pr.MasterSeries.GetReference(nameof(Bar.Close));
            }

            // If the Close reference could not be made, the first Y value of the master series'
            // main series is tried instead. If that also yields null, the user is alerted and no
            // alert is created.
            if (Series == null)
            {
                var stockDataSeries = pr.MasterSeries.MainSeries;
                Series = pr.MasterSeries.GetReference(stockDataSeries.YValueNames[0]);
            }

            if (Series == null)
            {
                MessageDialog.AlertLocalized(FindForm(), $"{nameof(Series)} is not defined.");
                return;
            }

            var dr = ChartControl.SelectedDrawingTool;
            // The exact type is compared, so subclasses of Line or Trend fall to the generic
            // expression, as do drawing objects whose ID is zero or negative.
            if (dr != null && dr.ID > 0
                && (dr.GetType() == typeof(Line)
                    || dr.GetType() == typeof(Trend)))
            {
                // The explicit conversion reads the reference's current numeric value; the fill
                // methods use it to decide which side of the drawing object the price is on now.
                var value = (double)Series;
                if (dr.GetType() == typeof(Line))
                    FillLineAlert(Series, alert, dr, value);
                else
                    FillTrendAlert(Series, alert, dr, value);
            }
            else
            {
                // With no usable drawing object the alert fires when the series leaves its current
                // value, for example "Close != 1.2346" for a value of 1.23456, since "f4" rounds
                // to four decimals.
                alert.Expression.Left = Series.Title;
                alert.Expression.Sign = "!=";
                alert.Expression.Right = ((double)Series).ToString("f4");
            }

            if (AlertForm.Execute(alert, ChartControl))
                pr.Alerts.Add(alert);
        }

        /// <summary>
        /// If either TrendReference cannot be constructed, the exception message becomes the whole
        /// expression text and no comparison is set. Otherwise the sign is chosen so that the alert
        /// fires when the series crosses the trend from the side it is on now.
        /// </summary>
        private void FillTrendAlert(SeriesReference Series, Alert alert, DrawingObject drObject, double value)
        {
            TrendReference upRef, downRef;
            try
            {
                upRef = new TrendReference(Profile, drObject.ID, TrendLevel.Up);
                downRef = new TrendReference(Profile, drObject.ID, TrendLevel.Down);
            }
            catch (Exception exception)
            {
                alert.Expression.Text = exception.Message;
                return;
            }

            var upTrend = (double)upRef;
            var downTrend = (double)downRef;
            var id = drObject.ID;

            // For range series the last point's Y and Y2 are compared with the trend levels. The
            // title of the time series' second Y value names the Y2 side of the expression.
            if (Series.DataSeries is RangeSeries)
            {
                var rp = Series.DataSeries[Series.DataSeries.Count - 1] as RangePoint;
                var fromz = rp.Y;
                var toz = rp.Y2;
                var dataSeriesTitle = Series.TimeSeries.GetReference(Series.TimeSeries.MainSeries.YValueNames[1]).Title;
                // If Y is below the up level the alert waits for Y to rise above TrendUp;
                // otherwise, if Y2 is above the down level, it waits for Y2 to fall below
                // TrendDown. If neither holds, an OR of both crossings is written as text.
                if (fromz < upTrend)
                {
                    alert.Expression.Left = Series.Title;
                    alert.Expression.Sign = ">";
                    alert.Expression.Right = $"TrendUp({id})";
                }
                else if (toz > downTrend)
                {
                    alert.Expression.Left = dataSeriesTitle;
                    alert.Expression.Sign = "<";
                    alert.Expression.Right = $"TrendDown({id})";
                }
                else
                {
                    alert.Expression.Text = $"{Series.Title} < TrendUp({id}) || {dataSeriesTitle} > TrendDown({id})";
                }
            }
            else
            {
                // A value strictly between the two levels gets a two-sided expression. For
                // example, with down 10, up 20 and value 15 it gets "TrendUp(7) < Close || Close <
                // TrendDown(7)" for ID 7.
                if (downTrend < value && value < upTrend)
                {
                    alert.Expression.Text = $"TrendUp({id}) < {Series.Title} || {Series.Title} < TrendDown({id})";
                }
                else
                {
                    alert.Expression.Left = Series.Title;
                    // Above the up level the sign is "<" against TrendUp; for example value 25 and
                    // up 20 give "Close < TrendUp(7)". Any other value, including one equal to a
                    // level, gets "> TrendDown".
                    if (upTrend < value)
                    {
                        alert.Expression.Sign = "<";
                        alert.Expression.Right = $"TrendUp({id})";
                    }
                    else
                    {
                        alert.Expression.Sign = ">";
                        alert.Expression.Right = $"TrendDown({id})";
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the trend variant with a single line level. Any exception while creating or
        /// evaluating the LineReference clears Left and Right and leaves the message as the
        /// expression text.
        /// </summary>
        private void FillLineAlert(SeriesReference Series, Alert alert, DrawingObject drObject, double value)
        {
            try
            {
                var reference = new LineReference(Profile, drObject.ID);
                var linePosition = (double)reference;

                var id = drObject.ID;
                if (Series.DataSeries is RangeSeries)
                {
                    var rp = Series.DataSeries[Series.DataSeries.Count - 1] as RangePoint;
                    var fromz = rp.Y;
                    var toz = rp.Y2;
                    var dataSeriesTitle = Series.TimeSeries.GetReference(Series.TimeSeries.MainSeries.YValueNames[1]).Title;
                    // Right is set before branching so both single-comparison branches share it;
                    // the fallback branch overwrites the whole expression through Text.
                    alert.Expression.Right = $"Line({id})";
                    // Y below the line gives "title > Line(id)". Otherwise, if Y2 is above the
                    // line, it gives "Y2 title < Line(id)". When both tests fail, the OR
                    // expression is used.
                    if (fromz < linePosition)
                    {
                        alert.Expression.Left = Series.Title;
                        alert.Expression.Sign = ">";
                    }
                    else if (toz > linePosition)
                    {
                        alert.Expression.Left = dataSeriesTitle;
                        alert.Expression.Sign = "<";
                    }
                    else
                        alert.Expression.Text = $"{Series.Title} < Line({id}) || {dataSeriesTitle} > Line({id})";
                }
                else
                {
                    alert.Expression.Left = Series.Title;
                    alert.Expression.Sign = "<";
                    alert.Expression.Right = $"Line({id})";

                    if (value < linePosition)
                        alert.Expression.Sign = ">";
                }
            }
            catch (Exception exception)
            {
                alert.Expression.Left = "";
                alert.Expression.Right = "";
                alert.Expression.Text = exception.Message;
            }
        }

        /// <summary>
        /// Toggles the tool pane and moves keyboard focus to the property grid.
        /// </summary>
        private void actChartProperties_Click(object sender, EventArgs e)
        {
            ToolsVisible = !ToolsVisible;
            propertyGrid.Select();
        }

        /// <summary>
        /// The Properties entry borrows actSeriesList's tooltip and enabled state and uses its
        /// image, falling back to actProperties' image when that one is null. The volume case is
        /// matched by comparing its text with actVolume.Text and copies that action's tooltip,
        /// image and enabled state.
        /// </summary>
        private void actIndicatorAdd_CaseDetails(Action sender, ActionCaseDetails details)
        {
            if (details.Text == PropertiesString)
            {
                details.Tooltip = actSeriesList.LocalizedToolTipText;
                details.Image = actSeriesList.ShownImage ?? actProperties.ShownImage;
                details.Enabled = actSeriesList.Enabled;
            }
            else if (details.Case.ToString() == actVolume.Text)
            {
                details.Tooltip = actVolume.LocalizedToolTipText;
                details.Image = actVolume.ShownImage;
                details.Enabled = actVolume.Enabled;
            }
        }

        /// <summary>
        /// The case must be a Timeframe, or the cast throws. The action that did not raise the
        /// event is set to the same timeframe so both zoom actions show the same selection; any
        /// sender other than actPredefinedZoom updates actPredefinedZoom.
        /// </summary>
        private void actZoomInterval_CaseClick(Action sender, object Case)
        {
            Timeframe t = (Timeframe)Case;
            Scale(t);
            (sender == actPredefinedZoom ? actZoomInterval : actPredefinedZoom).SelectedCase = t;
        }

        /// <summary>
        /// Opens the tool pane with the profile selected and jumps the property grid to the Cursor
        /// property.
        /// </summary>
        private void actCrosshairProps_Click(object sender, EventArgs e)
        {
            ToolsVisible = true;
            SelectedObject = Profile;
            propertyGrid.SelectProperty(Profile, Profile.GetType().GetProperty(nameof(ChartProfile.Cursor)));
            propertyGrid.Select();
        }

        private void actManageProfiles_Click(object sender, EventArgs e)
        {
            ProfileListForm.Execute(this);
        }

        /// <summary>
        /// A profile change can alter the data box setting and the traced series, so the data box
        /// visibility is rechecked and the tracing service is rebuilt.
        /// </summary>
        private void chart_ProfileChanged(object sender, EventArgs e)
        {
            CheckDataBoxVisibility();
            RecreateTracingService();
        }

        /// <summary>
        /// The case text is read as a number followed by one suffix character, so "150%" becomes
        /// "150" and then a scale factor of 1.5. Text that does not parse makes int.Parse throw.
        /// The selection is cleared afterwards, so the zoom choice is not kept as the action's
        /// selected case.
        /// </summary>
        private void actZoomPercents_CaseClick(Action sender, object Case)
        {
            if (Case == null)
            {
                return;
            }

            string strval = Case.ToString();
            strval = strval.Substring(0, strval.Length - 1);
            int val = int.Parse(strval);
            ChartControl.Scale(val / 100d);
            actZoomPercents.SelectedCase = null;
        }

        /// <summary>
        /// Importing requires an active connection. The chosen file is read into the master series'
        /// contract info using the current timeframe's span, and any exception during import is
        /// shown to the user instead of being thrown.
        /// </summary>
        private void actImportData_Click(object sender, EventArgs e)
        {
            if (!ConnectionApi.IsConnected)
            {
                MessageDialog.AlertLocalized(FindForm(), "Please log in");
                return;
            }

            if (ofdImportData.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    using (StreamReader sd = new StreamReader(@ofdImportData.FileName))
                    {
                        Profile.MasterSeries.ContractInfo.Import(sd, State.Timeframe.TimeSpan);
                    }
                }
                catch (Exception e2)
                {
                    MessageDialog.AlertLocalized(FindForm(), "Cannot import data: {0}", e2.Message);
                }
            }
        }

        /// <summary>
        /// Only an AreaProfile case does anything, and the selection is cleared after the move.
        /// Each moved series picks its axis side in the destination area as follows: it copies the
        /// side of a series there that has the same scale, otherwise it takes the left side if any
        /// series there is on the right, or the right side if none is.
        /// </summary>
        private void actMoveToAnotherArea_CaseClick(Action sender, object Case)
        {
            // Admissible only AreaProfile
            AreaProfile ap = Case as AreaProfile;
            if (ap != null)
            {
                MoveToArea(ts =>
                    {
                        // Try to match axis side to existing series on destination area
                        AreaScale searchFor = ts.Scale;

                        var theSame = ap.SeriesList.Find(item => item.Scale == searchFor);
                        if (theSame != null)
                        {
                            ts.AxisType = theSame.AxisType;
                        }
                        else
                        {
                            var rightSide = ap.SeriesList.Exists(item => item.AxisType == AxisType.Right);
                            ts.AxisType = rightSide ? AxisType.Left : AxisType.Right;
                        }

                        ap.Add(ts);
                    }
                );

                actMoveToAnotherArea.SelectedCase = null;
            }
        }

        /// <summary>
        /// Any property edit may affect drawing, so the whole chart is invalidated.
        /// </summary>
        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            ChartControl.InvalidateAll();
        }

        /// <summary>
        /// Scrolling to view position 0 with an axis maximum above 5 triggers
        /// LoadSourcesAdditionally.
        /// </summary>
        private void chart_XViewChanged(object sender, EventArgs e)
        {
            if (ChartControl.AxisX.ViewPosition == 0 && ChartControl.AxisX.Maximum > 5)
            {
                LoadSourcesAdditionally();
            }
        }

        private void actDTList_Click(object sender, EventArgs e)
        {
            DrawingObjectListForm.Execute(ChartControl);
        }

        /// <summary>
        /// Toggles whether the hosting form stays above other windows.
        /// </summary>
        private void actOnTop_Click(object sender, EventArgs e)
        {
            var form = ParentForm;
            form.TopMost = !form.TopMost;
        }

        /// <summary>
        /// The crosshair mode comes from the sending action's Tag, so one handler can serve several
        /// crosshair actions.
        /// </summary>
        private void actCH_Hidden_Click(object sender, EventArgs e)
        {
            Profile.CrosshairOnMouse = (CrosshairOnMouse)(sender as BRIRETO.WinForms.ActionList.Action).Tag;
        }

        private void actIndicatorTree_Click(object sender, EventArgs e)
        {
            BRIRETO.Clients.Charts.Dialogs.IndicatorTreeForm.Execute();
        }

        /// <summary>
        /// A dropped indicator is added to the area under the cursor; the screen drop point is
        /// converted to client coordinates first, and a point outside every area passes a null area
        /// profile. The contract check runs independently afterwards, so one drop can add an
        /// indicator and also open the add-contract dialog.
        /// </summary>
        private void chart_DragDrop(object a, DragEventArgs e)
        {
            var dragInfo = e.Data.GetData(typeof(BRIRETO.Clients.Charts.Controls.IndicatorTreeView.DraggedIndicator))
                as BRIRETO.Clients.Charts.Controls.IndicatorTreeView.DraggedIndicator;
            if (dragInfo != null)
            {
                var area = ChartControl.FindArea(ChartControl.PointToClient(new Point(e.X, e.Y)));
                var selectedTs = ChartControl.SelectedTimeSeries;
                AddIndicator(dragInfo.TimeSeriesContext, area?.AreaProfile, selectedTs, true);
            }

            // Check, if there is an item in IContract type
            IContract iContract = GetDraggedContract(e);
            if (iContract is not null)
                new AddContractToChartForm(this, iContract, false).ShowDialog();
        }

        /// <summary>
        /// Returns the first non-null contract in the dragged list, or null when the data holds no
        /// contract list or only null entries.
        /// </summary>
        private IContract GetDraggedContract(DragEventArgs e)
        {
            // Try to get the list of dragged elements from the object.
            List<IContract> data = (List<IContract>)e.Data.GetData(typeof(List<IContract>));
            IContract importantItem = null;
            if (data != null)
            {
                foreach (IContract item in data)
                {
                    // Take the first non-null item of the dragged list.
                    if (item is not null)
                    {
                        importantItem = item;
                        break;
                    }
                }
            }

            return importantItem;
        }

        /// <summary>
        /// Indicators from the indicator tree are always accepted as a copy; other data is accepted
        /// only when it carries at least one non-null contract.
        /// </summary>
        private void chart_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(BRIRETO.Clients.Charts.Controls.IndicatorTreeView.DraggedIndicator)))
            {
                e.Effect = DragDropEffects.Copy;
                return;
            }

            // Concept:
            // 1. Check, if the dragged object is an instrument from 'Symbols' panel.
            // 2. This is checked by a type in data. If there is a type, then symbol
            //   can be placed, otherwise not.
            e.Effect = GetDraggedContract(e) is not null ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Lets another control hand a drop over to this panel; it runs the same path as a drop
        /// made directly on the chart.
        /// </summary>
        public void DoManualDrop(DragEventArgs drgevent)
        {
            this.chart_DragDrop(this, drgevent);
        }

        /// <summary>
        /// Unlike chart_DragOver, only a dragged contract allows the drop here; an indicator alone
        /// returns None.
        /// </summary>
        public DragDropEffects GetAllowedDropEffects(DragEventArgs drgevent)
        {
            if(GetDraggedContract(drgevent) is not null)
                return DragDropEffects.Copy;

            return DragDropEffects.None;
        }

        /// <summary>
        /// The previous caption is saved, then the caption is cleared, so every early return leaves
        /// it empty; the finally block refreshes the header only when the text actually changed.
        /// The caption shows remaining ticks, range units or time depending on the bar type.
        /// </summary>
        private void countDownTimer_Tick(object sender, EventArgs e)
        {
            string str = _timeCaption;
            try
            {
                _timeCaption = string.Empty;
                if (!Profile.ShowCountdownTimer || Profile.MasterSeries?.MainSeries == null || Profile.MasterSeries.ContractInfo == null || Profile.MasterSeries.MainSeries.Count == 0)
                    return;

                var bar = Profile.MasterSeries.MainSeries[Profile.MasterSeries.MainSeries.Count - 1];
                if (bar == null)
                    return;

                var tftype = Profile.MasterSeries.CurrentTimeframe.Unit;
                if (tftype == BarUnit.Ticks)
                {
                    // Tick bars count down the remaining ticks, or the remaining volume for
                    // volume-based bars. For example, size 500 with a bar volume of 320 shows
                    // "180"; zero or less leaves the caption empty.
                    int remainingTicks = Profile.MasterSeries.CurrentTimeframe.Size - (int)(Profile.MasterSeries.CurrentTimeframe.IsVolumeBased ? bar.Volume : bar.Ticks);
                    if (remainingTicks > 0)
                        _timeCaption = remainingTicks.ToString();
                    return;
                }

                bool isIntraday = Profile.MasterSeries.CurrentTimeframe.Minutes > 0;
                var startTime = Profile.MasterSeries.ContractInfo.StartTime;
                var stopTime = Profile.MasterSeries.ContractInfo.StopTime;
                var now = DateTime.Now.TimeOfDay;
                // Equal start and stop times count as always open. Otherwise a normal session
                // needs start <= now < stop, and an overnight session such as 22:00–06:00 needs
                // now >= start or now < stop; for example 23:00 is inside. Outside the session no
                // countdown is shown.
                if (startTime != stopTime && !(startTime < stopTime && startTime <= now && now < stopTime) &&!(startTime > stopTime && (startTime <= now || now < stopTime)))
                {
                    _timeCaption = string.Empty;
                    return;
                }

                // Range and momentum bars show how many ticks are left before the bar completes.
                // Momentum bars get one extra tick; for example range size 10 with high − low of
                // 0.75 and tick size 0.25 uses 3 ticks and shows "7".
                if (Profile.MasterSeries.CurrentTimeframe.Unit == BarUnit.Range || Profile.MasterSeries.CurrentTimeframe.Unit == BarUnit.Momentum)
                {
                    int tfsize = Profile.MasterSeries.CurrentTimeframe.Size;
                    if (Profile.MasterSeries.CurrentTimeframe.Unit == BarUnit.Momentum)
                        tfsize += 1;
                    int numberOfTicks = (int)System.Math.Round((bar.High - bar.Low) / Profile.MasterSeries.ContractInfo.TickSize);
                    _timeCaption = (tfsize - numberOfTicks).ToString();
                    return;
                }

                // Timeframes whose Minutes is not positive end here with an empty caption, so the
                // daily branch below is reached only for a daily timeframe with positive Minutes.
                if (!isIntraday)
                {
                    _timeCaption = string.Empty;
                    return;
                }

                TimeSpan ts;
                // For weekly bars the stop time is moved forward to Friday; from Wednesday, for
                // example, that adds 2 days. For monthly bars it is moved to the month's last day.
                // A negative result wraps by one day so the countdown targets the next session
                // close.
                if (Profile.MasterSeries.CurrentTimeframe.IsDaily)
                {
                    switch (Profile.MasterSeries.CurrentTimeframe.Unit)
                    {
                        case BarUnit.WeeklyBar:
                            {
                                var DayCount_ToGo = (int)System.DayOfWeek.Friday - (int)DateTime.Now.DayOfWeek;
                                stopTime = stopTime.Add(TimeSpan.FromDays(DayCount_ToGo));
                                break;
                            }
                        case BarUnit.MonthlyBar:
                            {
                                var daysInCurrentMonth = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                                stopTime = stopTime.Add(TimeSpan.FromDays(daysInCurrentMonth - DateTime.Now.Day));
                                break;
                            }
                    }

                    ts = stopTime - now;
                    if (ts.TotalSeconds < 0)
                        ts = ts.Add(TimeSpan.FromDays(1));
                }
                else
                {
                    // Time left is the last bar's timestamp plus the timeframe span minus the
                    // current time. Under one second means the bar should already have closed, so
                    // the value wraps into the next period: a 300-second period with ts = −70 s
                    // gives 300 + (−70) = 230 s.
                    ts = (bar.Timestamp.Add(Profile.MasterSeries.CurrentTimeframe.TimeSpan) - DateTime.Now);

                    if (ts.TotalSeconds < 1)
                    {
                        int intrad_period = (int)(Profile.MasterSeries.CurrentTimeframe.Minutes * 60.0);
                        try
                        {
#pragma warning disable IDE0045 // Convert to conditional expression
                            if (intrad_period == 0)
                                ts = TimeSpan.Zero;
                            else
                            {
                                var secs = intrad_period + ts.TotalSeconds % intrad_period;
                                ts = TimeSpan.FromSeconds(double.IsNaN(secs) ? 0 : secs);
                            }
#pragma warning restore IDE0045 // Convert to conditional expression
                        }
                        catch (ArgumentException ex)
                        {
                            // On ArgumentException ts keeps its negative value, which is still
                            // passed to formatting below.
                            Log.Error(string.Format("{0}\r\nArgEx: seconds={1}; ts.TotalSeconds={2}",
                                ex, intrad_period, ts.TotalSeconds));
                        }
                    }
                }

                _timeCaption = FormatCountdownTime((int)ts.TotalSeconds);
            }
            finally
            {
                if (str != _timeCaption)
                    UpdateHeader();
            }
        }

        /// <summary>
        /// Toggles snapping and keeps the action's check mark in step with the profile.
        /// </summary>
        private void actDTSnapLines_Click(object sender, EventArgs e)
        {
            Profile.SnapLines = !Profile.SnapLines;
            actSnapLines.Checked = Profile.SnapLines;
        }

        private void actExport_Click(object sender, EventArgs e)
        {
            var parent = FindForm();
            if (sfdSerialize.ShowDialog(parent) == DialogResult.OK)
            {
                SaveToFile(sfdSerialize.FileName);
            }
        }

        private void actImport_Click(object sender, EventArgs e)
        {
            var parent = FindForm();
            if (ofdImportFile.ShowDialog(parent) == DialogResult.OK)
            {
                ApplyProfile(ofdImportFile.FileName);
            }
        }

        /// <summary>
        /// The new lock state is the opposite of the selected tool's state and is applied to every
        /// active drawing object, not only the selected one.
        /// </summary>
        private void actLockUnlock_Click(object sender, EventArgs e)
        {
            if (ChartControl.SelectedDrawingTool != null)
            {
                bool locked = !ChartControl.SelectedDrawingTool.Locked;
                foreach (DrawingObject drObj in Profile.ActiveDrawingObjects)
                {
                    drObj.Locked = locked;
                }
            }
        }

        /// <summary>
        /// Every checkpoint adds a numbered step to localLog, and any NullReferenceException is
        /// rethrown as a ChartNullReferenceException that carries that log and the null state of
        /// the main chart parts. This shows how far the paste got before it failed.
        /// </summary>
        private void actPasteFromClipboard_Click(object sender, EventArgs e)
        {
            var localLog = new StringBuilder();
            int logCounter = 0;
            // Writes the next step number, then fails fast if ChartControl has become null.
            void logAndChek()
            {
                localLog.AppendFormat("{0}. ", logCounter++);
                if (ChartControl == null)
                    throw new NullReferenceException("ChartControl is null");
            }
            try
            {
                logAndChek();
                if (!ReadyToPaste())
                    return;

                logAndChek();
                var ch = ChartControl;
                if (ch == null)
                    throw new NullReferenceException("ChartControl is null");
                logAndChek();
                // The context-menu mouse position is converted to a bar position on the X axis and
                // a value on the selected area's Y axis; with no selected area the paste is
                // dropped.
                var mp = ch._ContextMenuMousePosition;
                logAndChek();
                var axisX = ch.AxisX;
                if (axisX == null)
                    throw new NullReferenceException("AxisX is null");
                logAndChek();
                var position = axisX.PixelsToPosition(mp.X);
                logAndChek();
                var curArea = ch.SelectedArea;
                if (curArea == null)
                    return;

                var axisY = curArea.AxisY;
                if (axisY == null)
                    throw new NullReferenceException("AxisY is null");
                logAndChek();
                var value = axisY.PixelsToValue(mp.Y);
                logAndChek();
                string text = null;
                // Clipboard read errors and empty or missing content end the paste without a
                // message.
                try
                {
                    text = Clipboard.GetData(DrawingObjectsFormatName) as string;
                }
                catch
                {
                    return;
                }

                if (string.IsNullOrEmpty(text))
                    return;

                logAndChek();
                var stringReader = new StringReader(text);
                var xmlSerializer = Serializer.Get(typeof(DrawingObjectList));
                if (xmlSerializer == null)
                    throw new NullReferenceException("Serializer is null");
                logAndChek();
                if (xmlSerializer.Deserialize(stringReader) is not DrawingObjectList serializableList)
                    return;

                // The shift moves the pasted group's leftmost point to the mouse bar: left index
                // 100 and mouse position 130 give +30 bars. Y uses top value minus mouse value,
                // and each object is pasted into the selected area with this delta.
                var index = (int)FindLeftIndex(serializableList);
                var topValue = FindTopValue(serializableList);
                var delta = new PointF((float)(position - index), (float)(topValue - value));
                logAndChek();
                if (serializableList.List == null)
                    throw new NullReferenceException("Serializable list is null");
                logAndChek();
                serializableList.List.ForEach(center =>
                {
                    // Pasted objects are always unlocked, whatever their state when copied.
                    center.Locked = false;
                    PasteDrawingObject(center, curArea, delta);
                });
            }
            catch(NullReferenceException ex)
            {
                throw new ChartNullReferenceException(ex.Message, ex)
                {
                    Data =
                    {
                        { "ChartControl", ChartControl != null ? "not null" : "null"},
                        { "ChartControl.AxisX", ChartControl != null && ChartControl.AxisX != null ? "not null" : "null"},
                        { "ChartControl.SelectedArea", ChartControl != null && ChartControl.SelectedArea != null ? "not null" : "null"},
                        { "ChartControl.SelectedArea.DrawingObjects", ChartControl != null && ChartControl.SelectedArea != null && ChartControl.SelectedArea.DrawingObjects != null ? "not null" : "null"},
                        { "ChartControl.SelectedArea.AxisY", ChartControl != null && ChartControl.SelectedArea != null && ChartControl.SelectedArea.AxisY != null ? "not null" : "null"},
                        { "ChartControl.SelectedSeries", ChartControl != null && ChartControl.SelectedSeries != null ? "not null" : "null"},
                        { "ChartConfig.Instance", ChartConfig.Instance != null ? "not null" : "null"},
                        { "localLog", localLog.ToString()},
                    }
                };
            }
        }

        /// <summary>
        /// Only active, non-auto-annotation objects of the selected area are copied. They are
        /// serialized to XML with the same serializer lookup used by paste and placed on the
        /// clipboard under the custom format, and errors from setting the clipboard are ignored.
        /// </summary>
        private void actCopyDrawingObjects_Click(object sender, EventArgs e)
        {
            if (ReadyToCopyDrawingObjects())
            {
                var writer = new StringWriter();

                var list = new DrawingObjectList();
                ChartControl.SelectedArea.DrawingObjects.List.ForEach(drObj =>
                    {
                        if (drObj.Active && !drObj.AutoAnnotation)
                            list.Add(drObj);
                    }
                );

                var xmlSerializer = Serializer.Get(list.GetType());
                xmlSerializer.Serialize(writer, list);
                try
                {
                    Clipboard.SetData(DrawingObjectsFormatName, writer.ToString());
                }
                catch
                {
                    // ignored
                }
            }
        }

        private void actIgnoreNewBarAlert_Click(object sender, EventArgs e)
        {
            actIgnoreNewBarAlert.Checked = !actIgnoreNewBarAlert.Checked;
        }

        /// <summary>
        /// The global crosshair flag is set to the opposite of the action's current Checked state.
        /// </summary>
        private void actCH_Global_Click(object sender, EventArgs e)
        {
            Profile.GlobalCrosshair = !actCH_Global.Checked;
        }

        /// <summary>
        /// Replaces <see cref="Contract"/> property by <paramref name="Contract"/> if it is not null.
        /// </summary>
        /// <param name="Contract">Contract to apply. If it is null then dialog to select next contract from server is displayed.</param>
        public void ReplaceContract(IContract Contract)
        {
            if (Contract == null)
            {
                var srvCriteria = BRIRETO.Clients.WinForms.Controls.ContractUpdatableFilter.CreateServerCriteria();
                Contract = MarketSelectionDialog.SelectContract(srvCriteria);
            }

            // If the selection dialog yields no contract, the current contract stays unchanged.
            if (Contract != null)
                this.Contract = Contract;
        }

        private void actChangeContract_Click(object sender, EventArgs e)
        {
            ReplaceContract(null);
        }

        private void actDOM_Click(object sender, EventArgs e)
        {
            ActivateDOM();
        }

        /// <summary>
        /// A non-negative quantity is written to the order carried in Tag and the chart is redrawn.
        /// A null or negative value leaves the order as it was, and the selected order is cleared
        /// in every case.
        /// </summary>
        private void qtyEditor_OnFinished(int? Qty, int OriginalQty, object Tag)
        {
            if (Qty.HasValue && Qty.Value > -1)
            {
                (Tag as TracedOrder).Qty = Qty.Value;
                ChartControl.Invalidate();
            }
            SelectedOrder = null;
        }

        /// <summary>
        /// The first traced order whose bounds contain the point supplies the tooltip. Its edit,
        /// modify, quantity and cancel rectangles are checked in that order, and outside Trading
        /// Mode a note is appended. When no order is hit, the highlighted box is cleared by passing
        /// null.
        /// </summary>
        private void chart_GetToolTipText(object sender, ToolTipEventArgs e)
        {
            foreach (TracedOrder item in _tracingService.OrderList)
            {
                if (item.Bounds.Contains(e.X, e.Y))
                {
                    if (item.EditRect.Contains(e.X, e.Y))
                        e.Text = Resources.Localize("Modify {0}", item);
                    else if (item.ModifyRect.Contains(e.X, e.Y))
                    {
                        if (item.Tracing)
                            e.Text = item.Expression.Text + Resources.Localize("\nClick to detach order from tracing");
                        else e.Text = Resources.Localize(@"Drag to change price");
                    }
                    else if (item.QtyRect.Contains(e.X, e.Y))
                        e.Text = Resources.Localize(@"Click to modify quantity");
                    else if (item.CancelRect.Contains(e.X, e.Y))
                        e.Text = Resources.Localize(@"Click to cancel order");

                    if (!TradingMode)
                        e.Text += Resources.Localize(" (in Trading Mode)");

                    FindHighlightedBox(item, e.X, e.Y);

                    return;
                }
            }
            FindHighlightedBox(null, default, default);
        }

        /// <summary>
        /// The editor's value becomes the global default order quantity, and the chart is fully
        /// redrawn.
        /// </summary>
        private void txtQty_TextChanged(object sender, EventArgs e)
        {
            TradingChartConfig.DefaultQuantity = tsQtyEditor.Value;
            ChartControl.InvalidateAll(true);
        }

        /// <summary>
        /// When the numpad window is destroyed, the action is unchecked and the reference is
        /// released.
        /// </summary>
        private void awcNumpad_ControlDestroyed(AutoWindowController sender, Control PoppedControl)
        {
            actShowNumpad.Checked = false;
            _numberPad = null;
        }

        private void actTracedOrders_Click(object sender, EventArgs e)
        {
            TracingOrdersForm.Execute(_tracingService);
        }

        private void actSwitchMode_Click(object sender, EventArgs e)
        {
            TradingMode = !TradingMode;
        }

        private void actBuyMKT_Click(object sender, EventArgs e)
        {
            // Market orders use the configured default quantity.
            SendMarketOrder(true, TradingChartConfig.DefaultQuantity, false, false);
        }

        private void actSellMKT_Click(object sender, EventArgs e)
        {
            SendMarketOrder(false, TradingChartConfig.DefaultQuantity, false, false);
        }

        private void actAccount_CaseClick(Action sender, object Case)
        {
            AccountOrBlock = Case as IAccountOrBlock;
        }

        /// <summary>
        /// Needs an account and a tracing service with a contract. It returns early when there is
        /// no open position and no working orders, and also when the user declines the
        /// confirmation. When the account has no position entry for the contract, a null-position
        /// wrapper is passed to the exit strategy instead.
        /// </summary>
        private void actExitPos_Click(object sender, EventArgs e)
        {
            if (AccountOrBlock == null || _tracingService == null || _tracingService.Contract == null)
                return;

            if ((AvgPos == null || AvgPos.Volume == 0))
                if (!HasWorkingOrders())
                    return;
            if (!DOMPanel.ConfirmExitAtMktandCxl(FindForm(), DomOptions.CancelWOonExitAll))
                return;

            object exPos = AccountOrBlock.AvgPositions.GetPosition(_tracingService.Contract.PositionContract);
            if (exPos == null)
                exPos = new AvgNullPositionWrapper(AccountOrBlock, _tracingService.Contract);

            // Exit from the position
            new BasicExitStrategyEx(DomOptions.CancelWOonExitAll).Execute(new BRIRETO.Clients.WinForms.Classes.Strategy.StrategyContext(), (IPositionWrapper)exPos);
        }

        private void actReversePos_Click(object sender, EventArgs e)
        {
            // Reverses the position by calling ChangePosition with true.
            ChangePosition(true);
        }

        #endregion
    }
}
