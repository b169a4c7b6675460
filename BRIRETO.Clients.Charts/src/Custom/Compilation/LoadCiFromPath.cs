/*
 * Loads a compiled custom indicator assembly and registers what it contains with the chart. Load
 * runs the work on the InvokeControl's thread when called from another thread, and turns any
 * failure into a logged, returned exception instead of a throw. DoLoad drops a previously loaded
 * assembly of the same name and records the new one. It then builds a TimeSeriesContext for each
 * type that yields one and passes it to three registration services in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Custom.Assemblies;
using BRIRETO.Clients.Charts.Custom.Strategy;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.WinForms.Controls;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.Charts.Custom.Compilation
{
    internal class LoadCiFromPath : ILoadCiFromPath
    {
        private readonly IRegisterStrategy _registerStrategy;
        private readonly IRegisterTimeSeriesContext _registerTimeSeriesContext;
        private readonly ICreateTimeSeriesContext _createTimeSeriesContext;
        private readonly IIsTimeSeriesAssemblyLoaded _isTimeSeriesAssemblyLoaded;
        private readonly IAddLoadedTimeSeriesAssembly _addLoadedTimeSeriesAssembly;
        private readonly IRemoveLoadedTimeSeriesAssembly _removeLoadedTimeSeriesAssembly;
        private readonly IReplaceCustomIndicatorInstance _replaceCustomIndicatorInstance;
        private readonly Logs.LogWriter _log;
        private readonly InvokeControl _invokeControl = new InvokeControl();

        private readonly Domains.AssemblyLoader
            _assemblyLoader = new Domains.AssemblyLoader();

        public LoadCiFromPath(
            IRegisterStrategy registerStrategy,
            IRegisterTimeSeriesContext registerTimeSeriesContext,
            ICreateTimeSeriesContext createTimeSeriesContext,
            IIsTimeSeriesAssemblyLoaded isTimeSeriesAssemblyLoaded,
            IAddLoadedTimeSeriesAssembly addLoadedTimeSeriesAssembly,
            IRemoveLoadedTimeSeriesAssembly removeLoadedTimeSeriesAssembly,
            IReplaceCustomIndicatorInstance replaceCustomIndicatorInstance,
            Logs.Storage.FileChartLogStorage fileChartLogStorage)
        {
            _registerStrategy = registerStrategy;
            _registerTimeSeriesContext = registerTimeSeriesContext;
            _createTimeSeriesContext = createTimeSeriesContext;
            _isTimeSeriesAssemblyLoaded = isTimeSeriesAssemblyLoaded;
            _addLoadedTimeSeriesAssembly = addLoadedTimeSeriesAssembly;
            _removeLoadedTimeSeriesAssembly = removeLoadedTimeSeriesAssembly;
            _replaceCustomIndicatorInstance = replaceCustomIndicatorInstance;
            _log = new global::BRIRETO.Clients.Charts.Custom.Logs.LogWriter(fileChartLogStorage, this);
        }

        /// <summary>
        /// Returns None on success and Some(exception) on any failure; the log names only the file,
        /// not its full path.
        /// </summary>
        public Option<Exception> Load(string assemblyPath)
        {
            try
            {
                // When called from another thread, the load is marshalled onto the InvokeControl's
                // thread and this call waits for it.
                if (_invokeControl.InvokeRequired)
                {
                    Invoke(() => DoLoad(assemblyPath));
                }
                else
                {
                    DoLoad(assemblyPath);
                }

                return None;
            }
            catch (Exception e)
            {
                _log.Error($"Cannot load assembly '{Path.GetFileName(assemblyPath)}'. Error: {e}");
                return e;
            }
        }

        /// <summary>
        /// The delegate catches its own exception into a local. Because _invokeControl.Invoke is
        /// synchronous, the local is set by the time the call returns, and it is rethrown here on
        /// the calling thread. ExceptionDispatchInfo keeps the original stack trace for the log in
        /// Load.
        /// </summary>
        private void Invoke(Action action)
        {
            Option<Exception> exception = None;
            _invokeControl.Invoke((MethodInvoker) (() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    exception = e;
                }
            }));
            exception.IfSome(e => { ExceptionDispatchInfo.Capture(e).Throw(); });
        }

        private void DoLoad(string assemblyPath)
        {
            var assembly = _assemblyLoader.Load(assemblyPath);
            var assemblyName = assembly.GetName();

            // ako je vec u memory, izbaci ga
            if (_isTimeSeriesAssemblyLoaded.Get(assemblyName))
            {
                _removeLoadedTimeSeriesAssembly.Remove(assemblyName);
            }

            // The assembly is recorded before its types are scanned, so if GetTypes or a
            // registration throws afterwards, it remains recorded as loaded.
            _addLoadedTimeSeriesAssembly.Add(assembly);

            // Choose keeps only the types for which Create returns Some; each context is loaded in
            // turn, and an exception from one stops the rest.
            assembly.GetTypes()
                .Choose(t => _createTimeSeriesContext.Create(t, assemblyPath))
                .ForEach(Load);
        }

        /// <summary>
        /// Each context goes first to the context registry, then to the instance replacement
        /// service, then to strategy registration, in that order.
        /// </summary>
        private void Load(TimeSeriesContext timeSeriesContext)
        {
            _registerTimeSeriesContext.Register(timeSeriesContext);
            _replaceCustomIndicatorInstance.Replace(timeSeriesContext);
            _registerStrategy.Register(timeSeriesContext);
        }
    }
}
