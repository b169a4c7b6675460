/*
 * Keeps one exit strategy per position, keyed by the position's contract key together with its
 * account or allocation block. Strategies are registered and queried by position wrapper, and
 * removed either by position or by an order on the same contract and account or block.
 * ClearExitStrategies drops them all.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Strategy.Exit;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class ExitStrategiesHub
    {
        private readonly Dictionary<PositionKey, SimpleExitStrategy> _exitStrategies = new Dictionary<PositionKey, SimpleExitStrategy>();

        public void RegisterExitStrategy(IPositionWrapper position, SimpleExitStrategy strategy)
        {
            // Null arguments are ignored here, while unregistering and querying by position throw
            // on null.
            if (position == null || strategy == null) return;
            var key = new PositionKey(position);
			// The indexer replaces any strategy already registered for the same key.
			_exitStrategies[key] = strategy;
        }

		public void UnregisterExitStrategy(IPositionWrapper position)
        {
            if (position == null) throw new ArgumentNullException(nameof(position));

            var key = new PositionKey(position);
			_exitStrategies.Remove(key);
        }

		public void UnregisterExitStrategy(IOrder order)
		{
			// An order's key uses its allocation block when it has one, else its account. It
			// matches a position's key only when both the Spec and the contract key are equal.
			var key = new PositionKey(order);
			_exitStrategies.Remove(key);
		}

		public bool ExitStrategyRegistered(IPositionWrapper position)
        {
            if (position == null) throw new ArgumentNullException(nameof(position));

            var key = new PositionKey(position);
			return _exitStrategies.ContainsKey(key);
        }

		public void ClearExitStrategies()
		{
			_exitStrategies.Clear();
		}

		private class PositionKey
		{
			public PositionKey(IPositionWrapper position) : this(PositionExitContractKey.Create(position), position.Account)
			{
			}

			public PositionKey(IOrder order) : this(PositionExitContractKey.Create(order), order.AllocationBlock != null ? new AccountOrBlock(order.AllocationBlock) : new AccountOrBlock(order.Account))
            {
            }
			
			private PositionKey(string contractKey, IAccountOrBlock aorB)
			{
				_contractKey = contractKey;
				_aorB = aorB;
			}

			private string Spec
			{
				get { return _aorB.Spec; }
			}

			public override string ToString()
			{
				return "SPEC: " + Spec + ", CKEY: " + _contractKey;
			}
			
			public override int GetHashCode()
			{
				// Hashes only the contract key. This is consistent with Equals, since equal keys
				// always share that key. The same contract in different accounts shares a hash but
				// stays a separate entry.
				return _contractKey.GetHashCode();
			}

			public override bool Equals(object obj)
			{
				var other = obj as PositionKey;

				// Compares the account or block by its Spec string, so two different wrapper
				// objects with the same Spec count as the same key.
				return other != null && Spec == other.Spec && _contractKey == other._contractKey;
			}

			private readonly IAccountOrBlock _aorB;
			private readonly string _contractKey;
		}
	}
}
