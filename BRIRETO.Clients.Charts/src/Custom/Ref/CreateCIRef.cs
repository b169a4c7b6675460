/*
 * Builds CIRef objects from a source path. The kind is inferred from the extension unless the
 * caller passes one. The kind also sets the name, the compiled path and the error-file name.
 * Compiled output goes into the compiled CI folder as "name.ind".
 */
using System.IO;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Utils;

namespace BRIRETO.Clients.Charts.Custom.Ref
{
  internal interface ICreateCiRef
  {
      CIRef Create();
      CIRef Create(string sourceFilePath);
      CIRef Create(string sourceFilePath, SourceKind kind);
      CIRef Create(string sourceFilePath, SourceKind kind, string name);
  }

  internal class CreateCiRef : ICreateCiRef
  {
    private readonly IGetCompiledCiFolderPath _getCompiledCiFolderPath;

    public CreateCiRef(IGetCompiledCiFolderPath getCompiledCiFolderPath)
    {
      _getCompiledCiFolderPath = getCompiledCiFolderPath;
    }

    /// <summary>
    /// Returns a blank placeholder of Unknown kind whose paths are all empty strings.
    /// </summary>
    public CIRef Create()
    {
      return new CIRef("", "", "", "", SourceKind.Unknown, false);
    }

    public CIRef Create(string sourceFilePath)
    {
      var ciPath = sourceFilePath;

      var kind = GetKind(ciPath);

      // A rapid file has a two-part extension, so two are stripped: "Trend.ci.xml" gives "Trend".
      var name = kind == SourceKind.Rapid
        ? Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(sourceFilePath))
        : Path.GetFileNameWithoutExtension(sourceFilePath);

      // A package has no single bin (empty string). A binary is its own bin. Every other kind
      // compiles to the folder, e.g. "Trend.cs" gives "<compiled folder>\Trend.ind".
      var binFile = (kind == SourceKind.Package)
        ? ""
        : ((kind == SourceKind.Binary)
          ? ciPath
          : GetCompiledDllPath(name));

      return new CIRef(ciPath, binFile, GetErrorFilePath(kind, ciPath), name, kind,
        IsElLibrary(kind, sourceFilePath));
    }

    /// <summary>
    /// This overload skips kind detection and always uses the compiled folder path. It strips only
    /// one extension, so "Trend.ci.xml" is named "Trend.ci".
    /// </summary>
    public CIRef Create(string sourceFilePath, SourceKind kind)
    {
      var name = Path.GetFileNameWithoutExtension(sourceFilePath);
      return new CIRef(sourceFilePath, GetCompiledDllPath(name), GetErrorFilePath(kind, sourceFilePath),
        name, kind, IsElLibrary(kind, sourceFilePath));
    }

    public CIRef Create(string sourceFilePath, SourceKind kind, string name)
    {
      return new CIRef(sourceFilePath, GetCompiledDllPath(name), GetErrorFilePath(kind, sourceFilePath),
        name, kind, IsElLibrary(kind, sourceFilePath));
    }

    private bool IsElLibrary(SourceKind kind, string fileName)
    {
      // Only EL imports whose name ends in ".lib.el" count as libraries; the check ignores case.
      return kind == SourceKind.ELImport && fileName.ToLower().EndsWith(".lib.el");
    }

    private string GetErrorFilePath(SourceKind kind, string ciFilePath)
    {
      switch (kind)
      {
        case SourceKind.Rapid:
          return ciFilePath + ".errors";
        case SourceKind.ELImport:
        case SourceKind.ELImportStrategy:
          // ".ci.xml".Substring(1) is "ci.xml", so "Foo.el" maps to "Foo.ci.xml.errors", the same
          // name a rapid "Foo.ci.xml" gets. The default case maps "Foo.cs" to "Foo.errors".
          return Path.ChangeExtension(ciFilePath, ".ci.xml".Substring(1) + ".errors");
        default:
          return Path.ChangeExtension(ciFilePath, "errors");
      }
    }

    private string GetCompiledDllPath(string name)
    {
      return Path.Combine(_getCompiledCiFolderPath.Get(), name + ".ind");
    }

    private string GetFileNameWithoutExtension(string filePath, SourceKind kind)
    {
      var name = Path.GetFileNameWithoutExtension(filePath);
      if (kind == SourceKind.Rapid)
        // because the file extension for rapid files has two '.', e.g. .ci.xml, we
        // have to remove two sets of extensions to get the name.
        return name.Substring(0, name.Length - ".ci".Length);
      return name;
    }

    private SourceKind GetKind(string filePath)
    {
      // Lowercasing makes the extension checks case-insensitive. A ".lib.el" file falls under
      // ELImport, and any unmatched extension gives Unknown.
      filePath = filePath.ToLower();

      if (filePath.EndsWith(".dll"))
        return SourceKind.Binary;
      if (filePath.EndsWith(".ci.xml"))
        return SourceKind.Rapid;
      if (filePath.EndsWith(".el"))
        return SourceKind.ELImport;
      if (filePath.EndsWith(".elts"))
        return SourceKind.ELImportStrategy;
      if (filePath.EndsWith(".ntcs"))
        return SourceKind.NinjaTrader; 
      if (filePath.EndsWith(".cs"))
        return SourceKind.DotNetCode;
      if (filePath.EndsWith(".cilib"))
        return SourceKind.Package;
      return SourceKind.Unknown;
    }
  }
}
