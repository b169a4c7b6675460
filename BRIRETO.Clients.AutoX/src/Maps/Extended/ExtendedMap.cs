/*
 * Looks up per-workspace, per-symbol, per-interval settings lines and turns a TS symbol into a
 * contract name. ExtendedMap.Find normalizes its inputs and tries an exact binary search. Unless
 * exact is set, it then scores the wildcard candidates from FindLikeness and returns the best one.
 * Each ExtendedMapLine resolves contracts through GetContract, which uses default mappings from
 * CaptureManager's config and contracts from Global.Client. It also picks a named signal order
 * mapping, falling back to DefaultSignalOrderMap.
 */
using BRIRETO.Clients.AutoX.TS;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using System.IO;
using BRIRETO.Clients.AutoX.Maps.Symbol;
using BRIRETO.Api.Contracts.Base;


namespace BRIRETO.Clients.AutoX.Maps.Extended
{
  #region ExtendedMap

  [XmlSerializable]
	public class ExtendedMap
  {
    /// <summary>
    /// BinarySearch in Find gives valid results only while List is sorted by
    /// ExtendedMapLine.CompareTo. Workspace values must also be in the form Find builds: the given
    /// name plus ".tsw".
    /// </summary>
    public List<ExtendedMapLine> List = new List<ExtendedMapLine>();

    public ExtendedMapLine Find(string workspace, string tsSymbol, string interval, bool exact)
    {
      // Symbols are upper-cased and workspace and interval lower-cased, so FindLikeness can
      // compare line fields against these arguments directly.
      tsSymbol = tsSymbol.ToUpper();
      workspace = workspace.ToLower() + ".tsw";
      interval = interval.ToLower();

      var lineToFind = new ExtendedMapLine(workspace, tsSymbol, interval);

      // Exact: Need exact workspace, source and destination.
      int idx = List.BinarySearch(lineToFind);
      // A negative index means no line has exactly this workspace, symbol and interval.
      if (idx > -1)
        return List[idx];
      
      if (!exact)
      {
        // Best: the line matching most of symbol, workspace and interval
        ExtendedMapLine bestLine = null;
        int bestQuality = 0;
        foreach (var currentLine in FindLikeness(workspace, tsSymbol, interval))
        {
          // Symbol outweighs workspace plus interval (4 > 2 + 1). A line with an empty workspace
          // but matching symbol and interval scores 5, so it beats a line that matches only
          // workspace and interval, which scores 3.
          int quality = 0;
          if (tsSymbol == currentLine.TSSymbol)
            quality += 4;
          if (workspace.ToUpper() == currentLine.Workspace.ToUpper())
            quality += 2;
          if (interval.ToUpper() == currentLine.Interval.ToUpper())
            quality += 1;

          // Strict comparison keeps the first line found on ties. The null check accepts the first
          // candidate even at quality 0.
          if (bestQuality < quality || bestLine == null)
          {
            bestLine = currentLine;
            bestQuality = quality;
          }
        }

        // Null when FindLikeness yields nothing.
        return bestLine;
      }

      return null;
    }

    private IEnumerable<ExtendedMapLine> FindLikeness(string workspace, string tsSymbol, string interval)
    {
      // An empty line field matches anything. The symbol may match with its last three characters
      // dropped, so a line "ABC" matches "ABC123". The interval matches by prefix, so a line "5"
      // matches both "5m" and "50m".
      foreach (var line in List)
      {
        // Match the source first
        if (string.IsNullOrEmpty(line.Workspace) || line.Workspace.ToLower() == workspace)
          if (string.IsNullOrEmpty(line.TSSymbol) || (line.TSSymbol.ToUpper() == tsSymbol || (tsSymbol.Length > 3 && line.TSSymbol.ToUpper() == tsSymbol.Substring(0, tsSymbol.Length - 3))))
            if (string.IsNullOrEmpty(line.Interval) || interval.StartsWith(line.Interval.ToLower()))
                yield return line;
      }
    }
  }

  #endregion

  #region ExtendedMapLine

  [XmlSerializable]
  public class ExtendedMapLine : IComparable<ExtendedMapLine>
  {
    public string Workspace = string.Empty;

    public string TSSymbol = string.Empty;

    public string Interval = string.Empty;

    public string Account = string.Empty;

    public string DisplayAccount = string.Empty;

    public string TORLAFENSymbol = string.Empty;

    public double PriceMultiplier = 1.0;

    public double QtyMultiplier = 1.0;

    public bool DuplicatesBySessionHours = true;

    public bool CheckDuplicateSignals;                          // Whether to check for signals that are too close to each other (e.g. duplicates)

    public string DefaultSignalOrderMap = "Standard";

    public List<SignalOrderMapping> SignalOrderMap = new List<SignalOrderMapping>();


    public ExtendedMapLine()
    {
    }

    public ExtendedMapLine(string workspace, string tsSymbol, string interval)
    {
      Workspace = workspace;
      TSSymbol = tsSymbol;
      Interval = interval;
    }

    #region IComparable<ExtendedMapLine> Members

    public int CompareTo(ExtendedMapLine other)
    {
      // Case-insensitive order by workspace, then symbol, then interval, matching the keys Find
      // builds.
      int l = Workspace.ToLower().CompareTo(other.Workspace.ToLower());
      if (l == 0)
      {
        l = TSSymbol.ToUpper().CompareTo(other.TSSymbol.ToUpper());
        if (l == 0)
        {
          l = Interval.ToLower().CompareTo(other.Interval.ToLower());
        }
      }
      return l;
    }

    #endregion    

    public string WorkspaceName
    {
      get
      {
        if (string.IsNullOrEmpty(Workspace))
          return string.Empty;

        // Filename only if it's present on the TS default folder (default maps)
        string ws = Path.GetFileNameWithoutExtension(Workspace);
        try
        {
          // Inside the configured work path only the bare name is shown; elsewhere, or if the
          // check throws, the full Workspace string is shown.
          if (Path.GetDirectoryName(Workspace)?.ToLower() != CaptureManager.Instance.Config.MyWorkPath.ToLower())
            ws = Workspace;
        }
        catch
        {
          ws = Workspace;
        }

        return ws;
      }
    }

    public string GetContract(string tsSymbol)
    {
      string symbol = TORLAFENSymbol;
      string monthAndYear = string.Empty;
      // For "ABC123", monthAndYear is "123".
      if (tsSymbol.Length > 2)
        monthAndYear = tsSymbol.Substring(tsSymbol.Length - 3, 3);

      if (string.IsNullOrEmpty(symbol))
      {
        // For an empty line we use the default TORLAFEN symbol
        symbol = tsSymbol;
        if (symbol.StartsWith("@"))
        {
          SymbolMapping map = CaptureManager.Instance.Config.FindDefaultMapping(tsSymbol.Substring(1));
          if (map == null)
            return null;

          symbol = map.Continuous;
          return symbol;
        }

        string tsStem = symbol;
        int year;
        // For "ABCX24", the last two characters parse, so tsStem becomes "ABC" and the result is
        // the mapped TORLAFEN name plus "X24".
        if (symbol.Length > 2 && int.TryParse(symbol.Substring(symbol.Length - 2), out year))
          tsStem = symbol.Substring(0, symbol.Length - 3);
        else
          year = -1;

        SymbolMapping symbolMap = CaptureManager.Instance.Config.FindDefaultMapping(tsStem);
        // Without a default mapping the TS symbol is returned unchanged.
        if (symbolMap == null)
          return symbol;
        symbol = symbolMap.TORLAFEN;
        if (year > -1)
          symbol = symbol + monthAndYear;
        return symbol;
      }

      if (tsSymbol.StartsWith("@"))
        return symbol;

      // An existing contract with this exact name is used as is; otherwise compound, future and
      // option base contracts get the TS suffix.
      if (Global.Client.Contracts.Get(TORLAFENSymbol) != null)
        return TORLAFENSymbol;

      IBaseContract baseC = Global.Client.Contracts.Base.Get(TORLAFENSymbol);
      if (baseC != null)
      {
        if (baseC.IsCompound || baseC.IsFuture || baseC.IsOption)
          return TORLAFENSymbol + monthAndYear;
      }
      return TORLAFENSymbol;
    }

    internal string FindSignalOrderMap(string Signal)
    {
      // Signal names must match exactly, including case.
      SignalOrderMapping map = SignalOrderMap.Find(som => som.Signal == Signal);
      if (map == null)
        return DefaultSignalOrderMap;

      return map.NamedMapping;
    }


    #region SignalOrderMapping
    [XmlSerializable]
    public class SignalOrderMapping : IComparable<SignalOrderMapping>
    {
      public string Signal;

      public string NamedMapping;

      public int CompareTo(SignalOrderMapping other)
      {
        // Sorting keeps mappings in the order their objects were constructed in this process.
        return id.CompareTo(other.id);
      }

      // For serialization to work right we need to make this private and readonly forcing it to be initialized
      // at constructor time.
      private readonly int id = _counterID++;
      private static int _counterID;
    }
    #endregion
  }
    #endregion

}
