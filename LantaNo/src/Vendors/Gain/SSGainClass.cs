using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup;
using BRIRETO.Api.Impl;
using BRIRETO.Api.Subscriptions.Price;
using GarvaNor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LantaNo.Vendors.Gain
{
   /// <summary>
   /// The Gain vendor over the API client (ITalriTia): CONNECT logs in (username=, password=) to the trading server
   /// of IniFiles\Gain.ini (Host, Port), SUBSCRIBE subscribes prices, HISTORY runs SSGainRefreshClass.
   /// The client's events run on LantaNo's timer (TimerUpdate advances the client).
   /// </summary>
   public class SSGainClass : IVendorInterface, IDisposable
   {
      public string Name { get; private set; } = "SSGainClass";
      public SSEnums.Vendors Vendor { get; private set; } = SSEnums.Vendors.Gain;

      private ITalriTia _client = null;
      private SSStateClass _state = null;
      private long _pricePackets = 0;
      private Dictionary<string, SymbolClass> _symbols = new Dictionary<string, SymbolClass>();

      public SSGainClass()
      {
         try
         {
            _state = new SSStateClass(Vendor, MainForm.QueueFeed);
            _state.Set(Name, SSEnums.ConnectionState.NotReady);

            _client = GFApi.CreateClient();
            _client.Connection.Aggregate.LoginCompleted += Client_LoginCompleted;
            _client.Connection.Aggregate.LoginFailed += Client_LoginFailed;
            _client.Connection.Aggregate.Disconnected += Client_Disconnected;
            _client.Contracts.Lookup.SymbolLookupReceived += Client_SymbolLookupReceived;
            _client.Subscriptions.Price.PriceChanged += Client_PriceChanged;

            _state.Set(Name, SSEnums.ConnectionState.Ready);
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public void Connect(string[] AList)
      {
         try
         {
            if (_client.Connection.Aggregate.IsConnected || _client.Connection.Aggregate.IsConnecting)
            {
               MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Already connected.");
               return;
            }

            SSIniFile ini = new SSIniFile(SSLibrary.GetFilename("IniFiles", "Gain.ini"));
            string host = ini.ReadString("Host", "127.0.0.1");
            int port = ini.ReadInt("Port", 9200);
            MainForm.Log.Info(MethodBase.GetCurrentMethod(), $"Server: {host}:{port}");

            _state.Set(Name, SSEnums.ConnectionState.Connecting);
            _client.Connection.Aggregate.Connect(new ConnectionContextBuilder()
               .WithHost(host).WithPort(port)
               .WithUserName(SSLibrary.GetValue("username", AList))
               .WithPassword(SSLibrary.GetValue("password", AList))
               .WithUUID("LantaNo")
               .Build());
         }
         catch (Exception ex)
         {
            _state.Set(Name, SSEnums.ConnectionState.ConnectionFailed, ex.Message);
            MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
         }
      }

      private void Client_LoginCompleted(ITalriTia client, LoginCompleteEventArgs e)
      {
         try
         {
            _state.Set(Name, SSEnums.ConnectionState.Connected);

            foreach (SymbolClass symbol in _symbols.Values)
               SubscribeSymbol(symbol);
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      private void Client_LoginFailed(ITalriTia client, LoginFailedEventArgs e)
      {
         _state.Set(Name, SSEnums.ConnectionState.ConnectionFailed, e.FailReason.ToString());
      }

      private void Client_Disconnected(ITalriTia client, DisconnectedEventArgs e)
      {
         _state.Set(Name, SSEnums.ConnectionState.Disconnected);
      }

      public void Disconnect()
      {
         try
         {
            _state.Set(Name, SSEnums.ConnectionState.Disconnecting);
            if (!_client.Connection.Aggregate.IsClosed)
               _client.Connection.Aggregate.Disconnect();
            _state.Set(Name, SSEnums.ConnectionState.Disconnected);
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public void Dispose()
      {
         try
         {
            _client.Connection.Aggregate.LoginCompleted -= Client_LoginCompleted;
            _client.Connection.Aggregate.LoginFailed -= Client_LoginFailed;
            _client.Connection.Aggregate.Disconnected -= Client_Disconnected;
            _client.Contracts.Lookup.SymbolLookupReceived -= Client_SymbolLookupReceived;
            _client.Subscriptions.Price.PriceChanged -= Client_PriceChanged;
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public void Subscribe(string ASymbol)
      {
         try
         {
            if (!_symbols.TryGetValue(ASymbol, out SymbolClass symbol))
            {
               symbol = new SymbolClass(ASymbol) { Type = SSEnums.SubscriptionType.Price };
               _symbols.Add(ASymbol, symbol);
            }

            if (_state.State == SSEnums.ConnectionState.Connected)
               SubscribeSymbol(symbol);
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      // A contract the client doesn't know yet is looked up first; the subscription follows its answer.
      private void SubscribeSymbol(SymbolClass ASymbol)
      {
         ASymbol.SetState(SSEnums.SubscriptionState.Subscribing);
         IContract contract = _client.Contracts.Get(ASymbol.Symbol);
         if (contract == null)
            _client.Contracts.Lookup.BySymbol(ASymbol.Symbol);
         else
            SubscribeContract(ASymbol, contract);
      }

      private void SubscribeContract(SymbolClass ASymbol, IContract AContract)
      {
         _client.Subscriptions.Price.Subscribe(AContract.ID);
         ASymbol.SetState(SSEnums.SubscriptionState.Subscribed);
      }

      private void Client_SymbolLookupReceived(ITalriTia client, SymbolLookupEventArgs e)
      {
         try
         {
            foreach (IContract contract in e.Contracts)
            {
               if (_symbols.TryGetValue(contract.Symbol, out SymbolClass symbol) && symbol.State == SSEnums.SubscriptionState.Subscribing)
                  SubscribeContract(symbol, contract);
            }
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public void Unsubscribe(string ASymbol)
      {
         try
         {
            if (_symbols.TryGetValue(ASymbol, out SymbolClass symbol))
            {
               symbol.SetState(SSEnums.SubscriptionState.Unsubscribed);
               _symbols.Remove(ASymbol);
            }

            foreach (IPriceSubscription subscription in _client.Subscriptions.Get().OfType<IPriceSubscription>().Where(s => s.Contract.Symbol == ASymbol).ToList())
               subscription.Unsubscribe();
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      private void Client_PriceChanged(ITalriTia client, PriceChangedEventArgs e)
      {
         try
         {
            if (!_symbols.TryGetValue(e.Contract.Symbol, out SymbolClass symbol))
               return;

            IPrice price = e.Price;
            symbol.Bid = price.BidPrice;
            symbol.Ask = price.AskPrice;
            symbol.Last = price.LastPrice;
            symbol.BidSize = price.BidVol;
            symbol.AskSize = price.AskVol;
            symbol.LastSize = price.LastVol;
            symbol.Volume = price.TotalVol;
            symbol.PriceUpdateTime = DateTime.Now;
            symbol.UpdateCount++;
            _pricePackets++;

            SSDataClass data = new SSDataClass
            {
               Feed = Vendor.ToString(),
               Type = SSEnums.DataPacketType.Feed.ToString(),
               Caller = "PriceChanged",
               Recap = false,
               Symbol = symbol.Symbol,
               Bid = symbol.Bid,
               Ask = symbol.Ask,
               Last = symbol.Last,
               BidSize = symbol.BidSize,
               AskSize = symbol.AskSize,
               LastSize = symbol.LastSize,
               Volume = symbol.Volume,
               Open = price.OpenPrice,
               High = price.HighPrice,
               Low = price.LowPrice,
               PrevClose = price.Settlement,
               UpdateTime = price.LastDateTime.ToLocalTime(),
               SubscriptionType = symbol.Type,
               TickCount = symbol.UpdateCount
            };

            MainForm.QueueFeed.Enqueue(data.ToString());
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public void RequestHistory(string[] AList)
      {
         try
         {
            if (_state.State != SSEnums.ConnectionState.Connected)
            {
               MainForm.Log.Warn(MethodBase.GetCurrentMethod(), "Not connected.");
               return;
            }

            new SSGainRefreshClass(_client, AList, MainForm.QueueFeed).Execute();
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public void TimerUpdate()
      {
         try
         {
            _client?.Threading.Advance();
         }
         catch (Exception ex)
         { MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ""); }
      }

      public string Status()
      {
         return $"{_state.State} -- Symbols: {_symbols.Count}  Prices: {_pricePackets}";
      }

      public void GetQuotes()
      {
         MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Not implemented");
      }

      public void Login(string[] AList)
      {
         MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Not implemented");
      }

      public void LogIt(string ASender, string AMessage)
      {
         MainForm.Log.Info(MethodBase.GetCurrentMethod(), ASender + ": " + AMessage);
      }

      public void Save(string[] AList)
      {
         MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Not implemented");
      }
   }
}
