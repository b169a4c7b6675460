/*
 * Models one allocation instruction: an account or external account, a contract, a lot count, a
 * price and a status. When built from a block item, a fill from an earlier business day makes it
 * read-only. It also works out the residual left when the requested price can only be reached
 * through tick-aligned prices, and it orders instructions by account, external account, contract
 * and price.
 */
using System;

using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Api.PostAllocation;
using BRIRETO.Domain.Common;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
	public class Instruction : IComparable<Instruction>
	{
		public Instruction()
		{
			Status = InstructionStatus.New;
		}

		public Instruction(IPostAllocationBlockItem abItem, IContract contract, IFill liveFill)
		{
			Account = abItem.Account;
			if (abItem.ExternalAccount != null)
			{
				ExternalAccount = new ExternalAccount(abItem.ExternalAccount.Spec,
									Global.Client.ClearingHouses.Get(abItem.ExternalAccount.ClearingHouseID),
									abItem.ExternalAccount.FirmID);
			}
			Contract = contract;
			Qty = abItem.Lots;
			Price = abItem.AllocationPrice;
			Status = liveFill == null || IsTodayFill(liveFill) ? 
								InstructionStatus.New : InstructionStatus.ReadOnly;
		}

		public IAccount Account { get; set; }

		public ExternalAccount ExternalAccount { get; set; }

		public IContract Contract { get; set; }

		public int Qty { get; set; }

		public double Price { get; set; }

		public InstructionStatus Status { get; set; }

		public double GetResidual(bool buy)
		{
			// The residual is the reachable price minus the requested price, times the contract
			// size. The view skips this when Qty is not positive, since CalculateReachablePrice
			// divides by the quantity.
			return
				(CalculateReachablePrice(Qty, Price, Contract.TickSize, buy) - Price)*
				Contract.ContractSize;
		}

		private double CalculateReachablePrice(
			int freeQty, 
			double avgPrice, 
			double tickSize, 
			bool buy)
		{
			// The quantity cancels, so this equals avgPrice.
			var reachedAvgPrice = freeQty*avgPrice/freeQty;

			var ratioRateUpPrice = 
				MathExt.RoundFillPrice(
					reachedAvgPrice, 
					tickSize, 
					true);
			var ratioRateDownPrice = 
				MathExt.RoundFillPrice(
					reachedAvgPrice, 
					tickSize, 
					false);

			// These are the lots priced at the lower tick price, and the rest go at the upper one.
			// With ticks at 100 and 101 and 10 lots at 100.3, this gives 7 lots at 100 and 3 at
			// 101, averaging exactly 100.3.
			var calcUpQty =
				(int) Math.Max(
					Math.Floor(
						freeQty*(ratioRateUpPrice - reachedAvgPrice)/tickSize), 0);
			var calcDownQty =
				freeQty - calcUpQty;

			var ratioRateProfitPrice =
				((calcUpQty*ratioRateDownPrice) +
				 (calcDownQty*ratioRateUpPrice))/
				freeQty;

			// Moves one lot to the upper price when a buy would come out below the average, or to
			// the lower price when a sell would come out above it.
			if (buy && MathExt.LessDouble(ratioRateProfitPrice, avgPrice) &&
				(calcUpQty > 0))
			{
				calcDownQty++;
				calcUpQty--;
			}
			else if (!buy && MathExt.LessDouble(avgPrice, ratioRateProfitPrice) &&
				(calcDownQty > 0))
			{
				calcDownQty--;
				calcUpQty++;
			}

			ratioRateProfitPrice =
				((calcUpQty*ratioRateDownPrice) +
				 (calcDownQty*ratioRateUpPrice))/
				freeQty;

			return ratioRateProfitPrice;
		}

		private bool IsTodayFill(IFill fill)
		{
			return GetBusinessDay(fill.Timestamp.ToLocalTime()) == GetBusinessDay(DateTime.Now);
		}

		private DateTime GetBusinessDay(DateTime timestamp)
		{
			var date = timestamp.Date;
			// Times past the contract's stop time count toward the next day, so with a stop at
			// 17:00 a fill at 18:00 belongs to the following business day.
			return date.AddDays(timestamp > (timestamp.Date + Contract.BaseContract.StopTime) ? 1 : 0);

		}
		public int CompareTo(Instruction other)
		{
			var result = NullCompare(Account, other.Account, acc => acc.Spec);
			if (result != 0) return result;

			result = NullCompare(ExternalAccount, other.ExternalAccount, acc => acc.Spec);
			if (result != 0) return result;

			result = NullCompare(Contract, other.Contract, contract => contract);
			if (result != 0) return result;

			return Price.CompareTo(other.Price);
		}

		public int NullCompare<T>(T val1, T val2, Func<T, IComparable> getter) where T: class
		{
			// Two nulls compare equal and a set value sorts before a missing one; the getter runs
			// only when both values are set.
			var result = (val1 == null).CompareTo(val2 == null);
			if (result == 0 && val1 != null)
			{
				result = getter(val1).CompareTo(getter(val2));
			}

			return result;
		}

		public Instruction Split()
		{
			// Keeps the account and contract but starts over with zero quantity and price and
			// status New.
			return new Instruction
			{
				Account = Account,
				ExternalAccount = ExternalAccount,
				Contract = Contract
			};
		}

		internal Instruction Clone()
		{
			return new Instruction
			{
				Account = Account,
				Contract = Contract,
				ExternalAccount = ExternalAccount,
				Price = Price,
				Qty = Qty,
				Status = Status
			};
		}
	}
}
