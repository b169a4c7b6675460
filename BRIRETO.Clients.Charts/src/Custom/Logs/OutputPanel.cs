/*
 * OutputPanel is the docked panel that shows custom indicator log messages. At run time it binds
 * its list to the file-backed log storage and shows times in the time zone stored in the global
 * configuration. The time zone action keeps its selected case matched with CurrentTimeZone, and
 * changing the zone writes it back to the global configuration. Double-clicking a message scrolls
 * the chart it came from to the message's timestamp.
 */
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtListView;
using JetBrains.Annotations;
using System;
using System.Linq;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.Charts.Custom.Logs
{
	[BusinessPanel("Log", MultipleMode = default(MultipleMode), SuperCategory = "Custom Indicators")]
	public partial class OutputPanel : QuickViewPanel<LogExtListView>
	{
		public OutputPanel()
		{
			InitializeComponent();
		}

		public int CurrentTimeZone
		{
			[UsedImplicitly]
			get => ListView.List.TimeZone;

			// The zone is saved to the global configuration and applied to the list together, so
			// the setting carries over to the next load.
			set
			{
				GlobalConfig.TimeZone = value;
				ListView.List.TimeZone = value;
			}
		}

		private BRIRETO.Clients.WinForms.Classes.Global.GlobalConfig GlobalConfig
			=> BRIRETO.Clients.WinForms.Classes.Global.Global.GlobalConfig;

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Binding to storage is skipped in the designer, but the time zone cases are still
			// filled in below.
			if (!DesignMode)
			{
				ListView.List.Assign(StaticAccess.FileChartLogStorage);

				CurrentTimeZone = GlobalConfig.TimeZone;
			}

			actChangeTimeZone.Cases = TimeZone.GetTimeZones();
		}

		/// <summary>
		/// Both the actClear action and the actClearContent action are wired to this handler.
		/// </summary>
		private void actClear_Click(object sender, EventArgs e) => ListView.List.Clear();

		private void _ListView_DoubleClick(object sender, EventArgs e)
		{
			var selectedObject = ListView.SelectedObject;

			// The chart is moved only when the message has a source chart and that chart's
			// ShowStatus is true.
			if (selectedObject?.SourceChart != null && selectedObject.SourceChart.ShowStatus)
			{
				selectedObject.SourceChart.MoveTo(selectedObject.Timestamp, double.NaN);
			}
		}

		private void actionList_Update(object a, [UsedImplicitly] EventArgs _)
		{
			if (actChangeTimeZone.Cases != null)
			{
				var selectedCase = actChangeTimeZone.SelectedCase as TimeZone;

				// If no case has a matching Offset, FirstOrDefault returns null and no case is
				// selected.
				if (selectedCase == null || selectedCase.Offset != CurrentTimeZone)
				{
					actChangeTimeZone.SelectedCase = actChangeTimeZone.Cases.OfType<TimeZone>().FirstOrDefault(o => o != null && o.Offset == CurrentTimeZone);
				}
			}
		}

		private void actChangeTimeZone_CaseClick(Action sender, object Case)
		{
			var timeZone = Case as TimeZone;

			// A case that is not a TimeZone, or a null case, sets the zone to int.MaxValue.
			CurrentTimeZone = timeZone?.Offset ?? int.MaxValue;
		}
	}
}
