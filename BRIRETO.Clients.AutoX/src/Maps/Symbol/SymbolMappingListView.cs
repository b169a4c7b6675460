/*
 * Maps TS symbols to TORLAFEN symbols, each with an optional continuous symbol and a multiplier,
 * and edits them in a list view. Mappings compare only by TS, and AccountMapping.Find relies on
 * this when it binary searches. SymbolMappingExtList writes edits back into the list it loaded.
 * The view adds a Description column looked up through the connected client.
 */
using System;

using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;

using System.Collections.Generic;

using System.Xml.Serialization;

using BRIRETO.Api;

namespace BRIRETO.Clients.AutoX.Maps.Symbol
{
	[XmlSerializable]
	public class SymbolMapping : IComparable<SymbolMapping>
	{
		public string TS = string.Empty;
		public string TORLAFEN = string.Empty;
		public string Continuous = string.Empty;
		public double Multiplier = 1.0;

		public SymbolMapping() { }

		public SymbolMapping(string symbol)
		{
			// A mapping built from one symbol maps that symbol to itself with multiplier 1, so
			// IsDefault is true. For example, new SymbolMapping("ES") gives TS and TORLAFEN both
			// "ES".
			TS = TORLAFEN = symbol;
			Multiplier = 1.0;
		}

		public bool IsDefault { get { return (TS == TORLAFEN && 1.0 == Multiplier && string.IsNullOrEmpty(Continuous)); } }

		public int CompareTo(SymbolMapping other)
		{
			return TS.CompareTo(other.TS);
		}
	}

	public class SymbolMappingExtList : ExtList<SymbolMapping>
	{
		List<SymbolMapping> _symbolMapping;

		public void Load(List<SymbolMapping> symbolMapping)
		{
			_symbolMapping = symbolMapping;

			base.Load(symbolMapping);
		}

		/// <summary>
		/// Works the same way as the extended map list: it does nothing before Load, and otherwise
		/// refills the loaded list and sorts it by TS.
		/// </summary>
		internal void Store()
		{
			if (null != _symbolMapping)
			{
				_symbolMapping.Clear();
				_symbolMapping.AddRange(this);
				_symbolMapping.Sort();
			}
		}
	}

	public class SymbolMappingExtView : ExtView<SymbolMapping>
	{
		private static ITalriTia Client => Global.Client;

		public SymbolMappingExtView() :
			base(
				ThisColumn,
				new Column<string>("AutoX", sm => sm.TS),
				new Column<string>("TORLAFEN", sm => sm.TORLAFEN),
				new Column<string>("Continuous", sm => sm.Continuous),
				new Column<double>("Multiplier", sm => sm.Multiplier),
				new Column<string>("Description",
				                   sm =>
				                   {
					                   // With no client or no live connection, the description
					                   // stays empty. Otherwise the contract is looked up by
					                   // TORLAFEN, and "Unknown" is shown if none is found.
					                   if (null == Client || !Client.Connection.Aggregate.IsConnected)
						                   return string.Empty;

					                   var contract = Client.Contracts.Base.Get(sm.TORLAFEN);
					                   return null != contract
						                          ? contract.Description
						                          : "Unknown";
				                   }))
		{
		}
	}

	public class SymbolMappingListView : EditableListView<SymbolMapping, SymbolMappingExtList>
	{
		public SymbolMappingListView() : base(new SymbolMappingExtView())
		{
		}
	}
}
