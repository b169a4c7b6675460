/*
 * Drives a broker connection through a fixed chain of JSON requests and turns the broker's encoded
 * price packets into pipe-formatted quotes on the server's feed queue. Connect sends a user logon
 * over the auth socket, and every reply lands on a private admin queue that TimerUpdate drains.
 * Each reply type triggers the next request: account logon, then contracts request, then closing
 * the auth socket and opening the price feed socket. The session key, price host and port from the
 * account logon, and the contract map from the contracts reply, are shared state that Subscribe,
 * RequestHistory and the price decoders depend on, so those calls only succeed once the chain has
 * finished. Price packets are decoded from a 64-character alphabet into bytes, read at fixed
 * offsets and scaled by each contract's minimum price increment.
 */
using Newtonsoft.Json;
using GarvaNor;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace LantaNo.Vendors.TransAct
{
    public class SSTransActClass : IVendorInterface, IDisposable
    {
        /// <summary>
        /// Shared outgoing queue taken from MainForm; quotes, events, log lines and the objects
        /// built by SendRecap and RequestHistory all write into it.
        /// </summary>
        private SSQueue _queueFeed;
        /// <summary>
        /// Private queue handed to both the auth socket and the feed socket; ProcessAdminQueue is
        /// the only reader in this class, so replies are handled only when TimerUpdate runs.
        /// </summary>
        private SSQueue _queueAdmin;
        private SSQueue _queueSoftware;

        public string Name { get; private set; } = "SSTransActClass";
        public SSEnums.Vendors Vendor { get; private set; } = SSEnums.Vendors.TransAct;

        private SSStateClass _state = null;
        /// <summary>
        /// Selects both the subscription type sent in Subscribe and which decoder ProcessAdminQueue
        /// uses for unrecognised packets; it is not reassigned in this class, so the XT decoder is
        /// the one in use.
        /// </summary>
        private string _feedType = "XT";
        /// <summary>
        /// Holds the single-letter mode code that Connect derives from the "mode" setting (L, D, T
        /// or S); the logon requests send it and ProcessUserLogonResponse branches on it.
        /// </summary>
        private string _mode = string.Empty;
        private string _userId = string.Empty;
        private string _account = string.Empty;
        private string _password = string.Empty;
        private string _apiKey = "YOUR_API_KEY";
        private string _status = string.Empty;
        private string _username = string.Empty;
        private string _accountId = string.Empty;
        /// <summary>
        /// Filled by ProcessAccountLogonResponse and then sent with the contracts request, the
        /// price logon, every subscription, recap and backfill request; it stays empty until the
        /// ACCOUNT LOGON reply has been processed.
        /// </summary>
        private string _sessionKey = string.Empty;
        private string _priceHost = string.Empty;
        private string _pricePort = string.Empty;
        /// <summary>
        /// Symbols that have been subscribed, kept free of duplicates by AddSymbol so that
        /// SubscribeAll can replay them.
        /// </summary>
        private List<string> _symbolList = new List<string>();
        /// <summary>
        /// Contracts keyed by their securitydesc, filled once from the contracts reply; every
        /// symbol-to-contract or id-to-contract lookup searches this map.
        /// </summary>
        private Dictionary<string, ContractType> _contracts = new Dictionary<string, ContractType>();

        private AuthSocket _socketAuth = null;
        private FeedSocket _feedSocket = null;

        private bool _disposed = false;

        /// <summary>
        /// Takes its queues from MainForm's static members, so MainForm must be set up first. The
        /// state moves from NotReady to Ready only if the admin queue and auth socket are both
        /// created; on an exception the error is logged and the state stays NotReady.
        /// </summary>
        public SSTransActClass()
        {
            try
            {
                _queueFeed = MainForm.QueueFeed;
                _queueSoftware = MainForm.QueueSoftware;

                _state = new SSStateClass(SSEnums.Vendors.TransAct, _queueFeed);
                _state.Set(SSEnums.ConnectionState.NotReady, "");

                _queueAdmin = new SSQueue("TransAct.AdminQueue");

                _socketAuth = new AuthSocket(_queueAdmin);

                _state.Set(SSEnums.ConnectionState.Ready, "");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Public entry point for teardown that simply runs the disposable pattern below and logs
        /// anything it throws.
        /// </summary>
        public void Free()
        {
            try
            {
                Dispose();
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        #region "Dispose"
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                // Check to see if Dispose has already been called.
                if (!_disposed)
                {
                    // If disposing equals true, dispose all managed 
                    // and unmanaged resources.
                    if (disposing)
                    {
                        // Dispose managed resources.
                        Disconnect();
                        DisconnectFromAuthSocket();
                    }

                    // Note disposing has been done.
                    _disposed = true;
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives your base class the opportunity to finalize.

        // Do not provide destructors in types derived from this class.
        ~SSTransActClass()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            try
            {
                Dispose(false);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put clean-up code in Dispose(bool disposing) above.
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        #endregion
        /// <summary>
        /// Builds and runs an AddUserClass from the connection settings and logs the added
        /// username. The calling thread then sleeps five seconds, so Connect's logon starts only
        /// after that pause.
        /// </summary>
        private void AddUser(string[] AList)
        {
            try
            {
                using (AddUserClass addUser = new AddUserClass(AList))
                {
                    addUser.Execute();
                    LogIt(Name + ".AddUser", "Added: " + addUser.Packet.Username);
                }
                Thread.Sleep(5000);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Repeated calls while already connecting or connected are ignored. Otherwise the user is
        /// added, the settings are read and the mode is mapped: "live" gives L, "demo" gives D, a
        /// missing or empty mode gives T, and any other text gives S. For example, " Demo " is
        /// trimmed and upper-cased to "DEMO" and becomes D. Only the user logon is sent here; the
        /// rest of the chain runs later as replies are drained from the admin queue.
        /// </summary>
        public void Connect(string[] AList)
        {
            try
            {
                if (_state.State == SSEnums.ConnectionState.Connecting ||
                    _state.State == SSEnums.ConnectionState.Connected)
                {
                    return;
                }

                AddUser(AList);

                _mode = SSLibrary.GetValue("mode", AList).ToUpper().Trim();
                _userId = SSLibrary.GetValue("user_id", AList);
                _password = SSLibrary.GetValue("password", AList);
                _account = SSLibrary.GetValue("account", AList);
                if (_mode == "LIVE")
                {
                    _mode = "L";
                }
                else if (_mode == "DEMO")
                {
                    _mode = "D";
                }
                else if (_mode == "")
                {
                    _mode = "T";
                }
                else
                {
                    _mode = "S";
                }

                // The state is set to Connecting before the logon goes out, so a second Connect
                // made while the chain is still running returns at the guard above.
                _state.Set(SSEnums.ConnectionState.Connecting, "");
                LogIt("TransActClass.Connect", "Start");

                AuthLogonType logon = new AuthLogonType();
                logon.cmd = "USER LOGON";
                logon.api_key = _apiKey;
                logon.username = _userId;
                logon.clear_pw = _password;
                logon.account_id = _account;
                logon.mode = _mode;
                _socketAuth.Connect(logon);

                LogIt("TransActClass.Connect", "Done");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Posts a "State"/"Ready" event to the feed queue; ProcessPriceLogonResponse calls it once
        /// the price feed accepts the logon.
        /// </summary>
        private void SendReadyState()
        {
            try
            {
                SSMessageClass aMessage = new SSMessageClass();

                aMessage.Feed = SSEnums.Vendors.TransAct.ToString();
                aMessage.Type = SSEnums.DataPacketType.Event.ToString();
                aMessage.Caller = "SSTransActClass.SendReadyState";
                aMessage.Header = "State";
                aMessage.Message = "Ready";

                _queueFeed.Enqueue(aMessage.ToString(SSEnums.ToStringType.Pipe));
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Posts one "Symbol" event per contract so the server learns which symbols can be
        /// subscribed.
        /// </summary>
        public void SendContract(string ASymbol)
        {
            try
            {
                SSMessageClass aMessage = new SSMessageClass();

                aMessage.Feed = SSEnums.Vendors.TransAct.ToString();
                aMessage.Type = SSEnums.DataPacketType.Event.ToString();
                aMessage.Caller = "SSTransActClass.SendContract";
                aMessage.Header = "Symbol";
                aMessage.Message = ASymbol;

                _queueFeed.Enqueue(aMessage.ToString(SSEnums.ToStringType.Pipe));
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Only the first element of the account's string list is sent as the message; an empty
        /// list throws inside the try, so the error is logged and nothing is enqueued.
        /// </summary>
        private void SendAccount(List<string> AJson)
        {
            try
            {
                SSMessageClass aMessage = new SSMessageClass();

                aMessage.Feed = SSEnums.Vendors.TransAct.ToString();
                aMessage.Type = SSEnums.DataPacketType.Event.ToString();
                aMessage.Caller = "SSTransActClass.SendAccount";
                aMessage.Header = "Account";
                aMessage.Message = AJson[0].ToString();

                _queueFeed.Enqueue(aMessage.ToString(SSEnums.ToStringType.Pipe));
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Only the price feed socket is closed here. The field is nulled after disposal so that
        /// Status stops reporting a connection and later sends fail rather than reaching a disposed
        /// socket.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Disconnecting FeedSocket", "");
                if (_feedSocket != null)
                {
                    _feedSocket.Disconnect();
                    _feedSocket.Dispose();
                    _feedSocket = null;
                    _state.Set(SSEnums.ConnectionState.Ready, "");
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        public void GetQuotes()
        {
            try
            {
                LogIt("SSTransActClass.GetQuotes", "Not Implemented");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Every log line goes to two places: to the feed queue as a Log packet prefixed with the
        /// sender, and to the local MainForm log.
        /// </summary>
        public void LogIt(string ASender, string AMessage)
        {
            try
            {
                SSMessageClass aMessage = new SSMessageClass();

                aMessage.Feed = SSEnums.Vendors.TransAct.ToString();
                aMessage.Type = SSEnums.DataPacketType.Log.ToString();
                aMessage.Message = ASender + ": " + AMessage;

                _queueFeed.Enqueue(aMessage.ToString(SSEnums.ToStringType.Pipe));
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), AMessage, ASender);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Starts from the state name and promotes the state to Connected the first time the feed
        /// socket reports a connection. While connected it returns "Connected: " plus the socket's
        /// packet count, for example "Connected: 1532"; otherwise it returns just the state name.
        /// </summary>
        public string Status()
        {
            string retVal = string.Empty;
            try
            {
                retVal = _state.State.ToString();
                if (_feedSocket != null)
                {
                    if (_feedSocket.Connected)
                    {
                        if (_state.State != SSEnums.ConnectionState.Connected)
                        {
                            _state.Set(SSEnums.ConnectionState.Connected, "");
                        }
                    }
                    if (_feedSocket.Connected && _state.State == SSEnums.ConnectionState.Connected)
                    {
                        retVal = "Connected: " + _feedSocket.PacketCount.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
            return retVal;
        }
        /// <summary>
        /// Builds a RecapSocket for one contract with the session key and the contract's minimum
        /// price increment; an increment that does not parse becomes 0.0. A null contract returns
        /// before anything is built.
        /// </summary>
        private void SendRecap(string ASymbol, ContractType AContract)
        {
            try
            {
                if (AContract == null)
                {
                    return;
                }
                RecapSocket recapSocket = new RecapSocket(ASymbol, AContract, _sessionKey, _queueFeed);
                double miniPriceIncrement = SSLibrary.StrToDouble(AContract.minpriceincrement, 0.0);
                recapSocket.MiniPriceIncrement = miniPriceIncrement;
                recapSocket.Execute();
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Returns silently for a symbol that is not yet in the contract map, so subscriptions only
        /// work after the contracts reply has been processed. The symbol is recorded and the recap
        /// is sent before the SUBSCRIBE message; if the feed socket has not been opened yet, the
        /// Send call throws after the recap has gone out and the error is logged.
        /// </summary>
        public void Subscribe(string ASymbol)
        {
            try
            {
                ContractType contract = GetContractFromSymbol(ASymbol);
                if (contract == null)
                {
                    return;
                }

                AddSymbol(ASymbol);

                SendRecap(ASymbol, contract); // Send recap first

                PriceSubscribeType subscribe = new PriceSubscribeType();
                subscribe.cmd = "SUBSCRIBE";
                subscribe.contract_id = contract.contract_id;
                subscribe.session_key = _sessionKey;
                subscribe.type = _feedType;
                // The request goes out as JSON with the contract id, session key and feed type;
                // the reply comes back on the admin queue as a SUBSCRIBE packet.
                string message = JsonConvert.SerializeObject(subscribe);
                _feedSocket.Send(message);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Plain map lookup by securitydesc; returns null for an unknown symbol.
        /// </summary>
        private ContractType GetContractFromSymbol(string ASymbol)
        {
            ContractType retVal = null;
            try
            {
                _contracts.TryGetValue(ASymbol, out retVal);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
            return retVal;
        }
        /// <summary>
        /// Linear scan over the contract map that compares contract ids as strings and returns the
        /// key of the first match; it returns an empty string when no contract has that id.
        /// </summary>
        private string GetSymbolFromContractId(string AContractId)
        {
            string retVal = string.Empty;
            try
            {
                foreach (KeyValuePair<string, ContractType> entry in _contracts)
                {
                    ContractType contract = entry.Value;
                    if (contract.contract_id == AContractId)
                    {
                        retVal = entry.Key;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
            return retVal;
        }
        /// <summary>
        /// Same scan as GetSymbolFromContractId, but it takes the numeric id decoded from a price
        /// packet, turns it into text with ToString and returns the contract itself, or null when
        /// nothing matches.
        /// </summary>
        private ContractType GetContractFromContractId(uint AContractId)
        {
            ContractType retVal = null;
            try
            {
                string id = AContractId.ToString();
                foreach (KeyValuePair<string, ContractType> entry in _contracts)
                {
                    ContractType c = entry.Value;
                    if (c.contract_id == id)
                    {
                        retVal = c;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
            return retVal;
        }
        public void Unsubscribe(string ASymbol)
        {
            try
            {
                int index = _symbolList.IndexOf(ASymbol);
                if (index < 0)
                {
                    return;
                }

                ContractType contract = GetContractFromSymbol(ASymbol);
                if (contract != null)
                {
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        public void Login(string[] AList)
        {
            try
            {
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Reads the ACCOUNT LOGON reply through dynamic binding and stores the session key and the
        /// price host and port that ConnectPriceFeed and every later request need. A missing member
        /// throws, the rest of the fields keep their earlier values, and the error is logged.
        /// </summary>
        private void ProcessAccountLogonResponse(dynamic APacket)
        {
            try
            {
                _status = APacket.status;
                _username = APacket.username;
                _accountId = APacket.account_id;
                _sessionKey = APacket.session_key;
                _priceHost = APacket.price_host;
                _pricePort = APacket.price_port;
                LogIt("SSTransAct.ProcessAccountLogonResponse", "Status: " + _status);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Sent right after the account logon reply is processed; it depends on _username,
        /// _accountId and _sessionKey having just been filled.
        /// </summary>
        private void RequestContracts()
        {
            try
            {
                ContractsRequestType request = new ContractsRequestType();
                request.cmd = "CONTRACTS REQUEST";
                request.username = _username;
                request.account_id = _accountId;
                request.session_key = _sessionKey;
                string message = JsonConvert.SerializeObject(request);
                _socketAuth.Send(message);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Each contract is stored under its securitydesc and announced to the server. A later
        /// contract with the same securitydesc replaces the earlier entry in the map.
        /// </summary>
        private void ProcessContractsRequestResponse(string AJson)
        {
            try
            {
                ContractsRequestResponseType response = JsonConvert.DeserializeObject<ContractsRequestResponseType>(AJson);
                foreach (ContractType contract in response.contracts_list)
                {
                    string symbol = contract.securitydesc;
                    string contractId = contract.contract_id;
                    _contracts[symbol] = contract;
                    SendContract(symbol);
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        private void DisconnectFromAuthSocket()
        {
            try
            {
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Disconnecting from Auth Socket", "");
                _socketAuth.Disconnect();
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Logs the raw reply and sets the Error state when it cannot be parsed or has no
        /// accounts_list. It then reports every account in the list that matches the mode code. Any
        /// missing list is logged and ends the method without an error state.
        /// </summary>
        private void ProcessUserLogonResponse(string AJson)
        {
            try
            {
                LogIt(Name + ".ProcessUserLogonResponse", AJson);

                UserLogonResponse logon = JsonConvert.DeserializeObject<UserLogonResponse>(AJson);
                if (logon == null || logon.accounts_list == null)
                {
                    _state.Set(SSEnums.ConnectionState.Error, "");
                    return;
                }

                // For mode S the S account list is reported in this block, and the rest of the
                // chain is skipped.
                if (_mode == "S")
                {
                    LogIt(Name + ".ProcessUserLogonResponse", "Sim Feed");

                    if (logon.accounts_list.S == null)
                    {
                        LogIt(Name + ".ProcessLogonResponse", "S: account_list is null");
                        return;
                    }

                    foreach (List<string> account in logon.accounts_list.S)
                    {
                        SendAccount(account);
                    }
                }
                else if (_mode == "L")
                {
                    LogIt(Name + ".ProcessUserLogonResponse", "Live Feed");

                    if (logon.accounts_list.L == null)
                    {
                        LogIt(Name + ".ProcessLogonResponse", "L: account_list is null");
                        return;
                    }

                    foreach (List<string> account in logon.accounts_list.L)
                    {
                        SendAccount(account);
                    }
                }
                else if (_mode == "T")
                {
                    LogIt(Name + ".ProcessUserLogonResponse", "Test Feed");

                    if (logon.accounts_list.T == null)
                    {
                        LogIt(Name + ".ProcessLogonResponse", "T: account_list is null");
                        return;
                    }

                    foreach (List<string> account in logon.accounts_list.T)
                    {
                        SendAccount(account);
                    }
                }
                else
                {
                    LogIt(Name + ".ProcessUserLogonResponse", "Simulated Feed");

                    if (logon.accounts_list.S == null)
                    {
                        LogIt(Name + ".ProcessLogonResponse", "S: account_list is null");
                        return;
                    }

                    foreach (List<string> account in logon.accounts_list.S)
                    {
                        SendAccount(account);
                    }
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Sends the same credentials and mode as the user logon, together with the account from
        /// the settings; ProcessAdminQueue issues it straight after handling the USER LOGON reply.
        /// </summary>
        private void RequestAccountLogon()
        {
            try
            {
                LogIt(Name + ".RequestAccountLogon", _account);

                AccountLogonType logon = new AccountLogonType();
                logon.cmd = "ACCOUNT LOGON";
                logon.username = _userId;
                logon.clear_pw = _password;
                logon.api_key = _apiKey;
                logon.account_id = _account;
                logon.mode = _mode;
                string message = JsonConvert.SerializeObject(logon);
                _socketAuth.Send(message);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Uses the host, port and session key from the ACCOUNT LOGON reply. The new FeedSocket
        /// writes replies to the admin queue and has the feed queue as well, so its LOGON and
        /// SUBSCRIBE replies come back through ProcessAdminQueue.
        /// </summary>
        private void ConnectPriceFeed()
        {
            try
            {
                PriceLogonType logon = new PriceLogonType();
                logon.cmd = "LOGON";
                logon.username = _username;
                logon.account_id = _accountId;
                logon.session_key = _sessionKey;

                _feedSocket = new FeedSocket(_queueAdmin, _queueFeed);
                _feedSocket.Connect(logon, _priceHost, _pricePort);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Only a status of exactly "1" counts as success and posts the Ready event; any other
        /// status is ignored without a log line.
        /// </summary>
        private void ProcessPriceLogonResponse(dynamic packet)
        {
            try
            {
                string status = packet.status;
                if (status == "1")
                {
                    SendReadyState();
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Looks up the symbol for the acknowledged contract id; the header is empty when the id is
        /// unknown. The whole reply is enqueued as a Log packet with that symbol as header, and is
        /// also written through LogIt.
        /// </summary>
        private void ProcessPriceSubscribeResponse(dynamic AJson)
        {
            try
            {
                string contractId = AJson.contractid;
                string symbol = GetSymbolFromContractId(contractId);
                string caller = "SSTransActClass.SendAccount";
                string subStatus = AJson.ToString();
                SSMessageClass aMessage = new SSMessageClass();
                aMessage.Type = SSEnums.DataPacketType.Log.ToString();
                aMessage.Caller = caller;
                aMessage.Header = symbol;
                aMessage.Message = subStatus;
                _queueFeed.Enqueue(aMessage.ToString(SSEnums.ToStringType.Pipe));
                LogIt(caller, subStatus);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Treats the value as seconds after the Unix epoch in UTC and converts it to the machine's
        /// local time zone; for example, 3600 becomes one hour after the epoch, shown in local
        /// time.
        /// </summary>
        private DateTime LocalTime(long AUnixEpoch)
        {
            DateTime retVal;
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            retVal = epoch.AddSeconds(AUnixEpoch).ToLocalTime();
            return retVal;
        }
        /// <summary>
        /// Decodes text written in a custom 64-character alphabet. Each character becomes its index
        /// in BASE64_CYPHER_CHARS, or 64 when it is absent. Each group of four 6-bit indices is
        /// then packed into three bytes, and packing stops once 88 bytes exist.
        /// </summary>
        private byte[] GetPricePacketFromBase64(string AInBuffer)
        {
            byte[] retVal = new byte[512];

            try
            {
                int inDataIndex;
                int cypherChar;
                int outDataIndex;
                int[] cypher = new int[512];
                // Input longer than the 512-entry index array throws here; the exception is logged
                // and the buffer is returned with whatever was written so far, still zero
                // elsewhere.
                for (inDataIndex = 0; inDataIndex < AInBuffer.Length; inDataIndex++)
                {
                    for (cypherChar = 0; cypherChar < 64 && AInBuffer[inDataIndex] != BASE64_CYPHER_CHARS[cypherChar]; cypherChar++)
                    {
                        if (cypherChar == 64)
                        {
                            break;
                        }
                    }
                    cypher[inDataIndex] = cypherChar;
                }

                outDataIndex = 0;
                // Output stops once 88 bytes are filled, which takes 118 input characters; indices
                // past the end of a shorter input are left at 0. Example: indices 1, 2, 3, 4 give
                // bits 000001 000010 000011 000100, packed as bytes 4, 32 and 196.
                for (inDataIndex = 0; outDataIndex < 88; inDataIndex++)
                {
                    switch (inDataIndex % 4)
                    {
                        case 0:
                            // The first index supplies the top six bits of a byte, and the next
                            // index adds its top two bits in the case below.
                            retVal[outDataIndex] = (byte)(cypher[inDataIndex] << 2);
                            break;
                        case 1:
                            retVal[outDataIndex] += (byte)((cypher[inDataIndex] & 0x30) >> 4);
                            outDataIndex += 1;
                            // The low four bits of the second index start the next byte and wait
                            // for the third index to fill it.
                            retVal[outDataIndex] = (byte)((cypher[inDataIndex] & 0x0f) << 4);
                            break;
                        case 2:
                            retVal[outDataIndex] += (byte)((cypher[inDataIndex] & 0x3c) >> 2);
                            outDataIndex += 1;
                            // The low two bits of the third index become the top of the third
                            // byte, which the fourth index completes.
                            retVal[outDataIndex] = (byte)((cypher[inDataIndex] & 0x03) << 6);
                            break;
                        case 3:
                            retVal[outDataIndex] += (byte)cypher[inDataIndex];
                            outDataIndex += 1;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }

            return retVal;
        }
        /// <summary>
        /// Decodes an XT packet into a quote: a 32-bit time at offset 0, a 32-bit last price in
        /// ticks at 4, 16-bit last size, contract id, bid size and ask size at 8 to 14, and
        /// one-byte bid and ask tick offsets at 16 and 17. BitConverter reads in the machine's byte
        /// order, which is little-endian on the Windows targets this runs on.
        /// </summary>
        private void ProcessPriceUpdateResponseXT(string AJson)
        {
            try
            {
                dynamic packet = JsonConvert.DeserializeObject<dynamic>(AJson);
                string x = packet.X;

                byte[] fullPacket = GetPricePacketFromBase64(x);

                uint _time_ = BitConverter.ToUInt32(fullPacket, 0);
                uint _last_ = BitConverter.ToUInt32(fullPacket, 4);
                ushort _lastsize_ = BitConverter.ToUInt16(fullPacket, 8);
                ushort _contractid_ = BitConverter.ToUInt16(fullPacket, 10);
                ushort _bidsize_ = BitConverter.ToUInt16(fullPacket, 12);
                ushort _asksize_ = BitConverter.ToUInt16(fullPacket, 14);
                byte _bidticks_ = fullPacket[16];
                byte _askticks_ = fullPacket[17];

                ContractType contract = GetContractFromContractId(_contractid_);
                if (contract == null)
                {
                    return;
                }

                // Packets for unknown contracts, or for contracts whose minimum price increment is
                // missing or zero, are dropped; otherwise every price would be zero.
                double divisor = SSLibrary.StrToDouble(contract.minpriceincrement, 0.0);
                if (divisor == 0.0)
                {
                    return;
                }

                SSDataClass aMessage = new SSDataClass();
                aMessage.Symbol = GetSymbolFromContractId(_contractid_.ToString());
                aMessage.Feed = SSEnums.Vendors.TransAct.ToString();
                aMessage.Type = SSEnums.DataPacketType.Feed.ToString();
                // Prices are tick counts multiplied by the increment, and bid and ask are offsets
                // from last. Example with increment 0.25, last 1000, bid ticks 1 and ask ticks 2:
                // Last 250.0, Bid 999 × 0.25 = 249.75, Ask 1002 × 0.25 = 250.5.
                aMessage.Last = _last_ * divisor;
                aMessage.LastSize = _lastsize_;
                aMessage.Bid = (_last_ - _bidticks_) * divisor;
                aMessage.BidSize = _bidsize_;
                aMessage.Ask = (_last_ + _askticks_) * divisor;
                aMessage.AskSize = _asksize_;
                aMessage.Epoch = _time_;
                aMessage.UpdateTime = LocalTime(aMessage.Epoch);

                _queueFeed.Enqueue(aMessage.ToString(SSEnums.ToStringType.Pipe));
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Decodes an XD packet at fixed offsets: 16-bit last size at 2, contract id at 4, 32-bit
        /// signed last, total volume, time, high and low from 6 to 22, bid ticks at 26, bid size at
        /// 36, ask ticks at 56 and ask size at 66. The bytes between those offsets are not read.
        /// </summary>
        private void ProcessPriceUpdateResponseXD(string AJson)
        {
            try
            {
                dynamic packet = JsonConvert.DeserializeObject<dynamic>(AJson);
                string x = packet.X;

                byte[] p = GetPricePacketFromBase64(x);

                // BitConverter.ToChar reads two bytes, and the cast to byte keeps the byte at the
                // given offset.
                byte version_ = (byte)BitConverter.ToChar(p, 0);
                byte msgType_ = (byte)BitConverter.ToChar(p, 1);
                ushort lastSize_ = BitConverter.ToUInt16(p, 2);
                ushort contractId_ = BitConverter.ToUInt16(p, 4);
                int last_ = BitConverter.ToInt32(p, 6);
                int totalVolume = BitConverter.ToInt32(p, 10);

                int time_ = BitConverter.ToInt32(p, 14);
                int high_ = BitConverter.ToInt32(p, 18);
                int low_ = BitConverter.ToInt32(p, 22);
                byte bidTicks_ = p[26];

                ushort bidSize_ = BitConverter.ToUInt16(p, 36);
                byte askTicks_ = p[56];

                ushort askSize_ = BitConverter.ToUInt16(p, 66);

                ContractType contract = GetContractFromContractId(contractId_);
                if (contract == null)
                {
                    return;
                }

                double divisor = SSLibrary.StrToDouble(contract.minpriceincrement, 0.0);
                if (divisor == 0.0)
                {
                    return;
                }

                SSDataClass aMessage = new SSDataClass();
                aMessage.Symbol = GetSymbolFromContractId(contractId_.ToString());
                aMessage.Feed = SSEnums.Vendors.TransAct.ToString();
                aMessage.Type = SSEnums.DataPacketType.Feed.ToString();
                // High, low and last are scaled by the increment in the same way as XT prices, and
                // bid and ask are again tick offsets from last; volume is passed through without
                // scaling.
                aMessage.High = high_ * divisor;
                aMessage.Low = low_ * divisor;
                aMessage.Volume = totalVolume;
                aMessage.Last = last_ * divisor;
                aMessage.LastSize = lastSize_;
                aMessage.Bid = (last_ - bidTicks_) * divisor;
                aMessage.BidSize = bidSize_;
                aMessage.Ask = (last_ + askTicks_) * divisor;
                aMessage.AskSize = askSize_;
                aMessage.Epoch = time_;
                aMessage.UpdateTime = LocalTime(aMessage.Epoch);

                _queueFeed.Enqueue(aMessage.ToString(SSEnums.ToStringType.Pipe));
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        public void Save(string[] AList)
        {

        }
        /// <summary>
        /// Maps the interval code to a backfill type: "D" gives day, "T" gives millisecond, and
        /// anything else gives minute. It compares after trimming and upper-casing, so " d" also
        /// gives day, while a null interval throws, is logged, and leaves minute.
        /// </summary>
        private string GetBackfillType(string AInterval)
        {
            string retVal = "minute";
            try
            {
                string interval = AInterval.Trim().ToUpper();
                switch (interval)
                {
                    case "D":
                        retVal = "day";
                        break;
                    case "T":
                        retVal = "millisecond";
                        break;
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
            return retVal;
        }

        /// <summary>
        /// Returns silently for a symbol without a known contract. Otherwise it builds an initial
        /// BACKFILL request for the contract and session key, takes the interval and the start and
        /// end times from the settings, and starts a HistorySocket that writes its results to the
        /// feed queue. Example: interval "5" sends type minute with period "5".
        /// </summary>
        public void RequestHistory(string[] AList)
        {
            try
            {
                string symbol = SSLibrary.GetValue("symbol", AList);
                ContractType contract = GetContractFromSymbol(symbol);
                if (contract == null)
                {
                    return;
                }

                HistorySocket history = new HistorySocket(_queueFeed);
                RequestBackfillType request = new RequestBackfillType();
                double miniPriceIncrement = SSLibrary.StrToDouble(contract.minpriceincrement, 0.0);
                request.cmd = "BACKFILL";
                request.is_initial = "1";
                request.period = SSLibrary.GetValue("interval", AList);
                request.type = GetBackfillType(request.period);
                request.session_key = _sessionKey;
                request.contract_id = contract.contract_id;
                request.end_time = SSLibrary.GetValue("end_time", AList);
                request.start_time = SSLibrary.GetValue("start_time", AList);

                // A tick request is sent with period "1"; the HistorySocket still receives "T" as
                // its interval. This test is an exact match, unlike GetBackfillType.
                if (request.period == "T")
                {
                    request.period = "1";
                    history.Interval = "T";
                }
                else
                {
                    history.Interval = request.period;
                }
                history.Symbol = symbol;
                history.Request = request;
                history.MiniPriceIncrement = miniPriceIncrement;
                history.Connect();
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// IndexOf keeps the list free of duplicates, so subscribing to a symbol again adds
        /// nothing.
        /// </summary>
        private void AddSymbol(string ASymbol)
        {
            try
            {
                int index;
                index = _symbolList.IndexOf(ASymbol);
                if (index < 0)
                {
                    _symbolList.Add(ASymbol);
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Subscribe calls AddSymbol for symbols already in the list, so nothing is added during
        /// this loop and enumerating the list cannot fail on a modified collection. It runs only
        /// once the contract map and feed socket exist.
        /// </summary>
        private void SubscribeAll()
        {
            try
            {
                foreach (string item in _symbolList)
                {
                    Subscribe(item);
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Periodic tick from the host; all reply handling, and so all progress through the logon
        /// chain and all quote output, happens on this call.
        /// </summary>
        public void TimerUpdate()
        {
            try
            {
                ProcessAdminQueue();
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        private void ProcessHistoryResponse(string APacket)
        {
            try
            {
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Takes the count once, so packets queued while this pass runs wait for the next tick.
        /// Each packet is parsed as JSON and dispatched on its cmd field, and a failure on one
        /// packet is logged without stopping the rest.
        /// </summary>
        private void ProcessAdminQueue()
        {
            int qCount = _queueAdmin.Count();
            for (int i = 0; i < qCount; i++)
            {
                try
                {
                    string response = _queueAdmin.Dequeue();
                    dynamic packet = JsonConvert.DeserializeObject<dynamic>(response);
                    string cmd = packet.cmd;
                    switch (cmd)
                    {
                        // Each reply issues the next step of the logon chain. The account logon is
                        // not sent when the user logon reply put the state into Error.
                        case "USER LOGON":
                            ProcessUserLogonResponse(response);
                            if (_state.State != SSEnums.ConnectionState.Error)
                            {
                                RequestAccountLogon();
                            }
                            break;
                        case "ACCOUNT LOGON":
                            ProcessAccountLogonResponse(packet);
                            RequestContracts();
                            break;
                        // Closing the auth socket before opening the price feed means later auth
                        // requests have no open socket; the contracts reply has to be stored first
                        // so that quotes can be matched to contracts.
                        case "CONTRACTS REQUEST":
                            ProcessContractsRequestResponse(response);
                            DisconnectFromAuthSocket();
                            ConnectPriceFeed();
                            break;
                        case "LOGON":
                            ProcessPriceLogonResponse(packet);
                            break;
                        case "SUBSCRIBE":
                            ProcessPriceSubscribeResponse(packet);
                            break;
                        case "HISTORY":
                            ProcessHistoryResponse(packet);
                            break;
                        // Any packet without a known cmd is treated as a price update, including
                        // packets whose cmd is missing, and is decoded according to the feed type.
                        default:
                            if (_feedType == "XT")
                            {
                                ProcessPriceUpdateResponseXT(response);
                            }
                            else if (_feedType == "XD")
                            {
                                ProcessPriceUpdateResponseXD(response);
                            }
                            else
                            {
                                MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Packet type not defined: " + response, "");
                            }
                            break;
                    }
                }
                catch (Exception e)
                {
                    MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
                }
            }
        }
        /// <summary>
        /// Alphabet used by GetPricePacketFromBase64; a character's position in this string is its
        /// 6-bit value.
        /// </summary>
        private static string BASE64_CYPHER_CHARS = "9K4Dl7TGhL_emVYz6c-PijwOC2udv+@SHx8EoB5kfM.qIn3ZFNtap1yX~b$0Qgr#";
    }
}
