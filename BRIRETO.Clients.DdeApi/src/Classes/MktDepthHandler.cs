/*
 * Serves one order-book level of a contract's market depth as a DDE item.
 */
namespace BRIRETO.Clients.DdeApi.Classes;
using Api;
using Api.Contracts;

/// <summary>
/// Marked non-constant at class level, so Size and Price, which carry no attribute of their own,
/// are read again on every execution.
/// </summary>
[Constant(false)]
public class MktDepthHandler : DdeHandler
{
    internal MktDepthHandler(AdvisedValue value, Definition def) : base(value, def)
    {
        if (value.Params[0] != "REQ")
        {
            // The second parameter is a level index and a side, such as 0_ASK; any side text other
            // than ASK selects the bid.
            var line = value.Params[1];
            var p = line.IndexOf("_");
            _index = int.Parse(line.Substring(0, p));
            _ask = line.Substring(p + 1) == "ASK";
        }
    }

    public override bool Valid => true;
    private IContract? Contract => Core as IContract;

    public string MktMaker => string.Empty;

    /// <summary>
    /// A level beyond the current book depth reports 0 rather than failing.
    /// </summary>
    public int Size => _ask
            ? (_index < Contract!.DOM.AskSizes.Count ? (int)Contract.DOM.AskSizes[_index] : 0)
            : (_index < Contract!.DOM.BidSizes.Count ? (int)Contract.DOM.BidSizes[_index] : 0);

    public double Price => _ask
            ? (_index < Contract!.DOM.AskLevels.Count ? Contract.DOM.AskLevels[_index] : 0)
            : (_index < Contract!.DOM.BidLevels.Count ? Contract.DOM.BidLevels[_index] : 0);
    private readonly int _index;
    private readonly bool _ask;
}
