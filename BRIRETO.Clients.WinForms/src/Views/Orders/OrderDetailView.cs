/*
 * Defines the grid columns for order history rows: a colored leading column from
 * OrderDetail.Style, the local-time timestamp, ID, action, description and comments.
 */
using System;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Clients.WinForms.Classes.Tools.ColumnStyles;

namespace BRIRETO.Clients.WinForms.Views.Orders
{
    public class OrderDetailView : ExtView<OrderDetail>
    {
		internal class Timestamp : Column<DateTime>
		{
			/// <summary>
			/// Timestamps are kept as stored on the row and converted with ToLocalTime only for
			/// display.
			/// </summary>
			public Timestamp() : base("Timestamp", new TimestampStyle(), item=>item.Timestamp.ToLocalTime()) { }
		}

		public OrderDetailView() : base(new ThisColumn<OrderDetail>(OrderDetail.Style),
	          
			new Timestamp(),
			new Column<int>("ID", od => od.ID),
			new Column<DetailAction>("Action", od => od.Action),
			new Column<string>("Description", od => od.Description),
			new Column<string>("Comments", od => od.Comments))
	    {
		}
    }
}
