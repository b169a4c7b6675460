/*
 * Holds static chart hooks. Chart creation works only once the delegates are assigned, and
 * ChartsEnabled also needs a connected client with a "Charts" property defined.
 */
using BRIRETO.Clients.WinForms.Controls;

namespace BRIRETO.Clients.WinForms.Classes.Global
{
    using System;

    using BRIRETO.Api;
    using BRIRETO.Api.Contracts;
    using BRIRETO.WinForms.Classes;
    using BRIRETO.WinForms.Docking;

    public static class ChartStub
    {
        public static bool                        CopyrightEnabled;
        public static CreateChartDelegate         CreateNewChart;
        public static CreatePresentationChartDelegate CreateNewPresentationChart;

        public static bool ChartsEnabled => CreateNewChart != null && Client != null && Client.Connection.Aggregate.IsConnected && Client.Properties.IsDefined("Charts");

        public static  Type ChartPanelType { get; set; }
        private static ITalriTia Client => Global.Client;

        /// <summary>
        /// Returns null when no delegate has been assigned, and always passes false as the second
        /// argument.
        /// </summary>
        public static DockForm CreateChart(IContract contract) => CreateNewChart?.Invoke(contract, false);

        public static PresentationChartControlBase CreatePresentationChart(BasePanel parent) => CreateNewPresentationChart?.Invoke(parent);
    }
}
