/*
 * Public traders API: its events forward handler registration to the shared event objects, and its
 * lookups convert domain traders from the trader store into client ITrader objects. Categories is
 * the category API passed in, exposed unchanged.
 */
using System.Linq;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Subscriptions.Price;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Traders.Categories;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Users;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Traders
{
	internal class TradersApi : ITradersApi
	{
		private readonly ITraders _traders;
		private readonly ITradersChangedEvent _tradersChangedEvent;
		private readonly ITraderErrorEvent _traderErrorEvent;

		public event GFApiEventHandler<ConfigChangedEventArgs> TradersChanged
		{
			add { _tradersChangedEvent.TradersChanged += value; }
			remove { _tradersChangedEvent.TradersChanged -= value; }
		}

		public event GFApiEventHandler<TraderErrorEventArgs> TraderError
		{
			add { _traderErrorEvent.TraderError += value; }
			remove { _traderErrorEvent.TraderError -= value; }
		}

		public TradersApi(
			ITraders traders,
			ITradersChangedEvent tradersChangedEvent,
			ITraderErrorEvent traderErrorEvent,
			ITraderCategoriesApi traderCategoriesApi)
		{
			_traders = traders;
			_tradersChangedEvent = tradersChangedEvent;
			_traderErrorEvent = traderErrorEvent;
			Categories = traderCategoriesApi;
		}

		public ITraderCategoriesApi Categories { get;  }

		public System.Collections.Generic.IReadOnlyList<BRIRETO.Api.Traders.ITrader> Get()
		{
			// Each call converts every stored trader and returns them in a new list.
			return _traders.Get().Select(DomainToClientTransforms.ToClient).ToList();
		}

		public BRIRETO.Api.Traders.ITrader Get(string name)
		{
			// With no trader of that name, ValueUnsafe yields null because ITrader is an interface
			// type.
			return this._traders.Get(name).Map(DomainToClientTransforms.ToClient).ValueUnsafe();
		}
	}
}
