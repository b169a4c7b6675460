/*
 * Filters alert presentations to the basic set. That set is every presentation whose event type is
 * one of the listed order, fill, failure and price alert types, plus any entry with an undefined
 * event type unless its keyword is "None".
 */
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Filtering.Filters;

namespace BRIRETO.Clients.WinForms.Classes.Alerts
{
	public class BasicAlertFilter : FieldFilter<AlertPresentation, EventType>
	{
		public BasicAlertFilter()
			: base(new ColumnBuilder<AlertPresentation, EventType>("EventType").Read(ap => ap.EventType).Build(), new ListFilter<EventType>(EventType.OrderAccepted, EventType.OrderRejected, EventType.OrderCancelled, EventType.OrderFilled, EventType.OrderCompleted, EventType.OrderModified, EventType.OrderIssued, EventType.FillReceived, EventType.ModifyFailed, EventType.CancelFailed, EventType.OrderActivated, EventType.PriceAlert))
		{
		}

		public override bool Test(AlertPresentation item)
		{
			return base.Test(item) || (item.EventType == EventType.Undefined && item.Keyword != "None");
		}
	}
}
