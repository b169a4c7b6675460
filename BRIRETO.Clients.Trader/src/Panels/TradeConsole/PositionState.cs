/*
 * Pairs a position with a price tracker and computes the average exit level the position would
 * reach if the working orders on its contract and account filled. Both take-profit and stop-loss
 * levels are computed. The constructor and UpdateLevels recompute TakeProfit and StopLoss; nothing
 * here reacts to order or price events, so the owner must call UpdateLevels after a change. Each
 * ExitLevel stores a signed price offset per unit from a base price, where a positive offset means
 * above the base. It formats that offset according to the console options as money, ticks, an
 * absolute price or a raw offset. Equality and hashing follow the wrapped position only.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Views.Contracts;
using System;
using System.Collections.Generic;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;


namespace BRIRETO.Clients.Trader.Panels.TradeConsole {
	public class PositionState {
		public IPositionWrapper Position;

		public readonly ContractOrHeader.PriceTracker Tracker = new ContractOrHeader.PriceTracker();
		private readonly TradeConsoleOptions _options;

		public PositionState(IPositionWrapper position, TradeConsoleOptions options) {
			Position = position;
			_options = options;
			UpdateLevels();
		}

		public struct ExitLevel {
			private readonly IPositionWrapper _position;
			private readonly TradeConsoleOptions _options;

			public readonly List<IOrder> ExitOrders;
			public readonly bool Full;
			public readonly double Price;
			public readonly int Qty;
			public readonly bool IsTp;

			public ExitLevel(IPositionWrapper position, bool isTp, double price, int qty, List<IOrder> exitOrders, TradeConsoleOptions options) {
				_position = position;
				IsTp = isTp;
				Qty = qty;
				Price = price;
				// The full-level branch of Calculate passes the signed net volume, so Full is true
				// there. A partial quantity is passed as a positive number, so for a short
				// position it never equals the negative net volume.
				Full = qty == _position.Net.Volume;
				ExitOrders = exitOrders;
				_options = options;
			}

			public override string ToString() {
				if (_position == null || _position.Net.Volume == 0) {
					return string.Empty;
				}
				var p = Price;

				// A level that does not cover the whole position is shown as blank for a
				// take-profit and as "NOSTOP" for a stop. NaN or infinite prices are shown the
				// same way.
				if (double.IsNaN(p) || double.IsInfinity(p) || !Full) {
					return IsTp ? "" : "NOSTOP";
				}

				string res;
				switch (_options.ExitLevel) {
					case ExitLevelDisplayStyle.PnL:
						// Multiplying by the signed volume turns the offset into money. For
						// example, an offset of -3 on a short of 2 with contract size 50 gives
						// +300, which is shown as "+$300.00".
						p = p * _position.ContractSize * _position.Net.Volume;
						res = Math.Abs(p).ToString("f2");
						if (_position.Contract.Currency.Name == "USD") {
							res = "$" + res;
						} else {
							res = _position.Contract.Currency.Name + " " + res;
						}
						if (p < 0) {
							res = "-" + res;
						}

						break;
					case ExitLevelDisplayStyle.Ticks:
						// For example, an offset of 3 with a tick size of 0.25 gives "+12.0".
						res = (p / _position.Contract.TickSize).ToString("f1");
						break;
					case ExitLevelDisplayStyle.Price:
						// The offset is added back to the same base Calculate used (the last
						// price, or the position price when there is no quote), so an absolute
						// price is shown.
						var basePrice = _position.Contract.CurrentPrice?.LastPrice ?? 0;
						if (basePrice == 0) {
							basePrice = _position.Net.Price;
						}
						res = Singleton<CustomPriceFormat>.Instance.PriceToString(_position.Contract, p + basePrice);
						break;
					default:
						res = Singleton<CustomPriceFormat>.Instance.PriceToString(_position.Contract, p);
						break;
				}

				// Only the Price style shows an absolute number, so it gets no sign. In the PnL
				// case, p already holds the money amount here.
				if (_options.ExitLevel != ExitLevelDisplayStyle.Price && p > 0) {
					res = "+" + res;
				}

				return res;
			}
		}

		public override bool Equals(object obj) {
			return Position.Equals((obj as PositionState).Position);
		}

		public override int GetHashCode() {
			return Position.GetHashCode();
		}

		public void UpdateLevels() {
			TakeProfit = Calculate(true);
			StopLoss = Calculate(false);
		}

		public ExitLevel TakeProfit;
		public ExitLevel StopLoss;

		/// <summary>
		/// The base price is the last quote, or the position's own price when the quote is missing
		/// or zero.
		/// </summary>
		private ExitLevel Calculate(bool isTp) {
			var pos = Position;

			var basePrice = pos.Contract.CurrentPrice?.LastPrice ?? 0;
			if (basePrice == 0) {
				basePrice = pos.Net.Price;
			}

			var fixedQat = pos.Net.Volume;

			List<IOrder> orders = new List<IOrder>();
			foreach (var o in Global.Client.Orders.Get()) {
				// Candidates are working non-market orders, or filled stop orders, that have a
				// price and match the contract ID and account spec. For a long position, orders
				// above the base count as take-profit and orders at or below it count as stop. For
				// a short position the sides are reversed.
				if ((o.CurrentState.IsWorking() && !o.IsMarketOrder) ||
				    (o.CurrentState == OrderState.Filled && o.Type == OrderType.Stop))
					if (o.Price != null && o.Contract.ID.Equals(pos.Contract.ID) && o.Account.Spec == pos.Account.Spec)
						if (((fixedQat > 0 && basePrice < o.Price) ||
						     (fixedQat < 0 && basePrice > o.Price)) == isTp)
							orders.Add(o);
			}
			// Nearest prices come first, so exits are used from the closest level outward until
			// the position is covered.
			orders.Sort((IOrder o1, IOrder o2) => {
						double diff1 = Math.Abs(o1.Price.Value - basePrice);
						double diff2 = Math.Abs(o2.Price.Value - basePrice);
						return diff1.CompareTo(diff2);
					});

			fixedQat = Math.Abs(fixedQat);
			var remainingQat = fixedQat;
			var origQat = remainingQat;
			var worstPrice = -fixedQat*basePrice;
			foreach (var o in orders) {
				var oqat = o.Quantity - o.Fills.TotalQuantity;
				// Orders on the same side as the position add to the quantity that must be exited,
				// and their price is subtracted. Opposite-side orders close up to the remaining
				// quantity.
				if ((pos.Net.Volume > 0) == (o.Side == OrderSide.Buy)) {
					fixedQat += oqat;
					worstPrice -= o.Price.Value * oqat;
					remainingQat += oqat;
				} else {
					var qat = Math.Min(oqat, fixedQat);
					worstPrice += o.Price.Value * qat;
					fixedQat -= qat;
					if (fixedQat == 0) {
						break;
					}
				}
			}

			// For example, long 2 at base 100 with sells of 1 at 102 and 1 at 104 gives -200 + 102
			// + 104 = 6, so 6 / 2 = 3. The offset is +3 because this is a long take-profit.
			if (fixedQat == 0) {
				var wp = Math.Abs(worstPrice/remainingQat);
				if ((Position.Net.Volume > 0) != isTp) {
					wp = -wp;
				}

				return new ExitLevel(Position, isTp, wp, Position.Net.Volume, orders, _options);
			} else if (fixedQat < Math.Abs(Position.Net.Volume)) {
				worstPrice -= fixedQat * basePrice;
				remainingQat -= fixedQat;
				var wp = Math.Abs(worstPrice / remainingQat);
				if ((Position.Net.Volume > 0) != isTp) {
					wp = -wp;
				}

				return new ExitLevel(Position, isTp, wp, fixedQat, orders, _options);
			}

			// When no order reduces the quantity, for example when there are no candidate orders,
			// the level is NaN and is shown as blank or "NOSTOP".
			return new ExitLevel(Position, isTp, double.NaN, fixedQat, orders, _options);
		}
	}
}
