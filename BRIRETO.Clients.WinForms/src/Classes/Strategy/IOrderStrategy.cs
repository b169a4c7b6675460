/*
 * Defines an order strategy. Init takes a contract and GetItems lists the choices for
 * SelectedItem. GetOrders builds order items for a quantity and a price, and Execute turns an
 * initial order draft into a strategy context.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Domain.OrderStrategies;

namespace BRIRETO.Clients.WinForms.Classes.Strategy
{
	public interface IOrderStrategy
	{
		object SelectedItem { get; set; }

		int Quantity { get; }

		string Name { get; }

		string Type { get; }

		void Init(IContract contract);

		IStrategyContext Execute(UINewOrderDraft initialOrder);

		IEnumerable<object> GetItems();

		IEnumerable<OrderItem> GetOrders(int qty, double price);
	}
}
