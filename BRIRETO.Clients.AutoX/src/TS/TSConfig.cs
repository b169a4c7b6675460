/*
 * Holds the settings for the AutoX extension as an XML-serializable object. These cover mail
 * redirection, order sending, symbol and account mappings, the log filters and a history of signal
 * names. The storage hooks run before and after loading. Before the load they register the Log
 * columns and deactivate the capture manager, and after it they re-sort the mapping lists. The
 * class also finds the TradeStation install directory from a registry value and derives a MyWork
 * folder from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Classes.Mail;
using BRIRETO.WinForms.Storage;
using BRIRETO.WinForms.Filtering;
using BRIRETO.Clients.AutoX.Maps;
using BRIRETO.Clients.AutoX.Maps.Symbol;
using BRIRETO.Clients.AutoX.Maps.Account;
using BRIRETO.Clients.AutoX.Maps.Extended;
using BRIRETO.Clients.AutoX.Maps.Order;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Clients.AutoX.Panels.Log;

using static BRIRETO.Clients.AutoX.TS.CaptureManager;

namespace BRIRETO.Clients.AutoX.TS
{
    #region TSConfig

    [XmlSerializable]
    public class TSConfig : IBeforeStorageLoad, IAfterStorageLoad
    {
        internal static String DialogsCaption { get { return Resources.Localize("AutoX Extension"); } }

        public bool Enabled;
        public MailSettings RedirectSettings = new MailSettings();

        public String FromField = "autox@mydomain.com";
        public Int32 ListenPort = 25;
        public Boolean Confirmation = true;
        public String NotificationEmails = String.Empty;
        public SendMode SendMode = SendMode.MarketOnFilled;
        public Int32 FilledTimeout = 10;
        public Boolean NoMarketCBL = true;
        public Int32 TicksDisplaced = 10;
        public Int32 DesynchronizationTimeout = 30;
        public Boolean SendMarketOnActive;
        public Boolean UseExtendedMap;
        public Boolean AddRedirectComment;
        public List<String> SignalHistory = new List<string>();

        //Mappings
        public List<SymbolMapping> DefaultSymbolMappings = new List<SymbolMapping>();
        public List<AccountMapping> AccountMappings = new List<AccountMapping>();
        public ExtendedMap ExtendedMap = new ExtendedMap();
        public OrderMapConfig OrderMap = new OrderMapConfig();

        //Log
        public FilterDescription<Log> LastLogFilter = new FilterDescription<Log>();
        public FilterDescriptionList<Log> LogFilters = new FilterDescriptionList<Log>();

        public Boolean RedirectMessages = true;

        /// <summary>
        /// Mail redirection starts with sending turned off and with port 25.
        /// </summary>
        public TSConfig()
        {
            RedirectSettings.SmtpHost = "<enter the address of your SMTP server>";
            RedirectSettings.SmtpPort = 25;
            RedirectSettings.SendMail = false;
        }

        #region Methods

        /// <summary>
        /// Returns the first mapping whose Workspace equals the argument exactly, or null if there
        /// is none.
        /// </summary>
        public AccountMapping FindAccount(String workspace)
        {
            return AccountMappings.Find(delegate(AccountMapping am) { return am.Workspace == workspace; });
        }

        /// <summary>
        /// Matches on the TS symbol text and returns the first hit, or null.
        /// </summary>
        public SymbolMapping FindDefaultMapping(String tsSymbol)
        {
            return DefaultSymbolMappings.Find(delegate(SymbolMapping sm) { return sm.TS == tsSymbol; });
        }

        #endregion

        #region IBeforeStorageLoad, IAfterStorageLoad

        /// <summary>
        /// Registers the Log column provider before deserialization. The capture manager is also
        /// marked inactive while settings load.
        /// </summary>
        public void BeforeStorageLoad()
        {
            ColumnProviders.Register<Log>(new LogExtView());
            Instance.Activated = false;
        }

        /// <summary>
        /// Re-sorts the loaded lists using the mappings' own ordering.
        /// </summary>
        public void AfterStorageLoad()
        {
            DefaultSymbolMappings.Sort();
            ExtendedMap.List.Sort();
        }

        #endregion

        /// <summary>
        /// Keeps SignalHistory sorted and free of duplicates. The signal is trimmed, and empty
        /// input is ignored. For a history of ["A","C"], adding "B" makes BinarySearch return ~1
        /// (-2), so the signal is inserted at index 1. A signal already present gives a
        /// non-negative index and is skipped. This relies on the list already being sorted.
        /// </summary>
        internal void AddSignalToHistory(String signal)
        {
            signal = signal.Trim();
            if (!String.IsNullOrEmpty(signal))
            {
                Int32 i = SignalHistory.BinarySearch(signal);
                if (i < 0)
                {
                    SignalHistory.Insert(~i, signal);
                }
            }
        }
        
        static String TSTypeLib = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Classes\\TypeLib\\{7CEEA81C-D59E-11D3-8394-00C04F7BDF10}\\1.0\\0\\win32";
        /// <summary>
        /// Returns an empty string when no install path is found. Otherwise it takes the parent of
        /// TradeStationPath and adds "\MyWork", so "C:\TS\Program" gives "C:\TS\MyWork".
        /// </summary>
        public String MyWorkPath
        {
            get
            {
                if (String.IsNullOrEmpty(TradeStationPath))
                    return String.Empty;

                String myPath = TradeStationPath;
                myPath = myPath.Substring(0, myPath.LastIndexOf(Path.DirectorySeparatorChar));
                return myPath + "\\MyWork";
            }
        }

        /// <summary>
        /// Reads the default value of the registry key in TSTypeLib and returns the directory of
        /// that path. It returns null if the key or value is missing.
        /// </summary>
        public String TradeStationPath
        {
            get
            {
                Object value = Registry.GetValue(TSTypeLib, String.Empty, null);
                if (value == null)
                    return null;
                return Path.GetDirectoryName(value.ToString());
            }
        }
    }
    #endregion
}
