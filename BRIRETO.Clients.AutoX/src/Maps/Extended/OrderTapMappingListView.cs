/*
 * Defines an editable list of signal-to-order-type mappings, shown in Signal and Order Type
 * Mapping columns. Unlike the other list views here, it names its view as a third type argument
 * instead of passing a view instance to the base constructor.
 */
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.AutoX.Maps.Extended
{
	public class OrderTapMappingListView : EditableListView<ExtendedMapLine.SignalOrderMapping, SignalOrderMappingExtList, SignalOrderMappingExtView>
	{
		public OrderTapMappingListView()
		{
		}
	}

	public class SignalOrderMappingExtList : ExtList<ExtendedMapLine.SignalOrderMapping>
	{
		public SignalOrderMappingExtList()
		{
		}
	}

	public class SignalOrderMappingExtView : ExtView<ExtendedMapLine.SignalOrderMapping>
	{
		public SignalOrderMappingExtView() :
			base(
				ThisColumn,
				new Column<string>("Signal", som => som.Signal),
				new Column<string>("Order Type Mapping", som => som.NamedMapping))
		{
		}
	}
}
