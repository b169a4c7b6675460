/*
 * Tracks a strategy position by order name as three order lists: Entries, Working and Completed.
 * Net size and average price are signed sums over the filled quantities of completed and working
 * orders. EntryOrder and Timestamp pick out the order that opened the position. Contract, source
 * chart and account are read live from the owning trade engine and its runner.
 * StrategyPositionList finds positions by name, creating one if asked, or by name and timestamp.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
	public class StrategyPosition : IComparable<StrategyPosition>
	{
		private readonly TradeEngine _tradeEngine;

		private static int counter = 0;

		/// <summary>
		/// Drawn from a shared counter with Interlocked, so each instance gets a distinct, rising
		/// ID, which CompareTo uses to order positions by creation.
		/// </summary>
		private readonly int ID = System.Threading.Interlocked.Increment(ref counter);
		public readonly OrderList Completed = new OrderList();
		public readonly string OrderName;
		public readonly OrderList Working = new OrderList();
		public readonly OrderList Entries = new OrderList();

		public StrategyPosition(TradeEngine tradeEngine, string orderName)
		{
			_tradeEngine = tradeEngine;
			OrderName = orderName;
		}

		public StrategyPosition(TradeEngine te, StrategyOrder order) : this(te, order.OrderName)
		{
			Entries.Add(order);
		}

		public IContract Contract
		{
			get { return _tradeEngine.Runner.ContractInfo.Contract; }
		}

		public ChartPanel SourceChart
		{
			// Only a real-time runner has a source chart; otherwise this is null.
			get { return (_tradeEngine.Runner as RealTimeRunner)?.SourceChart; }
		}

		public string SourceChartName
		{
			get
			{
				if (SourceChart == null)
					return string.Empty;
				return SourceChart.ChartName;
			}
		}

		public string Account
		{
			get
			{
				// Only a real-time trade engine has an account; otherwise this is empty.
				if (_tradeEngine is RealTimeTradeEngine)
					return (_tradeEngine as RealTimeTradeEngine).AccountSpec;
				return String.Empty;
			}
		}

		public string Strategy
		{
			get
			{
				var entry = EntryOrder;
				if (entry == null && Entries.Count > 0)
					entry = Entries.Last;
				if (entry == null)
					return string.Empty;
				return entry.Sender.Name;
			}
		}

		public int NetPos
		{
			get
			{
				// Buys count positive and sells negative, so buy 3 filled and sell 1 filled give
				// 2.
				return GetFilled(Completed) + GetFilled(Working);
			}
		}

		public double AvgPosPrice
		{
			get
			{
				int net = NetPos;
				if (net == 0) return double.NaN;

				// Divides the signed sum of price times quantity by the net size. Example: buy 2
				// at 100 and sell 1 at 110 give (200 - 110) / 1 = 90. A flat position gives NaN
				// instead of dividing by zero.
				return (GetValue(Completed) + GetValue(Working)) / net;
			}
		}

		private int GetFilled(IEnumerable<StrategyOrder> orders)
		{
			int pos = 0;
			foreach (var o in orders)
			{
				pos += o.FilledQty*(o.IsBuy ? 1 : -1);
			}
			return pos;
		}

		private double GetValue(IEnumerable<StrategyOrder> orders)
		{
			double val = 0;
			foreach (var o in orders)
			{
				var pos = o.FilledQty*(o.IsBuy ? 1 : -1);
				val += o.AvgFillPrice*pos;
			}
			return val;
		}

		public StrategyOrder EntryOrder
		{
			get
			{
				// The first completed order counts as the entry. Otherwise the first Working order
				// marked IsEntry decides: it is returned if partly or fully filled, and if
				// unfilled the search stops with null.
				if (Completed.Count > 0)
					return Completed[0];
				foreach (var o in Working)
					if (o.IsEntry)
						if(o.FilledQty>0)
							return o;
						else
							return null;

				return null;
			}
		}

		public DateTime Timestamp
		{
			get
			{
				if (EntryOrder != null)
					return EntryOrder.GeneratedTime;

				// Without an entry, the last working order's generated time is used; a position
				// with neither gives DateTime.MinValue.
				if (Working.Count > 0)
					return Working.Last.GeneratedTime;

				return DateTime.MinValue;
			}
		}

		public int CompareTo(StrategyPosition other)
		{
			return ID.CompareTo(other.ID);
		}
	}

	public class StrategyPositionList : ExtList<StrategyPosition>
	{
		public StrategyPositionList() : base(new NormalListEventActionDispatcher<StrategyPosition>())
		{
		}

		/// <summary>
		/// Adds each position through Add, one at a time.
		/// </summary>
		public override void AddRange(IEnumerable<StrategyPosition> col)
		{
			foreach (StrategyPosition sp in col)
				Add(sp);
		}

		/// <summary>
		/// Removes from the end one item at a time, so each removal goes through RemoveAt.
		/// </summary>
		public override void Clear()
		{
			for (int i = Count - 1; i >= 0; i--)
				RemoveAt(i);
		}

		public StrategyPosition Find(TradeEngine tradeEngine, string orderName, bool orCreate)
		{
			// Finds by name only. When no match exists and orCreate is true, a new position with
			// that name is created and added.
			StrategyPosition result = Find(sp => sp.OrderName == orderName);
			if (result == null & orCreate)
			{
				result = new StrategyPosition(tradeEngine, orderName);
				Add(result);
			}
			return result;
		}

		public StrategyPosition Find(string orderName, DateTime timestamp)
		{
			// A match needs both the name and the computed Timestamp to be equal.
			return Find(sp => sp.OrderName == orderName && sp.Timestamp == timestamp);
		}

	}
}
