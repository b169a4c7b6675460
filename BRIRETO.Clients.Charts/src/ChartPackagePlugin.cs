/*
 * Joins the chart plug-in to the Trader, which calls Initialize once its main window is up: new
 * charts (File > New, the DOM's and the symbol menus' "Chart"), the strategy result charts of the
 * performance panel, the chart screens in the View menu and in saved workspaces, the chart settings
 * and templates kept in the settings file, the indicator library (built-in, compiled and imported
 * indicators) and the watch of its source folder.
 */
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Internal;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Custom.Logs;
using BRIRETO.Clients.Charts.Custom.Panels;
using BRIRETO.Clients.Charts.Custom.Strategy.UI;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Storage;
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;

namespace BRIRETO.Clients.Charts
{
    internal class ChartPackagePlugin : IInitializeCharts
    {
        private readonly IInitializeIndicators _initializeIndicators;
        private readonly CiFileWatcher _ciFileWatcher;

        /// <remarks>A chart's strategies show their back-tested orders through this annotation, which each chart then creates (once a process).</remarks>
        static ChartPackagePlugin() => AutoAnnotationStorage.RegisterExternal(typeof(Custom.Strategy.SignalAnnotationProvider));

        /// <remarks>StaticAccess is taken so that the charts' shared services are set before any chart is made.</remarks>
        public ChartPackagePlugin(StaticAccess staticAccess, IInitializeIndicators initializeIndicators, CiFileWatcher ciFileWatcher)
        {
            _initializeIndicators = initializeIndicators;
            _ciFileWatcher = ciFileWatcher;
        }

        public void Initialize(IGFAdminClient client, ViewManager viewManager)
        {
            ChartStub.ChartPanelType = typeof(ChartPanel);
            ChartStub.CreateNewChart = CreateChart;
            ChartStub.CreateNewPresentationChart = PresentationChartControl.Create;
            foreach (var panelType in new[]
            {
                typeof(ChartPanel), typeof(CustomIndicatorLibraryPanel), typeof(IndicatorStorePanel), typeof(WatchPanel), typeof(OutputPanel),
                typeof(BackTestPanel), typeof(StrategyOrdersPanel), typeof(StrategyPositionsPanel)
            })
                viewManager.RegisterCategory(panelType);
            UIGlobal.Storage.Register(new XmlSerializableWrapper<ChartConfig>(ChartConfig.Instance));
            UIGlobal.Storage.Register(new XmlSerializableWrapper<ProfileStorage>(ProfileStorage.Instance));
            _initializeIndicators.Initialize();
            _ciFileWatcher.Register();
        }

        /// <summary>A chart of the contract (picked by the user when none is given): a new tab of the active chart or a new window.</summary>
        private static DockForm CreateChart(IContract contract, bool openTab)
        {
            contract = contract ?? MarketSelectionDialog.SelectContract(ContractUpdatableFilter.CreateServerCriteria());
            if (contract == null)
                return null;
            var active = openTab ? ViewManager.Manager.GetPanels<ChartPanel>().FirstOrDefault(panel => panel.ShowStatus) : null;
            if (active == null)
                return ChartPanel.CreatePopup(contract, null);
            active.AddNewTab(contract);
            return active.FindForm() as DockForm;
        }
    }
}
