/*
 * Exposes a Histogram through the public IHistogram interface by forwarding each member to the
 * wrapped instance. Callers see counts, volumes, prices and the weighted average, but not the
 * internal timestamp, level list or comparer.
 */
using BRIRETO.Api.Subscriptions.Histograms;

namespace BRIRETO.Api.Impl.Subscriptions.Histograms
{
    internal class ApiHistogram : IHistogram
    {
        readonly Histogram _backing;

        public int Count => _backing.Count;
        public int MaxVolume => _backing.MaxVolume;
        public double WeighedAverage => _backing.WeighedAverage;
        public int TotalVolume => _backing.TotalVolume;
        
        public ApiHistogram(Histogram backing)
        {
            _backing = backing;
        }

        public int GetVolumeAtPrice(float price)
        {
            return _backing.GetVolumeAtPrice(price);
        }

        public int GetVolumeAt(int index)
        {
            return _backing.GetVolumeAt(index);
        }

        public float GetPriceAt(int index)
        {
            return _backing.GetPriceAt(index);
        }
    }
}
