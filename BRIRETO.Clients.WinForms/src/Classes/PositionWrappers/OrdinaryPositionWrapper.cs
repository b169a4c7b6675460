/*
 * Wraps a position so it can be listed and sorted alongside other wrappers. Nearly every value
 * member passes straight through to the wrapped position, while the wrapper itself holds the
 * account, an optional parent and an error date. Time works out open and close times from the
 * fills when the position is detailed, and otherwise falls back to the position's date or cut-off.
 * CompareTo orders wrappers by contract, then account, detail flag, absolute net volume, date and
 * the IDs of the first two fills. Equality and hashing go only by the wrapped position, so
 * wrappers with different accounts or parents over the same position count as equal.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;
using BRIRETO.Api;

namespace BRIRETO.Clients.WinForms.Classes.PositionWrappers
{
	public class OrdinaryPositionWrapper : IPositionWrapper, IComparable, IComparable<IPositionWrapper>
	{
		public OrdinaryPositionWrapper(IPosition position) : this(new AccountOrBlock(position.Account), position) { }

		public OrdinaryPositionWrapper(IPosition position, IPositionWrapper parent) : this(new AccountOrBlock(position.Account), position, parent) { }

		public OrdinaryPositionWrapper(IAccountOrBlock accountOrBlock, IPosition position) : this(accountOrBlock, position, null) { }
		/// <summary>
		/// All public constructors chain here; parent may be null, but position and accountOrBlock
		/// must not be.
		/// </summary>
		OrdinaryPositionWrapper(IAccountOrBlock accountOrBlock, IPosition position, IPositionWrapper parent)
		{
			Position = position ?? throw new ArgumentNullException(nameof(position));
			Account = accountOrBlock ?? throw new ArgumentNullException(nameof(accountOrBlock));
			Parent = parent;
		}

		public IPosition Position { get; }

		public double CurrencyCostBasis => Position.CurrencyCostBasis;
		public double CostBasis => Position.CostBasis;
		public double CurrencyMarketValue => Position.CurrencyMarketValue;
		public double MarketValue => Position.MarketValue;


		public override bool Equals(object obj)
		{
			OrdinaryPositionWrapper t = obj as OrdinaryPositionWrapper;
			return t != null && Position.Equals(t.Position);
		}

		public override int GetHashCode() => Position.GetHashCode();

		public override string ToString() { return Account.DisplayName + " - " + Contract.Symbol; }

		#region IPosition implementation

		public virtual IReadOnlyList<IPositionFill> Fills => Position.Fills;

		public IAccountOrBlock Account { get; }

		public IContract Contract => Position.Contract;

		public IContract PositionContract => Position.PositionContract;

		public double RealizedCommissions => Position.RealizedCommissions;

		public double OpenCommissions => Position.OpenCommissions;

		public VolPrice Long => Position.Long;

		public VolPrice Short => Position.Short;

		public VolPrice Net => Position.Net;

		public VolPrice Prev => Position.Prev;

		public double CurrencyNetGain => Position.CurrencyNetGain;

		public double NetGain => Position.NetGain;

		public double CurrencyOTE => Position.CurrencyOTE;

		public double OTE => Position.OTE;

		public double CurrencyGain => Position.CurrencyGain;

		public double Gain => Position.Gain;

		public double CurrencySettlePnL => Position.CurrencySettlePnL;

		public double SettlePnL => Position.SettlePnL;

		public double CurrencyHypoPnL => Position.CurrencyHypoPnL;

		public double HypoPnL => Position.HypoPnL;

		public double MarketPrice => Position.MarketPrice;

		public DateTime Date => Position.Date;

		public string DisplayContractSymbol => Position.DisplayContractSymbol;

		public bool IsDetailed => Position.IsDetailed;

		public double ContractSize => Position.ContractSize;

		#endregion

		#region IPositionWrapper implementation

		/// <summary>
		/// Uses the base contract of PositionContract, not Contract.
		/// </summary>
		public ContractKind ContractKind => PositionContract.BaseContract.ContractKind;

		/// <summary>
		/// For example, a detailed flat position whose fills are stamped 9:00 and 11:30 gives an
		/// open time of 9:00 and a close time of 11:30; if it still had volume it would give only
		/// the 9:00 open.
		/// </summary>
		public virtual PositionTime Time
		{
            get
            {
				bool isFlat = Net.Volume == 0;
				if (Fills != null && Fills.Count > 0 && Fills[0].SourceFill != null)
				{
					if (IsDetailed)
					{
						DateTime start = Fills[0].SourceFill.Timestamp;
						if (!isFlat)
							return new PositionTime(start);
						DateTime closeOut = Fills[Fills.Count - 1].SourceFill.Timestamp;
						return new PositionTime(start, closeOut);
					}
					// A position that isn't detailed has no per-fill times, so its Date stands in
					// as the open time.
					return isFlat ? PositionTime.Empty : new PositionTime(Date);
				}
				// Without a first source fill, the position's CutOff serves as the open time.
				return isFlat ? PositionTime.Empty : new PositionTime(Position.CutOff);
			}
        }

		
		public DateTime ErrorDate { get; set; }

		public double InitialMargin => Position.InitialMargin;

		public double MaintenanceMargin => Position.MaintenanceMargin;

		public double CurrencyInitialMargin => Position.CurrencyInitialMargin;

		public double CurrencyMaintenanceMargin => Position.CurrencyMaintenanceMargin;

		public IPositionWrapper Parent { get; }

		/// <summary>
		/// The wrapper caches nothing itself, so it only passes the reset up to its parent.
		/// </summary>
		public void Reset()
		{
			Parent?.Reset();
		}

		/// <summary>
		/// The typed overload reads y.Contract, so y must be a non-null IPositionWrapper.
		/// </summary>
		public int CompareTo(object y) { return CompareTo(y as IPositionWrapper); }
		public virtual int CompareTo(IPositionWrapper y)
		{
			int compareResult = ContractComparer.Compare_(Contract, y.Contract);
			if (compareResult != 0)
				return compareResult;
			// Any other kind of wrapper with an equal contract always sorts after this one.
			OrdinaryPositionWrapper other = y as OrdinaryPositionWrapper;
			if (other == null)
				return -1;

			compareResult = Account.CompareTo(y.Account);
			if (compareResult != 0)
				return compareResult;

			compareResult = IsDetailed.CompareTo(other.IsDetailed);
			if (compareResult != 0)
				return compareResult;

			// Compares net size regardless of sign: long 5 and short 2 gives 3, and long 1 and
			// short 4 also gives 3, so those two tie and fall through to Date.
			compareResult = Math.Abs(Long.Volume - Short.Volume).CompareTo(Math.Abs(y.Long.Volume - y.Short.Volume));
			if (compareResult != 0)
				return compareResult;

			compareResult = Date.CompareTo(y.Date);
			if (compareResult != 0)
				return compareResult;

			// Index 1 is compared only when the index 0 IDs are equal. A missing fill or source
			// fill at index 1 leaves the ID from index 0 in place, so that side compares with its
			// first fill again. The loop reads Position.Fills directly, so an override of Fills
			// does not change the order.
			LanguageExt.Option<FillID> ourOpenedFillId = null;
			LanguageExt.Option<FillID> otherOpenedFillId = null;
			for (int i = 0; i < 2; ++i)
			{
				if (i < Position.Fills.Count && Position.Fills[i].SourceFill != null)
					ourOpenedFillId = Position.Fills[i].SourceFill.ID;
				if (i < other.Position.Fills.Count && other.Position.Fills[i].SourceFill != null)
					otherOpenedFillId = other.Position.Fills[i].SourceFill.ID;
				compareResult = ourOpenedFillId.CompareTo(otherOpenedFillId);
				if (compareResult != 0)
					break;
			}

			return compareResult;
		}
		#endregion

	}
}
