/*
 * Defines the columns of the fill list: quantity, allocation price, and allocated and remaining
 * lots, with an optional leading Contract column. Summary rows use the bold font styler, and
 * setting ShowContract rebuilds the columns.
 */
using System.Drawing;

using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
	public class FillView : ExtView<Fill>
	{
		public FillView()
		:base(new ThisColumn<Fill>(new ColumnStyle<Fill> { FontStyler = new FontStyler() }))
		{
			CreateColumns();
		}

		private void CreateColumns()
		{
			Columns.Clear();
			AddColumns(new Column<int>("Qty", f => f.Qty),
					new Column<ContractPrice>("Allocation Price", f => f.GetContractPrice()),
					new ColumnBuilder<Fill, int>("Allocated")
					.Read(f => f.Allocated)
					.WithColorer(GetColor)
					.Build(),
					new ColumnBuilder<Fill, int>("To Be Allocated")
					.Read(f => f.ToBeAllocated)
					.WithColorer(GetColor)
					.Build()
				);
			if (ShowContract)
			{
				InsertColumns(0,
					new ColumnBuilder<Fill, IContract>("Contract")
						.Read(f => f.Contract)
						.Build());
			}
		}

		/// <summary>
		/// Green when fully allocated (0), red when over-allocated (negative), otherwise the
		/// default color.
		/// </summary>
		private static Color GetColor(int item)
		{
			if (item == 0) return Color.Green;
			if (item < 0) return Color.Red;

			return Color.Empty;
		}
		private bool _showContract;
		public bool ShowContract
		{
			get { return _showContract; }
			set
			{
				_showContract = value;
				// The columns are recreated rather than toggled, so each change of the flag runs
				// CreateColumns again.
				CreateColumns();
			}
		}
	}
}
