/*
 * Describes one custom indicator through three paths: its source file, its compiled bin file and
 * its error file. Two refs are equal when their normalised source paths match, and refs sort by
 * name ignoring case. Properties such as LastModified, AreAnyErrors, IsUpToDate and Exists query
 * the file system on every access.
 */
using System;
using System.IO;
using System.Reflection;
using BRIRETO.Clients.Charts.Custom.CIPackages;
using BRIRETO.Clients.Charts.Custom.Utils;

namespace BRIRETO.Clients.Charts.Custom.Ref
{
  public class CIRef : IComparable<CIRef>
  {
    /// <summary>
    /// Holds the temp folder path; IsTempFile checks it as a case-sensitive prefix of FilePath.
    /// </summary>
    private static readonly string TempFileName = Path.GetTempPath();

    internal CIRef(string filePath, string binFilePath, string errorFilePath,
      string name, SourceKind kind, bool isElLibrary)
    {
      // The null checks let empty strings through, which is what the blank placeholder ref relies
      // on.
      FilePath = filePath ?? throw new ArgumentNullException("filePath");
      BinFilePath = binFilePath ?? throw new ArgumentNullException("binFilePath");
      ErrorFilePath = errorFilePath ?? throw new ArgumentNullException("errorFilePath");
      Name = name ?? throw new ArgumentNullException("name");
      Kind = kind;
      IsElLibrary = isElLibrary;
    }

    public Package Package { get; set; }
    public string Name { get; }
    public SourceKind Kind { get; }
    internal string FilePath { get; }
    internal string BinFilePath { get; }

    public DateTime LastModified
    {
      // A missing source reports DateTime.MinValue, so it counts as older than any real file.
      get { return File.Exists(FilePath) ? File.GetLastWriteTime(FilePath) : DateTime.MinValue; }
    }

    public bool IsTempFile
    {
      get { return !string.IsNullOrEmpty(FilePath) && FilePath.StartsWith(TempFileName); }
    }

    public override bool Equals(object obj)
    {
      // Equality uses the path while CompareTo uses the name, so two refs can sort as equal
      // without being Equal.
      return obj is CIRef && PathKey == (obj as CIRef).PathKey;
    }

    public override int GetHashCode()
    {
      // Example: "C:\Ind\\/A.cs" becomes "c:/ind/a.cs".
      return PathKey.GetHashCode();
    }

    /// <summary>The path as compared: the library lists its files in folders named with '\' ("...\/name" off Windows), the file watcher with the system's separator.</summary>
    private string PathKey => FilePath.ToLower().Replace('\\', '/').Replace("//", "/");

    public int CompareTo(CIRef other)
    {
      // A null other throws, because other.Name is read.
      return Name.ToLower().CompareTo(other.Name.ToLower());
    }

    internal string ErrorFilePath { get; }

    internal bool AreAnyErrors
    {
      get { return File.Exists(ErrorFilePath); }
    }

    internal bool IsElLibrary { get; }

    internal bool IsUpToDate
    {
      get
      {
        try
        {
          // The bin must be at least as new as both the source and the running assembly, so a
          // newer application build marks every compiled indicator stale. Any exception counts as
          // out of date.
          return File.Exists(BinFilePath) &&
                 File.GetLastWriteTime(FilePath) <= File.GetLastWriteTime(BinFilePath) &&
                 File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location) <=
                 File.GetLastWriteTime(BinFilePath);
        }
        catch
        {
          return false;
        }
      }
    }

    internal bool Exists
    {
      get { return File.Exists(FilePath); }
    }
  }
}
