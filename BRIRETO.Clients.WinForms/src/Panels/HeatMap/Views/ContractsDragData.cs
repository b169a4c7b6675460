/*
 * Packs the drag source control and a copy of the dragged contracts into a DataObject, and reads
 * both back on drop.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Views
{
	internal static class ContractsDragData
	{
		private const string DragSourceDataFormatType = "DragSource";

		public static IDataObject GetDragData(Control dragSource, IEnumerable<IContract> contracts)
		{
			var dataObject = new DataObject();

			dataObject.SetData(DragSourceDataFormatType, dragSource);
			dataObject.SetData(typeof(List<IContract>), new List<IContract>(contracts));
            
			return dataObject;
		}

		public static Control GetDragSource(this IDataObject data)
		{
			return data.GetData(DragSourceDataFormatType) as Control;
		}

		public static IContract[] GetContracts(this IDataObject data)
		{
			return (data.GetData(typeof(List<IContract>)) as List<IContract>)
				.NotNull()
				.Where(c => c is not null && !c.IsPit && HeatMapPanel.AllowedContractKinds.Contains(c.BaseContract.ContractKind))
				.ToArray();
		}
	}
}
