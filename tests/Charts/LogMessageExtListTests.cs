using System;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.Logs;
using BRIRETO.Clients.Charts.Custom.Logs.Storage;
using BRIRETO.WinForms.Classes;
using Xunit;

namespace BRIRETO.Tests.Charts
{
    // The log lists as the Log panel shows them: a message at the time of the list's time zone.
    public partial class ChartTests
    {
        [Fact]
        public void Log_message_in_a_time_zone_is_shifted_once_in_each_list_that_shows_it()
        {
            var time = new DateTime(2021, 3, 1, 10, 0, 0);
            var zone = BRIRETO.Time.GetUtcOffset(time).Hours + 3;
            var optimized = UIGlobal.OptimizedEvents;
            UIGlobal.OptimizedEvents = false; // events go straight to the listeners
            var storage = new ListChartLogStorage();
            var panel = new LogMessageExtList { TimeZone = zone };
            var other = new LogMessageExtList { TimeZone = zone };
            var mirror = new LogMessageExtList { TimeZone = zone };
            UIGlobal.OptimizedEvents = optimized;
            panel.Assign(storage);
            other.Assign(storage);
            mirror.Load(panel);

            storage.Add(new LogMessage("Loaded", null, false, time, null));

            Assert.Equal(new[] { time.AddHours(3) }, new[] { panel, other, mirror }.Select(l => l.Single().Timestamp).Distinct());
            Assert.Equal(time, storage.Logs.Single().Timestamp);
        }
    }
}
