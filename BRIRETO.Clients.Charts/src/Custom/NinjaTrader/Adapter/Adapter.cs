/*
 * Defines the interfaces of a market connection adapter: connecting and instrument lookup, plus
 * specialised adapters that add a navigator form, a contract list or tick simulation. Separate
 * interfaces cover market data, depth, orders, order changes, bars and fundamental data.
 */
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;
using System.Collections;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Adapter;

public interface IAdapter
{
	void Connect();

	void Disconnect();

	void InstrumentLookup(Instrument instrumentTemplate);
}

public interface IMbtAdapter : IAdapter
{
	Form NavigatorForm();
}

public interface IPatsAdapter : IAdapter
{
	ArrayList GetContracts();
}

public interface ISimulationAdapter : IAdapter
{
	bool Enabled { get; set; }

	void TriggerNTicks(int ticks);
}

public interface IMarketData
{
	void Subscribe(MarketData marketData);

	void Unsubscribe(MarketData marketData);
}

public interface IMarketDepth
{
	void Subscribe(MarketDepth marketDepth);

	void Unsubscribe(MarketDepth marketDepth);
}

/// <summary>
/// Inside this namespace, IOrder means this order-submission interface, not the Cbi one of the same
/// name, because the enclosing namespace is searched before using directives.
/// </summary>
public interface IOrder
{
	void Submit(Order order);

	void Remap(Order oldOrder, Order newOrder);

	void Cancel(Order order);
}

public interface IOrderChange
{
	void Change(Order order);
}

public interface IBars
{
	void Request(Bars bars);
}

public interface IFundamentalData
{
	void Subscribe(FundamentalData fundamentalData);

	void Unsubscribe(FundamentalData fundamentalData);
}
