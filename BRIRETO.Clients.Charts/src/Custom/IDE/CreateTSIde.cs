/*
 * CreateTSIde is a factory for TSIde editors. The only difference between the indicator editor and
 * the strategy editor is the isStrategy flag it passes. Every call builds a new TSIde and hands it
 * the same six dependencies that were injected here, including the transient factory, so the
 * editor can create CSharpIde instances itself.
 */
using BRIRETO.Clients.Charts.Custom.Assemblies;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.SimpleInjector;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
	internal class CreateTSIde : ICreateTSIde
	{
		private readonly IBuildTimeSeriesAssemblyAsync _buildTimeSeriesAssemblyAsync;
		private readonly ITransientFactory<CSharpIde> _cSharpIdeFactory;
		private readonly ICreateCiRef _createCiRef;
		private readonly IGetDependentCiRefs _getDependentCiRefs;
		private readonly IGetCiImportPath _getCiImportPath;
		private readonly IGetElLibraryPaths _getElLibraryPaths;

		public CreateTSIde(
			IBuildTimeSeriesAssemblyAsync buildTimeSeriesAssemblyAsync,
			ITransientFactory<CSharpIde> cSharpIdeFactory,
			ICreateCiRef createCiRef,
			IGetDependentCiRefs getDependentCiRefs,
			IGetCiImportPath getCiImportPath,
			IGetElLibraryPaths getElLibraryPaths
		)
		{
			_buildTimeSeriesAssemblyAsync = buildTimeSeriesAssemblyAsync;
			_cSharpIdeFactory = cSharpIdeFactory;
			_createCiRef = createCiRef;
			_getDependentCiRefs = getDependentCiRefs;
			_getCiImportPath = getCiImportPath;
			_getElLibraryPaths = getElLibraryPaths;
		}

		public TSIde CreateIndicatorIde() => Create(false);
		public TSIde CreateStrategyIde() => Create(true);

		/// <summary>
		/// CreateIndicatorIde passes false and CreateStrategyIde passes true.
		/// </summary>
		private TSIde Create(bool isStrategy)
			=> new TSIde(isStrategy, _buildTimeSeriesAssemblyAsync, _cSharpIdeFactory, _createCiRef, _getDependentCiRefs, _getCiImportPath, _getElLibraryPaths);
	}
}
