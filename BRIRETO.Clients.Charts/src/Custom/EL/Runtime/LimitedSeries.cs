/*
 * Wraps a series so that it appears to end at direct bar up_limit. Length is capped, reads are
 * translated to direct indexes, and reads before the first bar set Overboard. Timestamps are built
 * lazily as a shifted view of the original's. SetOriginal can swap the wrapped series while
 * keeping the wrapper.
 */
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Functionals;

// ReSharper disable once CheckNamespace
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime {
    internal class LimitedSeries : WrappedSeries {
        private PointStyles _Colors;
        private LimitedTimeArr _LimitedTimeArr;

        public LimitedSeries(Series original, int up_limit) : base(original) {
            this.up_limit = up_limit;
            _Colors = new PointStyles(this, original.PointStyles);
        }

        public override int Length {
            // With up_limit 49 and 100 underlying bars, Length is 50.
            get { return System.Math.Min(up_limit + 1, base.Length); }
        }

        public override ITimeArr Timestamps {
            get {
                if (_LimitedTimeArr == null) {
                    // The delegate reads Original on every call, so it follows SetOriginal; with
                    // 100 underlying bars and a Length of 50, back index 0 maps to original index
                    // 50.
                    _LimitedTimeArr = new LimitedTimeArr((backIndex) => Original.Timestamps[base.Length - Length + backIndex]);
                }
                return _LimitedTimeArr;
            }
        }

        public override double this[int Bar, SeriesOrder SeriesOrder] {
            get {
                int directed = ToDirectIndex(Bar, SeriesOrder);
                // A negative direct index lies before the first bar. Overboard records this, and
                // the read returns 0 when IsEmpty says so, or the first bar otherwise.
                if (directed < 0) {
                    Overboard = true;
                    if (IsEmpty(directed))
                        return 0;
                    directed = 0;
                }
                return base[directed, SeriesOrder.Direct];
            }

            // Writes go straight to the wrapped series with no cap applied.
            set { base[Bar, SeriesOrder] = value; }
        }

        public override PointStyles PointStyles => _Colors;

        public int up_limit;
        /// <summary>
        /// Only ever set to true in this class, so once raised it stays raised for this instance.
        /// </summary>
        public bool Overboard { get; private set; }

        internal void SetOriginal(Series original) {
            Original = original;
            _Colors = new PointStyles(this, original.PointStyles);
        }
    }
}
