/*
 * Strategy-order list that can mirror another such list. Load copies the other list's contents
 * and, when assign is true, follows its ListChanged, carrying over adds and changes and doing a
 * full Reload for any other kind of change. Only one source is followed at a time: loading a new
 * one unhooks the old, and Dispose unhooks as well. IndexOf(DateTime) finds a position by
 * CompleteTime using binary search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Collections;
using BRIRETO.Filtering;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;
using BRIRETO.Clients.Charts.Panels;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
	public class StrategyOrderExtList : ExtList<StrategyOrder>
	{
		private StrategyOrderExtList _another;
		
		public StrategyOrderExtList(){}
		public void Load(StrategyOrderExtList another)
		{
			Load(another, true);
		}

		public void Load(StrategyOrderExtList another, bool assign)
		{
			// Loading the list already being followed only reloads, and assign is not consulted
			// then.
			if (_another != another)
			{
				if (_another != null)
					Unhook();
				if (assign)
				{
					_another = another;
					another.ListChanged += another_ListChanged;
				}
				base.Load(another);
			}
			else Reload();
		}

		public override void Dispose()
		{
			Unhook();
			base.Dispose();
		}

		private void Unhook()
		{
			if (_another != null)
			{
				_another.ListChanged -= another_ListChanged;
				_another = null;
			}
		}

		private void another_ListChanged(BaseExtList<StrategyOrder> sender, ListEventArgs<StrategyOrder> args)
		{
			if (args.ActionType == ListActionType.Add)
			{
				// Adds are forwarded once; an item already present is skipped.
				if (!Has(args.Item))
					Add(args.Item);
			}
			else if (args.ActionType == ListActionType.Change)
			{
				// A change is forwarded only for an item present here that also passes the current
				// Filter, if one is set.
				if (Has(args.Item) && (Filter == null || Filter.Test(args.Item)))
					Changed(args.Item);
			}
			else
				Reload();
		}

		/// <summary>
		/// Needs the list in CompleteTime order. Returns the index of an equal time, or else the
		/// insertion point. For times 10, 20 and 30, a value of 25 gives 2, 5 gives 0 and 40 gives
		/// 3, which equals Count. With several equal times, any one of them may be hit.
		/// </summary>
		public int IndexOf(DateTime value)
		{
			int first = 0;
			int last = Count - 1;
			while (first <= last)
			{
				// The shift binds after the subtraction, so this is first + (last - first) / 2,
				// which avoids the overflow of (first + last) / 2.
				int mid = first + (last - first >> 1);
				int c = this[mid].CompleteTime.CompareTo(value);
				if (c == 0)
					return mid;
				if (c < 0)
					first = mid + 1;
				else
					last = mid - 1;
			}

			return first;
		}

		internal bool Has(StrategyOrder order)
		{
		 return IndexOf(order) > -1;
		}

		internal List<StrategyOrder> FindAll(Predicate<StrategyOrder> predicate)
		{
			return (from o in this where predicate(o) select o).ToList();
		}

		internal void Remove(IEnumerable<StrategyOrder> orders)
		{
			orders.ForEach(o => this.Remove(o));
		}

		internal void Remove(ChartPanel sourceChart)
		{
			// Iterates from the end so RemoveAt does not shift items still to be checked.
			for (int i = this.Count - 1; i >= 0; i--)
				if (this[i].SourceChart == sourceChart)
					RemoveAt(i);
		}
	}

}
