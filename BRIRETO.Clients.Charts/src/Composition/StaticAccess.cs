/*
 * Exposes a fixed set of chart, strategy, compilation, path and package services as static
 * properties, so code that gets no constructor arguments can still reach them. A single
 * constructor receives all fifty-seven services as parameters and copies each one into the static
 * property of the same name. Every setter is private, and nothing else in the class writes to
 * these properties. Each property therefore stays null until an instance of the class has been
 * constructed. Because the storage is static, building a second instance replaces every stored
 * service, and all readers see the set assigned last.
 */
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Custom.Assemblies;
using BRIRETO.Clients.Charts.Custom.CIPackages;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.IDE;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.Custom.Strategy;
using BRIRETO.Clients.Charts.Custom.Logs.Storage;
using BRIRETO.Clients.Charts.Custom.TALib;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.SimpleInjector;

namespace BRIRETO.Clients.Charts.Composition
{
    // Hack: This is an easy-to-use Static Reference facility to make
    // replacing complicated dependency injection easier
    // see https://stackoverflow.com/questions/2428081/in-c-sharp-is-statically-accessible-singleton-a-bad-thing
    internal class StaticAccess
    {
        /// <summary>
        /// The strategy group runs from this property through ReadStrategyXml. It is declared first
        /// but assigned near the end of the constructor. That order has no effect, because the
        /// constructor only stores values and reads none of them.
        /// </summary>
        public static IStrategyRebuiltEvent StrategyRebuiltEvent { get; private set; }
        public static IGetStrategyContext GetStrategyContext { get; private set; }
        public static IGetStrategyNames GetStrategyNames { get; private set; }
        public static IIsStrategyAvailable IsStrategyAvailable { get; private set; }
        public static IGetStrategyCiRef GetStrategyCiRef { get; private set; }
        public static IWriteStrategyXml WriteStrategyXml { get; private set; }
        public static IReadStrategyXml ReadStrategyXml { get; private set; }
        /// <summary>
        /// Like every property here, this one holds null until the constructor has run. A read made
        /// before then yields null, and the failure only shows up when a member is called on it, as
        /// a NullReferenceException.
        /// </summary>
        public static ICreateTimeSeriesContext CreateTimeSeriesContext { get; private set; }
        public static IIndicatorListChangedEvent IndicatorListChangedEvent { get; private set; }
        public static IBuildTimeSeriesAssemblyAsync BuildTimeSeriesAssemblyAsync { get; private set; }
        public static IRaiseIndicatorListChangedEvent RaiseIndicatorListChangedEvent { get; private set; }
        public static IRegisterTimeSeriesContext RegisterTimeSeriesContext { get; private set; }
        /// <summary>
        /// These three properties, and TorlafenCompilerFactory below, hold ITransientFactory
        /// objects for the IDE and compiler types rather than instances of those types. Callers
        /// must go through the stored factory to get one.
        /// </summary>
        public static ITransientFactory<NinjaTraderIde> NinjaTraderIdeFactory { get; private set; }
        public static ITransientFactory<NinjaTraderCompiler> NinjaTraderCompilerFactory { get; private set; }
        public static ITransientFactory<CSharpIde> CSharpIdeFactory { get; private set; }
        public static ICreateTSIde CreateTsIde { get; private set; }
        public static ICleanupIndicators CleanupIndicators { get; private set; }
        public static IDeleteTimeSeriesBinFile DeleteTimeSeriesBinFile { get; private set; }
        public static IEditCiRef EditCiRef { get; private set; }
        public static IDeleteCiRef DeleteCiRef { get; private set; }
        public static ICreateCiRef CreateCiRef { get; private set; }
        /// <summary>
        /// This factory is declared in the middle of the CI reference group rather than beside the
        /// other three factories. Its position has no meaning beyond matching the parameter list.
        /// </summary>
        public static ITransientFactory<TorlafenCompiler> TorlafenCompilerFactory { get; private set; }
        public static IGetTimeSeriesContexts GetTimeSeriesContexts { get; private set; }
        public static IGetTimeSeriesContextDefinitions GetTimeSeriesContextDefinitions { get; private set; }
        public static IGenerateCall GenerateCall { get; private set; }
        public static IGetPropFieldAggregators GetPropFieldAggregators { get; private set; }
        public static IGetSubseriesNames GetSubseriesNames { get; private set; }
        public static IGetFunctionDefinition GetFunctionDefinition { get; private set; }
        public static ILoadCiFromPath LoadCiFromPath { get; private set; }
        public static IGetCompiledCiFolderPath GetCompiledCiFolderPath { get; private set; }
        /// <summary>
        /// Each path lookup is stored by reference, exactly as passed. Any state the passed object
        /// keeps is shared by every static caller that reads this property.
        /// </summary>
        public static IGetRootPath GetRootPath { get; private set; }
        public static IFindCiRef FindCiRef { get; private set; }
        public static ICreateIndicator CreateIndicator { get; private set; }
        public static ICreateHistoryTimeSeries CreateHistoryTimeSeries { get; private set; }
        public static ICreateVolumeSeries CreateVolumeSeries { get; private set; }
        public static IFindLinkedFile FindLinkedFile { get; private set; }
        public static IXmlDeserializeTimeSeriesBase XmlDeserializeTimeSeriesBase { get; private set; }
        public static IRemoveIndicator RemoveIndicator { get; private set; }
        public static IRegisterIndicator RegisterIndicator { get; private set; }
        public static IGetDeployPath GetDeployPath { get; private set; }
        public static IGetCiRefs GetCiRefs { get; private set; }
        public static IBuildCiRef BuildCiRef { get; private set; }
        public static IGetRapidPath GetRapidPath { get; private set; }
        public static IGetCiImportPath GetCiImportPath { get; private set; }
        public static IGetElLibraryPaths GetElLibraryPaths { get; private set; }
        public static IGetLibraryPath GetLibraryPath { get; private set; }
        /// <summary>
        /// The package services run from here through LoadPackage, all typed by interface. Any
        /// object implementing the interface can be passed in, and it is stored unchanged.
        /// </summary>
        public static IStorePackage StorePackage { get; private set; }
        public static ICreateDeployPackageInfo CreateDeployPackageInfo { get; private set; }
        public static IGetPackageInfoFilepath GetPackageInfoFilepath { get; private set; }
        public static ICompilePackage CompilePackage { get; private set; }
        public static ILoadPackage LoadPackage { get; private set; }
        /// <summary>
        /// From here to CiFileWatcher, the properties are typed by concrete class rather than
        /// interface. A replacement for any of these five must be that class or a subclass of it.
        /// </summary>
        public static CreateBarDescription CreateBarDescription { get; private set; }
        public static PackageInfoStore PackageInfoStore { get; private set; }
        public static CIWebServiceHelper CIWebServiceHelper { get; private set; }
        public static FileChartLogStorage FileChartLogStorage { get; private set; }
        public static CiFileWatcher CiFileWatcher { get; private set; }
        /// <summary>
        /// TALibLoader is the last property and the last constructor parameter. Adding a service
        /// takes three matching edits: a property, a parameter and an assignment. Nothing in the
        /// language links the three, so a missed assignment compiles and leaves the property null.
        /// </summary>
        public static ITALibLoader TALibLoader { get; private set; }

        /// <summary>
        /// Public constructor with no null checks: each argument is stored as given, null included.
        /// All of its effect is on static state, so the instance keeps nothing of its own. The
        /// instance only matters for running this code.
        /// </summary>
        public StaticAccess(IStrategyRebuiltEvent strategyRebuiltEvent,
            IGetStrategyContext getStrategyContext,
            IGetStrategyNames getStrategyNames,
            IIsStrategyAvailable isStrategyAvailable,
            IGetStrategyCiRef getStrategyCiRef,
            IWriteStrategyXml writeStrategyXml,
            IReadStrategyXml readStrategyXml,
            ICreateTimeSeriesContext createTimeSeriesContext,
            IIndicatorListChangedEvent indicatorListChangedEvent,
            IBuildTimeSeriesAssemblyAsync buildTimeSeriesAssemblyAsync,
            IRaiseIndicatorListChangedEvent raiseIndicatorListChangedEvent,
            IRegisterTimeSeriesContext registerTimeSeriesContext,
            ITransientFactory<NinjaTraderIde> ninjaTraderIdeFactory,
            ITransientFactory<NinjaTraderCompiler> ninjaTraderCompilerFactory,
            ITransientFactory<CSharpIde> cSharpIdeFactory,
            ICreateTSIde createTsIde,
            ICleanupIndicators cleanupIndicators,
            IDeleteTimeSeriesBinFile deleteTimeSeriesBinFile,
            IEditCiRef editCiRef,
            IDeleteCiRef deleteCiRef,
            ICreateCiRef createCiRef,
            ITransientFactory<TorlafenCompiler> torlafenCompilerFactory,
            IGetTimeSeriesContexts getTimeSeriesContexts,
            IGetTimeSeriesContextDefinitions getTimeSeriesContextDefinitions,
            IGenerateCall generateCall,
            IGetPropFieldAggregators getPropFieldAggregators,
            IGetSubseriesNames getSubseriesNames,
            IGetFunctionDefinition getFunctionDefinition,
            ILoadCiFromPath loadCiFromPath,
            IGetCompiledCiFolderPath getCompiledCiFolderPath,
            IGetRootPath getRootPath,
            IFindCiRef findCiRef,
            ICreateIndicator createIndicator,
            ICreateHistoryTimeSeries createHistoryTimeSeries,
            ICreateVolumeSeries createVolumeSeries,
            IFindLinkedFile findLinkedFile,
            IXmlDeserializeTimeSeriesBase xmlDeserializeTimeSeriesBase,
            IRemoveIndicator removeIndicator,
            IRegisterIndicator registerIndicator,
            IGetDeployPath getDeployPath,
            IGetCiRefs getCiRefs,
            IBuildCiRef buildCiRef,
            IGetRapidPath getRapidPath,
            IGetCiImportPath getCiImportPath,
            IGetElLibraryPaths getElLibraryPaths, 
            IGetLibraryPath getLibraryPath, 
            IStorePackage storePackage, 
            ICreateDeployPackageInfo createDeployPackageInfo, 
            IGetPackageInfoFilepath getPackageInfoFilepath, 
            ICompilePackage compilePackage, 
            ILoadPackage loadPackage, 
            CreateBarDescription createBarDescription,
            PackageInfoStore packageInfoStore, 
            CIWebServiceHelper ciWebServiceHelper, 
            FileChartLogStorage fileChartLogStorage, 
            CiFileWatcher ciFileWatcher,
            ITALibLoader taLibLoader)
        {
            // Each line copies one parameter into the static property of the same name. The
            // assignment block and the parameter list are in different orders, so when editing,
            // match entries by name, not by position.
            CreateTimeSeriesContext = createTimeSeriesContext;
            IndicatorListChangedEvent = indicatorListChangedEvent;
            BuildTimeSeriesAssemblyAsync = buildTimeSeriesAssemblyAsync;
            RaiseIndicatorListChangedEvent = raiseIndicatorListChangedEvent;
            RegisterTimeSeriesContext = registerTimeSeriesContext;
            NinjaTraderIdeFactory = ninjaTraderIdeFactory;
            NinjaTraderCompilerFactory = ninjaTraderCompilerFactory;
            CSharpIdeFactory = cSharpIdeFactory;
            CreateTsIde = createTsIde;
            CleanupIndicators = cleanupIndicators;
            DeleteTimeSeriesBinFile = deleteTimeSeriesBinFile;
            EditCiRef = editCiRef;
            DeleteCiRef = deleteCiRef;
            CreateCiRef = createCiRef;
            TorlafenCompilerFactory = torlafenCompilerFactory;
            GetTimeSeriesContexts = getTimeSeriesContexts;
            GetTimeSeriesContextDefinitions = getTimeSeriesContextDefinitions;
            GenerateCall = generateCall;
            GetPropFieldAggregators = getPropFieldAggregators;
            GetSubseriesNames = getSubseriesNames;
            GetFunctionDefinition = getFunctionDefinition;
            LoadCiFromPath = loadCiFromPath;
            GetCompiledCiFolderPath = getCompiledCiFolderPath;
            GetRootPath = getRootPath;
            FindCiRef = findCiRef;
            CreateIndicator = createIndicator;
            CreateHistoryTimeSeries = createHistoryTimeSeries;
            CreateVolumeSeries = createVolumeSeries;
            FindLinkedFile = findLinkedFile;
            XmlDeserializeTimeSeriesBase = xmlDeserializeTimeSeriesBase;
            RemoveIndicator = removeIndicator;
            RegisterIndicator = registerIndicator;
            GetDeployPath = getDeployPath;
            GetCiRefs = getCiRefs;
            BuildCiRef = buildCiRef;
            GetRapidPath = getRapidPath;
            GetCiImportPath = getCiImportPath;
            GetElLibraryPaths = getElLibraryPaths;
            GetLibraryPath = getLibraryPath;
            StorePackage = storePackage;
            CreateDeployPackageInfo = createDeployPackageInfo;
            GetPackageInfoFilepath = getPackageInfoFilepath;
            CompilePackage = compilePackage;
            LoadPackage = loadPackage;
            // This is the only concrete-typed service assigned apart from the final block. The
            // other four concrete ones follow after the strategy group.
            CreateBarDescription = createBarDescription;
            // The seven strategy services are assigned here, after the package and bar services.
            // In both the property declarations and the parameter list, they come first.
            StrategyRebuiltEvent = strategyRebuiltEvent;
            GetStrategyContext = getStrategyContext;
            GetStrategyNames = getStrategyNames;
            IsStrategyAvailable = isStrategyAvailable;
            GetStrategyCiRef = getStrategyCiRef;
            WriteStrategyXml = writeStrategyXml;
            ReadStrategyXml = readStrategyXml;
            // The remaining four concrete-typed services are assigned last, in the same order as
            // their parameters.
            PackageInfoStore = packageInfoStore;
            CIWebServiceHelper = ciWebServiceHelper;
            FileChartLogStorage = fileChartLogStorage;
            CiFileWatcher = ciFileWatcher;
            // After this line, all fifty-seven properties hold this call's arguments. Values from
            // any earlier instance are overwritten one by one, not merged. A reader on another
            // thread during this block could see a mix of old and new services.
            TALibLoader = taLibLoader;
        }
    }
}
