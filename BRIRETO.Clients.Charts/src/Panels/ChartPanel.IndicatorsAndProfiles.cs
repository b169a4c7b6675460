/*
 * Keeps the chart panel's toolbar actions in step with the chart control and the current profile.
 * It also adds indicators to chart areas, loads and saves chart profiles, and asks the data
 * sources for more history. When an indicator is added, the code picks a source series and an
 * input title, may first add a required prerequisite indicator, shows the property dialog and
 * places the indicator in an area; it then starts a history load with zero extra days. History
 * loading fills in each series' loading state and then sends a request by bar count or by start
 * time. The start date can be pushed back by custom request handlers, by indicator historical
 * periods and by session hours.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using BRIRETO.WinForms.Storage;
using Timeframe = BRIRETO.Clients.Charts.Utils.Timeframe;
using BarUnit = BRIRETO.Clients.Charts.Utils.BarUnit;
using BRIRETO.Clients.WinForms.Classes.Global;
using System.IO;

using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Profiles;

using BRIRETO.Common;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Controls;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.Charts.Dialogs;
using TimeSeriesBase = BRIRETO.Clients.Charts.TimeSeries.TimeSeriesBase;
using BRIRETO.WinForms.Docking;
using BRIRETO.Clients.Charts.Controls.Chart.Details;
using HistoryTimeSeries = BRIRETO.Clients.Charts.TimeSeries.HistoryTimeSeries;
using TimeSeriesContext = BRIRETO.Clients.Charts.TimeSeries.TimeSeriesContext;
using Indicator = BRIRETO.Clients.Charts.TimeSeries.Indicators.Indicator;
using PropertyDialog = BRIRETO.Clients.Charts.Dialogs.PropertyDialog;
using SeriesChartType = BRIRETO.Clients.Charts.Details.SeriesChartType;

namespace BRIRETO.Clients.Charts.Panels
{
	public partial class ChartPanel : BasePanel, IManualDropView
	{
		/// <summary>
		/// Syncs the auto-scroll, offset, zoom, bar style, refresh and on-top actions. Zoom in
		/// stays enabled only while more than 10 bars are in view.
		/// </summary>
		private void UpdateViewActions()
		{
			if (ChartControl.CurrentProfile != null)
			{
				actAutoScroll.Enabled = true;
				actOffset.Enabled = true;
				actAutoScroll.Checked = ChartControl.CurrentProfile.AutoScroll;
				actOffset.Checked = ChartControl.CurrentProfile.Offset;
				HistoryTimeSeries masterSeries = ChartControl.CurrentProfile.MasterSeries;
				if (masterSeries != null && masterSeries.HasPoints)
				{
					DateTime caption = masterSeries.MainSeries[0].Timestamp;
					if (State.Timeframe.IsDaily)
					{
						caption.ToShortDateString();
					}
					else
					{
						caption.ToString("MM/dd/yyyy HH:mm");
					}
				}
                UpdateHeader();
                actVolume.Checked = Profile.VolumeSeries != null;
			}
			else
			{
				actAutoScroll.Enabled = false;
				actOffset.Enabled = false;
			}
			if (Profile.MasterSeries != null && Profile.MasterSeries.HasPoints)
			{
				// Zoom out is limited only when ZoomOutLimit is set; for example, 500 bars in view
				// on a 400-pixel working area disables it.
				actZoomOut.Enabled = (!ZoomOutLimit ? true : ChartControl.AxisX.ViewSize < ChartControl.WorkingArea.Width);
				actZoomIn.Enabled = ChartControl.AxisX.ViewSize > 10;
				actZoomPercents.Enabled = Profile.MasterSeries.HasPoints;
			}
			else
			{
				actZoomPercents.Enabled = (actZoomIn.Enabled = (actZoomOut.Enabled = false));
			}
			if (Profile.MasterSeries != null)
			{
				// The bar-style selector is resynced only when it differs from the master series
				// style, and the new style goes through the same case-click handler used for a
				// user's choice.
				if (actBarStyle.SelectedCase == null || (SeriesChartType)actBarStyle.SelectedCase != Profile.MasterSeries.MainSeries.Style.ChartType)
				{
					actBarStyle.SelectedCase = Profile.MasterSeries.MainSeries.Style.ChartType;
					actBarStyle_CaseClick(actBarStyle, Profile.MasterSeries.MainSeries.Style.ChartType);
				}
				// Refresh needs contract info on the master series.
				actRefresh.Enabled = Profile.MasterSeries.ContractInfo != null;
			}
			else
			{
				actRefresh.Enabled = false;
			}
			// The bar-style image is set only once, from the image mapped to the master series
			// chart type.
			if (actBarStyle.Image == null && Profile.MasterSeries != null)
			{
				actBarStyle.Image = _typeImages[Profile.MasterSeries.ChartType];
			}
			// The on-top action is touched only when it disagrees with the form's TopMost or has
			// no image yet; the pin image follows the checked state.
			if (base.ParentForm != null && (actOnTop.Checked != base.ParentForm.TopMost || actOnTop.Image == null))
			{
				actOnTop.Checked = base.ParentForm.TopMost;
				actOnTop.Image = (actOnTop.Checked ? Properties.Resources.Push_Pin_and_Note : Properties.Resources.Push_Pin);
			}
		}
		protected bool ZoomOutLimit
		{
			get { return ChartControl.ZoomOutLimit; }
			set { ChartControl.ZoomOutLimit = value; }
		}
		/// <summary>
		/// Exactly one of the five crosshair mode actions is checked, the one matching the profile
		/// mode. The global toggle is disabled when the global config forces a global crosshair.
		/// </summary>
		private void UpdateCrosshairActions()
		{
			actCrosshair.SelectedCase = Profile.CrosshairOnMouse;
			actCrosshair.Enabled = !ChartControl.NoMouse;
			actCH_Free.Checked = Profile.CrosshairOnMouse == CrosshairOnMouse.Free;
			actCH_Hidden.Checked = Profile.CrosshairOnMouse == CrosshairOnMouse.Hidden;
			actCH_Mouse.Checked = Profile.CrosshairOnMouse == CrosshairOnMouse.Mouse;
			actCH_Sticky.Checked = Profile.CrosshairOnMouse == CrosshairOnMouse.Sticky;
			actCH_StickyClick.Checked = Profile.CrosshairOnMouse == CrosshairOnMouse.StickyClick;
			actCH_Global.Checked = Profile.GlobalCrosshair;
			actCH_Global.Enabled = !Global.GlobalConfig.ForceGlobalCrosshair;
		}
		private void UpdateDrawingActions()
		{
			// Drawing tools need at least two bars in the master series and mouse input to be
			// allowed.
			foreach (BRIRETO.WinForms.ActionList.Action item in groupDrawing.Actions.OfType<BRIRETO.WinForms.ActionList.Action>())
			{
				item.Enabled = Profile.MasterSeries.MainSeries.Count > 1 && !ChartControl.NoMouse;
			}
			// These five actions all share one flag: a drawing tool is selected.
			actSendToBack.Enabled = (actBringToFront.Enabled = (actDTRemove.Enabled = (actDTProperties.Enabled = (actLockUnlock.Enabled = ChartControl.SelectedDrawingTool != null))));
			actLockUnlock.Checked = ChartControl.SelectedDrawingTool != null && ChartControl.SelectedDrawingTool.Locked;
			actDTSelecting.Checked = ChartControl.AllowDrawingSelection;
			actDTSelecting.Enabled = !ChartControl.NoMouse;
			actDTSelectAll.Enabled = ChartControl.AllowDrawingSelection;
			actSelection.Checked = ChartControl.Selection.Allow;
			actSelection.Enabled = !ChartControl.NoMouse;
			actSnapLines.Checked = Profile.SnapLines;
			// When the control is back in standard mouse mode but the pointer isn't checked, the
			// pointer is selected again; the action in actPointer.Tag is used when there is one,
			// otherwise actPointer itself.
			if (ChartControl.CurrentMouseOperation == MouseOperation.Standard && !actPointer.Checked)
			{
				SelectDrawingTool(actPointer.Tag as BRIRETO.WinForms.ActionList.Action ?? actPointer, false);
			}
			// The caption names the opposite of the tool's state, so a locked tool shows "Unlock".
			// It is rewritten only when the two disagree.
			if (ChartControl.SelectedDrawingTool != null && (actLockUnlock.Text == "Unlock") != ChartControl.SelectedDrawingTool.Locked)
			{
				actLockUnlock.ToolTipText = (actLockUnlock.Text = (ChartControl.SelectedDrawingTool.Locked ? "Unlock" : "Lock"));
			}
		}
		private void UpdateAreaActions()
		{
			if (ChartControl.SelectedArea != null && ChartControl.SelectedArea.AreaProfile != null)
			{
				AreaProfile areaProfile = ChartControl.SelectedArea.AreaProfile;
				actAutoLimits.Enabled = (actFreeze.Enabled = true);
				actAreaProps.Enabled = true;
				actAreaProps.Text = Resources.Localize("Properties: {0}", new object[1]
				{
					areaProfile.Title
				});
				actAreaRemove.Text = Resources.Localize("Remove: {0}", new object[1]
				{
					areaProfile.Title
				});
				// The master area can't be removed, and removal also needs a master area to exist.
				AreaProfile masterArea = (Profile != null && Profile.Areas != null) ? Profile.Areas.MasterArea : null;
				actAreaRemove.Enabled = (masterArea != null && masterArea != areaProfile);
				// Auto limits shows checked only when every bound is NaN (unset), and freeze only
				// when every bound is set; a mix leaves both unchecked. Volume-scale areas ignore
				// lower bounds, so a volume area with only its upper bounds set counts as frozen.
				actAutoLimits.Checked = (double.IsNaN(areaProfile.PrimaryAxis.UpperBound) && (areaProfile.Scale == AreaScale.Volume || double.IsNaN(areaProfile.PrimaryAxis.LowerBound)) && (double.IsNaN(areaProfile.SecondaryAxis.UpperBound) && (areaProfile.Scale == AreaScale.Volume || double.IsNaN(areaProfile.SecondaryAxis.LowerBound))));
				actFreeze.Checked = (!double.IsNaN(areaProfile.PrimaryAxis.UpperBound) && (areaProfile.Scale == AreaScale.Volume || !double.IsNaN(areaProfile.PrimaryAxis.LowerBound)) && (!double.IsNaN(areaProfile.SecondaryAxis.UpperBound) && (areaProfile.Scale == AreaScale.Volume || !double.IsNaN(areaProfile.SecondaryAxis.LowerBound))));
			}
			else
			{
				actAutoLimits.Checked = (actFreeze.Checked = false);
				actAutoLimits.Enabled = (actFreeze.Enabled = (actAreaRemove.Enabled = (actAreaProps.Enabled = false)));
				actAreaRemove.Text = "Remove: No area selected";
				actAreaProps.Text = "Properties: No area selected";
			}
		}
		/// <summary>
		/// The master series can't be removed or moved, and moving to a new area or reordering
		/// needs more than one visible series in the area.
		/// </summary>
		private void UpdateSeriesActions()
		{
			if (ChartControl.SelectedSeries != null)
			{
				// Series properties and remove states are kept in fields, not on actions.
				_actSeriesProps_Enabled = true;
				actSetDefault.Enabled = true;
				bool isMasterSeries = Profile != null && ChartControl.SelectedTimeSeries == Profile.MasterSeries;
				bool hasSeveralSeries = ChartControl.SelectedTimeSeries.AreaProfile.VisibleSeriesCount > 1;
				_actSeriesRemove_Enabled = !isMasterSeries;
				actMoveToAnotherArea.Enabled = !isMasterSeries;
				actMoveToNewArea.Enabled = (actMoveToAnotherArea.Enabled && hasSeveralSeries);
				actSeriesBringToFront.Enabled = (actSeriesSendToBack.Enabled = hasSeveralSeries);
				actSeriesBringForward.Enabled = (actSeriesSendBackward.Enabled = hasSeveralSeries);
			}
			else
			{
				actSetDefault.Enabled = (actMoveToNewArea.Enabled = (actMoveToAnotherArea.Enabled = false));
				_actSeriesRemove_Enabled = (_actSeriesProps_Enabled = false);
				actSeriesBringToFront.Enabled = (actSeriesSendToBack.Enabled = false);
				actSeriesBringForward.Enabled = (actSeriesSendBackward.Enabled = false);
			}
		}
		public override string TabHeader
		{
			get
			{
				// With no custom header, the text is built as "Symbol Timeframe : caption"; for
				// symbol S, timeframe text T and caption C it gives "S T : C". The symbol and
				// caption parts are dropped when empty.
				if (string.IsNullOrEmpty(CustomTabHeaderText))
				{
					HistoryTimeSeries historyTimeSeries = ChartControl.CurrentProfile.MasterSeries;
					string text = State.Timeframe.ToString();
					if (historyTimeSeries != null && !string.IsNullOrEmpty(historyTimeSeries.Symbol))
					{
						text = historyTimeSeries.Symbol + " " + text;
					}
					if (!string.IsNullOrEmpty(_timeCaption))
					{
						text = text + " : " + _timeCaption;
					}
                    // The built text is also stored in the base header before it is returned.
                    base.TabHeader = text;
                    return base.TabHeader;
				}
				// A custom header gets the time caption appended but is never written to the base
				// header.
				if (!string.IsNullOrEmpty(_timeCaption))
				{
					return CustomTabHeaderText + " : " + _timeCaption;
				}
				return CustomTabHeaderText;
			}
            // When no custom header is set, the getter rebuilds the text, so a value set here is
            // replaced on the next read.
            set
            {
                base.TabHeader = value;
            }
        }
        #region Indicators
        private void AddIndicator(TimeSeriesContext context, AreaProfile selectedArea, TimeSeriesBase selectedTimeSeries, bool showEditDialog = true)
		{
			// If the context doesn't create an Indicator, nothing is added.
			Indicator newIndicator = context.CreateInstance() as Indicator;
			if (newIndicator == null)
			{
				return;
			}
			newIndicator.Profile = Profile;
			TimeSeriesBase selectedTimeSeriesBase = GetSelectedTimeSeriesBase(context, selectedArea, selectedTimeSeries);
			string text = GetDataFeedTitle(context, selectedTimeSeries, selectedTimeSeriesBase);
			try
			{
				// The suggested feed title is tried as the input first and then checked against
				// the inputs the converter reports as valid for this indicator.
				newIndicator.Input = text;
				List<string> standardValues = Converters.DataFeedConverter.GetStandardValues(newIndicator);
				// No valid input means the indicator needs another indicator as its source.
				// SourceCategories is a comma-separated list of definition names. After the user
				// confirms, only the first matching definition is added, without its dialog, and
				// the valid inputs are then recomputed.
				if (standardValues.Count == 0)
				{
					string[] allowableCategories = new string[0];
					if (!string.IsNullOrEmpty(context.SourceCategories))
					{
						allowableCategories = context.SourceCategories.Split(',');
					}
					if (!MessageDialog.ConfirmLocalized(this.FindForm(), string.Format("The indicator {0} requires {1} indicator to be applied first.{2}Apply {1} indicator automatically with default settings?", new object[3]
					{
						context.Name,
						context.SourceCategories,
						Environment.NewLine
					}), null, true, false, Array.Empty<string>()))
					{
						return;
					}
					{
						foreach (TimeSeriesContext item in _getTimeSeriesContextDefinitions.Get().Where((TimeSeriesContext definition) => allowableCategories.Contains(definition.Name)))
						{
							AddIndicator(item, selectedArea, selectedTimeSeries, false);
							standardValues = Converters.DataFeedConverter.GetStandardValues(newIndicator);
							break;
						}
					}
					if (standardValues.Count == 0)
					{
						MessageDialog.AlertLocalized(this.FindForm(), "The indicator {0} cannot be used: there is not a proper source of data", new object[1]
						{
							context.Name
						});
						return;
					}
				}
				// A title that isn't among the valid inputs is replaced by the first valid one.
				if (standardValues.IndexOf(text) == -1)
				{
					text = standardValues[0];
					newIndicator.Input = text;
				}
			}
			catch
			{
			}
			// The indicator takes the source's axis type unless it prefers a new area.
			bool recommendNewArea = newIndicator.IsRecommendNewArea;
			if (selectedTimeSeriesBase != null && !recommendNewArea)
			{
				newIndicator.AxisType = selectedTimeSeriesBase.AxisType;
			}
			try
			{
				// Cancelling the dialog adds nothing. Otherwise the indicator's own Source, which
				// the dialog may have changed, replaces the guessed source series.
				if (!showEditDialog || PropertyDialog.EditNewSeries(newIndicator, ref recommendNewArea))
				{
					selectedTimeSeriesBase = newIndicator.Source;
				}
				else
				{
					return;
				}
				if (selectedTimeSeriesBase == null)
				{
					MessageDialog.AlertLocalized(this.FindForm(), "The indicator {0} cannot be used: source time series of input data was not selected.", new object[1]
					{
						context.Name
					});
					return;
				}
			}
			catch (Exception ex)
			{
				// Only custom-indicator subclasses get a log entry and an alert on failure; other
				// failures end silently.
				if (newIndicator.GetType().IsSubclassOf(typeof(CustomIndicatorInternal)))
				{
					Log.Error(ex.ToString());
					MessageDialog.AlertLocalized(this.FindForm(), "The custom indicator {0} cannot be used. Please check the log for more information.", new object[1]
					{
						context.Name
					});
				}
				return;
			}
			// Only IndicatorBase-derived indicators are processed here; for any other type the
			// cast gives null, which ReassignProperties ignores.
			ReassignProperties(newIndicator as BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator.IndicatorBase);
			GetAreaProfile(newIndicator, selectedTimeSeriesBase, selectedArea).Add(newIndicator);
			SelectedObject = newIndicator;
			// Zero extra days: the load start moves back only as far as custom requests or
			// indicator historical periods require.
			LoadSourcesAdditionally(0.0);
		}
		/// <summary>
		/// Picks the target area in this order: a new area when the indicator prefers one; the
		/// source's area when scales match or the indicator has no scale; the selected area when it
		/// has the same scale and is the source's area or its master; an existing matching area
		/// found for the source's area; otherwise a new area. selected must be non-null, which
		/// AddIndicator ensures by returning earlier.
		/// </summary>
		private AreaProfile GetAreaProfile(Indicator newIndicator, TimeSeriesBase selected, AreaProfile selectedArea)
		{
			if (newIndicator.IsRecommendNewArea)
			{
				return ChartControl.CurrentProfile.Areas.CreateNew(newIndicator.Scale);
			}
			if (newIndicator.Scale == selected.Scale || newIndicator.Scale == AreaScale.None)
			{
				return selected.AreaProfile;
			}
			if (selectedArea != null && selectedArea.Scale == newIndicator.Scale && (selected.AreaProfile.MasterArea == selectedArea || selected.AreaProfile == selectedArea))
			{
				return selectedArea;
			}
			AreaCollection areas = ChartControl.CurrentProfile.Areas;
			return areas.Find(newIndicator.Scale, selected.AreaProfile) ?? areas.CreateNew(newIndicator.Scale);
		}
		/// <summary>
		/// Falls back from the explicit series, to the first series of the selected area, to the
		/// first series of the master area, and otherwise returns null.
		/// </summary>
		private TimeSeriesBase GetSelectedTimeSeriesBase(TimeSeriesContext context, AreaProfile selectedArea, TimeSeriesBase selectedTimeSeries)
		{
			TimeSeriesBase timeSeriesBase = null;
			if (selectedTimeSeries != null)
			{
				timeSeriesBase = selectedTimeSeries;
			}
			else if (selectedArea != null && selectedArea.SeriesList.Count > 0)
			{
				timeSeriesBase = selectedArea.SeriesList[0];
			}
			else if (ChartControl.CurrentProfile.Areas.MasterArea != null && ChartControl.CurrentProfile.Areas.MasterArea.SeriesList.Count > 0)
			{
				timeSeriesBase = ChartControl.CurrentProfile.Areas.MasterArea.SeriesList[0];
			}
			// A stock-scale source overrides the fallback: a selected history series wins,
			// otherwise the master series is used.
			if (context.SourceScale == AreaScale.Stock)
			{
				if (selectedTimeSeries is HistoryTimeSeries)
				{
					return selectedTimeSeries;
				}
				return ChartControl.CurrentProfile.MasterSeries;
			}
			return timeSeriesBase;
		}
		/// <summary>
		/// Builds the default input title.
		/// </summary>
		private string GetDataFeedTitle(TimeSeriesContext context, TimeSeriesBase selectedTimeSeries, TimeSeriesBase selected)
		{
			string text = string.Empty;
			// A stock-scale source always uses a history series title as it is.
			if (context.SourceScale == AreaScale.Stock)
			{
				selected = ((!(selectedTimeSeries is HistoryTimeSeries)) ? ChartControl.CurrentProfile.MasterSeries : selectedTimeSeries);
				text = selected.Title;
			}
			if (selected != null && (context.SourceScale == AreaScale.Any || context.SourceScale == selected.Scale) && string.IsNullOrEmpty(text))
			{
				// A series with one sub-series and one Y value uses just its title. A history
				// series gets the localized "Close:" prefix. Any other series is prefixed with its
				// first Y value name, so a series titled "Bands" with Y names Upper and Lower
				// gives "Upper:Bands".
				if (selected.SubSeries.Count == 1 && selected.MainSeries.CountY == 1)
				{
					text = selected.Title;
				}
				else if (selected is HistoryTimeSeries)
				{
					text = Resources.Localize("Close:") + selected.Title;
				}
				else
				{
					text = selected.MainSeries.YValueNames[0] + ":" + selected.Title;
				}
			}
			// With no usable match, the master series close becomes the default input.
			if (string.IsNullOrEmpty(text))
			{
				return Resources.Localize("Close:", new object[0]) + ChartControl.CurrentProfile.MasterSeries.Title;
			}
			return text;
		}
		/// <summary>
		/// For each public instance property declared in a subclass of IndicatorBase (not by
		/// IndicatorBase itself) that is readable, writable and browsable, or has no
		/// BrowsableAttribute, the current value is read and written back, so each setter runs with
		/// its present value.
		/// </summary>
		private static void ReassignProperties(BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator.IndicatorBase indicator)
		{
			if (indicator != null)
			{
				PropertyInfo[] properties = indicator.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
				for (int i = 0; i < properties.Length; i++)
				{
					PropertyInfo property = properties[i];
					if (property.DeclaringType.IsSubclassOf(typeof(BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator.IndicatorBase)) && property.CanWrite && property.CanRead)
					{
						object[] customAttributes = property.GetCustomAttributes(typeof(BrowsableAttribute), false);
						if (customAttributes.Length == 0 || ((BrowsableAttribute)customAttributes[0]).Browsable)
						{
							property.GetSetMethod().Invoke(indicator, new object[1]
							{
								property.GetGetMethod().Invoke(indicator, null)
							});
						}
					}
				}
			}
		}
        #endregion
        #region Serialization properties
        /// <summary>
        /// A failure while opening, deserializing or applying the file shows an alert; a result
        /// that isn't a ChartProfile is ignored.
        /// </summary>
        internal void ApplyProfile(string Filename)
		{
			try
			{
				using (StreamReader streamReader = new StreamReader(Filename))
				{
					ChartProfile newProfile = Serializer.Get(typeof(ChartProfile)).Deserialize(streamReader) as ChartProfile;
					if (newProfile != null)
					{
						ApplyProfile(newProfile);
					}
				}
			}
			catch
			{
				MessageDialog.AlertLocalized(this.FindForm(), "Cannot load file: {0}", new object[1]
				{
					Filename
				});
			}
		}
		/// <summary>
		/// Any failure to create or write the file is shown as an alert.
		/// </summary>
		internal void SaveToFile(string Filename)
		{
			try
			{
				using (StreamWriter streamWriter = new StreamWriter(Filename))
				{
                    Serializer.Serialize(streamWriter, Profile);
				}
			}
			catch
			{
				MessageDialog.AlertLocalized(this.FindForm(), "Cannot save current chart profile to file: {0}", new object[1]
				{
					Filename
				});
			}
		}
		/// <summary>
		/// Replaces the profile while keeping the current symbol or contract, the view position and
		/// the view size. The X view stays frozen until the finally block, even if a step throws.
		/// </summary>
		internal void ApplyProfile(ChartProfile newProfile)
		{
			ChartControl.FreezeXView();
			try
			{
				string symbol = Profile.MasterSeries.Symbol;
				Utils.GeneralContractInfo contractInfo = Profile.MasterSeries.ContractInfo;
				int viewPosition = ChartControl.AxisX.ViewPosition;
				int viewSize = State.ViewSize;
				int width = ChartControl.WorkingArea.Width;
				Profile = newProfile;
				// The view size is restored from the value captured before the swap.
				State.ViewSize = viewSize;
				foreach (HistoryTimeSeries source in Profile.Sources)
				{
					source.CurrentTimeframe = State.Timeframe;
				}
				// Contract info takes precedence; the bare symbol is used only when there is none.
				if (contractInfo != null)
				{
					Profile.MasterSeries.ContractInfo = contractInfo;
				}
				else
				{
					Profile.MasterSeries.Symbol = symbol;
				}
				ReloadSources();
				UpdateTradingConfig(false);
				ChartControl.InvalidateAll();
				ChartControl.Focus();
				// With KeepBarSize, a wider working area gets more bars at the same bar width. For
				// example, 100 bars on 800 pixels is 8 pixels per bar; 200 extra pixels adds 25
				// bars, giving 125. A narrower area keeps the saved count.
				int widthDelta = ChartControl.WorkingArea.Width - width;
				int numberOfBars = newProfile.NumberOfBars;
				if (newProfile.KeepBarSize && widthDelta > 0)
				{
					numberOfBars += (int)Math.Truncate((double)widthDelta / ((double)width / (double)numberOfBars));
				}
				// Profile change notifications are suspended while the view is set and the sources
				// are reloaded, and the view is stored after they resume.
				ChartControl.SuspendProfilePropertyChanged();
				ChartControl.AxisX.SetView(numberOfBars, viewPosition);
				ChartControl.State.ViewSize = numberOfBars;
				ReloadSources();
				ChartControl.ResumeProfilePropertyChanged();
				ChartControl.StoreView();
			}
			finally
			{
				ChartControl.UnfreezeXView();
			}
		}
        #endregion

        private bool SaveProfile()
		{
			// The trading config is updated before the name prompt. Existing profile names are
			// offered as choices, and an empty or cancelled entry saves nothing.
			UpdateTradingConfig(true);
			List<string> list = ProfileStorage.Instance.List.ConvertAll((ChartProfile cp) => cp.Name);
			string text = InputBox.ExecuteLocalized("Save Template", "Enter or select name:", Profile.Name, list, false);
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			Profile.Name = text;
			ProfileStorage.Instance.Save(Profile);
			return true;
		}
		/// <summary>
		/// Handlers may change days through the ref parameter.
		/// </summary>
		protected void RaiseCustomInitialRequest2(Timeframe timeframe, ref double days)
		{
			this.CustomInitialRequest2?.Invoke(timeframe, ref days);
		}
		private void LoadSourcesAdditionally()
		{
			LoadSourcesAdditionally(GetLoadingPeriod());
		}
		/// <summary>
		/// Loads a quarter of the visible time span, in days. For example, 200 bars of 60 minutes
		/// gives 200*60*0.25/1440, about 2.08 days. Daily frames are clamped to 15–500 days and
		/// other units to 2–3 days; the default unit always loads one hour.
		/// </summary>
		private double GetLoadingPeriod()
		{
			double days = (double)ChartControl.AxisX.ViewSize * State.Timeframe.Minutes * 0.25 / 1440.0;
			if (State.Timeframe.IsDaily)
			{
				days = Math.Min(Math.Max(days, 15.0), 500.0);
			}
			else if (State.Timeframe.Unit != default(BarUnit))
			{
				days = Math.Min(Math.Max(days, 2.0), 3.0);
			}
			else
			{
				days = 1.0 / 24.0;
			}
			return days;
		}
		protected virtual bool CanLoadData
		{
			get { return Global.Client != null && Global.Client.Connection.Aggregate.IsConnected; }
		}
		/// <summary>
		/// Requests are throttled through _lastSubscription; when allowed, every source loads and
		/// the chart is redrawn.
		/// </summary>
		protected void LoadSourcesAdditionally(double days)
		{
			if (CanLoadData && !WasSentRecently(false, ref _lastSubscription))
			{
				foreach (HistoryTimeSeries source in Profile.Sources)
				{
					LoadAdditionally(source, days);
				}
				ChartControl.InvalidateAll(true);
			}
		}
		/// <summary>
		/// A single series needs contract info and is throttled by its own loading state.
		/// </summary>
		protected void LoadSourceAdditionally(HistoryTimeSeries series, double days)
		{
			if (CanLoadData && series.ContractInfo != null && !WasSentRecently(false, series.LoadingState))
			{
				LoadAdditionally(series, days);
				ChartControl.InvalidateAll(true);
			}
		}
		private void LoadAdditionally(HistoryTimeSeries series, double days)
		{
			Utils.ChartContinuesLoadingState loadingState = series.LoadingState;
			loadingState.Clear();
			bool dateChanged;
			// A LastRequest still at DateTime.MaxValue or MinValue marks the first request.
			bool isFirstRequest = loadingState.LastRequest == DateTime.MaxValue || loadingState.LastRequest == DateTime.MinValue;
			IEnumerator<HistoryTimeSeries> enumerator = Profile.Sources.GetEnumerator();
			bool viewAtEnd = State.ViewRightSideTime == DateTime.MaxValue;
			// True only when Sources holds exactly one item: the first MoveNext succeeds and the
			// second fails.
			bool singleSource = enumerator.MoveNext() && !enumerator.MoveNext();
			if (isFirstRequest)
			{
				if (singleSource)
				{
					// A first request for the only source, with the view at the right edge, goes
					// by bar count: at least twice the view size, or more if custom handlers or
					// indicators need it.
					if (viewAtEnd)
					{
						dateChanged = GetDateFromCustomInitialRequests(loadingState);
						dateChanged = GetDateFromIndicators(loadingState) || dateChanged;
						loadingState.BarsNeeded = Math.Max(loadingState.BarsNeeded, 2 * State.ViewSize);
						series.RequestData(Utils.ChartContinuesLoadingState.RequestType.rtBars);
						return;
					}
				}
				else if (State.Timeframe.IsAggregatedFrame)
				{
					// On a first request with several sources, aggregated frames also ask for
					// twice the view size in bars; other first requests fall through to the
					// date-based path.
					loadingState.BarsNeeded = 2 * State.ViewSize;
					series.RequestData(Utils.ChartContinuesLoadingState.RequestType.rtBars);
					return;
				}
			}
			else if (singleSource)
			{
				// Later requests for a single source ask for the current bar count plus one more
				// view.
				loadingState.BarsNeeded = series.MainSeries.Count + State.ViewSize;
			}
			loadingState.StartDate = DateTime.Now;
			// Later requests continue back from the previous request point, and the frozen X view
			// is reset.
			if (!isFirstRequest)
			{
				loadingState.StartDate = loadingState.LastRequest;
				ChartControl.ResetFreezeXView();
			}
			if (loadingState.StartDate != DateTime.MaxValue && loadingState.StartDate != DateTime.MinValue)
			{
				loadingState.StartDate = loadingState.StartDate.AddDays(-days);
			}
			dateChanged = GetDateFromCustomInitialRequests(loadingState);
			dateChanged = (GetDateFromIndicators(loadingState) || dateChanged);
			// On coarser frames, when neither handlers nor indicators moved the date, the start
			// snaps to the contract's session start. For example, a start at 10:00 with a 17:00
			// session start becomes 17:00 on the previous day.
			if (series.ContractInfo != null && !dateChanged && ((State.Timeframe.Unit == BarUnit.Momentum || State.Timeframe.Unit == BarUnit.Range) && State.Timeframe.Size > 2 || (State.Timeframe.Minutes > 15.0 || State.Timeframe.Unit == default(BarUnit) && ((State.Timeframe.IsVolumeBased && State.Timeframe.Size > 1000) || (!State.Timeframe.IsVolumeBased && State.Timeframe.Size > 100)))))
			{
				DateTime dateTime = loadingState.StartDate.Date + series.ContractInfo.StartTime;
				if (loadingState.StartDate < dateTime)
				{
					dateTime = dateTime.AddDays(-1.0);
				}
				loadingState.StartDate = dateTime;
			}
			// LastRequest is saved before the daily truncation and session shift, so the next call
			// continues from here.
			loadingState.LastRequest = loadingState.StartDate;
			if (State.Timeframe.IsDaily)
			{
				loadingState.StartDate = loadingState.StartDate.Date;
			}
			SessionTime session = series.Session;
			// For sessions that aren't 24 hours, the start moves back in trading hours. For
			// example, with a 09:30–16:00 session and a 08:00 start, the gap is 1.5h, the ratio is
			// 1.5/6.5 and totalHours is 1.5, so the start becomes 14:30 on the previous day.
			if (!session.Is24hours)
			{
				DateTime startDate = loadingState.StartDate;
				TimeSpan sessionStart = session.StartTime.Value;
				TimeSpan sessionStop = session.StopTime.Value;
				TimeSpan untilSessionStart = sessionStart - startDate.TimeOfDay;
				// A start after the session stop counts the time up to the next day's session
				// start.
				if (startDate.TimeOfDay > sessionStop)
				{
					untilSessionStart = sessionStart + (TimeSpan.FromDays(1.0) - startDate.TimeOfDay);
				}
				if (untilSessionStart.Ticks > 0)
				{
					TimeSpan sessionLength = sessionStop - sessionStart;
					double ratio = (double)untilSessionStart.Ticks / (double)sessionLength.Ticks;
					// Overnight sessions, where stop comes before start, get a day added to their
					// length.
					if (sessionLength.Ticks < 0)
					{
						sessionLength += TimeSpan.FromDays(1.0);
						ratio = (double)untilSessionStart.Ticks / (double)sessionLength.Ticks;
					}
					double wholeDays = Math.Truncate(ratio);
					double fraction = ratio - wholeDays;
					double totalHours = sessionLength.TotalHours * ((fraction < double.Epsilon) ? 1.0 : fraction);
					wholeDays = Math.Max(1.0, wholeDays);
					loadingState.StartDate = startDate.Date.Add(sessionStop);
					// These checks keep the subtractions from going below DateTime.MinValue.
					if ((loadingState.StartDate - DateTime.MinValue).TotalHours > totalHours)
					{
						loadingState.StartDate = loadingState.StartDate.AddHours(-totalHours);
					}
					if ((loadingState.StartDate - DateTime.MinValue).TotalDays > wholeDays)
					{
						loadingState.StartDate = loadingState.StartDate.AddDays(-wholeDays);
					}
				}
			}
			// Time-based frames request by bars when the start is later than now minus BarsNeeded
			// bars' worth of minutes. For example, 400 five-minute bars is 2000 minutes, so a
			// start 10 hours ago requests bars. Other frames use bars whenever any are needed, and
			// time otherwise.
			series.RequestData((State.Timeframe.IsTimeBased && loadingState.StartDate > DateTime.Now.AddMinutes(-State.Timeframe.Minutes * loadingState.BarsNeeded)) || (!State.Timeframe.IsTimeBased && loadingState.BarsNeeded > 0) ? Utils.ChartContinuesLoadingState.RequestType.rtBars : Utils.ChartContinuesLoadingState.RequestType.rtTime);
		}
		/// <summary>
		/// Passes each indicator's historical period to the chart control and reports whether the
		/// bar count or the start date changed.
		/// </summary>
		private bool GetDateFromIndicators(Utils.ChartContinuesLoadingState contState)
		{
			int count = contState.BarsNeeded;
			DateTime startDate = contState.StartDate;
			foreach (Indicator indicator in Profile.Indicators)
			{
				ChartControl.UpdateLoadingState(contState, indicator.HistoricalPeriod);
			}
			return count != contState.BarsNeeded || startDate != contState.StartDate;
		}
		/// <summary>
		/// The handler starts from zero days, and the start date is replaced by now minus the
		/// returned days. Zero days therefore sets it to now.
		/// </summary>
		private bool GetDateFromCustomInitialRequests(Utils.ChartContinuesLoadingState contState)
		{
			if (CustomInitialRequest != null)
			{
                double days = 0;
                CustomInitialRequest(State.Timeframe, ref days);
				DateTime startDate = contState.StartDate;
				contState.StartDate = (DateTime.Now - TimeSpan.FromDays(days));
				return contState.StartDate != startDate;
			}
			return false;
		}
	}
}
