/*
 * Event handlers for the chart panel respond to user actions, profile changes and data loading by
 * updating the Profile, State and ChartControl that the rest of the partial class holds. Menu and
 * toolbar actions go through actionList: actionList_Update recomputes which actions are enabled or
 * checked, and the Click and CaseClick handlers then act on the current selection (series, area or
 * drawing objects) in ChartControl. Timeframe changes go through SwitchTimeframe, which replaces
 * State with a new ChartLoadState. Loading notifications in chart_Loading drive the loading image
 * and timerProgress, while actRefresh_Click and the WasSentRecently overloads throttle refresh
 * requests through _lastSubscription. The output handlers print, save or copy the rendered chart.
 */
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Dialogs;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

using Action = BRIRETO.WinForms.ActionList.Action;
using PropertyDialog = BRIRETO.Clients.Charts.Dialogs.PropertyDialog;

namespace BRIRETO.Clients.Charts.Panels {
  /// <summary>Class for displaying of "Charts" panel.</summary>
  public partial class ChartPanel : BasePanel, IManualDropView {

    #region event handlers

    /// <summary>
    /// Copies the profile's data box font and column count into _dataBox, then refreshes so the box
    /// shows the new style at once.
    /// </summary>
    private void Profile_DataBoxStyleChanged(object sender, EventArgs e) {
      _dataBox.Font = (Font)Profile.DataBoxFont;
      _dataBox.CountColumns = Profile.DataBoxColumns;
      RefreshData();
    }

    /// <summary>
    /// A change of the master series' session time rebuilds the strategy host; the series argument
    /// is not read.
    /// </summary>
    private void MasterSeries_SessionTimeChanged(TimeSeriesBase TimeSeries) {
      UpdateStrategyHost();
    }

    private void btnHideLeftPanel_Click(object sender, EventArgs e) {
      ToolsVisible = !ToolsVisible;
    }

    /// <summary>
    /// Recomputes the enabled, checked and visible states of the actions. It returns early while
    /// disposed or before a profile with a master series exists, because many steps below read
    /// Profile.MasterSeries.
    /// </summary>
    private void actionList_Update(object sender, EventArgs e) {
      if (IsDisposed || Profile == null || Profile.MasterSeries == null) {
        return;
      }

      UpdateSeriesActions();
      UpdateAreaActions();
      UpdateDrawingActions();
      UpdateViewActions();
      UpdateDataBoxActions();

      // A template can be deleted when more than one exists, or when the single remaining one is
      // not named Default; a list holding only Default disables the action.
      actDeleteProfile.Enabled = ProfileStorage.Instance.List.Count > 1 || (ProfileStorage.Instance.List.Count == 1 && ProfileStorage.Instance.List[0].Name != "Default");
      // Properties and Remove serve both series and drawing tools, so each is enabled when either
      // the series flag or the matching drawing-tool action is enabled.
      actProperties.Enabled = _actSeriesProps_Enabled || actDTProperties.Enabled;
      actRemove.Enabled = _actSeriesRemove_Enabled || actDTRemove.Enabled;

      // The chart properties action's check mark mirrors whether the tools panel is visible.
      actChartProperties.Checked = ToolsVisible;
      // The alert actions need at least one bar, so their enabled state follows whether the master
      // series has points.
      actAlertList.Enabled = Profile.MasterSeries.HasPoints;
      actCreateAlert.Enabled = Profile.MasterSeries.HasPoints;
      actIgnoreNewBarAlert.Enabled = Profile.MasterSeries.HasPoints;
      actSelection.Checked = Profile.AllowSelection;

      // The custom indicator menu is visible only when it has at least one case, except in
      // designer or run-time design mode, where it is always visible so it can be edited.
      actCustomIndicators.Visible = (actCustomIndicators.Cases.OfType<object>().Any()) || DesignMode || actionList.DesignAtRuntime;
      UpdateCrosshairActions();
      UpdateTradeActions();
      UpdateEquitiesActions();
    }

    /// <summary>
    /// Chooses what the property grid shows, in order of priority: the selected series' time
    /// series, then the profile with its SelectedArea property focused, and otherwise the current
    /// profile.
    /// </summary>
    private void chart_SelectedObjectChanged(object sender, System.EventArgs e) {
      if (this.Profile == null) {
        return;
      }

      if (ChartControl.SelectedSeries != null) {
        SelectedObject = ChartControl.SelectedSeries.TimeSeries;
        return;
      }
      if (ChartControl.SelectedArea != null) {
        SelectedObject = Profile;

        // Focusing the SelectedArea property is optional; any failure here leaves the profile
        // selected without that focus.
        try {
          propertyGrid.SelectProperty(this.Profile, this.Profile.GetType().GetProperty("SelectedArea"));
        } catch {
          // just skip
        }

        return;
      }

      SelectedObject = ChartControl.CurrentProfile;
    }

    /// <summary>
    /// Only a non-null selection changes SelectedObject, so clearing the combo keeps the previous
    /// object shown.
    /// </summary>
    private void cmbObjects_SelectedValueChanged(object sender, EventArgs e) {
      if (cmbObjects.SelectedValue != null) {
        SelectedObject = cmbObjects.SelectedValue.obj;
      }
    }

    /// <summary>
    /// Edits the selected series in a modal dialog; nothing happens unless the series properties
    /// flag is set and a series is selected.
    /// </summary>
    private void actSeriesProps_Click(object sender, EventArgs e) {
      if (_actSeriesProps_Enabled && ChartControl.SelectedTimeSeries != null) {
        SelectedObject = ChartControl.SelectedTimeSeries;

        bool setDefault = true;

        TimeSeriesBase series = ChartControl.SelectedTimeSeries;
        // The main series is deselected while the dialog is open and reselected afterwards,
        // whatever the dialog returns.
        series.MainSeries.Selected = false;
        // setDefault starts true and the dialog may clear it; the edited properties are saved as
        // defaults through actSetDefault only when the dialog returns true and the flag is still
        // set.
        if (PropertyDialog.EditChartObject(series, series.Title, ref setDefault)) {
          if (setDefault) {
            actSetDefault.Execute();
          }
        }
        series.MainSeries.Selected = true;

        // SelectedObject is set again after the dialog so the grid reflects the edited series.
        SelectedObject = series;
      }
    }

    /// <summary>
    /// Selects the profile, focuses its SelectedArea property and opens the tools panel so the area
    /// settings are visible.
    /// </summary>
    private void actAreaProps_Click(object sender, EventArgs e) {
      SelectedObject = Profile;
      propertyGrid.SelectProperty(Profile, Profile.GetType().GetProperty("SelectedArea"));
      ToolsVisible = true;
    }

    private void actSeriesRemove_Click(object sender, EventArgs e) {
      if (!_actSeriesRemove_Enabled || ChartControl.SelectedTimeSeries == null) {
        return;
      }


      // When CanRemove is false, the prompt mentions dependent series; otherwise a plain
      // confirmation is asked. Declining either one returns without deleting.
      if (!Profile.CanRemove(ChartControl.SelectedTimeSeries)) {
        if (!MessageDialog.Confirm(this.FindForm(), Resources.Localize("Do you want to delete {0} and dependent series?", ChartControl.SelectedTimeSeries.Title), Resources.Localize("Remove Series"), true)) {
          return;
        }
      } else {
        if (!MessageDialog.Confirm(this.FindForm(), Resources.Localize("Are you sure you want to delete {0}?", ChartControl.SelectedTimeSeries.Title), Resources.Localize("Remove Series"), true)) {
          return;
        }
      }

      ChartControl.SelectedTimeSeries.Delete();
    }

    private void actAreaRemove_Click(object sender, EventArgs e) {
      // Uses the same confirmation scheme as series removal, applied to the selected area's
      // profile. After deletion the property grid is invalidated so it stops showing the removed
      // area.
      if (!Profile.CanRemove(ChartControl.SelectedArea.AreaProfile)) {
        if (!MessageDialog.Confirm(this.FindForm(), Resources.Localize("Do you want to delete \"{0}\" and dependent series?", ChartControl.SelectedArea.Name), Resources.Localize("Remove Area"), true)) {
          return;
        }
      } else {
        if (!MessageDialog.Confirm(this.FindForm(), Resources.Localize("Do you want to delete {0}?", ChartControl.SelectedArea.Name), Resources.Localize("Remove Series"), true)) {
          return;
        }
      }

      ChartControl.SelectedArea.AreaProfile.Delete();
      propertyGrid.Invalidate();
    }

    /// <summary>
    /// Handles a pick from any of the three indicator menus. All three selections are cleared first
    /// so none stays marked as a chosen case.
    /// </summary>
    private void actIndicatorAdd_CaseClick(Action a, object Case) {
      if (Case == null) {
        return;
      }

      actIndicatorAdd.SelectedCase = null;
      actCustomIndicators.SelectedCase = null;
      actIndicatorMenuTree.SelectedCase = null;

      // The properties entry opens the series list instead of adding an indicator.
      if (Case.ToString() == PropertiesString) {
        actSeriesList.Execute();
        return;
      }

      // Any other case is treated as an IndicatorStub and added with the selected area and series,
      // each passed as null when nothing is selected.
      AddIndicator((Case as IndicatorStub).TimeSeriesContext, ChartControl.SelectedArea?.AreaProfile, ChartControl.SelectedSeries?.TimeSeries, true);
    }

    /// <summary>
    /// Maps a timeframe menu pick to a timeframe for SwitchTimeframe; the two special entries are
    /// matched by their localized text.
    /// </summary>
    private void actPeriods_CaseClick(Action sender, object Case) {
      if (Case == null) {
        return;
      }

      bool keepOldSelection = true;
      Timeframe tf = default(Timeframe);

      // The custom entry opens a form seeded with the current timeframe; its second argument is
      // true when contract info is missing or reports volume data. keepOldSelection is false so
      // that SwitchTimeframe sets the menu selection itself.
      if (Case.ToString() == Resources.Localize(CustomTimeframe)) {
        tf = CustomTimeframeForm.Execute(State.Timeframe, Profile.MasterSeries.ContractInfo == null || Profile.MasterSeries.ContractInfo.HasVolumeData);
        keepOldSelection = false;
      } else if (Case.ToString() == Resources.Localize(EditListTimeframe)) {
        // Editing the list leaves tf at its default, which SwitchTimeframe turns back into the
        // current timeframe, so only the menu selection is reset.
        TimeframeListForm.Execute(this);
        keepOldSelection = false;
      } else {
        // A regular case is already a Timeframe and is already selected in the menu.
        tf = (Timeframe)Case;
      }

      SwitchTimeframe(tf, keepOldSelection);
    }

    /// <summary>Changes the timeframe.</summary>
    /// <param name="selected">True when the new timeframe is already selected in the action, e.g. when the user used the menu to change the timeframe.</param>
    private void SwitchTimeframe(Timeframe tf, bool selected = false) {
      // When the menu does not yet show tf, a default tf means keep the current timeframe, and a
      // timeframe not yet in CustomTimeframes is appended before it is selected.
      if (!selected) {
        if (tf == default(Timeframe)) {
          tf = State.Timeframe;
        } else if (CustomTimeframes.IndexOf(tf) == -1) {
          CustomTimeframes.Add(tf);
        }

        actPeriods.SelectedCase = tf;
      }

      // State is replaced only when the timeframe differs. The wait cursor covers the load started
      // by the new ChartLoadState, and the finally block restores the cursor even if that throws.
      if (tf != State.Timeframe) {
        Cursor oldCursor = this.Cursor;
        this.Cursor = Cursors.WaitCursor;

        try {
          State = new ChartLoadState(tf, State);
        } finally {
          this.Cursor = oldCursor;
        }
      }

      // Focus returns to the chart in every case, including when nothing changed.
      ChartControl.Focus();
    }

    /// <summary>
    /// Hides the tooltip and forces an action update so menu items match the current state. The
    /// Closing handler is attached here and detaches itself, so it runs once per opening.
    /// </summary>
    private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
      ChartControl.HideToolTip(true);
      actionList.ForceUpdate();
      contextMenuStrip.Closing += new ToolStripDropDownClosingEventHandler(contextMenuStrip_Closing);
    }

    private void contextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e) {
      ChartControl.HideToolTip(false);
      contextMenuStrip.Closing -= new ToolStripDropDownClosingEventHandler(contextMenuStrip_Closing);
    }

    private void actFreeze_Click(object sender, EventArgs e) {
      // Freezes both Y axes of the selected area by copying their current visible limits into the
      // area profile as fixed bounds.
      ChartControl.SelectedArea.AreaProfile.PrimaryAxis.UpperBound = ChartControl.SelectedArea.AxisY.Maximum;
      ChartControl.SelectedArea.AreaProfile.PrimaryAxis.LowerBound = ChartControl.SelectedArea.AxisY.Minimum;
      ChartControl.SelectedArea.AreaProfile.SecondaryAxis.UpperBound = ChartControl.SelectedArea.AxisY2.Maximum;
      ChartControl.SelectedArea.AreaProfile.SecondaryAxis.LowerBound = ChartControl.SelectedArea.AxisY2.Minimum;
      ChartControl.InvalidateAll();
    }

    private void actAutoLimits_Click(object sender, EventArgs e) {
      // NaN bounds mean no fixed limit, the same value MoveToArea uses to reset an axis.
      ChartControl.SelectedArea.AreaProfile.PrimaryAxis.UpperBound = Double.NaN;
      ChartControl.SelectedArea.AreaProfile.PrimaryAxis.LowerBound = Double.NaN;
      ChartControl.SelectedArea.AreaProfile.SecondaryAxis.UpperBound = Double.NaN;
      ChartControl.SelectedArea.AreaProfile.SecondaryAxis.LowerBound = Double.NaN;
      ChartControl.InvalidateAll();
    }

    /// <summary>
    /// Moves the selected series into a new area of its own scale, placed on the right axis.
    /// </summary>
    private void actMoveToNewArea_Click(object sender, EventArgs e) {
      MoveToArea(
        ts => {
          AreaProfile areaProfile = Profile.Areas.CreateNew(ts.Scale);
          ts.AxisType = AxisType.Right;
          areaProfile.Add(ts);
        });
    }

    /// <summary>
    /// Detaches a series (the selected one when none is given) from its area, lets moveToHandler
    /// attach it elsewhere, then moves along the colorer indicators that use it as source. The
    /// handler must set the new AreaProfile, because the colorer move and the axis reset read it
    /// afterwards.
    /// </summary>
    private void MoveToArea(Action<TimeSeriesBase> moveToHandler, TimeSeriesBase timeSeries = null) {
      if (timeSeries == null) {
        timeSeries = ChartControl.SelectedSeries.TimeSeries;
      }

      // The old area is kept in ap because Remove and the handler change the series' AreaProfile.
      AreaProfile ap = timeSeries.AreaProfile;
      timeSeries.AreaProfile.Remove(timeSeries, true);

      if (moveToHandler != null) {
        moveToHandler(timeSeries);
      }

      // Colorers are collected into a separate list first, so ap.SeriesList is not modified while
      // it is being enumerated.
      List<Indicator> colorers = new List<Indicator>();

      foreach (TimeSeriesBase ts in ap.SeriesList) {
        Indicator i = ts as Indicator;
        if (i != null && i.IsColorer && i.Source == timeSeries) {
          colorers.Add(i);
        }
      }

      foreach (Indicator i in colorers) {
        ap.Remove(i, true);
        timeSeries.AreaProfile.Add(i);
      }

      // ap now refers to the destination area. The axis the series sits on gets NaN bounds so it
      // scales to its new content.
      ap = timeSeries.AreaProfile;
      if (timeSeries.AxisType == AxisType.Left) {
        ap.PrimaryAxis.LowerBound = ap.PrimaryAxis.UpperBound = Double.NaN;
      } else {
        ap.SecondaryAxis.LowerBound = ap.SecondaryAxis.UpperBound = Double.NaN;
      }


      // Registers the series again if it is a CustomIndicatorInternal; for any other series the as
      // cast passes null.
      StaticAccess.RegisterIndicator.Register(timeSeries as CustomIndicatorInternal);
      ap.Profile.RaiseRefresh();
    }

    private void chart_DataChanged(object sender, EventArgs e) {
      RefreshData();
    }

    private void actAutoScroll_Click(object sender, System.EventArgs e) {
      ChartControl.CurrentProfile.AutoScroll = !ChartControl.CurrentProfile.AutoScroll;
    }

    private void actOffset_Click(object sender, System.EventArgs e) {
      ChartControl.CurrentProfile.Offset = !ChartControl.CurrentProfile.Offset;
    }

    /// <summary>
    /// Clears the selection so the profile menu does not stay marked, then applies the chosen
    /// profile.
    /// </summary>
    private void actSelectProfile_CaseClick(Action sender, object Case) {
      if (Case == null) {
        return;
      }

      actSelectProfile.SelectedCase = null;

      ApplyProfile(Case as ChartProfile);
    }

    private void actSaveProfile_Click(object sender, EventArgs e) {
      SaveProfile();
    }

    /// <summary>
    /// Offers every template except Default for deletion, with the current profile name filled in;
    /// an empty or cancelled answer deletes nothing.
    /// </summary>
    private void actDeleteProfile_Click(object sender, EventArgs e) {
      List<string> profiles = new List<string>();

      foreach (ChartProfile chartProfile in ProfileStorage.Instance.List) {
        if (chartProfile.Name != "Default") {
          profiles.Add(chartProfile.Name);
        }
      }

      string selectedProfileName = InputBox.ExecuteLocalized("Delete Template", "Select template:", Profile.Name, profiles, true);
      if (string.IsNullOrEmpty(selectedProfileName)) {
        return;
      }

      ProfileStorage.Instance.Remove(selectedProfileName);
    }

    /// <summary>
    /// A double-click edits a selected drawing tool that is not an auto annotation, falling back to
    /// the properties dialog when Edit returns false; otherwise it opens the selected series'
    /// properties.
    /// </summary>
    private void chart_DoubleClick(object sender, EventArgs e) {
      if (ChartControl.SelectedDrawingTool != null && !ChartControl.SelectedDrawingTool.AutoAnnotation) {
        if (!ChartControl.SelectedDrawingTool.Edit()) {
          actDTProperties.Execute();
        }
      } else if (ChartControl.SelectedSeries != null) {
        actSeriesProps_Click(sender, e);
      }
    }

    /// <summary>
    /// Toggles the volume series. When none exists, one is created on the master series and added
    /// to an existing volume area found for the source's area, or to a new volume area. When one
    /// exists, it is deleted only if the profile allows removal.
    /// </summary>
    private void actVolume_Click(object sender, EventArgs e) {
      VolumeSeries volume = Profile.VolumeSeries;
      if (volume == null) {
        HistoryTimeSeries source = Profile.MasterSeries;
        if (source == null) {
          return;
        }
        volume = _createVolumeSeries.Create();
        volume.Source = source;
        (Profile.Areas.Find(AreaScale.Volume, source.AreaProfile) ?? Profile.Areas.CreateNew(AreaScale.Volume))
          .Add(volume);
        return;
      }

      if (Profile.CanRemove(volume)) {
        volume.Delete();
      }
    }

    /// <summary>
    /// Removes the volume series when the master contract reports no volume data and removal is
    /// allowed.
    /// </summary>
    private void CheckVolume() {
      VolumeSeries volume = Profile.VolumeSeries;

      if (volume != null && !Profile.MasterSeries.ContractInfo.HasVolumeData && Profile.CanRemove(volume)) {
        volume.Delete();
      }
    }

    /// <summary>
    /// Reacts to loading progress while holding SyncRoot; the disposal check sits inside the lock
    /// so it is tested with SyncRoot held.
    /// </summary>
    private void chart_Loading(string symbol, Timeframe timeframe, LoadingStatus loadingStatus) {
      lock (SyncRoot) {
        if (IsDisposed || Disposing) {
          return;
        }

        // failedStep records the last step reached, so a NullReferenceException can be rethrown
        // with that step and a snapshot of which objects were null. The values are not in order: 6
        // follows 1.
        int failedStep = 0;
        try {
          if (loadingStatus == LoadingStatus.Finished) {
            // Iterates a copy, so changes to Profile.Sources made during the checks do not disturb
            // the loop.
            foreach (HistoryTimeSeries sourceTS in new List<HistoryTimeSeries>(Profile.Sources)) {
              // Check the loading result of every source of the loaded symbol.
              if (sourceTS != null && sourceTS.Symbol == symbol && State.Timeframe == timeframe) {
                sourceTS.CheckLoadingResult();
              }
            }
          }
          failedStep = 1;

          HistoryTimeSeries masterSeries = Profile.MasterSeries;
          failedStep = 6;

          // Only an event for the master symbol in the current timeframe affects the loading
          // image. Finished hides it and resets _lastSubscription to MinValue, so the next refresh
          // is far past the five-second limit and is not throttled; Requested shows the image.
          if (masterSeries != null && masterSeries.Symbol == symbol && State.Timeframe == timeframe) {
            failedStep = 2;
            // Show or hide the loading image
            if (loadingStatus == LoadingStatus.Finished) {
              failedStep = 3;
              ChartControl.ShowLoadingImage = false;
              _lastSubscription = DateTime.MinValue;
            } else if (loadingStatus == LoadingStatus.Requested) {
              failedStep = 4;
              ChartControl.ShowLoadingImage = true;
            }

            // While the image is shown, the progress timer restarts with the packet timeout on
            // each event, so timerProgress_Tick hides the image if no Finished event arrives in
            // time.
            if (ChartControl.ShowLoadingImage) {
              failedStep = 5;
              timerProgress.Stop();
              timerProgress.Interval = GeneralContractInfo.PacketTimeout;
              timerProgress.Start();
            }
          }
        } catch (NullReferenceException ex) {
          // Wraps the exception in ChartNullReferenceException, with Data entries for the step and
          // for the null or disposed state of the objects used.
          throw new ChartNullReferenceException(ex.Message, ex) {
            Data = {
                            { "Failed step", failedStep.ToString() },
                            { "ChartControl", ChartControl == null ? "null" : "not null" },
                            { "ChartControl.CurrentProfile", ChartControl?.CurrentProfile == null ? "null" : "not null" },
                            { "ChartControl.CurrentProfile.MasterSeries", ChartControl?.CurrentProfile?.MasterSeries == null ? "null" : "not null" },
                            { "State", State == null ? "null" : "not null" },
                            { "timerProgress", timerProgress == null ? "null" : "not null" },
                            { "Disposing", Disposing ? "yes" : "no"},
                            { "IsDisposed", IsDisposed ? "yes" : "no"},
                            { "ChartControl.Disposing", ChartControl != null && ChartControl.Disposing ? "yes" : "no"},
                            { "ChartControl.IsDisposed", ChartControl != null && ChartControl.IsDisposed ? "yes" : "no"}
                        }
          };
        }
      }
    }

    /// <summary>
    /// Timeout fallback: hides the loading image and stops the timer, so it fires once per start.
    /// </summary>
    private void timerProgress_Tick(object sender, EventArgs e) {
      ChartControl.ShowLoadingImage = false;
      timerProgress.Enabled = false;
    }

    /// <summary>
    /// Throttles against the loading state's own timestamp. When the request is not throttled, it
    /// stores the new time back into the state and also stamps _lastSubscription.
    /// </summary>
    private bool WasSentRecently(bool hardReload, ChartContinuesLoadingState state) {
      DateTime lastSubscriptionTime = state.LastSubscriptionTime;
      if (!WasSentRecently(hardReload, ref lastSubscriptionTime)) {
        state.LastSubscriptionTime = lastSubscriptionTime;
        _lastSubscription = DateTime.Now;
        return false;
      }
      return true;
    }

    /// <summary>
    /// Returns false and sets lastSubscription to now when the last request is more than five
    /// seconds old or MaxValue marks that none was made; otherwise returns true. For example, a
    /// call 3 s after the last request returns true, and one 6 s after returns false. hardReload is
    /// not read here.
    /// </summary>
    private bool WasSentRecently(bool hardReload, ref DateTime lastSubscription) {
      const int noRequestPeriod = 5;

      if (lastSubscription == DateTime.MaxValue || (DateTime.Now - lastSubscription).TotalSeconds > noRequestPeriod) {
        lastSubscription = DateTime.Now;
        return false;
      }

      return true;
    }

    /// <summary>
    /// Asks each distinct symbol among the profile sources to refresh from a computed start time,
    /// at most once per five seconds through _lastSubscription.
    /// </summary>
    private void actRefresh_Click(object sender, EventArgs e) {
      if (WasSentRecently(true, ref _lastSubscription)) {
        return;
      }

      if (Profile == null) {
        return;
      }

      try {
        // Records the symbols already requested, so a symbol shared by several sources is
        // refreshed only once.
        Dictionary<string, object> requestedSources = new Dictionary<string, object>();

        // For all time series
        foreach (HistoryTimeSeries sts in Profile.Sources) {
          string symbol = sts.Symbol;
          if (!requestedSources.ContainsKey(symbol)) {
            try {
              DateTime fromTime = sts.LoadingState.LastRequest;

              ComposedMasterSeries masterSeries = ChartControl.AxisX.MasterSeries;
              // MaxValue as the last request means no request was made. With no bars yet, the
              // start goes back the timeframe's initial number of days; otherwise it goes to the
              // bar one view width before the view position.
              if (fromTime == DateTime.MaxValue && masterSeries != null) {
                if (masterSeries.Count == 0) {
                  fromTime = DateTime.Now.AddDays(-GeneralContractInfo.InitialDailyRequest(State.Timeframe));
                } else {
                  // Have some data, so update
                  int viewPosition = Math.Max(ChartControl.AxisX.ViewPosition - ChartControl.AxisX.ViewSize, 0);

                  // The span is capped at ServerLimit bars: with 5000 bars, index 300 and a limit
                  // of 2000, the start moves to index 3000.
                  if (masterSeries.Count - viewPosition > ServerLimit) {
                    viewPosition = masterSeries.Count - ServerLimit;
                  }

                  IndexPoint iPt = masterSeries.GetIndex(viewPosition);

                  if (iPt != null) {
                    // The start time is sent in UTC; if no index point exists, fromTime stays
                    // MaxValue.
                    fromTime = iPt.RawTimestamp.ToUniversalTime();
                  }
                }
              }
              requestedSources.Add(symbol, null);
              sts.RefreshContractInfo(fromTime, State.Timeframe);
            } catch (NullReferenceException ex) {
              throw new ChartNullReferenceException(ex.Message, ex) {
                Data = {
                                    { "sts", sts == null ? "null" : "not null" },
                                    { "LoadingState", sts == null || sts.LoadingState == null ? "null" : "not null" },
                                    { "ChartControl", ChartControl == null ? "null" : "not null" },
                                    { "AxisX", ChartControl == null || ChartControl.AxisX == null ? "null" : "not null" },
                                    { "State", State == null ? "null" : "not null" }
                                }
              };
            }
          }
        }
      } catch (NullReferenceException ex) {
        // Null references outside the per-source block are reported with whether Profile was null.
        throw new ChartNullReferenceException(ex.Message, ex) {
          Data = {
                        { "profile", Profile == null ? "null" : "not null" }
                    }
        };
      }
    }

    private void actLoadAdditionally_Click(object sender, EventArgs e) {
      LoadSourcesAdditionally();
    }

    private void actSetDefault_Click(object sender, EventArgs e) {
      // Saves the selected series' properties as the defaults for new series.
      ChartConfig.Instance.DefaultSeriesProperties.Save(ChartControl.SelectedSeries.TimeSeries);
    }

    private void actSetDefaultProfile_Click(object sender, EventArgs e) {
      // The current timeframe and profile name become defaults only after the profile has saved
      // successfully.
      if (SaveProfile()) {
        ChartConfig.Instance.DefaultTimeframe = State.Timeframe;
        ChartConfig.Instance.DefaultProfile = Profile.Name;
      }
    }

    private void actZoomIn_Click(object sender, EventArgs e) {
      // Zooms to the selection if there is one; otherwise it scales by the inverse of the tenth
      // root of a tenth of the axis maximum. For example, Maximum 10240 gives 1024^(1/10) = 2, so
      // the factor is 0.5.
      if (!ChartControl.ZoomSelection()) {
        double factor = 1.0 / Math.Pow(ChartControl.AxisX.Maximum / 10, 1.0 / 10.0);
        ChartControl.Scale(factor);
      }
    }

    private void actZoomOut_Click(object sender, EventArgs e) {
      // Zooming out loads more history when the whole axis is already shown or when scaling leaves
      // the view size unchanged.
      bool needMoreData = false;
      if (ChartControl.AxisX.ViewSize == ChartControl.AxisX.Maximum) {
        needMoreData = true;
      } else {
        int oldViewSize = ChartControl.AxisX.ViewSize;
        // Uses the same factor as zoom in, not inverted: Maximum 10240 gives 2.
        double factor = Math.Pow(ChartControl.AxisX.Maximum / 10, 1.0 / 10.0);
        ChartControl.Scale(factor);
        needMoreData = (oldViewSize == ChartControl.AxisX.ViewSize);
      }

      if (needMoreData) {
        LoadSourcesAdditionally();
      }
    }

    private void actDrawingTool_Click(object sender, EventArgs e) {
      SelectDrawingTool(sender as Action, true);
    }

    /// <summary>
    /// Invalidates the chart only when the dialog reports that the drawing object was edited.
    /// </summary>
    private void actDTProperties_Click(object sender, EventArgs e) {
      DrawingObject drefTool = ChartControl.SelectedDrawingTool;
      if (drefTool != null && PropertyDialog.EditDrawingObject(drefTool)) {
        ChartControl.InvalidateAll();
      }
    }

    private void actDTRemove_Click(object sender, EventArgs e) {
      ChartControl.RemoveSelectedAnnotations();
    }

    /// <summary>
    /// Selects every inactive, non-auto drawing object of the selected area, or of the whole
    /// profile when no area is selected.
    /// </summary>
    private void actDTSelectAll_Click(object sender, EventArgs e) {
      if (ChartControl.SelectedArea != null) {
        ChartControl.SelectedArea.DrawingObjects.List.ForEach(drObj => {
          if (!drObj.Active && !drObj.AutoAnnotation) { SelectActive(drObj); }
        });
      } else {
        foreach (DrawingObject drObj in Profile.DrawingObjects) {
          if (!drObj.AutoAnnotation && !drObj.Active) {
            SelectActive(drObj);
          }
        }
      }
    }

    /// <summary>
    /// Flips AllowSelection, which actionList_Update mirrors into actSelection.Checked.
    /// </summary>
    private void actSelection_Click(object sender, EventArgs e) {
      Profile.AllowSelection = !Profile.AllowSelection;
    }

    private void actSendToBack_Click(object sender, EventArgs e) {
      // A copy is iterated so the loop does not depend on ActiveDrawingObjects while objects are
      // reordered. Going from last to first leaves the first object furthest back, which keeps
      // their relative order.
      List<DrawingObject> clone = new List<DrawingObject>(Profile.ActiveDrawingObjects);
      for (int i = clone.Count - 1; i >= 0; i--) {
        clone[i].SendToBack();
      }
    }

    private void actBringToFront_Click(object sender, EventArgs e) {
      // Going from first to last leaves the last object in front, which keeps the relative order
      // of the active objects.
      List<DrawingObject> clone = new List<DrawingObject>(Profile.ActiveDrawingObjects);
      for (int i = 0; i < clone.Count; i++) {
        clone[i].BringToFront();
      }
    }

    private void actDTSelecting_Click(object sender, EventArgs e) {
      ChartControl.AllowDrawingSelection = !ChartControl.AllowDrawingSelection;
    }

    private void actPrint_Click(object sender, EventArgs e) {
      // Prints in landscape with PrintDocument_PrintPage drawing the page; a print failure shows
      // an alert instead of propagating.
      PrintDocument printDocument = new PrintDocument();
      printDocument.DefaultPageSettings.Landscape = true;
      printDocument.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);

      PrintDialog printDialog1 = new PrintDialog();
      printDialog1.Document = printDocument;
      printDialog1.UseEXDialog = true;

      DialogResult dialogResult = printDialog1.ShowDialog();
      if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes) {
        try {
          printDocument.Print();
        } catch {
          MessageDialog.AlertLocalized(this.FindForm(), "Cannot print chart. Please check your printer service");
        }
      }
    }

    /// <summary>Handles the PrintPage event.</summary>
    /// <remarks>
    /// Paints chart to printout
    /// </remarks>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Drawing.Printing.PrintPageEventArgs"/> instance containing the event data.</param>
    private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e) {
      // The page rectangle starts at the margin origin with the panel's client size. The smaller
      // of the two ratios fits it within the margins and keeps its aspect: margins 800x600 and
      // client 1000x500 give 0.8 and 1.2, so 0.8 is used.
      Rectangle rctPage = new Rectangle(e.MarginBounds.X, e.MarginBounds.Y, ClientSize.Width, ClientSize.Height);

      // Calculate Scale  
      float hScale = (float)e.MarginBounds.Width / rctPage.Width;
      float vScale = (float)e.MarginBounds.Height / rctPage.Height;
      float minScale = Math.Min(hScale, vScale);

      // Go print
      System.Drawing.Drawing2D.GraphicsState backup = e.Graphics.Save();
      e.Graphics.ScaleTransform(minScale, minScale);
      // The origin is divided by the scale because ScaleTransform multiplies it too; margin X 80
      // at scale 0.8 becomes 100, which draws at 80. The saved graphics state is restored
      // afterwards.
      rctPage.X = (int)(rctPage.X / minScale);
      rctPage.Y = (int)(rctPage.Y / minScale);
      ChartControl.PrintPaint(e.Graphics, rctPage);
      e.Graphics.Restore(backup);
    }

    /// <summary>
    /// Handles the Click event of the actSaveImage control.
    /// </summary>
    /// <remarks>
    /// Allows user to save image of the chart  in BMP/JPEG/EMF/GIF/PNG/TIFF format
    /// </remarks>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void actSaveImage_Click(object sender, EventArgs e) {
      // The format follows the end of the file name and defaults to BMP when nothing matches; only
      // access-denied errors are reported to the user.
      sfdImage.FileName = string.Empty;
      if (sfdImage.ShowDialog(FindForm()) == DialogResult.OK) {
        System.Drawing.Imaging.ImageFormat imgFormat = System.Drawing.Imaging.ImageFormat.Bmp;

        if (sfdImage.FileName.EndsWith("bmp")) {
          imgFormat = System.Drawing.Imaging.ImageFormat.Bmp;
        } else if (sfdImage.FileName.EndsWith("jpg")) {
          imgFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
        } else if (sfdImage.FileName.EndsWith("emf")) {
          imgFormat = System.Drawing.Imaging.ImageFormat.Emf;
        } else if (sfdImage.FileName.EndsWith("gif")) {
          imgFormat = System.Drawing.Imaging.ImageFormat.Gif;
        } else if (sfdImage.FileName.EndsWith("png")) {
          imgFormat = System.Drawing.Imaging.ImageFormat.Png;
        } else if (sfdImage.FileName.EndsWith("tif")) {
          imgFormat = System.Drawing.Imaging.ImageFormat.Tiff;
        }

        try {
          // The image is written through the StreamWriter's underlying stream, which the using
          // block closes.
          using (StreamWriter sw = new StreamWriter(sfdImage.FileName)) {
            ChartControl.SaveAsImage(sw.BaseStream, imgFormat);
          }
        }
        catch (System.UnauthorizedAccessException) {
          MessageDialog.AlertLocalized(this.FindForm(), "Access is denied.");
        }
      }
    }

    /// <summary>
    /// Serializes the chart as XML into the chosen file.
    /// </summary>
    private void actSaveXML_Click(object sender, EventArgs e) {
      if (sfdSerialize.ShowDialog(FindForm()) == DialogResult.OK) {
        using (StreamWriter sw = new StreamWriter(sfdSerialize.FileName)) {
          ChartControl.SaveToXML(sw);
        }
      }
    }

    /// <summary>
    /// Handles the Click event of the actCopyToClipboard control.
    /// </summary>
    /// <remarks>
    /// Copies the chart image to clipboard
    /// </remarks>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void actCopyToClipboard_Click(object sender, EventArgs e) {
      // Renders a BMP into memory and loads it as a Bitmap for the clipboard; a clipboard failure
      // shows an alert.
      MemoryStream stream = new MemoryStream();
      ChartControl.SaveAsImage(stream, System.Drawing.Imaging.ImageFormat.Bmp);
      Bitmap image = new Bitmap(stream);

      try {
        Clipboard.SetDataObject(image);
      } catch {
        MessageDialog.AlertLocalized(this.FindForm(), "Cannot copy chart to clipboard.");
      }
    }

    /// <summary>
    /// Sets the master series chart type from the case, and shows that type's icon on the action
    /// when an icon is known for it.
    /// </summary>
    private void actBarStyle_CaseClick(Action sender, object Case) {
      Profile.MasterSeries.ChartType = (SeriesChartType)Case;

      if (_typeImages.ContainsKey(Profile.MasterSeries.ChartType)) {
        actBarStyle.Image = _typeImages[Profile.MasterSeries.ChartType];
      }
      ChartControl.Focus();
    }

    private void actCrosshair_CaseClick(Action sender, object Case) {
      Profile.CrosshairOnMouse = (CrosshairOnMouse)Case;
      ChartControl.Focus();
    }

    /// <summary>
    /// A string case sets 100 columns; any other case must be an int column count.
    /// </summary>
    private void actDBColumns_CaseClick(Action sender, object Case) {
      if (Case is string) {
        Profile.DataBoxColumns = 100;
        return;
      }

      Profile.DataBoxColumns = (int)Case;
    }

    private void actDBShowOHLC_Click(object sender, EventArgs e) {
      Profile.DataBoxShowOHLC = !Profile.DataBoxShowOHLC;
    }

    private void actDBVisible_Click(object sender, EventArgs e) {
      Profile.DataBoxVisible = !Profile.DataBoxVisible;
      // The grid is refreshed only while it shows the profile, so the changed DataBoxVisible value
      // appears there.
      if (SelectedObject == Profile) {
        propertyGrid.Refresh();
      }
    }

    /// <summary>
    /// Redraws after the series list dialog, since series may have changed there.
    /// </summary>
    private void actSeriesList_Click(object sender, EventArgs e) {
      SeriesListForm.Execute(FindForm(), Profile);
      ChartControl.InvalidateAll();
    }

    private void actShowTable_Click(object sender, EventArgs e) {
      DataTableForm.Execute(this);
    }
    #endregion
  }
}
