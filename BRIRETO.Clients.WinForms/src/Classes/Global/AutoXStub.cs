/*
 * Holds static hooks for the AutoX feature. Available needs a registered exception handler and a
 * client property named "TradeStation", and State tracks the feature's lifecycle value.
 */
namespace BRIRETO.Clients.WinForms.Classes.Global
{
    using System;
    using System.Windows.Forms;

    using BRIRETO.Api;
    using BRIRETO.WinForms.Classes;

    public static class AutoXStub
    {
        public static ExceptionHandler OnThreadException;
        public static bool            Available => OnThreadException != null && Global.Client.Properties.IsDefined("TradeStation");

        public enum StateAutoX
        {
            Disabled,
            Enabled,
            Connecting,
            Connected,
            Disconnected,
        }

        public static TrackedProperty<StateAutoX> State = new TrackedProperty<StateAutoX>();

        public delegate void ExceptionHandler(Exception e);
    }
}
