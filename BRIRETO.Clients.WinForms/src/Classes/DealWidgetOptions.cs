/*
 * Order-default options for the deal widget, stored as XML. The derived class adds PnL display
 * options and a shallow Clone. The DefaultValue attributes match the field initializers, so
 * XmlSerializer leaves out fields still at their defaults.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Panels.Dom;

namespace BRIRETO.Clients.WinForms.Classes
{
    [XmlSerializable]
    public class FwdDealWidgetOptions
    {
        [DefaultValue(false)] public bool UseDefaultFlagForMarketOrders = false;
        [DefaultValue(true)] public bool CancelWOonExitAll = true;
        [DefaultValue(true)] public bool CancelWOonReverse = true;
        /// <summary>
        /// No DefaultValue here, so this field is always written.
        /// </summary>
        public OrderFlags DefaultFlag = OrderFlags.Limit;
    }

    [XmlSerializable]
    public class DealWidgetOptions : FwdDealWidgetOptions
    {
        /// <summary>
        /// MemberwiseClone makes a shallow copy, so any reference-typed field is shared with the
        /// source.
        /// </summary>
        public DealWidgetOptions Clone()
        {
            return MemberwiseClone() as DealWidgetOptions;
        }

        [DefaultValue(false)] public bool CurrencyPnL = false;
        [DefaultValue(false)] public bool OpenPnL = false;
        public PnLShowMode PnLShowMode;
        [DefaultValue(false)] public bool UseDefaultFlagForLegs = false;
    }
}
