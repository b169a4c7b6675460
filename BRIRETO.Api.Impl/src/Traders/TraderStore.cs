/*
 * Stores traders under two keys, user ID and name, so both lookups reach one object. Remove finds
 * the trader by ID to learn the name needed to drop both keys and ignores an unknown ID; the
 * parameterless Get returns a copied list.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Utils.Structures;
using BRIRETO.Api.Users;
using LanguageExt;

namespace BRIRETO.Api.Impl.Traders
{
	internal class TraderStore : ITraders
	{
		private readonly IDoubleKeyedDictionary<UserID, string, Trader> _traders = new DoubleKeyedDictionary<UserID, string, Trader>();

		public IEnumerable<Trader> Get()
		{
			return _traders.Values.ToList();
		}

		public Option<Trader> Get(string name)
		{
			return _traders.Get(name);
		}

		public Option<Trader> Get(UserID id)
		{
			return this._traders.Get(id);
		}

		public void Add(Trader trader)
		{
			_traders.Add(trader.ID, trader.Name, trader);
		}

		public void Remove(BRIRETO.Api.Users.UserID id)
		{
			_traders.Get(id).IfSome(t =>
			{
				_traders.Remove(t.ID, t.Name);
			});
		}

		public void Clear()
		{
			_traders.Clear();
		}
	}
}
