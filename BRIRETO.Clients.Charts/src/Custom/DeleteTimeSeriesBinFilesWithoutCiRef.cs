/*
 * For every ".ind" file the provider returns from the compiled folder that no CIRef matches, the
 * file path is handed to the time-series bin file deleter.
 */
using System.Linq;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom
{
	internal class DeleteTimeSeriesBinFilesWithoutCiRef : IDeleteTimeSeriesBinFilesWithoutCiRef
	{
		private readonly IGetFilesWithExtension _getFilesWithExtension;
		private readonly IGetCompiledCiFolderPath _getCompiledCiFolderPath;
		private readonly IFindCiRef _findCiRef;
		private readonly IDeleteTimeSeriesBinFile _deleteTimeSeriesBinFile;

		public DeleteTimeSeriesBinFilesWithoutCiRef(
			IGetFilesWithExtension getFilesWithExtension,
			IGetCompiledCiFolderPath getCompiledCiFolderPath,
			IFindCiRef findCiRef,
			IDeleteTimeSeriesBinFile deleteTimeSeriesBinFile)
		{
			_getFilesWithExtension = getFilesWithExtension;
			_getCompiledCiFolderPath = getCompiledCiFolderPath;
			_findCiRef = findCiRef;
			_deleteTimeSeriesBinFile = deleteTimeSeriesBinFile;
		}

		/// <summary>
		/// Find is given each path exactly as the file provider returns it; IsNone selects the
		/// paths that have no ref.
		/// </summary>
		public void Delete()
		{
			_getFilesWithExtension.Get(_getCompiledCiFolderPath.Get(), ".ind")
				.Where(file => _findCiRef.Find(file).IsNone)
				.ForEach(_deleteTimeSeriesBinFile.Delete);
		}
	}
}
