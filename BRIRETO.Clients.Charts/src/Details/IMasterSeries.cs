using System;

namespace BRIRETO.Clients.Charts.Details
{
    /// <summary>The bar index (time axis) a chart's series are aligned to.</summary>
    internal interface IMasterSeries
    {
        int Count { get; }

        /// <summary>Index of the last non-empty bar, -1 when there is none.</summary>
        int LastVisible { get; }

        DateTime GetTimestamp(int index);

        IndexPoint GetIndex(int index);

        IndexPoint GetIndex(DateTime dateTime, bool exact, bool openTime);
    }
}

namespace BRIRETO.Clients.Charts.Details
{
    /// <summary>A series whose points take their bar index from a master series.</summary>
    internal interface IDependedSeries
    {
        void Align(IMasterSeries masterSeries, int from, int count, bool shouldReplaceIndex);
    }
}
