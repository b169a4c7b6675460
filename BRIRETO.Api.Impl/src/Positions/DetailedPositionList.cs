/*
 * Keeps one account's chronological positions per contract and a map of each contract's current
 * open position, and routes fills through BasicPairing to update both. Fills are ordered by ID and
 * wrapped as signed FillPositionFill values. A carried-over previous position enters the same path
 * as a single PrevPositionFill. OpenPositions mirrors, per contract and account, only the open
 * positions whose net volume is not zero.
 */
using BRIRETO.Api.Positions;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Api.Impl.Utils.Structures;
using BRIRETO.Api.Options;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Accounts;

namespace BRIRETO.Api.Impl.Positions
{
	/// <summary>
	/// Represents list of positions that have been opened/closed during the day.
	/// individual items in the list are chronological list of all positions from the very open one
	/// to the one that is closed (signalled when the net volume equals to 0).
	/// </summary>
	class DetailedPositionList
	{
		private readonly KeyedList<Contract, IList<Position>> _positions = new KeyedList<Contract, IList<Position>>();
		/// <summary>
		/// A contract has at most one open position here. That position is also the latest entry in
		/// its history list.
		/// </summary>
		private readonly Dictionary<Contract, Position> _openPositions = new Dictionary<Contract, Position>();
		private readonly Func<OptionsPLCalculationMode> _getPLMode;
		private readonly IApiLog _log;

		internal Account Account { get; }
		internal IEnumerable<KeyValuePair<Contract, IList<Position>>> Pairs => _positions.Pairs;

		internal DetailedPositionList(Account account, Func<OptionsPLCalculationMode> getPLMode, IApiLog log)
		{
			_getPLMode = getPLMode;
			_log = log;
			Account = account;
		}

		internal IEnumerable<Position> Positions => _positions.SelectMany(p=>p);

		public void Add(Contract contract, IList<Position> detailedPositions) => _positions.Add(contract, detailedPositions);

		public void AddPosition(Contract contract, Position position) => Get(contract).Add(position);
		
		public IList<Position> Get(Contract contract)
		{
			return _positions.Lookup(contract, () => new List<Position>());
		}

		public Option<Position> LookupOpenPosition(Contract contract)
		{
			return _openPositions.Lookup(contract);
		}

		public Option<Position> LookupValidOpenPosition(Contract contract)
		{
			var position = _openPositions.Lookup(contract);
			// An open entry that has gone flat counts as absent.
			return position.Where(p => p.Net.Volume != 0);
		}

		public void SetOpenPosition(Position position) => _openPositions[position.Contract] = position;

		public void RemoveOpenPosition(Contract contract) => _openPositions.Remove(contract);

		internal void AddPrevPosition(Contract contract, VolPrice prev) =>
			BasicPairing.Pair(this, contract, _getPLMode, new PrevPositionFill(prev).Yield());

		internal IList<Position> AddFills(Contract contract, IEnumerable<Fill> fills)
		{
			// Ordering by ID sets the sequence in which pairing offsets fills against earlier
			// ones.
			return BasicPairing.Pair(this, contract, _getPLMode, fills.OrderBy(fill => fill.ID)
					.Select(fill => new FillPositionFill(fill)));
		}

		internal void ClearContract(Contract contract)
		{
			// Both stores are cleared, so the next fill for the contract starts a new position.
			_positions.Remove(contract);
			_openPositions.Remove(contract);
		}
	}

	internal class FillPositionFill : PositionFill
	{
		public Fill SourceFill { get; }

		/// <summary>
		/// The quantity is signed: buys are positive and sells negative, and the sign flips for a
		/// CompoundLegSell fill. A buy order with a CompoundLegSell fill of 5 gives -5.
		/// </summary>
		public FillPositionFill(Fill fill)
			: this((fill.Order.IsBuySide ? 1 : -1) * (fill.Type == Values.Orders.FillType.CompoundLegSell ? -1 : 1) * fill.Quantity, fill.Price, fill)
		{

		}

		private FillPositionFill(int quantity, double price, Fill fill) : base(quantity, price)
		{
			if (fill == null)
				throw new ArgumentNullException(nameof(fill));
			SourceFill = fill;
		}

		internal override PositionFill Split(int newPositionQty)
		{
			// The requested size is unsigned and takes this fill's sign. Example: -7 split at 5
			// keeps -5 here and returns -2.
			newPositionQty *= Math.Sign(Quantity);

			var newPositionFill = new FillPositionFill(Quantity - newPositionQty, Price, SourceFill);

			Quantity = newPositionQty;

			return newPositionFill;
		}
	}

	internal class OpenPositions : IOpenPositions
	{
		private readonly SortedList<Contract, SortedList<Account, Position>> _openPositions = new SortedList<Contract, SortedList<Account, Position>>();

		public void Clear() => _openPositions.Clear();

		public SortedList<Account, Position> Get(Contract contract)
		{
			return _openPositions.Lookup(contract, () => new SortedList<Account, Position>());
		}

		public void Update(Contract contract, Account account)
		{
			Action<Position> positionFound = position => { Get(contract)[account] = position; };
			Action positionNotFound = () => { Get(contract).Remove(account); };
			// The account's entry is set when a non-flat open position exists, and removed
			// otherwise.
			account.DetailedPositions.LookupValidOpenPosition(contract).Match(positionFound, positionNotFound);
		}
	}
}
