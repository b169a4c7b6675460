/*
 * The Trader's user settings, one section of the settings file (Global registers it with
 * UIGlobal.Storage): confirmations and alerts, templates, defaults, price formats, entitlements
 * last seen and dialog choices. Members marked [XmlSerializable] are saved. The option greeks
 * settings are handed on to the client's option API when set and after loading.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Options;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.WinForms.Storage;

namespace BRIRETO.Clients.WinForms.Classes.Global
{
    public class GlobalConfig : IAfterStorageLoad
    {
        /// <summary>The asset classes assumed before any account was seen (brands may widen it at start).</summary>
        public static AssetClasses DefaultEntitledAssetClasses = AssetClasses.Futures;

        [XmlSerializable] public AlertSettings Alerts = new AlertSettings();
        [XmlSerializable] public AlertPresentations AlertPresentations = new AlertPresentations();
        [XmlSerializable] public PriceAlertList PriceAlerts = new PriceAlertList();

        [XmlSerializable] public CustomPriceFormat QuoteCustomPriceFormat = new CustomPriceFormat();
        [XmlSerializable] public CustomPriceFormat AvgCustomPriceFormat = new CustomPriceFormat();

        [XmlSerializable] public Favorites Favorites = new Favorites();
        [XmlSerializable] public OrderDefaults OrderDefaults = new OrderDefaults();
        [XmlSerializable] public MultiAssetTemplates<OrderTemplate> Templates = new MultiAssetTemplates<OrderTemplate>();
        [XmlSerializable] public MultiAssetTemplates<OCOOrderTemplate> OCOTemplates = new MultiAssetTemplates<OCOOrderTemplate>();
        [XmlSerializable] public MultiAssetTemplates<OSOOrderTemplate> OSOTemplates = new MultiAssetTemplates<OSOOrderTemplate>();
        [XmlSerializable] public MultiAssetTemplates<OrderTemplate> CompoundEquityTemplates = new MultiAssetTemplates<OrderTemplate>();
        [XmlSerializable] public CompoundOrderTemplates CompoundOrderTemplates = new CompoundOrderTemplates();
        [XmlSerializable] public MessageTemplates MessageTemplates = new MessageTemplates();
        [XmlSerializable] public AllocationBlocksStorage AllocationBlocks = new AllocationBlocksStorage();
        [XmlSerializable] public StrategySettings StrategySettings = new StrategySettings();

        [XmlSerializable] public DomOptions DefaultDomOptions = new DomOptions();
        [XmlSerializable] public DomOptions NewDomOptions;
        [XmlSerializable] public OptionsChainSettings DefaultOptionsChainSettings = new OptionsChainSettings();
        [XmlSerializable] public bool UseLastOptionsChainSettingsAsDefault;

        [XmlSerializable] public List<AutoLiqParam> AutoLiqParams = new List<AutoLiqParam>();
        [XmlSerializable] public DailyLossConfigList DailyLossConfigs = new DailyLossConfigList();

        [XmlSerializable] public string SelectedAccount = string.Empty;
        [XmlSerializable] public bool ClearOrder;
        [XmlSerializable] public bool ForceGlobalCrosshair;
        [XmlSerializable] public bool SuggestToRecreateBlock = true;
        [XmlSerializable] public bool SuggestImportLayout = true;
        [XmlSerializable] public bool WorkspacesSaveAtClose = true;
        [XmlSerializable] public bool ShowLoggedSessionsOnStartup = true;
        [XmlSerializable] public bool ShowAllocBlockExternalTradesWarning = true;
        [XmlSerializable] public bool OpenQuickStart_3_5_12 = true;
        [XmlSerializable] public int RollWarningDays = 5;
        [XmlSerializable] public bool OfferRollShortOptions;
        [XmlSerializable] public int TimeZone;
        [XmlSerializable] public DateTime LastPasswordExpiredReminderTime = DateTime.MinValue;
        /// <summary>Activity telemetry; there is no telemetry service here, so it stays off by default.</summary>
        [XmlSerializable] public bool SIPEnabled;

        [XmlSerializable] public bool ShowCMEDataFeedEntitlements = true;
        [XmlSerializable] public bool ShowCFEDataFeedEntitlements = true;
        [XmlSerializable] public bool ShowEurexDataFeedEntitlements = true;
        [XmlSerializable] public bool ShowEuronextDataFeedEntitlements = true;
        [XmlSerializable] public bool ShowICEDataFeedEntitlements = true;

        [XmlSerializable] public bool LastEntitledPostAllocation;
        [XmlSerializable] public bool LastEntitledServerStrategies;
        [XmlSerializable] public bool LastEntitledMarginCalculator;
        [XmlSerializable] public AssetClasses LastEntitledAssetClasses = DefaultEntitledAssetClasses;

        private OptionsPLCalculationMode _optionsPLCalculationMode;
        private OptionVolatilitySource _optionVolatilitySource;
        private bool _useInterpolatedVolatility;

        [XmlSerializable]
        public OptionsPLCalculationMode OptionsPLCalculationMode
        {
            get => _optionsPLCalculationMode;
            set { _optionsPLCalculationMode = value; ApplyOptions(); }
        }

        [XmlSerializable]
        public OptionVolatilitySource OptionVolatilitySource
        {
            get => _optionVolatilitySource;
            set { _optionVolatilitySource = value; ApplyOptions(); }
        }

        [XmlSerializable]
        public bool UseInterpolatedVolatility
        {
            get => _useInterpolatedVolatility;
            set { _useInterpolatedVolatility = value; ApplyOptions(); }
        }

        private void ApplyOptions()
        {
            var options = Global.Client?.Options;
            if (options == null) return;
            options.PLMode = _optionsPLCalculationMode;
            options.VolatilitySource = _optionVolatilitySource;
            options.UseInterpolatedVolatility = _useInterpolatedVolatility;
        }

        /// <summary>Fills what a fresh or older settings file lacks and hands the option settings on.</summary>
        public void AfterStorageLoad()
        {
            AlertPresentations.Default();
            if (MessageTemplates.Folders.Count == 0)
                MessageTemplates.Folders.Add(new MessageTemplateFolder { Caption = "Templates" });
            ApplyOptions();
        }
    }

    [XmlSerializable]
    public class StrategySettings
    {
        /// <summary>Ask which side executes strategies (and show ConfirmationText) before running them.</summary>
        public bool ConfirmExecution = true;
        public bool ExecuteOnServer;
        public string ConfirmationText = "Yes: execute on the server. No: execute on this computer.";
    }
}
