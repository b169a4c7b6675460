/*
 * Dockable panel that lists the custom indicators and strategies of every open chart panel in the
 * actSource menu, then shows the Debug-marked members of the one picked. While shown, it listens
 * for views being added or removed and for each chart panel's series and strategy events, and it
 * rebuilds the menu on each of them. The picked object is wrapped in a MenuStub, whose Changed
 * event refreshes the list view. If the selected object is removed just after an object with the
 * same ID was added, the panel switches to the new one through _replaceCandidate; otherwise it
 * clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Custom.Strategy;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;

namespace BRIRETO.Clients.Charts.Custom.Panels {
	[BusinessPanel("Watch", SuperCategory = "Custom Indicators", MultipleMode = MultipleMode.Single)]
	public partial class WatchPanel : QuickViewPanel<IndicatorPropertyExtListView> {
		/// <summary>
		/// Holds the last added indicator or strategy whose ID matches the selected one. It is
		/// consumed when the selected object is removed and reset by every load or clear.
		/// </summary>
		private object _replaceCandidate;
		private MenuStub _selectedInstance;

		public WatchPanel() {
			InitializeComponent();
			actSource.CaseClick += actSource_CaseClick;
		}

		public override string HeaderText {
			get => base.HeaderText;
			// Prefixes the text, so "None" is shown as "Watch: None"; the getter returns the
			// prefixed form.
			set => base.HeaderText = "Watch: " + value;
		}

		/// <summary>
		/// Builds a new list on each read: one IndicatorStub for each CustomIndicatorInternal in a
		/// panel's current profile, then one StrategyStub for each host strategy. A panel with no
		/// profile adds nothing, strategies included.
		/// </summary>
		private List<MenuStub> GetInstances {
			get {
				List<MenuStub> result = new List<MenuStub>();

				foreach (ChartPanel panel in GetChartPanelsCopy()) {
					ChartProfile profile = panel.ChartControl.CurrentProfile;
					if (profile != null) {
						// Iterates over a copy of the profile's indicators rather than the
						// collection itself.
						foreach (Indicator indicator in new List<Indicator>(profile.Indicators)) {
							var i = indicator as CustomIndicatorInternal;
							if (i != null) {
								result.Add(new IndicatorStub(panel, i));
							}
						}

						Host host = panel.StrategyHost;
						if (host != null) {
							foreach (IStrategy strategy in host.Strategies) {
								result.Add(new StrategyStub(panel, strategy));
							}
						}
					}
				}
				return result;
			}
		}

		private MenuStub SelectedInstance {
			get => _selectedInstance;
			// Detaches the old stub before switching; the new stub gets its Changed handler before
			// it subscribes, so no change is missed.
			set {
				if (_selectedInstance == value) {
					return;
				}

				if (_selectedInstance != null) {
					_selectedInstance.Unsubscribe();
					_selectedInstance.Changed -= SelectedInstanceOnChanged;
				}

				_selectedInstance = value;

				if (_selectedInstance != null) {
					_selectedInstance.Changed += SelectedInstanceOnChanged;
					_selectedInstance.Subscribe();
				}
			}
		}

		private List<ChartPanel> GetChartPanelsCopy() {
			return ViewManager.Manager.GetPanels<ChartPanel>().ToList();
		}

		protected override void OnShow() {
			base.OnShow();
			HeaderText = "None";

			Subscribe();
			RefreshSources();
		}

		protected override void OnHide() {
			base.OnHide();
			Unsubscribe();
		}

		/// <summary>
		/// Also re-subscribes the selected stub, which OnHide unsubscribed.
		/// </summary>
		private void Subscribe() {
			ViewManager.Manager.ViewAdded += Manager_ViewAdded;
			ViewManager.Manager.ViewRemoved += Manager_ViewRemoved;

			foreach (ChartPanel panel in GetChartPanelsCopy()) {
				Subscribe(panel);
			}

			SelectedInstance?.Subscribe();
		}

		private void Unsubscribe() {
			ViewManager.Manager.ViewAdded -= Manager_ViewAdded;
			ViewManager.Manager.ViewRemoved -= Manager_ViewRemoved;

			foreach (ChartPanel panel in GetChartPanelsCopy()) {
				Unsubscribe(panel);
			}

			SelectedInstance?.Unsubscribe();
		}

		private void Subscribe(ChartPanel panel) {
			panel.ChartControl.TimeSeriesChanged += chart_TimeSeriesChanged;
			panel.StrategyListChanged += StrategiesOnListChanged;
			panel.StrategiesLoaded += PanelStrategiesLoaded;
		}

		private void Unsubscribe(ChartPanel panel) {
			panel.ChartControl.TimeSeriesChanged -= chart_TimeSeriesChanged;
			panel.StrategyListChanged -= StrategiesOnListChanged;
			panel.StrategiesLoaded -= PanelStrategiesLoaded;
		}

		private void Manager_ViewAdded(BasePanel panel) {
			var chartPanel = panel as ChartPanel;
			if (chartPanel == null) {
				return;
			}
			Subscribe(chartPanel);
			RefreshSources();
		}

		private void Manager_ViewRemoved(BasePanel panel) {
			var chartPanel = panel as ChartPanel;
			if (chartPanel == null) {
				return;
			}
			Unsubscribe(chartPanel);
			RefreshSources();
		}

		private void PanelStrategiesLoaded(object sender, EventArgs eventArgs) {
			RefreshSources();

			// Keeps the selection unless the sender is a Host whose strategies no longer include
			// the selected object by reference.
			if (!(SelectedInstance?.Instance is IStrategy strategy)) {
				return;
			}

			if (!(sender is Host host)) {
				return;
			}

			foreach (IStrategy instance in host.Strategies) {
				if (instance == strategy) {
					return;
				}
			}

			ClearInstance();
		}

		private void StrategiesOnListChanged(BaseExtList<IStrategy> sender, ListEventArgs<IStrategy> args) {
			RefreshSources();

			if (!(SelectedInstance?.Instance is IStrategy strategy)) {
				return;
			}

			// An edit of a strategy shows up as an Add of an object with the same ID followed by
			// the Remove of the old one; only that order lets the view move to the new object
			// instead of clearing.
			switch (args.ActionType) {
				case ListActionType.Add:
					if (strategy.ID == args.Item.ID) {
						_replaceCandidate = args.Item;
					}

					break;
				case ListActionType.Remove when strategy == args.Item: {
						if (_replaceCandidate is IStrategy r && strategy.ID == r.ID) {
							LoadInstance(r);
						} else {
							ClearInstance();
						}

						break;
					}
			}
		}

		private void chart_TimeSeriesChanged(ChartControl chart, TimeSeriesBase series, TimeSeriesChangeType changeType) {
			var indicator = series as CustomIndicatorInternal;
			// Series that are not custom indicators are ignored without rebuilding the menu.
			if (indicator == null) {
				return;
			}
			RefreshSources();

			if (!(SelectedInstance?.Instance is CustomIndicatorInternal selectedIndicator)) {
				return;
			}

			// Same replace-or-clear handling as for strategies, keyed on indicator ID.
			switch (changeType) {
				case TimeSeriesChangeType.Added:
					if (selectedIndicator.ID == indicator.ID) {
						_replaceCandidate = indicator;
					}

					break;
				case TimeSeriesChangeType.Removed when selectedIndicator == indicator: {
						if (_replaceCandidate is CustomIndicatorInternal i && selectedIndicator.ID == i.ID) {
							LoadInstance(i);
						} else {
							ClearInstance();
						}

						break;
					}
			}
		}

		private void RefreshSources() {
			var instances = GetInstances;
			actSource.Cases = instances;
			// Leaves the menu disabled when no chart offers an instance.
			actSource.Enabled = instances.Count > 0;
		}

		private void actSource_CaseClick(BRIRETO.WinForms.ActionList.Action sender, object Case) {
			var instance = Case as MenuStub;
			if (instance == null) {
				return;
			}
			LoadInstance(instance);
		}

		private void LoadInstance(MenuStub instance) {
			// Setting null first makes the inner call skip assigning Instance on the old stub;
			// setting the new stub afterwards subscribes it.
			SelectedInstance = null;
			LoadInstance(instance.Instance);
			SelectedInstance = instance;
			// The ':' delimiter yields headers such as "Watch: <chart> : <name>".
			HeaderText = instance.ToString(':');
		}

		/// <summary>
		/// When a replacement is loaded, this repoints the current stub, and its Instance setter
		/// moves the event subscription to the new object.
		/// </summary>
		private void LoadInstance(object instance) {
			ListView.List.Load(GetDebugProperties(instance));

			if (SelectedInstance != null) {
				SelectedInstance.Instance = instance;
			}

			_replaceCandidate = null;
		}

		private void ClearInstance() {
			ListView.List.Clear();
			SelectedInstance = null;
			_replaceCandidate = null;
			HeaderText = "None";
		}


		/// <summary>
		/// Lazily yields readable public properties carrying DebugAttribute, then fields of any
		/// visibility carrying it, in that order. Reflection runs only as List.Load enumerates the
		/// result.
		/// </summary>
		private IEnumerable<IndicatorMemberInfo> GetDebugProperties(object inspectedObject) {
			Type indicatorType = inspectedObject.GetType();
			Type debugAttrType = typeof(DebugAttribute);

			foreach (PropertyInfo propInfo in indicatorType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)) {
				if (System.Attribute.IsDefined(propInfo, debugAttrType) && propInfo.CanRead) {
					yield return IndicatorMemberInfo.Create(inspectedObject, propInfo);
				}
			}

			foreach (FieldInfo fieldInfo in indicatorType.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic)) {
				if (System.Attribute.IsDefined(fieldInfo, debugAttrType)) {
					yield return IndicatorMemberInfo.Create(inspectedObject, fieldInfo);
				}
			}
		}


		private void SelectedInstanceOnChanged(object sender, EventArgs eventArgs) {
			IndicatorPropertyInfoExtList list = ListView.List;
			// Ignores events from a stub that is no longer selected and events that arrive before
			// the list exists.
			if (SelectedInstance != sender || list == null) {
				return;
			}

			ListView.RefreshList();
		}

		/// <summary>
		/// Menu entry pairing a chart panel with an indicator or strategy. CompareTo orders entries
		/// by chart name, then by entry name.
		/// </summary>
		private abstract class MenuStub : IComparable<MenuStub> {
			private object _instance;

			protected MenuStub(ChartPanel panel, object instance) {
				Panel = panel;
				_instance = instance;
			}

			public event EventHandler Changed;
			protected ChartPanel Panel { get; }

			protected abstract string Name { get; }

			public object Instance {
				get {
					return _instance;
				}
				// Moves the subscription from the old object to the new one and does nothing if
				// they are the same object.
				set {
					if (_instance == value) {
						return;
					}

					if (_instance != null) {
						Unsubscribe();
					}

					_instance = value;

					if (_instance != null) {
						Subscribe();
					}
				}
			}

			public override string ToString() {
				return ToString('|');
			}

			public int CompareTo(MenuStub other) {
				int result = Panel.ChartName.CompareTo(other.Panel.ChartName);

				if (result == 0) {
					return Name.CompareTo(other.Name);
				}

				return result;
			}

			public abstract string ToString(char delimiter);

			public abstract void Subscribe();

			public abstract void Unsubscribe();

			protected void RaiseChangedEvent() {
				Changed?.Invoke(this, EventArgs.Empty);
			}
		}

		private class IndicatorStub : MenuStub {
			public IndicatorStub(ChartPanel panel, CustomIndicatorInternal indicator) : base(panel, indicator) {
			}

			private CustomIndicatorInternal Indicator => Instance as CustomIndicatorInternal;

			protected override string Name => Indicator.Title;

			public override string ToString(char delimiter) {
				return $"{Panel.ChartName} {delimiter} {Name}";
			}

			public override void Subscribe() {
				Indicator.SeriesChanged += IndicatorOnSeriesChanged;
			}

			public override void Unsubscribe() {
				Indicator.SeriesChanged -= IndicatorOnSeriesChanged;
			}

			private void IndicatorOnSeriesChanged(TimeSeriesBase timeSeries, DataChangedMode mode) {
				// Raises Changed only for updates of its own indicator series.
				if (timeSeries == Indicator) {
					RaiseChangedEvent();
				}
			}
		}

		private class StrategyStub : MenuStub {
			public StrategyStub(ChartPanel panel, IStrategy strategy) : base(panel, strategy) {
			}

			private IStrategy Strategy => Instance as IStrategy;

			protected override string Name => Strategy.Name;

			public override string ToString(char delimiter) {
				// Produces text such as "<chart> | Strategies | <name>" with the default
				// delimiter.
				return $"{Panel.ChartName} {delimiter} Strategies {delimiter} {Name}";
			}

			public override void Subscribe() {
				Panel.StrategyChanged += RunnerOnStrategyChanged;
			}

			public override void Unsubscribe() {
				Panel.StrategyChanged -= RunnerOnStrategyChanged;
			}

			/// <summary>
			/// The panel's StrategyChanged event covers every strategy on it, so only changes to
			/// the wrapped strategy raise Changed.
			/// </summary>
			private void RunnerOnStrategyChanged(object sender, IStrategy strategy) {
				if (strategy == Strategy) {
					RaiseChangedEvent();
				}
			}
		}
	}
}
