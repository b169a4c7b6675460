/*
 * Maps a compiled file back to the ref that produced it. The file comes either from a live
 * indicator's type, via its assembly path, or from a bin path given directly. Refs are scanned in
 * order and the first hit wins. A ref matches when its bin path is the given file, when it is a
 * package that contains the file, or when its error file is the given one.
 */
using System.Linq;
using BRIRETO.Clients.Charts.Custom.CIPackages;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.Paths;
using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.Ref
{
  internal interface IFindCiRef
  {
      Option<CIRef> Find(CustomIndicatorInternal customIndicatorInternal);
      Option<CIRef> Find(string binFile, string errorFile = null);
  }

  internal class FindCiRef : IFindCiRef
  {
    private readonly IGetIndicatorAssemblyPath _getIndicatorAssemblyPath;
    private readonly IGetCiRefs _getCiRefs;
    private readonly IGetCompiledCiFolderPath _getCompiledCiFolderPath;
    private readonly IGetPackageEntityFilePath _getPackageEntityFilePath;

    public FindCiRef(IGetIndicatorAssemblyPath getIndicatorAssemblyPath,
      IGetCiRefs getCiRefs, IGetCompiledCiFolderPath getCompiledCiFolderPath, IGetPackageEntityFilePath getPackageEntityFilePath)
    {
      _getIndicatorAssemblyPath = getIndicatorAssemblyPath;
      _getCiRefs = getCiRefs;
      _getCompiledCiFolderPath = getCompiledCiFolderPath;
      _getPackageEntityFilePath = getPackageEntityFilePath;
    }

    public Option<CIRef> Find(CustomIndicatorInternal customIndicatorInternal)
    {
      return _getIndicatorAssemblyPath.Get(customIndicatorInternal.GetType())
        .Bind(binFile => Find(binFile));
    }

    public Option<CIRef> Find(string binFile, string errorFile = null)
    {
      // The bin path is lowercased once; the package and error comparisons also ignore case.
      binFile = binFile.ToLower();
      // Example: "C:\Bin\\/X.ind" becomes "c:/bin/x.ind".
      var binPath = binFile.Replace('\\', '/').Replace("//", "/"); // the bin folder (named with '\') lists its files as "...\/name"
      foreach (var ciRef in _getCiRefs.Get())
      {
        if (ciRef.BinFilePath.ToLower().Replace('\\', '/') == binPath)
        {
          return ciRef;
        }
        // Each package is deserialized again on every scan. A package that fails to load is
        // skipped, and package refs never reach the error-file check below.
        if (ciRef.Kind == Utils.SourceKind.Package)
        {
          try
          {
            var deserializePackage = DeserializePackage.Deserialize(ciRef.FilePath);
            deserializePackage = deserializePackage.Where(p => PackageFileExists(p, binFile));

            if (deserializePackage.IsSome)
            {
              return ciRef;
            }
          }
          catch
          {
            continue;
          }
          continue;
        }
        // This fallback applies only when an error file is given, letting a compile error be
        // traced to its ref.
        if (!string.IsNullOrEmpty(errorFile) &&
            ciRef.ErrorFilePath.ToLower() == errorFile.ToLower())
        {
          return ciRef;
        }
      }
      return Option<CIRef>.None;
    }

    private bool PackageFileExists(Package package, string binFile)
    {
      // The common bin is matched by plain string concatenation with the compiled folder; each
      // entity's file is matched through IGetPackageEntityFilePath.
      return string.Compare(binFile, _getCompiledCiFolderPath.Get() + package.CommonBinFilename, true) == 0 ||
             package.Entities.Any(entity => string.Compare(binFile, _getPackageEntityFilePath.Get(entity), true) == 0);
    }
  }
}
