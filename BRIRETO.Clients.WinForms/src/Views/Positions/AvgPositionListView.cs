/*
 * List view control that shows an AccountPositionList through AvgPositionView rows. Both
 * constructors set the Fore custom-color mode.
 */
using System.ComponentModel;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Views.Views;

namespace BRIRETO.Clients.WinForms.Views.Positions
{
	public class AvgPositionListView :
		BRIRETO.WinForms.ExtListView.ExtListView<IPositionWrapper, AccountPositionList, AvgPositionView>
	{
		public AvgPositionListView()
		{
			_CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
		}

		public AvgPositionListView(IContainer container)
			: base(container)
		{
			_CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
		}
	}
}
