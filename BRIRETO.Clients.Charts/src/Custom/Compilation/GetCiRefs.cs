/*
 * Collects one CIRef per custom indicator file found on disk by scanning three folders for six
 * extensions. Packages (.cilib), C# sources (.cs) and NinjaTrader scripts (.ntcs) come from the
 * library folder. Rapid definitions (.ci.xml) come from the Rapid folder, and EL indicator and
 * strategy files (.el, .elts) from the import folder. The groups are concatenated in that order,
 * and the injected factory turns each file name into a CIRef.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.Profiles;

namespace BRIRETO.Clients.Charts.Custom.Compilation
{
    internal class GetCiRefs : IGetCiRefs
    {
        private readonly IGetFilesWithExtension _getFilesWithExtension; 
        private readonly IGetLibraryPath _getLibraryPath; 
        private readonly IGetCustomIndicatorCsPath _getCustomIndicatorCsPath; 
        private readonly IGetCiImportPath _getCiImportPath; 
        private readonly IGetRapidPath _getRapidPath; 
        private readonly ICreateCiRef _createCiRef; 

        public GetCiRefs(
            IGetFilesWithExtension getFilesWithExtension,
            IGetLibraryPath getLibraryPath,
            IGetCustomIndicatorCsPath getCustomIndicatorCsPath,
            IGetCiImportPath getCiImportPath,
            IGetRapidPath getRapidPath, ICreateCiRef createCiRef)
        {
            _getFilesWithExtension = getFilesWithExtension;
            _getLibraryPath = getLibraryPath;
            _getCustomIndicatorCsPath = getCustomIndicatorCsPath;
            _getCiImportPath = getCiImportPath;
            _getRapidPath = getRapidPath;
            _createCiRef = createCiRef;
        }

        /// <summary>
        /// These folders are read on each use, so a changed setting takes effect at the next Get.
        /// </summary>
        private string LibraryPath => _getLibraryPath.Get();
        private string RapidPath => _getRapidPath.Get();
        private string ImportPath => _getCiImportPath.Get();
        private string PackageExt => ".cilib";
        private string CSharpExt => ".cs";
        private string NinjaTraderExt => ".ntcs";
        private string RapidExt => ".ci.xml";
        private string ELExt => ".el";
        private string ELExtStrategy => ".elts";

        /// <summary>
        /// Concat, Where and Select are deferred: the filtering and the creation of CIRefs happen
        /// only when the result is enumerated, and again on each enumeration.
        /// </summary>
        public IEnumerable<CIRef> Get()
        {
            return GetPackageRefs()
                .Concat(GetCSharpRefs())
                .Concat(GetNinjaTraderRefs())
                .Concat(GetRapidRefs())
                .Concat(GetElRefs())
                .Concat(GetElStrategyRefs());
        }

        private IEnumerable<CIRef> GetPackageRefs()
        {
            return FindCiRefs(LibraryPath, PackageExt);
        }

        /// <summary>
        /// Leaves out the file at the custom indicator .cs path even though it lies in the library
        /// folder; != compares ordinally and case-sensitively, and that path is fetched once per
        /// file.
        /// </summary>
        private IEnumerable<CIRef> GetCSharpRefs()
        {
            return FindFiles(LibraryPath, CSharpExt)
                .Where(file => file != _getCustomIndicatorCsPath.Get())
                .Select(CreateCiRef);
        }

        private IEnumerable<CIRef> GetNinjaTraderRefs()
        {
            // NinjaTrader scripts are included only while ChartConfig.Instance.LastNTScript is
            // true; the flag is read when Get is called, and otherwise this group is empty.
            if (!ChartConfig.Instance.LastNTScript) return new List<CIRef>();
            return FindCiRefs(LibraryPath, NinjaTraderExt);
        }

        private IEnumerable<CIRef> GetRapidRefs()
        {
            return FindCiRefs(RapidPath, RapidExt);
        }

        private IEnumerable<CIRef> GetElRefs()
        {
            return FindCiRefs(ImportPath, ELExt);
        }

        private IEnumerable<CIRef> GetElStrategyRefs()
        {
            return FindCiRefs(ImportPath, ELExtStrategy);
        }

        private IEnumerable<CIRef> FindCiRefs(string path, string extension)
        {
            return FindFiles(path, extension).Select(CreateCiRef);
        }

        private IEnumerable<string> FindFiles(string path, string extension)
        {
            return _getFilesWithExtension.Get(path, extension);
        }

        private CIRef CreateCiRef(string fileName)
        {
            return _createCiRef.Create(fileName);
        }
    }
}
