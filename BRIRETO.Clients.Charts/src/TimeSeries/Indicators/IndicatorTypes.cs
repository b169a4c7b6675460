using BRIRETO.Clients.Charts.Custom.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    /// <summary>Where an indicator's recalculation starts when new bars come.</summary>
    public enum IncrementalCalculation
    {
        /// <summary>From the first bar, every time.</summary>
        FromFirst,

        /// <summary>From the last calculated bar.</summary>
        FromLastCalculated,

        /// <summary>From the last bar that holds a value.</summary>
        FromLastNAN
    }

    /// <summary>The regression fitted by the regression indicators.</summary>
    public enum RegressionOrder
    {
        Linear,
        Parabolic
    }

    /// <summary>The moving average an oscillator is built of.</summary>
    public enum MovingAverageType
    {
        Simple,
        Exponential,
        Triangular,
        Weighted
    }

    /// <summary>The historical period an indicator needs changed.</summary>
    public delegate void IndicatorHistoricalPeriodChangedEvent(Indicator indicator, DataRange range);
}

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators
{
    /// <summary>A running aggregate over a window of values, fed bar by bar.</summary>
    public interface ISummator
    {
        double Average { get; }

        /// <summary>Prepares for a recalculation from a bar with a window; returns the bar to feed from.</summary>
        int Start(int start, int window);

        void Add(int indx, double value);
    }
}
