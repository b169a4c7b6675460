using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Custom.Logs;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.WinForms.Storage;
using Xunit;
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;

namespace BRIRETO.Tests.Charts
{
    // A chart profile written as the chart saves it to a file.
    public partial class ChartTests
    {
        /// <summary>An indicator (built like a custom one) with a setting the XML serializer cannot write.</summary>
        [PseudoDynamic]
        public class UnsavedAverage : MovingAverage
        {
            [XmlSerializable] public IComparable Key { get; set; }
        }

        [Fact]
        public void Series_left_out_of_a_saved_chart_profile_is_reported_in_the_log()
        {
            var profile = new ChartProfile();
            MasterOver(profile, 1, 2, 3);
            var average = new UnsavedAverage { Context = StaticAccess.GetTimeSeriesContexts.Get().First(c => c.TimeSeriesType == typeof(MovingAverage)), Window = 3 };
            profile.Areas[0].SeriesList.Add(average);
            var logged = new List<LogMessage>();
            Action<LogMessage> added = logged.Add;
            StaticAccess.FileChartLogStorage.LogMessageAdded += added;
            try
            {
                Serializer.Serialize(new StringWriter(), profile);

                _trader.Pump(() => logged.Any(m => m.SenderObject == average));
                Assert.StartsWith("Cannot save '" + average.Title + "' with the chart profile.", logged.Single(m => m.SenderObject == average).Text);
            }
            finally
            {
                StaticAccess.FileChartLogStorage.LogMessageAdded -= added;
            }
        }
    }
}
