/*
 * Builds the SimpleInjector container for the charts client by mapping the services for custom
 * indicators, time series, strategies, packages, IDEs, compilers and logging to concrete classes.
 * Compose creates a fresh container, fills it through RegisterTypes, and only then calls
 * ForbidUnregisteredTypeResolution from the BRIRETO.SimpleInjector extensions before returning it.
 * RegisterTypes is public as well, so a caller can apply the same registrations to a container it
 * already owns. Most services are registered with RegisterSingleton, so one container hands every
 * consumer of such a service the same instance.
 */
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Custom.Assemblies;
using BRIRETO.Clients.Charts.Custom.CIPackages;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.Domains;
using BRIRETO.Clients.Charts.Custom.IDE;
using BRIRETO.Clients.Charts.Custom.Logs.Storage;
using BRIRETO.Clients.Charts.Custom.Migration;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.Custom.Strategy;
using BRIRETO.Clients.Charts.Custom.TALib;
using BRIRETO.Clients.Charts.IO;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.SimpleInjector;
using SimpleInjector;

namespace BRIRETO.Clients.Charts.Composition
{
    /// <summary>
    /// Holds no state of its own, so each call to Compose produces an independent container with
    /// its own set of singletons.
    /// </summary>
    public static class ChartsCompositionRoot
    {
        /// <summary>
        /// Entry point for a complete container: registrations come first, then
        /// ForbidUnregisteredTypeResolution runs on the filled container.
        /// </summary>
        public static Container Compose()
        {
            Container container = RegisterTypes(new Container());
            // Runs only after RegisterTypes has added every registration, so it applies to the
            // finished set of registrations.
            container.ForbidUnregisteredTypeResolution();
            return container;
        }


        /// <summary>
        /// The order of the lines below does not matter for wiring, because SimpleInjector builds
        /// object graphs when a service is first resolved, not when it is registered. Call this
        /// before anything is resolved, since SimpleInjector locks a container against new
        /// registrations after its first resolve; by default, registering the same service twice
        /// also throws, so this should run only once per container.
        /// </summary>
        public static Container RegisterTypes(Container container)
        {
            container.RegisterSingleton<IGetLibraryPath, GetLibraryPath>();
            container.RegisterSingleton<IGetCustomIndicatorCsPath, GetCustomIndicatorCsPath>();
            container.RegisterSingleton<IGenerateCustomIndicatorCsFile, GenerateCustomIndicatorCsFile>();
            container.RegisterSingleton<IGetCompiledCiFolderName, GetCompiledCiFolderName>();
            container.RegisterSingleton<IGetAppDataPath, GetAppDataPath>();
            container.RegisterSingleton<IGetCompiledCiFolderPath, GetCompiledCiFolderPath>();
            container.RegisterSingleton<IGetCiImportPath, GetCiImportPath>();
            container.RegisterSingleton<IGetElLibraryPaths, GetElLibraryPaths>();
            container.RegisterSingleton<IGetFilesWithExtension, GetFilesWithExtension>();
            container.RegisterSingleton<IEnqueueCiBuildTask, EnqueueCiBuildTask>();
            container.RegisterSingleton<ICompileAll, CompileAll>();
            container.RegisterSingleton<IGetCiRefs, GetCiRefs>();
            container.RegisterSingleton<ICleanupCompiled, CleanupCompiled>();
            container.RegisterSingleton<ILoadCiFromPath, LoadCiFromPath>();
            // MultiRegister, a BRIRETO.SimpleInjector helper, names one concrete class and lists
            // each interface it is registered for, ending with Singleton; BuildCiRef is reachable
            // as both IBuildCiRef and ICompilePackage.
            container.MultiRegister<BuildCiRef>().For<IBuildCiRef>().For<ICompilePackage>().Singleton();
            // IndicatorInstanceStore is exposed through separate register, remove and get
            // interfaces, so consumers depend only on the operation they use.
            container.MultiRegister<IndicatorInstanceStore>().For<IRegisterIndicator>().For<IRemoveIndicator>().For<IGetIndicators>().For<IRemoveIndicators>().Singleton();
            container.RegisterSingleton<IGetDependentCiRefs, GetDependentCiRefs>();
            container.MultiRegister<TimeSeriesContextStore>().For<IAddTimeSeriesContext>().For<IRemoveTimeSeriesContext>().For<IGetTimeSeriesContexts>().Singleton();
            container.RegisterSingleton<IGetTimeSeriesContextDefinitions, GetTimeSeriesContextDefinitions>();
            container.RegisterSingleton<IGetFiles, GetFiles>();
            container.RegisterSingleton<IGetCompiledCiPaths, GetCompiledCiPaths>();
            container.RegisterSingleton<IInitializeIndicators, InitializeIndicators>();
            container.RegisterSingleton<IGetRapidPath, GetRapidPath>();
            container.RegisterSingleton<IGetPrecompiledPath, GetPrecompiledPath>();
            container.RegisterSingleton<IFindCiRef, FindCiRef>();
            container.RegisterSingleton<IGetDeployPath, GetDeployPath>();
            // Registered under its concrete type alone, so consumers must request StaticAccess
            // itself; no interface resolves to it.
            container.RegisterSingleton<StaticAccess>();
            container.MultiRegister<StrategyRegistry>().For<IRegisterStrategy>().For<IGetStrategyContext>().For<IGetStrategyNames>().For<IIsStrategyAvailable>().For<IGetStrategyCiRef>().Singleton();
            container.MultiRegister<StrategyRebuiltEventStore>().For<IStrategyRebuiltEvent>().For<IRaiseStrategyRebuiltEvent>().Singleton();
            container.RegisterSingleton<ICreateTimeSeriesContext, CreateTimeSeriesContext>();
            container.RegisterSingleton<IGetFormulaDescription, GetFormulaDescription>();
            container.RegisterSingleton<IGetPropFieldAggregators, GetPropFieldAggregators>();
            container.RegisterSingleton<IGetFunctionDefinition, GetFunctionDefinition>();
            container.RegisterSingleton<IGenerateCall, GenerateCall>();
            container.RegisterSingleton<IWriteStrategyXml, WriteStrategyXml>();
            container.RegisterSingleton<IReadStrategyXml, ReadStrategyXml>();
            // The IDE classes use the RegisterTransientFactory helper instead of a singleton
            // registration and have no interface mapping on these lines.
            container.RegisterTransientFactory<NinjaTraderIde>();
            container.RegisterTransientFactory<CSharpIde>();
            container.RegisterSingleton<ICreateTSIde, CreateTSIde>();
            container.MultiRegister<IndicatorListChangedEventStore>().For<IIndicatorListChangedEvent>().For<IRaiseIndicatorListChangedEvent>().Singleton();
            container.RegisterSingleton<IRegisterTimeSeriesContext, RegisterTimeSeriesContext>();
            container.RegisterSingleton<IBuildTimeSeriesAssemblyAsync, BuildTimeSeriesAssemblyAsync>();
            container.RegisterSingleton<ICleanupIndicators, CleanupIndicators>();
            container.RegisterSingleton<IDeleteTimeSeriesBinFile, DeleteTimeSeriesBinFile>();
            container.RegisterSingleton<IDeleteTimeSeriesBinFilesWithoutCiRef, DeleteTimeSeriesBinFilesWithoutCiRef>();
            container.RegisterSingleton<IEditCiRef, EditCiRef>();
            container.RegisterSingleton<IDeleteCiRef, DeleteCiRef>();
            container.RegisterSingleton<ICreateCiRef, CreateCiRef>();
            container.RegisterSingleton<ILoadAllTimeSeriesAssemblies, LoadAllTimeSeriesAssemblies>();
            container.RegisterSingleton<IGetMyDocumentsPath, GetMyDocumentsPath>();
            // The two compilers are registered the same way as the IDE classes, through
            // RegisterTransientFactory rather than as singletons.
            container.RegisterTransientFactory<NinjaTraderCompiler>();
            container.RegisterTransientFactory<TorlafenCompiler>();
            container.RegisterSingleton<IGetTempFilePath, GetTempFilePath>();
            container.RegisterSingleton<IWriteTextToFile, WriteTextToFile>();
            container.RegisterSingleton<IGetSubseriesNames, GetSubseriesNames>();
            container.RegisterSingleton<IGetRootPath, GetRootPath>();
            container.RegisterSingleton<ICreateIndicator, CreateIndicator>();
            container.RegisterSingleton<ICreateTimeSeriesBase, CreateTimeSeriesBase>();
            container.RegisterSingleton<ICreateHistoryTimeSeries, CreateHistoryTimeSeries>();
            container.RegisterSingleton<ICreateVolumeSeries, CreateVolumeSeries>();
            container.RegisterSingleton<IGetTimeSeriesContext, GetTimeSeriesContext>();
            container.MultiRegister<LoadedTimeSeriesAssemblyStore>().For<IAddLoadedTimeSeriesAssembly>().For<IGetLoadedTimeSeriesAssemblies>().For<IIsTimeSeriesAssemblyLoaded>().For<IRemoveLoadedTimeSeriesAssembly>().Singleton();
            container.RegisterSingleton<IGetDependentAssemblyNames, GetDependentAssemblyNames>();
            container.RegisterSingleton<IGetIndicatorAssemblyPath, GetIndicatorAssemblyPath>();
            container.RegisterSingleton<IGetCustomIndicatorTypeFullNames, GetCustomIndicatorTypeFullNames>();
            container.RegisterSingleton<IFindLinkedFile, FindLinkedFile>();
            // The interface and class names differ here: IRegisterAssemblyResolveObserver resolves
            // to AssemblyResolveObserver.
            container.RegisterSingleton<IRegisterAssemblyResolveObserver, AssemblyResolveObserver>();
            container.RegisterSingleton<IXmlDeserializeTimeSeriesBase, XmlDeserializeTimeSeriesBase>();
            container.RegisterSingleton<IReplaceCustomIndicatorInstance, ReplaceCustomIndicatorInstance>();
            container.RegisterSingleton<ILoadPackage, LoadPackage>();
            container.RegisterSingleton<IStorePackage, StorePackage>();
            container.RegisterSingleton<IGetPackageInfoFilepath, GetPackageInfoFilepath>();
            container.RegisterSingleton<ICreateDeployPackageInfo, CreateDeployPackageInfo>();
            container.RegisterSingleton<IGetPackageEntityFilePath, GetPackageEntityFilePath>();
            // Another concrete-only singleton; CreateBarDescription cannot be obtained through an
            // interface from this container.
            container.RegisterSingleton<CreateBarDescription>();
            // IInitializeCharts resolves to ChartPackagePlugin, so code that asks for chart
            // initialization receives that class.
            container.RegisterSingleton<IInitializeCharts, ChartPackagePlugin>();
            container.RegisterSingleton<PackageInfoStore>();
            container.RegisterSingleton<CIWebServiceHelper>();
            // FileChartLogStorage appears twice, once as its concrete type and once behind
            // IChartLogStorage on the next line, so code can depend on either; these are two
            // separate RegisterSingleton calls.
            container.RegisterSingleton<FileChartLogStorage>();
            container.RegisterSingleton<IChartLogStorage, FileChartLogStorage>();
            container.RegisterSingleton<CiFileWatcher>();
            container.RegisterSingleton<ITALibLoader, TALibLoader>();
            container.RegisterSingleton<ICustomIndicatorsMigration, CustomIndicatorsMigration>();

            // Returns the container it was given, which is what lets Compose call
            // ForbidUnregisteredTypeResolution directly on the result.
            return container;
        }

    }
}
