/*
 * Shows base contracts in a grid with columns for symbol, description, currency, exchange, group,
 * type, session start and stop times, and tick size. Currency and group use ?., so a contract
 * without them shows a blank cell. Two nested classes supply custom text: ContractTypeStyle maps
 * contract types to short names, and TickColumn prints the tick size in the contract's price
 * format.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Views.Views
{
	public class BaseContractView : ExtView<IBaseContract>
	{
		public BaseContractView()
			: base(ThisColumn,
				new Column<string>("Symbol", bc => bc.Symbol),
				new Column<string>("Description", bc => bc.Description),
				new Column<string>("Currency", bc => bc.Currency?.Name),
				new Column<Exchange>("Exchange", bc => bc.Exchange),
				new Column<string>("Group", bc => bc.ContractGroup?.Name),
				new Column<ContractType>("Type", Singleton<ContractTypeStyle>.Instance, bc => bc.Type),
				new Column<System.TimeSpan>("Start Time", bc => bc.StartTime),
				new Column<System.TimeSpan>("Stop Time", bc => bc.StopTime),
				new TickColumn())
		{
		}

		public class ContractTypeStyle : ColumnStyle<ContractType>
		{
			/// <summary>
			/// Electronic is shortened to E, while Pit, SBS and Routed keep their own names.
			/// </summary>
			private static readonly SortedList<ContractType, string> ContractTypeNames = new SortedList<ContractType, string>()
				{
					{ContractType.Electronic, "E"},
					{ContractType.Pit, "Pit"},
					{ContractType.SBS, "SBS"},
					{ContractType.Routed, "Routed"}
				};

			public ContractTypeStyle() : base(new NamedFormatter<ContractType>(ContractTypeNames, false)) { }
		}

		public class TickColumn : Column<IBaseContract>
		{
			/// <summary>
			/// The column's value is the contract itself, so GetString can read several of its
			/// members.
			/// </summary>
			public TickColumn() : base("Tick Size", bc => bc)
			{
			}

			public override string GetString(IBaseContract item)
			{
				// Takes the tick size of the first listed contract, or 1 when there is none. The
				// same number is passed as both the tick step and the value, so the tick size is
				// printed as a price in the contract's format.
				double tickSize = item.Contracts.FirstOrDefault()?.TickSize ?? 1;
				return Global.Client.Strings.PriceToString(item.PriceFormat, item.PriceMultiplier, tickSize, tickSize);
			}
		}
	}
}
