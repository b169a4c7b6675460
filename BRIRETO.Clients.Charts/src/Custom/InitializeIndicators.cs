/*
 * Runs the startup sequence for indicators. Initialize creates the working folders, calls the
 * indicator file generator and registers the assembly resolve observer. It then registers
 * time-series contexts built from the types of the entry and executing assemblies, and strategies
 * from the executing assembly's types. Only after that does it compile, load the time-series
 * assemblies and the TA library, and register the migration. Every collaborator is injected.
 */
namespace BRIRETO.Clients.Charts.Custom
{
    internal class InitializeIndicators : IInitializeIndicators
    {
        private readonly IGenerateCustomIndicatorCsFile _generateCustomIndicatorCsFile;
        private readonly Compilation.ICompileAll _compileAll;
        private readonly Paths.IGetLibraryPath _getLibraryPath;
        private readonly Paths.IGetCompiledCiFolderPath _getCompiledCiFolderPath;
        private readonly Paths.IGetCiImportPath _getCiImportPath;
        private readonly Paths.IGetRapidPath _getRapidPath;
        private readonly Paths.IGetPrecompiledPath _getPrecompiledPath;
        private readonly Paths.IGetDeployPath _getDeployPath;
        private readonly TimeSeries.ICreateTimeSeriesContext _createTimeSeriesContext;
        private readonly Strategy.IRegisterStrategy _registerStrategy;
        private readonly TimeSeries.IRegisterTimeSeriesContext _registerTimeSeriesContext;

        private readonly Assemblies.ILoadAllTimeSeriesAssemblies _loadAllTimeSeriesAssemblies;
        private readonly Assemblies.IRegisterAssemblyResolveObserver _registerAssemblyResolveObserver;
        private readonly TALib.ITALibLoader _taLibLoader;
        private readonly Migration.ICustomIndicatorsMigration _indicatorsMigration;

        public InitializeIndicators(
            IGenerateCustomIndicatorCsFile generateCustomIndicatorCsFile,
            Compilation.ICompileAll compileAll,
            Paths.IGetLibraryPath getLibraryPath,
            Paths.IGetCompiledCiFolderPath getCompiledCiFolderPath,
            Paths.IGetCiImportPath getCiImportPath,
            Paths.IGetRapidPath getRapidPath,
            Paths.IGetPrecompiledPath getPrecompiledPath,
            Paths.IGetDeployPath getDeployPath,
            TimeSeries.ICreateTimeSeriesContext createTimeSeriesContext,
            Strategy.IRegisterStrategy registerStrategy,
            TimeSeries.IRegisterTimeSeriesContext registerTimeSeriesContext,
            Assemblies.ILoadAllTimeSeriesAssemblies loadAllTimeSeriesAssemblies,
            Assemblies.IRegisterAssemblyResolveObserver registerAssemblyResolveObserver,
            TALib.ITALibLoader taLibLoader,
            Migration.ICustomIndicatorsMigration indicatorsMigration)
        {
            _generateCustomIndicatorCsFile = generateCustomIndicatorCsFile;
            _compileAll = compileAll;
            _getLibraryPath = getLibraryPath;
            _getCompiledCiFolderPath = getCompiledCiFolderPath;
            _getCiImportPath = getCiImportPath;
            _getRapidPath = getRapidPath;
            _getPrecompiledPath = getPrecompiledPath;
            _getDeployPath = getDeployPath;
            _createTimeSeriesContext = createTimeSeriesContext;
            _registerStrategy = registerStrategy;
            _registerTimeSeriesContext = registerTimeSeriesContext;
            _loadAllTimeSeriesAssemblies = loadAllTimeSeriesAssemblies;
            _registerAssemblyResolveObserver = registerAssemblyResolveObserver;
            _taLibLoader = taLibLoader;
            _indicatorsMigration = indicatorsMigration;
        }

        /// <summary>
        /// Folder creation comes before every other step, and built-in indicators and strategies
        /// are registered before _compileAll and the assembly loaders run.
        /// </summary>
        public void Initialize()
        {
            InitializeFolders();
            _generateCustomIndicatorCsFile.Generate();
            _registerAssemblyResolveObserver.Register();

            RegisterInternalIndicators();
            RegisterAssemblyStrategy(System.Reflection.Assembly.GetExecutingAssembly());

            _compileAll.Compile();
            _loadAllTimeSeriesAssemblies.Load();
            _taLibLoader.Load();
            _indicatorsMigration.Register();
        }

        /// <summary>
        /// Each property calls its path service on every read; nothing is cached.
        /// </summary>
        private string LibraryPath => _getLibraryPath.Get();
        private string BinPath => _getCompiledCiFolderPath.Get();
        private string ImportPath => _getCiImportPath.Get();
        private string RapidPath => _getRapidPath.Get();
        private string PrecompiledPath => _getPrecompiledPath.Get();
        private string DeployPath => _getDeployPath.Get();

        /// <summary>
        /// Ensures six working folders exist, in this order: library, compiled bin, precompiled,
        /// rapid, import and deploy.
        /// </summary>
        private void InitializeFolders()
        {
            Domain.Common.Tools.CreateDirectoryIfNecessary(LibraryPath);
            Domain.Common.Tools.CreateDirectoryIfNecessary(BinPath);
            Domain.Common.Tools.CreateDirectoryIfNecessary(PrecompiledPath);
            Domain.Common.Tools.CreateDirectoryIfNecessary(RapidPath);
            Domain.Common.Tools.CreateDirectoryIfNecessary(ImportPath);
            Domain.Common.Tools.CreateDirectoryIfNecessary(DeployPath);
        }
        /// <summary>
        /// The entry assembly is registered before this executing assembly; when both are the same
        /// assembly, its types go through registration twice.
        /// </summary>
        private void RegisterInternalIndicators()
        {
            RegisterAssemblyIndicators(System.Reflection.Assembly.GetEntryAssembly());
            RegisterAssemblyIndicators(System.Reflection.Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Each type is offered to _createTimeSeriesContext.Create, Choose keeps only the contexts
        /// it yields, and each kept context is registered. GetTypes loads all types up front, so if
        /// any type fails to load it throws ReflectionTypeLoadException before anything from that
        /// assembly is registered.
        /// </summary>
        private void RegisterAssemblyIndicators(System.Reflection.Assembly assembly)
        {
            assembly
                .GetTypes()
                .Choose(_createTimeSeriesContext.Create)
                .ForEach(_registerTimeSeriesContext.Register);
        }

        /// <summary>
        /// Same filtering as RegisterAssemblyIndicators, but the contexts go to the strategy
        /// registry, and only the executing assembly is scanned.
        /// </summary>
        private void RegisterAssemblyStrategy(System.Reflection.Assembly assembly)
        {
            assembly
                .GetTypes()
                .Choose(_createTimeSeriesContext.Create)
                .ForEach(_registerStrategy.Register);
        }
    }
}
