/*
 * Removes a custom indicator assembly file. Every type full name that
 * _getCustomIndicatorTypeFullNames reports for the path is looked up among the registered time
 * series contexts. Each match is removed and an indicator-list-changed event is raised for it.
 * Only after that is the file itself deleted, through Try.Execute.
 */
namespace BRIRETO.Clients.Charts.TimeSeries
{
	using System.IO;

	using BRIRETO.Clients.Charts.Custom;

	internal interface IDeleteTimeSeriesBinFile
	{
		void Delete(string binPath);
	}

	internal class DeleteTimeSeriesBinFile : IDeleteTimeSeriesBinFile
	{
		private readonly IGetCustomIndicatorTypeFullNames _getCustomIndicatorTypeFullNames;
		private readonly IGetTimeSeriesContexts _getTimeSeriesContexts;
		private readonly IRemoveTimeSeriesContext _removeTimeSeriesContext;
		private readonly IRaiseIndicatorListChangedEvent _raiseIndicatorListChangedEvent;

		public DeleteTimeSeriesBinFile(IGetCustomIndicatorTypeFullNames getCustomIndicatorTypeFullNames,
									   IGetTimeSeriesContexts getTimeSeriesContexts,
									   IRemoveTimeSeriesContext removeTimeSeriesContext,
									   IRaiseIndicatorListChangedEvent raiseIndicatorListChangedEvent)
		{
			_getCustomIndicatorTypeFullNames = getCustomIndicatorTypeFullNames;
			_getTimeSeriesContexts = getTimeSeriesContexts;
			_removeTimeSeriesContext = removeTimeSeriesContext;
			_raiseIndicatorListChangedEvent = raiseIndicatorListChangedEvent;
		}

		public void Delete(string binPath)
		{
			_getCustomIndicatorTypeFullNames
				.Get(binPath)
				.ForEach(Unregister);

			Try.Execute(() => File.Delete(binPath));
		}

		private void Unregister(string typeFullName)
		{
			_getTimeSeriesContexts
				.Get()
				.Find(context => context.TypeFullName == typeFullName)
				.IfSome(context =>
				{
					_removeTimeSeriesContext.Remove(context);
					_raiseIndicatorListChangedEvent.Raise();
				});
		}
	}
}
