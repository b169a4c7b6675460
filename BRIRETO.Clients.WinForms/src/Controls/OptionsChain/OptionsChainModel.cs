using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Controls.OptionsChain
{
    /// <summary>One row of an options chain: the call and the put of one strike (or expiration) of a group.</summary>
    public class ChainItem
    {
        public IContract CallContract { get; set; }
        public IContract PutContract { get; set; }
        public string GroupName { get; set; }

        public IContract Contract => CallContract ?? PutContract;
        public double Strike => Contract?.Strike ?? 0;

        public ChainItem Clone() => (ChainItem)MemberwiseClone();
    }

    /// <summary>The rows shown, in the order added (null rows head the groups).</summary>
    public class OptionsChainList : BaseExtList<ChainItem>
    {
        /// <summary>Redraws the rows that show the contract (its price or greeks changed).</summary>
        public void Changed(IContract contract)
        {
            for (var i = 0; i < Count; i++)
                if (this[i] != null && (Equals(this[i].CallContract, contract) || Equals(this[i].PutContract, contract)))
                    ChangedAt(i);
        }
    }

    /// <summary>A money amount in the contract's own currency.</summary>
    public class ContractCurrencyColumn : Column<IContract, double>
    {
        public ContractCurrencyColumn(string title, Field<IContract, double>.ReadCallback readCallback) : base(title, readCallback)
        {
        }

        public override string GetString(IContract item) => item == null ? string.Empty : MoneyFuncs.ToString(item.Currency?.Name, Get(item));
    }

    /// <summary>
    /// Sorts the options of an underlying into rows: grouped by one column of the contract
    /// (expiration or strike), one row per value of the other, the call and the put side by side.
    /// </summary>
    public class OptionChainBuilder<TGroup, TItem> : IOptionChainBuilder
    {
        private readonly Column<IContract, TItem> _itemColumn;
        private readonly Column<IContract, TGroup> _groupColumn;
        private readonly string _name;
        private readonly SortedDictionary<TGroup, SortedDictionary<TItem, ChainItem>> _items = new SortedDictionary<TGroup, SortedDictionary<TItem, ChainItem>>();

        public OptionChainBuilder(Column<IContract, TItem> itemColumn, Column<IContract, TGroup> groupColumn, string name)
        {
            _itemColumn = itemColumn;
            _groupColumn = groupColumn;
            _name = name;
            ItemColumn = itemColumn.GetComposite(new Column<ChainItem, IContract>(name, i => i?.Contract))
                .CreateConditional(i => i?.Contract != null);
        }

        public IColumn<ChainItem> ItemColumn { get; }

        public IEnumerable<ChainItem> Values => _items.Values.SelectMany(group => group.Values);

        public void AddItem(IContract contract)
        {
            var group = _groupColumn.Get(contract);
            if (!_items.TryGetValue(group, out var rows))
                _items.Add(group, rows = new SortedDictionary<TItem, ChainItem>());
            var key = _itemColumn.Get(contract);
            if (!rows.TryGetValue(key, out var row))
                rows.Add(key, row = new ChainItem { GroupName = _groupColumn.GetString(contract) });
            if (contract.IsPut)
                row.PutContract = contract;
            else
                row.CallContract = contract;
        }

        public void Clear() => _items.Clear();

        public override string ToString() => BRIRETO.WinForms.Classes.Resources.Localize(_name);
    }

    /// <summary>
    /// The columns of the chain: the quote columns of the calls, the center column, the quote
    /// columns of the puts (only one side for Calls or Puts, after the center column).
    /// </summary>
    public class OptionsChainView : ExtView<ChainItem>
    {
        private readonly List<OptionChainColumnType> _types = new List<OptionChainColumnType>();
        private bool _greeks, _showSymbolColumn;
        private OptionChainType _type = OptionChainType.CallsPuts;
        private IColumn<ChainItem> _centerColumn;

        public delegate void PopulateHandler(IContract contract, bool isBid);

        /// <summary>A bid or ask of an option was chosen to fill an order ticket.</summary>
        public event PopulateHandler Populate;

        public OptionsChainView()
        {
            Rebuild();
        }

        public bool Greeks
        {
            get => _greeks;
            set { _greeks = value; Rebuild(); }
        }

        public bool ShowSymbolColumn
        {
            get => _showSymbolColumn;
            set { _showSymbolColumn = value; Rebuild(); }
        }

        public OptionChainType Type
        {
            get => _type;
            set { _type = value; Rebuild(); }
        }

        public IColumn<ChainItem> CenterColumn
        {
            get => _centerColumn;
            set { _centerColumn = value; Rebuild(); }
        }

        public OptionChainColumnType GetColumnType(int index) =>
            index >= 0 && index < _types.Count ? _types[index] : OptionChainColumnType.Center;

        internal void RaisePopulate(IContract contract, bool isBid) => Populate?.Invoke(contract, isBid);

        private void Rebuild()
        {
            Columns.Clear();
            _types.Clear();
            var quotes = new OptionsContractView(_greeks, _showSymbolColumn);
            if (_type == OptionChainType.CallsPuts)
                AddSide(quotes, OptionChainColumnType.Call);
            if (_centerColumn != null)
            {
                AddColumns(_centerColumn);
                _types.Add(OptionChainColumnType.Center);
            }
            if (_type == OptionChainType.Calls)
                AddSide(quotes, OptionChainColumnType.Call);
            if (_type != OptionChainType.Calls)
                AddSide(quotes, OptionChainColumnType.Put);
        }

        private void AddSide(OptionsContractView quotes, OptionChainColumnType side)
        {
            Func<ChainItem, IContract> read = side == OptionChainColumnType.Call
                ? (Func<ChainItem, IContract>)(i => i?.CallContract)
                : i => i?.PutContract;
            var outer = new Column<ChainItem, IContract>(side.ToString(), i => read(i));
            var columns = quotes.Columns.Where(c => !(c is ThisColumn<IContract>))
                .Select(c => c.GetComposite(outer).CreateConditional(i => read(i) != null)).ToList();
            AddColumns(columns);
            _types.AddRange(columns.Select(c => side));
        }
    }
}
