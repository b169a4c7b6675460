/*
 * Creates a VolumeSeries through ICreateTimeSeriesBase, so default series properties apply when
 * present. The result is null if creation gives None.
 */
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface ICreateVolumeSeries
    {
        VolumeSeries Create();
    }

    class CreateVolumeSeries : ICreateVolumeSeries
    {
        private readonly ICreateTimeSeriesBase _createTimeSeriesBase;

        public CreateVolumeSeries(ICreateTimeSeriesBase createTimeSeriesBase)
        {
            _createTimeSeriesBase = createTimeSeriesBase;
        }

        public VolumeSeries Create()
        {
            return _createTimeSeriesBase.Create<VolumeSeries>().ValueUnsafe();
        }
    }
}
