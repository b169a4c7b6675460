/*
 * Holds on/off switches for the client's alerts and confirmations. Each DefaultValue attribute
 * matches its field's initializer: every switch starts true except VisibleOrdersOnlyNotification.
 */
using System.ComponentModel;

namespace BRIRETO.Clients.WinForms.Classes.Global
{
    [XmlSerializable]
    public class AlertSettings
    {
        [DefaultValue(true)]
        public bool CancelOrder = true;

        [DefaultValue(true)]
        public bool ConfirmationClearTurbo = true;

        [DefaultValue(true)]
        public bool ConfirmationModify = true;

        [DefaultValue(true)]
        public bool ConfirmationOrder = true;

        [DefaultValue(true)]
        public bool ConfirmationCustomCompoundOrder = true;

        [DefaultValue(true)]
        public bool ExitAtMkt = true;

        [DefaultValue(true)]
        public bool ConfirmationSaveChartTemplate = true;

        /// <summary>
        /// Unlike the other switches, this one starts false, which matches its DefaultValue.
        /// </summary>
        [DefaultValue(false)]
        public bool VisibleOrdersOnlyNotification;
    }
}
