/*
 * Runs contract symbol lookups for a lookup text box and colors its drop-down rows.
 * ContractLookupProvider first takes matching favorites; if they already fill the record count it
 * delivers them at once, otherwise it sends a criteria request, and the reply handler ranks the
 * results, puts the favorites in front, trims to the count and passes them through exclusions and
 * the filter to the callback. SymbolLookupControl plugs a provider into the text box and copies a
 * color callback into the drop-down colorer before each opening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Views;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{
  internal class ContractLookupProvider : ILookupProvider<IContract>
  {
    /// <summary>
    /// Null before the first server request and after StopRequireLookup; DoRequest_ attaches the
    /// reply handler only in that state, and replies arriving while it is null are ignored.
    /// </summary>
    private SymbolLookupRequest            _lastRequest;
    private SymbolLookupRequestID          _lastRequestID;
    private Action<IEnumerable<IContract>> _lookupResultAvailableCallback;
    private UISymbolLookupRequest          _request          = new UISymbolLookupRequest();
    private List<IContract>                _favContracts;
    private List<IContract>                _lastList         = new List<IContract>();
    /// <summary>
    /// Maximum results per lookup, used both for the favorites query and as the server request's
    /// result count; 10 unless the constructor sets it.
    /// </summary>
    private readonly int                   _recordCount      = 10;

    public ContractLookupProvider()
    {

    }
    
    public ContractLookupProvider(int recordCount)
    {
      _recordCount = recordCount;
    }

    public ITalriTia Client => Global.Client;

    public Filter<IContract> Filter { get; set; }

    public List<IContract> ExcludeContracts { get; set; }

    public UISymbolLookupRequest Request
    {
      get { return _request; }
      set
      {
        if (value != null)
          _request = value;
      }
    }

    public void DoRequest(UISymbolLookupRequest request)
    {
      Request = request;
      DoRequest_(request);
    }

    public void DoRequest(UISymbolLookupRequest request, Action<IEnumerable<IContract>> lookupResultAvailableCallback)
    {
      _lookupResultAvailableCallback = lookupResultAvailableCallback;
      DoRequest_(request);
    }

    private void DoRequest_(UISymbolLookupRequest request)
    {
      if (!Client.Connection.Aggregate.IsConnected)
      {
        return;
      }

      if (_lastRequest == null)
      {
        Client.Contracts.Lookup.SymbolLookupReceived -= TalriTia_OnSymbolLookupReceived;
        Client.Contracts.Lookup.SymbolLookupReceived += TalriTia_OnSymbolLookupReceived;
      }

      var symbolText = request.Criteria.SymbolText?.Text;
      // Favorites are looked up by symbol text and kept only if they match the whole request; e.g.
      // with a count of 10, ten matching favorites skip the server, while seven lead to a request
      // whose reply is merged behind them.
      _favContracts = Global.GlobalConfig.Favorites.LookupContracts(symbolText, _recordCount).ToList().FindAll(request.IsMatch);

      if (_recordCount == _favContracts.Count)
      {
        ResultAvailable(_favContracts);
        return;
      }

      _lastRequest = CreateRequest(request, _recordCount);
      _lastList.Clear();
      // The handler matches replies against this ID, so a reply to any earlier request is dropped.
      _lastRequestID = Client.Contracts.Lookup.ByCriteria(_lastRequest);
    }

    private static SymbolLookupRequest CreateRequest(UISymbolLookupRequest request, int recordCount)
    {
      UISymbolLookupCriteria criteria = request.Criteria;
      return new SymbolLookupRequest(recordCount, criteria.SymbolText, criteria.DescriptionText, criteria.BaseSymbolText, request.ToApi().Expression);
    }

    public void StopRequireLookup()
    {
      _lastRequest = null;
      Client.Contracts.Lookup.SymbolLookupReceived -= TalriTia_OnSymbolLookupReceived;
    }

    public void SetLookupCallback(Action<IEnumerable<IContract>> lookupResultAvailableCallback)
    {
      _lookupResultAvailableCallback = lookupResultAvailableCallback;
    }

    public void RequireLookup(string searchText)
    {
      // The same text becomes a starts-with search on both symbol and description of the shared
      // Request, which is then sent through DoRequest.
      Request.Criteria.SymbolText = Api.Contracts.Criteria.TextSearch.CreateStartsWith(searchText);
      Request.Criteria.DescriptionText = Api.Contracts.Criteria.TextSearch.CreateStartsWith(searchText);
      DoRequest(Request);
    }

    private void TalriTia_OnSymbolLookupReceived(ITalriTia a, SymbolLookupEventArgs e)
    {
      // Only the reply to the latest request counts, and only while a callback is set and the
      // lookup has not been stopped.
      if (_lastRequest == null || _lastRequestID != e.RequestID || _lookupResultAvailableCallback == null)
        return;

      List<IContract> contracts = e.Contracts.Distinct().ToList();
      // Order: match rank, then base contract kind, then expiration month when both are futures,
      // options or compounds, else symbol compared ordinally with spaces moved last.
      contracts.Sort((x, y) =>
      {
        int comparison = GetLookupPriority(x).CompareTo(GetLookupPriority(y));
        if (comparison != 0)
          return comparison;

        comparison = x.BaseContract.ContractKind.CompareTo(y.BaseContract.ContractKind);
        if (comparison != 0)
          return comparison;

        if ((x.IsFuture || x.IsOption || x.IsCompound) && (y.IsFuture || y.IsOption || y.IsCompound))
          return x.ExpirationMonth.CompareTo(y.ExpirationMonth);

        return string.CompareOrdinal(PutSpacesLast(x.Symbol), PutSpacesLast(y.Symbol));
      });

      // Favorites come first and Distinct drops server results repeating them; the list is then
      // cut to the result count, e.g. 4 favorites plus 9 new results with a count of 10 keep the
      // favorites and the first 6 results.
      List<IContract> contractsList = _favContracts.Concat(contracts).Distinct().ToList();
      if (_lastRequest.ResultCount < contractsList.Count)
      {
        contractsList.RemoveRange(_lastRequest.ResultCount, contractsList.Count - _lastRequest.ResultCount);
      }

      _lastList = contracts;
      ResultAvailable(contractsList);
    }

    private void ResultAvailable(List<IContract> lst)
    {
      ExcludeContracts?.ForEach(c => lst.Remove(c));
      _lookupResultAvailableCallback(Filter != null ? lst.FindAll(Filter.Test) : lst);
    }

    /// <summary>
    /// Ranks a match, lower first: 0 symbol equals the symbol text, 1 symbol starts with it, 2
    /// description starts with the description text, 3 symbol contains it, 4 description contains
    /// it, else 100. Continuous contracts add 100 from rank 2 on, so one whose description starts
    /// with the text (102) sorts after a plain one whose description only contains it (4). A None
    /// text fails its tests through IfNone(false).
    /// </summary>
    private static int GetSymbolLookupPriority(IContract contract, Option<string> symbolSearchText, Option<string> descriptionSearchText)
    {
      int continuousPenalty = !contract.IsContinuous ? 0 : 100;
      string upperSymbol = contract.Symbol.ToUpper();
      // Символ совпадает с поисковым запросом
      if (upperSymbol == symbolSearchText)
      {
        return 0;
      }
      if (symbolSearchText.Map(new Func<string, bool>(upperSymbol.StartsWith)).IfNone(false))
      {
        return 1;
      }
      string upperDescription = contract.Description.ToUpper();
      if (descriptionSearchText.Map(new Func<string, bool>(upperDescription.StartsWith)).IfNone(false))
      {
        return continuousPenalty + 2;
      }
      if (descriptionSearchText.Map(new Func<string, bool>(upperSymbol.Contains)).IfNone(false))
      {
        return continuousPenalty + 3;
      }
      return !descriptionSearchText.Map(new Func<string, bool>(upperDescription.Contains)).IfNone(false) ? continuousPenalty + 100 : continuousPenalty + 4;
    }

    /// <summary>
    /// Both search texts are upper-cased like the contract's symbol and description, so ranking
    /// ignores case.
    /// </summary>
    private int GetLookupPriority(IContract x)
    {
      return GetSymbolLookupPriority(x, _lastRequest.Symbol?.Text.ToUpper(), _lastRequest.Description?.Text.ToUpper());
    }

    /// <summary>
    /// Replaces spaces with a Cyrillic letter whose code is above every ASCII character, so in an
    /// ordinal comparison "AB C" sorts after "ABC".
    /// </summary>
    internal static string PutSpacesLast(string value)
    {
      return value.Replace(' ', 'я');
    }
  }

  public class SymbolLookupControl : LookupTextBox<IContract, LookupSymbolList, LookupSymbolDropDownView>
  {
    public CustomColorHandler<IContract> DropDownSymbolColorCallback { get; set; }

    public SymbolLookupControl()
      : base(new ContractLookupProvider())
    {
      DropDownOpening += SymbolLookupControl_DropDownOpening;
    }
    
    private ICustomColorColorer<IContract> DefaultColumnColorer => ColumnView.DefaultColumn.Style.Colorer as ICustomColorColorer<IContract>;

    private void SymbolLookupControl_DropDownOpening(object sender, EventArgs e)
    {
      DefaultColumnColorer.CustomColorCallback = DropDownSymbolColorCallback;
    }
  }

  public class LookupSymbolDropDownView : ExtView<IContract>
  {
    public LookupSymbolDropDownView()
    {
      AddColumns(new BaseQuotesView.SymbolColumn(), new Column<string>("Description", c => c.Description), new Column<string>("Class", c => c.BaseContract.ContractKind.ToString()));
      DefaultColumn.Style.Colorer = new CustomColorColorer<IContract>();
    }
  }

  public class CustomColorColorer<T> : Colorer<T>, ICustomColorColorer<T>
  {
    public CustomColorHandler<T> CustomColorCallback { get; set; }
    
    public CustomColorColorer()
    {

    }

    public CustomColorColorer(CustomColorHandler<T> colorCallback)
    {
      CustomColorCallback = colorCallback;
    }

    /// <summary>
    /// The callback's color is used when a callback is set; otherwise the base colorer decides.
    /// </summary>
    public override System.Drawing.Color Get(T item)
    {
      return CustomColorCallback?.Invoke(item) ?? base.Get(item);
    }
  }
}
