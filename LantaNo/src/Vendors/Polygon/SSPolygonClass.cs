/*
 * Connects to a Polygon market-data relay over a WebSocket and turns its JSON packets into feed
 * strings queued on MainForm.QueueFeed. Connect(string[]) reads settings from a key/value list and
 * may fetch an Enabled flag from a members service. It then posts to a credential server whose
 * JSON reply fills Servers, picks one relay and opens the socket. When the socket opens, the class
 * sends an authorization request and resends every symbol kept in Symbols; each incoming message
 * refreshes LastT2Packet and is routed by its packet type to counters and converters. An unplanned
 * close schedules ReconnectTime a minute ahead, and ProcessReconnect checks that time and packet
 * silence to start Reconnect.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using LantaNo.Vendors.Polygon.History;
using SSPolygonCommon;
using SSPolygonCommon.Packets;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WebSocket4Net;

namespace LantaNo.Vendors.Polygon
{
  /// <summary>
  /// Vendor adapter for Polygon: State carries the connection state, Symbols survives reconnects,
  /// and the timestamps LastT2Packet and ReconnectTime use DateTime.MaxValue to mean "not armed".
  /// </summary>
  public class SSPolygonClass : IVendorInterface, IDisposable
  {
    public string Name { get; private set; } = "SSPolygonClass";
    /// <summary>
    /// Null until the private Connect builds a socket, and set back to null by Disconnect; SendToT2
    /// and Status test for null to tell whether a socket exists.
    /// </summary>
    private WebSocket4Net.WebSocket Client { get; set; } = null;
    private LoginProperties LoginCredentials { get; set; } = null;

    public SSEnums.Vendors Vendor { get; private set; } = SSEnums.Vendors.Polygon;
    /// <summary>
    /// Starts null and is replaced only by ProcessServers after a successful credential reply; if
    /// Connect runs before that, GetUrl's Servers.Count throws, the exception is logged and the URL
    /// comes back empty.
    /// </summary>
    private List<ServerParams> Servers { get; set; }

    private string MarketStatus { get; set; } = "Unknown";
    /// <summary>
    /// The packet counters are raised in Client_MessageReceived; Status adds all of them except
    /// HeartbeatPackets into its total.
    /// </summary>
    private long OtherPackets { get; set; } = 0;
    private long TradePackets { get; set; } = 0;
    private long RecapPackets { get; set; } = 0;
    private long TickerPackets { get; set; } = 0;
    private long AggregatePackets { get; set; } = 0;
    private long HeartbeatPackets { get; set; } = 0;

    private SSStateClass State { get; set; } = null;
    private string Username { get; set; } = string.Empty;
    private string Password { get; set; } = string.Empty;
    private string Software { get; set; } = "Unknown";
    private string Email { get; set; } = string.Empty;
    private string Server { get; set; } = string.Empty;
    private bool Enabled { get; set; } = false;
    private bool Authenticated { get; set; } = false;
    private string T2ServerName { get; set; } = "Unknown";
    /// <summary>
    /// Set true by Disconnect and false by ResetClient just before Open; Client_Closed reads it to
    /// choose between clearing the timers and scheduling a reconnect.
    /// </summary>
    private bool PlannedDisconnect { get; set; } = false;
    /// <summary>
    /// MaxValue means no packet since the last (re)connect: DateTime.Now minus MaxValue is
    /// negative, so ProcessReconnect's silence test cannot fire.
    /// </summary>
    private DateTime LastT2Packet { get; set; } = DateTime.MaxValue;
    /// <summary>
    /// MaxValue means no reconnect is scheduled, because DateTime.Now never compares greater than
    /// it.
    /// </summary>
    private DateTime ReconnectTime { get; set; } = DateTime.MaxValue;
    /// <summary>
    /// Subscriptions are kept here across reconnects, and the list doubles as the lock object for
    /// every read and write of it.
    /// </summary>
    private List<string> Symbols { get; set; } = new List<string>();

    /// <summary>
    /// Builds State on MainForm.QueueFeed and moves it to NotReady, then to Ready; a failure is
    /// only logged, leaving State null for later calls.
    /// </summary>
    public SSPolygonClass()
    {
      try
      {
        State = new SSStateClass(SSEnums.Vendors.Polygon, MainForm.QueueFeed);
        State.Set("SSGainClass", SSEnums.ConnectionState.NotReady);
        State.Set("SSGainClass", SSEnums.ConnectionState.Ready);
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Form body shared by SetCredentialsAsync and AuthorizeEnsign; Enabled goes out as
    /// bool.ToString ("True" or "False"). Returns null if building the content throws.
    /// </summary>
    private FormUrlEncodedContent GetPostContent()
    {
      FormUrlEncodedContent content = null;

      try
      {
        var values = new Dictionary<string, string>
        {
             { "Email", Email },
             { "Username", Username },
             { "Enabled", Enabled.ToString() }
        };

        content = new FormUrlEncodedContent(values);

      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);

      }
      return content;
    }

    /// <summary>
    /// Expects a JSON array of objects with ip, port and name, e.g. an element with port 9000 and
    /// name "East" becomes one ServerParams. Servers is reset first, so a reply that fails
    /// JArray.Parse leaves it empty, and a conversion error part way keeps only the entries added
    /// before it.
    /// </summary>
    private void ProcessServers(string AJson)
    {
      Servers = new List<ServerParams>();

      try
      {
        JArray array = JArray.Parse(AJson);

        foreach (var item in array.Children<JObject>())
        {
          var sp = new ServerParams
          {
            ip = (string)item["ip"],
            port = (int)item["port"],
            name = (string)item["name"]
          };

          Servers.Add(sp);
        }
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Picks the default credential endpoint or, for the Ensign10 Software value, the client
    /// endpoint; the AuthUrl setting is read afterwards, so when present it replaces either choice.
    /// </summary>
    private string GetCredentialUrl()
    {
      string url = "https://auth.example/polygon/authorize.php";

      try
      {
        if (Software == "Ensign10")
        {
          url = "https://auth.example/polygon/client_authorize.php";
        }

        // Setting (IniFiles\Polygon.ini): AuthUrl names the credential server that hands out the relay servers.
        url = new GarvaNor.SSIniFile(GarvaNor.SSLibrary.GetFilename("IniFiles", "Polygon.ini")).ReadString("AuthUrl", url);

      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);

      }
      return url;
    }

    /// <summary>
    /// Posts the form with Basic authentication and a 15-second timeout; only a success status
    /// leads to ProcessServers, so on an error status Servers keeps its previous list or stays
    /// null. A timeout or network failure surfaces as an exception that is logged here.
    /// </summary>
    public async Task SetCredentialsAsync()
    {
      try
      {
        string url = GetCredentialUrl();

        using (HttpClient client = new HttpClient())
        {
        Uri uri = new Uri(url);
        // Setting (IniFiles\Polygon.ini): AuthUsername and AuthPassword, the credential server's Basic auth account.
        var ini = new GarvaNor.SSIniFile(GarvaNor.SSLibrary.GetFilename("IniFiles", "Polygon.ini"));
        string username = ini.ReadString("AuthUsername", "<api-username>");
        string password = ini.ReadString("AuthPassword", "<api-password>");
        // Basic authentication carries "username:password" as ASCII bytes, Base64-encoded in the
        // header below.
        var byteArray = System.Text.Encoding.ASCII.GetBytes(username + ":" + password);

        HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, uri);
        request.Content = GetPostContent();
        request.Headers.Add("Accept", "application/json; charset=UTF-8");
        request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));

        LoginCredentials = null;

        client.Timeout = TimeSpan.FromSeconds(15);
        using (HttpResponseMessage response = await client.SendAsync(request))
        {
        HttpStatusCode statusCode = response.StatusCode;
        string Status = response.StatusCode.ToString();

        if (response.IsSuccessStatusCode)
        {
          MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Status: " + Status);
          string json = await response.Content.ReadAsStringAsync();
          ProcessServers(json);
        }
        else
        {
          MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Status: " + Status);
        }
        }
        }
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Returns "ip:port" with no scheme. "Auto" or an empty Server picks a random entry, e.g. with
    /// three servers rnd.Next(0, 3) yields 0, 1 or 2. Any other value takes the first server with
    /// that exact name, and no match returns an empty string, which Connect rejects.
    /// </summary>
    private string GetUrl()
    {
      string url = String.Empty;

      try
      {
        if (Servers.Count == 0)
        {
          return url;
        }

        if ((Server == "Auto") || (Server == ""))
        {
          int cnt = Servers.Count;
          Random rnd = new Random();
          int idx = rnd.Next(0, cnt);

          ServerParams item = Servers[idx];
          url = String.Format("{0}:{1}", item.ip, item.port);
        }
        else
        {
          foreach (ServerParams item in Servers)
          {
            if (item.name == Server)
            {
              url = String.Format("{0}:{1}", item.ip, item.port);
              break;
            }
          }
        }
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
      return url;
    }

    /// <summary>
    /// Handlers are attached before Open so the Opened event of this socket is not missed.
    /// ResetClient clears PlannedDisconnect just before Open, so any later close of this socket
    /// counts as unplanned unless Disconnect runs.
    /// </summary>
    private void Connect()
    {
      try
      {
        string url = GetUrl();

        if (url.Trim().Length == 0)
        {
          MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Invalid URL");
          return;
        }

        Client = new WebSocket4Net.WebSocket("ws://" + url, "", null, null, "", "",
          WebSocketVersion.None, null, System.Security.Authentication.SslProtocols.None, 0);

        MainForm.Log.Info(MethodBase.GetCurrentMethod(), url);

        // Lets the library send pings on its own and turns off Nagle batching so small packets go
        // out at once.
        Client.EnableAutoSendPing = true;
        Client.NoDelay = true;

        Client.Error += Client_Error;
        Client.Opened += Client_Opened;
        Client.Closed += Client_Closed;
        Client.MessageReceived += Client_MessageReceived;

        ResetClient();
        Client.Open();
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Overwrites Username, Password and Email from the ini file, so GetPostContent and Authorize
    /// later send these values rather than the ones from the caller's list. The credentials travel
    /// escaped in the query string, and the reply is read as plain text lines.
    /// </summary>
    private async Task AuthorizeEnsign()
    {
      try
      {
        // Setting (IniFiles\Polygon.ini): EnsignUsername, EnsignPassword and EnsignEmail, the account Ensign10 signs in with.
        var ini = new GarvaNor.SSIniFile(GarvaNor.SSLibrary.GetFilename("IniFiles", "Polygon.ini"));
        Username = ini.ReadString("EnsignUsername", "jdoe");
        Password = ini.ReadString("EnsignPassword", "<password>");
        Email = ini.ReadString("EnsignEmail", "jdoe@mail.example");

        string url = "https://members.example/rmauth/?Username=" + Uri.EscapeDataString(Username) + "&Password=" + Uri.EscapeDataString(Password);

        HttpClient client = new HttpClient();
        Uri uri = new Uri(url);

        HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, uri);
        request.Content = GetPostContent();
        request.Headers.Add("Accept", "application/json; charset=UTF-8");

        LoginCredentials = null;

        client.Timeout = TimeSpan.FromSeconds(15);
        HttpResponseMessage response = await client.SendAsync(request);
        HttpStatusCode statusCode = response.StatusCode;
        string Status = response.StatusCode.ToString();

        if (response.IsSuccessStatusCode)
        {
          MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Status: " + Status);
          string json = await response.Content.ReadAsStringAsync();

          // On this exact reply Enabled keeps the value Connect(string[]) set from its list.
          if (json == "Invalid username or password")
          {
            MainForm.Log.Error(MethodBase.GetCurrentMethod(), json);
            return;
          }

          // The reply is split on CRLF, and the PolygonData value decides Enabled
          // case-insensitively: "yes" becomes "YES" and enables the feed, while anything else
          // disables it.
          string[] lines = json.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

          string enabled = GarvaNor.SSLibrary.GetValue("PolygonData", lines);
          enabled = enabled.ToUpper();
          this.Enabled = (enabled == "YES");
        }
        else
        {
          MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Status: " + Status);
        }
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Entry point from the host; being async void, it returns to the caller at its first await and
    /// handles its own exceptions. Disconnect comes first so an old socket is closed as planned.
    /// AuthorizeEnsign must run before the Enabled test because it can change Enabled, and
    /// SetCredentialsAsync must finish before Connect() because GetUrl needs Servers.
    /// </summary>
    public async void Connect(string[] AList)
    {
      try
      {
        Disconnect();

        Authenticated = false;
        State.Set(SSEnums.ConnectionState.Connecting);

        // Each setting is looked up by key in the caller's list; Enabled is parsed with false as
        // the fallback.
        string enabled = GarvaNor.SSLibrary.GetValue("enabled", AList);
        Email = GarvaNor.SSLibrary.GetValue("email", AList);
        Server = GarvaNor.SSLibrary.GetValue("server", AList);
        Enabled = GarvaNor.SSLibrary.StrToBool(enabled, false);
        Username = GarvaNor.SSLibrary.GetValue("username", AList);
        Software = GarvaNor.SSLibrary.GetValue("software", AList);

        if (Software == "Ensign10")
        {
          await AuthorizeEnsign();
        }

        // A disabled account stops here in NotAuthorized with no credential request and no socket.
        if (!Enabled)
        {
          State.Set(SSEnums.ConnectionState.NotAuthorized);
          return;
        }

        await SetCredentialsAsync();

        Connect();
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// t is in milliseconds and is divided by 1000, dropping the fraction: t of 5500 gives Epoch 5,
    /// and UpdateTime is five seconds after the Unix epoch, shown in local time.
    /// </summary>
    private void ProcessTrade(TradePacket ATrade)
    {
      try
      {
        SSDataClass data = new SSDataClass();

        data.Feed = Vendor.ToString();
        data.Type = SSEnums.DataPacketType.Feed.ToString();
        data.Caller = "ProcessTrade";
        data.Recap = false;
        data.Symbol = ATrade.sym;
        data.Last = ATrade.p;
        data.LastSize = ATrade.s;

        data.Epoch = ATrade.t / 1000;
        DateTime dtm = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(data.Epoch);
        data.UpdateTime = dtm.ToLocalTime();

        MainForm.QueueFeed.Enqueue(data.ToString());
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Maps only bid, ask and their sizes; no time fields are set on quote records.
    /// </summary>
    private void ProcessQuote(QuotePacket AQuote)
    {
      try
      {
        SSDataClass data = new SSDataClass();

        data.Feed = Vendor.ToString();
        data.Type = SSEnums.DataPacketType.Feed.ToString();
        data.Caller = "ProcessQuote";
        data.Recap = false;
        data.Symbol = AQuote.sym;
        data.Bid = AQuote.bp;
        data.Ask = AQuote.ap;
        data.BidSize = AQuote.bs;
        data.AskSize = AQuote.@as;

        MainForm.QueueFeed.Enqueue(data.ToString());
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Forwards a heartbeat as a message record: a null server name becomes an empty Message, and
    /// Body holds the ms value formatted as text.
    /// </summary>
    private void ProcessHeartbeat(SSHeartbeatPacket AHeartbeat)
    {
      try
      {
        SSMessageClass data = new SSMessageClass
        {
          Feed = Vendor.ToString(),
          Type = SSEnums.DataPacketType.Heartbeat.ToString(),
          Caller = "ProcessHeartbeat",
          Header = "Heartbeat",
          Message = AHeartbeat.sn ?? "",
          Body = string.Format("{0}", AHeartbeat.ms)
        };

        MainForm.QueueFeed.Enqueue(data.ToString());
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Aggregate records are flagged as recaps and carry open, high, low and volume only.
    /// </summary>
    private void ProcessAggregatesPerMinute(AggregatesPerMinutePacket APacket)
    {
      try
      {
        SSDataClass data = new SSDataClass();

        data.Feed = Vendor.ToString();
        data.Type = SSEnums.DataPacketType.Feed.ToString();
        data.Caller = "ProcessAggregatesPerMinute";
        data.Recap = true;
        data.Symbol = APacket.sym;
        data.Open = APacket.op;
        data.High = APacket.h;
        data.Low = APacket.l;
        data.Volume = APacket.av;

        MainForm.QueueFeed.Enqueue(data.ToString());
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Marks the next socket's close as unplanned; it is called in Connect just before Open.
    /// </summary>
    private void ResetClient()
    {
      try
      {
        PlannedDisconnect = false;
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// A planned close disarms both timers. Any other close arms ReconnectTime one minute ahead,
    /// and ProcessReconnect acts on it once that minute has passed.
    /// </summary>
    private void Client_Closed(object sender, EventArgs e)
    {
      try
      {
        State.Set(SSEnums.ConnectionState.Disconnected);
        MainForm.Log.Info(MethodBase.GetCurrentMethod(), string.Format("PlannedDisconnect: {0}", PlannedDisconnect));

        if (PlannedDisconnect)
        {
          LastT2Packet = DateTime.MaxValue;
          ReconnectTime = DateTime.MaxValue;
        }
        else
        {
          ReconnectTime = DateTime.Now.AddMinutes(1);
        }

      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Sends the authorization action with params in the form
    /// "Software=&lt;value&gt;,Username=&lt;value&gt;"; SendToT2 drops it if there is no socket.
    /// </summary>
    private void Authorize()
    {
      try
      {
        RequestProperties action = new RequestProperties
        {
          Action = SSPolygonCommon.SSEnums.Action.Authorization,
          @params = "Software=" + Software + ",Username=" + Username
        };

        SendToT2(action);
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Both timers are disarmed so a fresh connection is not torn down at once. State becomes
    /// Connected before ResubscribeSymbols, which returns early in any other state, and Authorize
    /// goes first so the server sees it before the subscriptions.
    /// </summary>
    private void Client_Opened(object sender, EventArgs e)
    {
      try
      {
        LastT2Packet = DateTime.MaxValue;
        ReconnectTime = DateTime.MaxValue;
        State.Set(SSEnums.ConnectionState.Connected);

        Authorize();
        ResubscribeSymbols();
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Only logs the error; any reconnect is driven by the Closed event and the timers.
    /// </summary>
    private void Client_Error(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
    {
      try
      {
        MainForm.Log.Error(MethodBase.GetCurrentMethod(), e.Exception.Message);
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// PlannedDisconnect is set before Close so Client_Closed, if raised, disarms the timers
    /// instead of scheduling a reconnect. The client is then unhooked, disposed and nulled, which
    /// turns SendToT2 into a no-op and makes Status report the state alone.
    /// </summary>
    public void Disconnect()
    {
      try
      {
        Authenticated = false;
        PlannedDisconnect = true;

        if (Client == null)
        {
          return;
        }

        Client.Close();

        Client.Error -= Client_Error;
        Client.Opened -= Client_Opened;
        Client.Closed -= Client_Closed;
        Client.MessageReceived -= Client_MessageReceived;

        Client.Dispose();
        Client = null;
        MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Not implemented");
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Has an empty body; the socket is released only through Disconnect.
    /// </summary>
    public void Dispose()
    {
      try
      {
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// GetQuotes, Login, LogIt and Save each only log a not-implemented error and return.
    /// </summary>
    public void GetQuotes()
    {
      try
      {
        MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Not implemented");
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    public void Login(string[] AList)
    {
      try
      {
        MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Not implemented");
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    public void LogIt(string ASender, string AMessage)
    {
      try
      {
        MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Not implemented");
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// The base URL can be replaced by the HistoryUrl setting; PolygonHistoryWorker, built from the
    /// caller's list, performs the download. As async void, the caller does not wait for it.
    /// </summary>
    public async void RequestHistory(string[] AList)
    {
      try
      {
        string url = "https://api.polygon.io/v2/aggs/ticker";
        // Setting (IniFiles\Polygon.ini): HistoryUrl names the aggregates (bars) server the history is asked from.
        url = new GarvaNor.SSIniFile(GarvaNor.SSLibrary.GetFilename("IniFiles", "Polygon.ini")).ReadString("HistoryUrl", url);

        var worker = new PolygonHistoryWorker(AList);

        await worker.Download(url);

      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    public void Save(string[] AList)
    {
      try
      {
        MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Not implemented");
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// With no socket only the state name is returned; otherwise counters follow, e.g. Trade 10 and
    /// Recap 5 with the rest at 0 gives "Total: 15". Heartbeats are counted but neither shown nor
    /// totalled.
    /// </summary>
    public string Status()
    {
      string status = string.Empty;

      try
      {
        if (Client == null)
        {
          status = State.State.ToString();
        }
        else
        {
          long total = TradePackets + RecapPackets + TickerPackets + AggregatePackets + OtherPackets;
          status = string.Format("{0} -- Total: {1} -- Trade: {2}  Recap: {3}  Tickers: {4}  Aggregate: {5}  Other: {6}", State.State, total, TradePackets, RecapPackets, TickerPackets, AggregatePackets, OtherPackets);
        }
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
      return status;
    }

    /// <summary>
    /// Copies the list under the lock, then sends outside it, so no network send happens while the
    /// lock is held and Subscribe can add to the list safely.
    /// </summary>
    private void ResubscribeSymbols()
    {
      try
      {
        if (State.State != SSEnums.ConnectionState.Connected)
        {
          return;
        }

        string[] list;
        lock (Symbols)
        {
          list = Symbols.ToArray();
        }

        foreach (string symbol in list)
        {
          Subscribe(symbol);
        }
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// The symbol is stored even while disconnected, so Client_Opened sends it later via
    /// ResubscribeSymbols. A repeated symbol is not stored twice, but when connected every call
    /// sends a subscribe.
    /// </summary>
    public void Subscribe(string ASymbol)
    {
      try
      {
        lock (Symbols)
        {
          if (Symbols.IndexOf(ASymbol) < 0)
          {
            Symbols.Add(ASymbol);
          }
        }

        if (State.State != SSEnums.ConnectionState.Connected)
        {
          return;
        }
        RequestProperties action = new RequestProperties
        {
          Action = SSPolygonCommon.SSEnums.Action.Subscribe,
          @params = ASymbol
        };

        SendToT2(action);
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// The symbol is removed from the list first, so it will not be resent after a reconnect; the
    /// unsubscribe is sent in any state and is dropped by SendToT2 when there is no socket.
    /// </summary>
    public void Unsubscribe(string ASymbol)
    {
      try
      {
        lock (Symbols)
        {
          if (Symbols.IndexOf(ASymbol) >= 0)
          {
            Symbols.Remove(ASymbol);
          }
        }

        RequestProperties action = new RequestProperties
        {
          Action = SSPolygonCommon.SSEnums.Action.Unsubscribe,
          @params = ASymbol
        };

        SendToT2(action);
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Has an empty body.
    /// </summary>
    public void TimerUpdate()
    {
      try
      {
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Serializes the action with Json.NET and sends it as one text frame; with no client the
    /// message is dropped without logging.
    /// </summary>
    private void SendToT2(object AAction)
    {
      try
      {
        if (Client == null)
        {
          return;
        }

        string json = JsonConvert.SerializeObject(AAction);

        Client.Send(json);
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Joins the codes with commas, e.g. { 12, 37 } gives "12,37"; null or an empty array gives an
    /// empty string.
    /// </summary>
    private string TradeConditionsListToString(int[] ATradeConditions)
    {
      string result = String.Empty;
      try
      {
        if ((ATradeConditions != null) && (ATradeConditions.Length > 0))
        {
          foreach (int item in ATradeConditions)
          {
            if (result == String.Empty)
            {
              result = item.ToString();
            }
            else
            {
              result = String.Format("{0},{1}", result, item);
            }
          }
        }
      }
      catch (Exception ex)
      {
        MainForm.Log?.Exception(MethodBase.GetCurrentMethod(), ex);
      }

      return result;
    }

    /// <summary>
    /// Copies only fields that are present, so missing ones keep SSDataClass defaults. Volume and
    /// sizes are copied only when positive, and a value beyond Int32 makes Convert.ToInt32 throw
    /// OverflowException. After the log, the partly filled record is still returned.
    /// </summary>
    private SSDataClass ConvertToDataClass(SSDataPacket AData)
    {
      SSDataClass result = new SSDataClass();

      try
      {
        result.Feed = SSEnums.Vendors.Polygon.ToString();
        result.Type = SSEnums.DataPacketType.Feed.ToString();
        result.Caller = "PriceTick";
        result.Recap = false;

        if (AData.s != null) result.Symbol = AData.s;

        if (AData.l != null) result.Low = AData.l.Value;
        if (AData.b != null) result.Bid = AData.b.Value;
        if (AData.a != null) result.Ask = AData.a.Value;
        if (AData.o != null) result.Open = AData.o.Value;
        if (AData.h != null) result.High = AData.h.Value;
        if (AData.t != null) result.Last = AData.t.Value;
        if (AData.y != null) result.PrevClose = AData.y.Value;

        if ((AData.v != null) && (AData.v > 0)) result.Volume = Convert.ToInt32(AData.v.Value);
        if ((AData.ts != null) && (AData.ts > 0)) result.LastSize = Convert.ToInt32(AData.ts.Value);
        if ((AData.bs != null) && (AData.bs > 0)) result.BidSize = Convert.ToInt32(AData.bs.Value);
        if ((AData.@as != null) && (AData.@as > 0)) result.AskSize = Convert.ToInt32(AData.@as.Value);

        if ((AData.c != null) && (AData.c.Length > 0))
        {
          result.TradeConditions = TradeConditionsListToString(AData.c);
        }

        // tms is in milliseconds: 5500 gives Epoch 5, while UpdateTime keeps the 500 ms.
        // ToLocalTime treats the unspecified-kind value as UTC.
        if ((AData.tms != null) && (AData.tms > 0))
        {
          result.Epoch = AData.tms.Value / 1000;

          DateTime dtm = new DateTime(1970, 1, 1).AddMilliseconds(AData.tms.Value);
          result.UpdateTime = dtm.ToLocalTime();
        }
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
      return result;
    }

    /// <summary>
    /// Either trigger reconnects: a ReconnectTime that has passed, or more than one minute since
    /// the last packet, e.g. 90 seconds of silence gives 1.5 minutes. With both values at MaxValue
    /// neither trigger can fire.
    /// </summary>
    private void ProcessReconnect()
    {
      try
      {
        if (DateTime.Now.CompareTo(ReconnectTime) > 0)
        {
          Reconnect();
          return;
        }

        TimeSpan diff = DateTime.Now - LastT2Packet;
        if (diff.TotalMinutes > 1)
        {
          Reconnect();
          return;
        }
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Re-arms ReconnectTime a minute ahead, so an attempt that never opens is retried on a later
    /// check. LastT2Packet is disarmed until a new packet arrives. The stored Servers list is
    /// reused without asking the credential server again.
    /// </summary>
    private void Reconnect()
    {
      try
      {
        State.Set(SSEnums.ConnectionState.Reconnecting);
        LastT2Packet = DateTime.MaxValue;
        ReconnectTime = DateTime.Now.AddMinutes(1);

        Connect();
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// LastT2Packet is refreshed before parsing, so even a message that fails to parse counts as
    /// activity. The message is parsed twice: dynamically to read p, sn and ms for routing, then
    /// into a typed packet.
    /// </summary>
    private void Client_MessageReceived(object sender, MessageReceivedEventArgs e)
    {
      try
      {
        LastT2Packet = DateTime.Now;
        dynamic data = JObject.Parse(e.Message);
        string action = data.p;
        // Overwritten by every message, heartbeats included, so these hold the last values seen.
        T2ServerName = data.sn;
        MarketStatus = data.ms;

        switch ((SSPolygonCommon.SSEnums.PacketType)data.p)
        {
          case SSPolygonCommon.SSEnums.PacketType.Trade:
            TradePackets++;
            SSDataPacket td = JsonConvert.DeserializeObject<SSDataPacket>(e.Message);
            SSDataClass t = ConvertToDataClass(td);
            MainForm.QueueFeed.Enqueue(t.ToString());
            break;

          // Aggregate and price-tick packets share ConvertToDataClass and are flagged as recaps;
          // only Trade packets go out with Recap false.
          case SSPolygonCommon.SSEnums.PacketType.EquityAggregateTick:
            AggregatePackets++;
            SSDataPacket td3 = JsonConvert.DeserializeObject<SSDataPacket>(e.Message);
            SSDataClass t3 = ConvertToDataClass(td3);
            t3.Recap = true;
            MainForm.QueueFeed.Enqueue(t3.ToString());
            break;

          case SSPolygonCommon.SSEnums.PacketType.PriceTick:
            RecapPackets++;
            SSDataPacket td4 = JsonConvert.DeserializeObject<SSDataPacket>(e.Message);
            SSDataClass t4 = ConvertToDataClass(td4);
            t4.Recap = true;
            MainForm.QueueFeed.Enqueue(t4.ToString());
            break;

          case SSPolygonCommon.SSEnums.PacketType.Heartbeat:
            HeartbeatPackets++;
            SSHeartbeatPacket td6 = JsonConvert.DeserializeObject<SSHeartbeatPacket>(e.Message);
            ProcessHeartbeat(td6);
            break;

          // Unknown packet types are counted as Other and logged whole as warnings.
          default:
            OtherPackets++;
            MainForm.Log.Warn(MethodBase.GetCurrentMethod(), e.Message);
            break;
        }
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }
  }
}
