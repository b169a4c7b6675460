/*
 * Fetches a bar history for one symbol from a BarChart JSON web endpoint, writes it as a
 * pipe-delimited text file and announces the result on a feed queue. The constructor reads every
 * setting from the key list, strips a slash from the symbol, maps the interval code to a request
 * type and builds the request URL once in the shared builder. RequestHistory downloads the
 * response and deserializes it into the packet. Only when that succeeds does it save the bars and
 * enqueue either a file notice or the server's status message. Dispose clears the URL builder, so
 * it has to come after RequestHistory.
 */
using Newtonsoft.Json;

using GarvaNor;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;

namespace LantaNo.Vendors.BarChart
  {
  /// <summary>
  /// Deserialization target for the response. Newtonsoft matches the lowercase member names to the
  /// JSON keys, and results stays null when the server sends no bars, which SaveDataToFile reports
  /// as a status message.
  /// </summary>
  class SSBarChartHistoryPacket
    {
    public Status status { get; set; }
    public List<Result> results { get; set; }
    }

  public class Status
    {
    public int code { get; set; }
    public string message { get; set; }
    }

  /// <summary>
  /// One bar. The price, volume and open interest fields are nullable, so absent values deserialize
  /// as null instead of failing, and SaveDataToFile writes such a null as 0.
  /// </summary>
  public class Result
    {
    public string symbol { get; set; }
    public DateTime timestamp { get; set; }
    public string tradingDay { get; set; }
    public double? open { get; set; }
    public double? high { get; set; }
    public double? low { get; set; }
    public double? close { get; set; }
    public int? volume { get; set; }
    public int? openInterest { get; set; }
    }

  public class RootObject
    {
    public Status status { get; set; }
    public List<Result> results { get; set; }
    }

  public class SSBarChartHistoryClass : IDisposable
    {
    /// <summary>
    /// Set by DownloadData and read by SaveDataToFile; null means the download or the parse failed.
    /// </summary>
    private SSBarChartHistoryPacket _jsonHistory;
    private TimeZoneInfo _centralTimeZoneInfo = SSLibrary.FindTimeZone("Central Standard Time");
    /// <summary>
    /// Holds the request URL built once by InitParams; DownloadData reads it on every call.
    /// </summary>
    private StringBuilder _sb = new StringBuilder();
    private SSQueue _queueFeed = null;
    private string _url = string.Empty;
    private string _symbol = string.Empty;
    private string _username = string.Empty;
    private string _password = string.Empty;
    private string _startDate = string.Empty;
    private string _interval = string.Empty;
    private string _data = string.Empty;
    private string _apiKey = string.Empty;
    private string _volume = string.Empty;
    private string _histType = string.Empty;
    private string _feed = string.Empty;
    private string _type = string.Empty;
    /// <summary>
    /// Symbol after Clean, used both in the URL and as the output file name, while the raw symbol
    /// goes into the history notice.
    /// </summary>
    private string _regexSymbol = string.Empty;

    public SSBarChartHistoryClass(string[] AList, SSQueue AQueue)
      {
      _queueFeed = AQueue;
      _url = SSLibrary.GetValue("url", AList);
      _feed = SSLibrary.GetValue("feed", AList);
      _symbol = SSLibrary.GetValue("symbol", AList);
      _username = SSLibrary.GetValue("username", AList);
      _password = SSLibrary.GetValue("password", AList);
      _startDate = SSLibrary.GetValue("startDate", AList);
      _interval = SSLibrary.GetValue("interval", AList);
      _data = SSLibrary.GetValue("data", AList);
      _apiKey = SSLibrary.GetValue("apiKey", AList);
      _histType = SSLibrary.GetValue("histType", AList);
      // InitInterval must run before InitParams because the URL's type and interval parts depend
      // on _type.
      _regexSymbol = Clean(_symbol);
      InitInterval();
      InitParams();
      }

    /// <summary>
    /// Removes only the first slash: "EUR/USD" becomes "EURUSD", but "A/B/C" becomes "AB/C"; a
    /// string without a slash is returned unchanged.
    /// </summary>
    private string Clean(string AString)
      {
      string _clean = AString;
      int _pos = AString.IndexOf('/');
      if (_pos >= 0)
        {
        _clean = AString.Remove(_pos, 1);
        }
      return _clean;
      }

    /// <summary>
    /// Maps the one-letter codes to BarChart type names; any other value, including an empty one,
    /// is treated as a minute count, so "15" gives type minutes.
    /// </summary>
    private void InitInterval()
      {
      switch (_interval)
        {
        case "D":
          _type = "daily";
          break;
        case "W":
          _type = "weekly";
          break;
        case "M":
          _type = "monthly";
          break;
        case "Q":
          _type = "quarterly";
          break;
        case "Y":
          _type = "yearly";
          break;
        default:
          _type = "minutes";
          break;
        }
      }

    private void InitParams()
      {
      _sb.Append(_url);
      _sb.Append("?apikey=").Append(_apiKey);
      _sb.Append("&symbol=").Append(_regexSymbol);
      _sb.Append("&startDate=").Append(_startDate);
      _sb.Append("&type=" + _type);
      // Only minute bars carry an interval parameter; for "15" the URL ends with
      // &type=minutes&interval=15.
      if (_type == "minutes")
        {
        _sb.Append("&interval=" + _interval);
        }
      }

    public void Dispose()
      {
      try
        {
        _sb.Clear();
        _sb = null;
        }
      catch
        {
        }
      }
    private void DownloadData()
      {
      MainForm.InitRegionSettings();
      WebClient client = new WebClient();
      string _urlString = _sb.ToString();
      // Reset first so that a failed download or parse leaves null, which RequestHistory takes as
      // the signal to skip saving.
      _jsonHistory = null;
      try
        {
        string _data = client.DownloadString(_urlString);
        _jsonHistory = JsonConvert.DeserializeObject<SSBarChartHistoryPacket>(_data);
        }
      catch (Exception ex)
        {
        // Errors are logged and swallowed; the caller sees only the null packet.
        MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
        }
      finally
        {
        client.Dispose();
        }
      }

    /// <summary>
    /// For daily and longer intervals the bar time becomes the trading day at midnight, parsed from
    /// tradingDay in yyyy-MM-dd form. If that string does not parse, or the interval is intraday,
    /// the server timestamp is returned unchanged.
    /// </summary>
    private DateTime GetLocalBarTime(DateTime ABarTime, string ATradingDay)
      {
      DateTime _localTime = DateTime.MinValue;
      try
        {
        _localTime = ABarTime;
        if ((_interval == "D") || (_interval == "W") || (_interval == "M") || (_interval == "Q") || (_interval == "Y"))
          {
          DateTime _tradingDay;
          if (DateTime.TryParseExact(ATradingDay, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _tradingDay))
            {
            _localTime = _tradingDay;
            }
          }
        }
      catch (Exception ex)
        {
        MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
        }
      return _localTime;
      }

    private void SaveDataToFile()
      {
      try
        {
        StringBuilder _sb = new StringBuilder();
        // No bar list means the server reported a status instead; its code and message are queued
        // for the feed and no file is written.
        if (_jsonHistory.results == null)
          {
          SSMessageClass _msg = new SSMessageClass();
          _msg.Feed = _feed;
          _msg.Message = string.Format("BarChart History Refresh Result: code: {0} -- {1}",
            _jsonHistory.status.code, _jsonHistory.status.message);
          _queueFeed.Enqueue(_msg.ToString());
          return;
          }
        int _count = _jsonHistory.results.Count();
        string _path = SSLibrary.GetWorkingDirectory() + "\\BarChart\\History\\";
        if (!System.IO.Directory.Exists(_path))
          {
          System.IO.Directory.CreateDirectory(_path);
          }
        // The file is named from the cleaned symbol and the interval code, so EUR/USD daily lands
        // in EURUSD.D inside the history folder, and a later request for the same pair overwrites
        // it.
        string _name = _regexSymbol + "." + _interval;
        string _filename = _path + _name;
        // Rejects names that resolve outside the history folder, for example a symbol containing a
        // parent-folder segment.
        if (!IsInsideFolder(_path, _filename))
          {
          MainForm.Log.Error(System.Reflection.MethodBase.GetCurrentMethod(), "History file name is outside the history folder: " + _name);
          return;
          }
        System.IO.StreamWriter _outfile = new System.IO.StreamWriter(_filename);
        try
          {
          MainForm.InitRegionSettings();
          // Each bar becomes one line of open|high|low|close|volume|local time|server time| with a
          // trailing pipe and CRLF; the text is collected in memory and written in one call.
          for (int i = 0; i < _count; i++)
            {
            Result _result = _jsonHistory.results[i];
            DateTime _localTime = GetLocalBarTime(_result.timestamp, _result.tradingDay);
            _sb.Append(Convert.ToDecimal(_result.open)).Append("|");
            _sb.Append(Convert.ToDecimal(_result.high)).Append("|");
            _sb.Append(Convert.ToDecimal(_result.low)).Append("|");
            _sb.Append(Convert.ToDecimal(_result.close)).Append("|");
            _sb.Append(Convert.ToDecimal(_result.volume)).Append("|");
            _sb.Append(_localTime.ToString("yyyy-MM-dd HH:mm:ss")).Append("|");
            _sb.Append(_result.timestamp.ToString("yyyy-MM-dd HH:mm:ss")).Append("|");
            _sb.Append("\r\n");
            }
          _outfile.Write(_sb.ToString());
          _outfile.Flush();
          _outfile.Close();
          _outfile.Dispose();
          _outfile = null;
          }
        finally
          {
          // Reached with a live writer only when an exception skipped the normal close, which sets
          // the reference to null.
          if (_outfile != null)
            {
            _outfile.Dispose();
            }
          }
        _sb.Clear();
        _sb = null;
        // The notice carries the raw symbol, not the cleaned one used for the file name.
        SSHistoryClass _history = new SSHistoryClass();
        _history.Feed = this._feed;
        _history.Symbol = this._symbol;
        _history.Interval = this._interval;
        _history.Filename = _filename;
        _queueFeed.Enqueue(_history.ToString());
        }
      catch (Exception ex)
        {
        MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
        }
      }

    /// <summary>
    /// Both paths are made absolute, and the base gets a trailing separator so that a sibling such
    /// as History2 does not match History. The target must be strictly longer, so the folder itself
    /// does not count, and the comparison ignores case.
    /// </summary>
    private static bool IsInsideFolder(string AFolder, string APath)
      {
      string _base = System.IO.Path.GetFullPath(AFolder);
      if (!_base.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
        {
        _base += System.IO.Path.DirectorySeparatorChar;
        }
      string _full = System.IO.Path.GetFullPath(APath);
      return (_full.Length > _base.Length) && _full.StartsWith(_base, StringComparison.OrdinalIgnoreCase);
      }

    /// <summary>
    /// Synchronous entry point: download, then save only if a packet was parsed; nothing is
    /// returned, and results arrive on the feed queue.
    /// </summary>
    public void RequestHistory()
      {
      try
        {
        DownloadData();
        if (_jsonHistory != null)
          {
          SaveDataToFile();
          }
        }
      catch (Exception ex)
        {
        MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
        }
      }
    }
  }
