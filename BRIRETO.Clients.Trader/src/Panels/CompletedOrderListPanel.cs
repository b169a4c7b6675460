/*
 * Dockable panel listing completed orders: filled orders always, plus cancelled and rejected
 * orders while their flags are on. Two filter actions toggle the flags, and each setter asks the
 * base class to update its filter. GetOrderFilter builds that filter from the flags, and
 * actionList_Update mirrors the flags back into the check marks. Both flags are saved with the
 * panel settings and start as true.
 */
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.Trader.Panels
{
	[BusinessPanel("Completed Orders", MultipleMode = MultipleMode.Multiple)]
	public class CompletedOrderListPanel : OrderListPanel
	{
		private bool _cancelledOrders;

		private bool _rejectedOrders;

		private IContainer components;

		public Action actCancelledOrders;

		public Action actRejectedOrders;

		[XmlSerializable]
		public bool CancelledOrders
		{
			get 
			{
                return _cancelledOrders;
            }
			set 
			{
                // The filter is rebuilt only when the value actually changes, so assigning the
                // current value does nothing.
                if (_cancelledOrders != value)
				{
                    _cancelledOrders = value;
					base.UpdateFilter();
				}
            }
		}

		[XmlSerializable]
		public bool RejectedOrders
		{
			get
            {
                return _rejectedOrders;
            }
			set 
			{
                if (_rejectedOrders != value)
				{
                    _rejectedOrders = value;
					base.UpdateFilter();
				}
            }
		}

		public override string TabHeader
		{
			get
			{
				// The header joins the localized panel name and the base header with a dot; for
				// example, base "Main" gives "Completed Orders.Main".
				return Resources.Localize("Completed Orders") + "." + base.TabHeader;
			}
			set
			{
				base.TabHeader = value;
			}
		}

		public CompletedOrderListPanel()
		{
			// The fields are assigned directly, so no filter update fires during construction.
			this._cancelledOrders = true;
			this._rejectedOrders = true;
			this.InitializeComponent();
			// The fill-time and completed-time columns use the list's time zone provider.
			base.ListView.ColumnView.AddColumns(new StandardOrderView.FillTimeColumn(base.ListView.ColumnView.TimeZoneProvider));
			base.ListView.ColumnView.AddColumns(new StandardOrderView.CompleteTimeColumn(base.ListView.ColumnView.TimeZoneProvider));
			// This must follow InitializeComponent, because the two actions are created there and
			// would be null before it.
			this.groupFilters.Actions.AddRange(new Action[]
			{
				this.actCancelledOrders,
				this.actRejectedOrders
			});
		}

		protected override Filter<AbstractOrderListItem> GetOrderFilter()
		{
			// The filter starts from the shared filled-orders filter and is widened with Or. With
			// both flags on it passes filled, cancelled or rejected orders; with both off it
			// passes filled orders only.
			Filter<AbstractOrderListItem> filter = Singleton<CompleteOrderFilter>.Instance;
			if (this.CancelledOrders)
			{
				filter = filter.Or(new OrderStateFilter(OrderState.Cancelled));
			}
			if (this.RejectedOrders)
			{
				filter = filter.Or(new OrderStateFilter(OrderState.Rejected));
			}
			return filter;
		}

		private void actionList_Update(object sender, EventArgs e)
		{
			this.actCancelledOrders.Checked = this.CancelledOrders;
			this.actRejectedOrders.Checked = this.RejectedOrders;
		}

		private void actCancelledOrders_Click(object sender, EventArgs e)
		{
			// Toggling through the property makes the setter refilter the list.
			this.CancelledOrders = !this.CancelledOrders;
		}

		private void actRejectedOrders_Click(object sender, EventArgs e)
		{
			this.RejectedOrders = !this.RejectedOrders;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CompletedOrderListPanel));
			this.actCancelledOrders = new Action();
			this.actRejectedOrders = new Action();
			((ISupportInitialize)this.actionList).BeginInit();
			base.SuspendLayout();
			resources.ApplyResources(this.ListView, "ListView");
			this.actionList.Update += new EventHandler(this.actionList_Update);
			this.imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
			this.imageList.Images.SetKeyName(0, "Find.png");
			this.actCancelledOrders.Name = "actCancelledOrders";
			resources.ApplyResources(this.actCancelledOrders, "actCancelledOrders");
			this.actCancelledOrders.Click += new EventHandler(this.actCancelledOrders_Click);
			this.actRejectedOrders.Name = "actRejectedOrders";
			resources.ApplyResources(this.actRejectedOrders, "actRejectedOrders");
			this.actRejectedOrders.Click += new EventHandler(this.actRejectedOrders_Click);
			resources.ApplyResources(this, "$this");
			this.MinimumSize = new System.Drawing.Size(112, 57);
			base.Name = "CompletedOrderListPanel";
			((ISupportInitialize)this.actionList).EndInit();
			base.ResumeLayout(false);
		}
	}
}
