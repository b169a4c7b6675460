/*
 * Removes a ref's files in three steps. Unless cleanupOnly is set, the source is renamed to
 * ".bak", replacing any earlier backup. Then the compiled bin is deleted, or for a package with no
 * bin the indicator cleanup runs. Last, the error file is deleted. The result is false only when
 * the source rename fails; bin and error-file failures are swallowed.
 */
using System.IO;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.Charts.Custom.Ref
{
  internal interface IDeleteCiRef
  {
      bool Delete(CIRef ciRef, bool cleanupOnly, bool quiet = false);
  }

  internal class DeleteCiRef : IDeleteCiRef
  {
    private readonly IDeleteTimeSeriesBinFile _deleteTimeSeriesBinFile;
    private readonly ICleanupIndicators _cleanupIndicators;

    public DeleteCiRef(
      IDeleteTimeSeriesBinFile deleteTimeSeriesBinFile,
      ICleanupIndicators cleanupIndicators)
    {
      _deleteTimeSeriesBinFile = deleteTimeSeriesBinFile;
      _cleanupIndicators = cleanupIndicators;
    }

    public bool Delete(CIRef ciRef, bool cleanupOnly, bool quiet = false)
    {
      var sourceFile = ciRef.FilePath;
      var result = true;

      if (!cleanupOnly)
      {
        if (File.Exists(sourceFile))
        {
          try
          {
            var backup = sourceFile + ".bak";
            if (File.Exists(backup))
            {
              File.Delete(backup);
            }
            // The source is moved, not deleted, so it can be recovered from "name.bak".
            File.Move(sourceFile, backup);
          }
          catch
          {
            if (!quiet)
            {
              MessageDialog.AlertLocalized(OwnerStyle.LastFocused, "Cannot delete the file: {0}", sourceFile);
            }
            result = false;
          }
        }
      }

      var binFile = ciRef.BinFilePath;
      if (File.Exists(binFile))
      {
        try
        {
          _deleteTimeSeriesBinFile.Delete(binFile);
        }
        catch
        {
        }
      }
      else if (ciRef.Kind == SourceKind.Package)
      {
        _cleanupIndicators.Cleanup();
      }

      var errorFile = ciRef.ErrorFilePath;
      if (File.Exists(errorFile))
      {
        try
        {
          File.Delete(errorFile);
        }
        catch
        {
        }
      }
      return result;
    }
  }
}
