namespace BRIRETO.Domain.OrderStrategies.Values
{
	public interface IContractKey
	{
		int ID { get; }

		bool Pit { get; }
	}

	public interface IContract
	{
		string Symbol { get; }

		double TickSize { get; }

		bool IsICE { get; }

		ContractKind ContractKind { get; }

		IContractKey Key { get; }
	}

	public interface IOrderDraft
	{
		double OrderPrice { get; }

		double OrderPrice2 { get; }

		int OrderQuantity { get; }

		OrderType OrderType { get; }

		bool Held { get; set; }
	}

	public interface IOrderVersion
	{
		OrderFlags Flags { get; }

		OrderType Type { get; }

		double Price { get; }

		double Price2 { get; }

		int Quantity { get; }
	}

	public interface IOrderCommand
	{
		CommandType Type { get; }
	}
}
