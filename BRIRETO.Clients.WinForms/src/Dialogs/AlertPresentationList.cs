/*
 * Defines the WinForms pieces for showing alert presentation details: a level combo limited to an
 * allowed subset, and a view whose columns format each detail's channel, filter, sound, level,
 * time range and field filter, with an email column added on request.
 */
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BRIRETO.Clients.WinForms.Dialogs {
	public class PresentationLevelCombo: EnumExtCombo<PresentationLevel> {
		public PresentationLevelCombo(): base(Singleton<CamelFormatter<PresentationLevel>>.Instance) {}

		/// <summary>
		/// Every level not in allowedLevels is excluded; levels passed in that are absent from
		/// m_Values change nothing.
		/// </summary>
		public void SetAllowedLevels(IEnumerable<PresentationLevel> allowedLevels)
			=> ExcludeItems = m_Values.Except(allowedLevels).ToList();
	}

	public class AlertPresentationList: ExtList<AlertPresentationDetail> {}

	public class AlertPresentationView: ExtView<AlertPresentationDetail> {
		public AlertPresentationView(): base(ThisColumn,
			new ChannelColumn(),
			new Column<string>("Filter", ap => ap.Filter),
			new Column<string>("Sound", ap => {
				// The two placeholder values are shown unchanged; anything else is treated as a
				// path and shows only its file name.
				if (ap.Sound == "<default>" ||
					ap.Sound == "<none>")
					return ap.Sound;
				else return Path.GetFileName(ap.Sound);
			}),
			new ColumnBuilder<AlertPresentationDetail, PresentationLevel>("Level")
				.Read(ap => ap.Level)
				.Format(CamelFormatter<PresentationLevel>.Format_)
				.Build(),
			new Column<string>("Time Range", ap =>
				ap.TimeRange.IsAny ? "" : ap.TimeRange.ToString()),
			new Column<string>("Field Filter", ap =>
				ap.AlertConfig.ExtFilterField.Length == 0 ? string.Empty :
					$"[{ap.AlertConfig.ExtFilterField}]: '{ap.AlertConfig.ExtFilterValue}'")
		) {}

		/// <summary>
		/// Appended after the constructor's columns, so Email is last.
		/// </summary>
		public void AddEmailColumn() {
			AddColumns(
				new ColumnBuilder<AlertPresentationDetail, string>("Email")
					.Read(ap => ap.EmailGroup)
					.Build()
			);
		}

		class ChannelColumn: Column<string> {
			public ChannelColumn()
				: base("Channel", ap => ap.Keyword) {}

			/// <summary>
			/// A keyword equal to the event type's name shows that type's display string instead of
			/// the camel-formatted keyword.
			/// </summary>
			public override string Get(AlertPresentationDetail item) {
				return item.Keyword == item.EventType.ToString()
					? AlertPresentation.EventTypeToString(item.EventType)
					: Singleton<CamelFormatter<string>>.Instance.Format(item.Keyword);
			}
		}
	}

	public class AlertPresentationListView: BRIRETO.WinForms.ExtListView.ExtListView<AlertPresentationDetail, AlertPresentationList, AlertPresentationView> {}
}
