/*
 * Collection of child indicators bound to one parent indicator. Adding a child stores it and then
 * initializes it from that parent.
 */
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator
{
    public class IndicatorCollection : NTCollectionT<IndicatorBase>
    {
        private readonly IndicatorBase _indicator;

        public IndicatorCollection(IndicatorBase indicator)
        {
            _indicator = indicator;
        }

        public new IndicatorBase this[int index]
        {
            get { return base[index]; }
            // Assigning through the indexer stores the indicator without calling InitFromParent;
            // only Add initializes a child.
            set { List[index] = value; }
        }

        public override void Add(IndicatorBase value)
        {
            base.Add(value);
            value.InitFromParent(_indicator);
        }

        private RecalculateArg Arg
        {
            get { return _indicator._Arg; }
        }

        /// <summary>
        /// Yields 0 when the parent has no recalculation argument.
        /// </summary>
        private int End
        {
            get { return Arg?.End ?? 0; }
        }
    }
}
