/*
 * Holds the fills of the orders passed to SetOrders that match a filter parsed from an
 * underscore-separated string, indexed by position. Setting Filter parses the fields, stores them
 * and reloads the fill list from the current orders. TryAdd appends one new fill when its order
 * passes the same check. SetOrders does not reload, so Filter must change or Load must be called
 * to pick up new orders.
 */
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Clients.DdeApi.Classes;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Api.Orders;

internal class ExecList
{
    private bool _bySide;
    private OrderSide side;
    public string Filter
    {
        get { return _filterStr; }
        set
        {
            if (_filterStr != value)
            {
                _filterStr = value;
                _filter = _filterStr.Split('_');
                // загрузка данных в фильтры
                if (_filter.Length > 2 && _filter[2] != "EMPTY")
                {
                    var v = _filter[2];
                    _date = new(int.Parse(v.Substring(0, 4)), int.Parse(v.Substring(5, 2)), int.Parse(v.Substring(8, 2)));
                }
                else
                {
                    _date = DateTime.MinValue;
                }
                if (_filter.Length > 3 && _filter[3] != "EMPTY")
                {
                    var v = _filter[3];
                    var sec = 0;
                    // Field 3 holds hours and minutes at offsets 0 and 3, with seconds at offset 6
                    // only for an eight-character value. A five-character value therefore gives
                    // seconds of zero.
                    if (v.Length == 8)
                    {
                        sec = int.Parse(v.Substring(6, 2));
                    }
                    _time = new TimeSpan(int.Parse(v.Substring(0, 2)), int.Parse(v.Substring(3, 2)), sec);
                }
                else
                {
                    _time = TimeSpan.FromDays(0);
                }
                if (_filter.Length > 4 && _filter[4] != "EMPTY")
                {
                    _symbol = _filter[4];
                }
                else
                {
                    _symbol = string.Empty;
                }
                // Field 4 is the base symbol and field 6 the exchange name; fields 0, 1 and 5 are
                // not read here.
                if (_filter.Length > 6 && _filter[6] != "EMPTY")
                {
                    _exchange = _filter[6];
                }
                else
                {
                    _exchange = string.Empty;
                }
                if (_filter.Length > 7 && _filter[7] != "EMPTY")
                {
                    _bySide = true;
                    // A side other than BUY or SELL, in any letter case, throws before Load,
                    // leaving the new filter text and earlier fields stored.
                    if (_filter[7].ToUpper() == "SELL")
                        side = OrderSide.Sell;
                    else if (_filter[7].ToUpper() == "BUY")
                        side = OrderSide.Buy;
                    else
                        throw new Exception("Unknown action: " + _filter[7]);
                }
                else
                    _bySide = false;

                Load();
            }
        }
    }

    public void SetOrders(IReadOnlyList<IOrder> orders) {
        _orders = orders;

    }

    private IReadOnlyList<IOrder> _orders = new List<IOrder>();

    public void Load()
    {
        _fills.Clear();
        _orders
            .Where(ExecFilter)
            .SelectMany(o => o.Fills)
            .ForEach(f => _fills.Add(f));
    }
    private bool ExecFilter(IOrder order)
    {
        if (!_bySide || _bySide && order.Side == side)
            if (_symbol == string.Empty || _symbol == order.Contract.BaseSymbol)
                if (_exchange == string.Empty || _exchange == order.Contract.Exchange.Name)
                    if (_date == DateTime.MinValue || order.Timestamp.Date == _date.Date)
                        if (_time.Hours == 0 && _time.Minutes == 0 || _time.Hours == order.Timestamp.TimeOfDay.Hours && _time.Minutes == order.Timestamp.TimeOfDay.Minutes)
                            return true;
                        else return false;

        return false;
    }
    public bool TryAdd(IOrder order, IFill fill)
    {
        if (!ExecFilter(order))
            return false;

        _fills.Add(fill);
        return true;
    }

    public int Count => _fills.Count;
    public IFill this[string id]
    {
        get
        {
            // The first two characters of the id are skipped. An id of two prefix characters
            // followed by 3 returns the fourth fill, and an index past the end returns null.
            var index = int.Parse(id.Substring(2));
            if (index >= _fills.Count) return default!;
            return (_fills[index] as IFill)!;

        }
    }

    private string _filterStr = string.Empty;
    private string[] _filter = [];
    private readonly ArrayList _fills = [];
    private DateTime _date = DateTime.MinValue;
    private TimeSpan _time = new();
    private string _symbol = string.Empty;
    private string _exchange = string.Empty;
}
