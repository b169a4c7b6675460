/*
 * Class-level attribute that carries a series type's metadata. Display name, short name, category
 * and result scale are fixed by the constructor, while source categories, source scale (default
 * Any) and execution mode (default Auto) are optional named fields.
 */
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Threading;
using System;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TimeSeriesAttribute : Attribute
    {
        public TimeSeriesAttribute(String name, string shortName, string category, AreaScale resultAreaScale)
        {
            Name = name;
            Category = category;
            ResultScale = resultAreaScale;
            ShortName = shortName;
        }

        public readonly string Name;
        public readonly String ShortName;
        public readonly string Category;
        public readonly AreaScale ResultScale;
        /// <summary>
        /// Stays null unless the attribute usage sets it as a named argument.
        /// </summary>
        public string SourceCategories;
        public AreaScale SourceScale = AreaScale.Any;
        public ChartExecutionMode ExecutionMode = ChartExecutionMode.Auto;

    }
}
