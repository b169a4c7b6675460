using System;
using System.Globalization;
using System.Threading;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.TimeSeries;
using Xunit;

namespace BRIRETO.Tests.Charts
{
    // The EasyLanguage runtime library (Custom/EL/Runtime) that compiled scripts call.
    public class ElRuntimeTests
    {
        [Fact]
        public void StringAndDateBuiltinsTakeTheirUsualInput()
        {
            Assert.Equal("def", StringEL.MidStr("abcdef", 4, 10));

            // EasyLanguage times are written h:mm:ss tt whatever the user's culture.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(13.5 / 24, DateTimeEL.StringToTime("1:30:00 PM"), 6);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void VariableWithShortHistoryGivesThePreviousBar()
        {
            var variable = new numeric(0, 5);
            variable.Value = 1;
            for (var bar = 2; bar <= 4; bar++)
            {
                variable.PreCalculate(true);
                variable.Value = bar;
            }

            Assert.Equal(4.0, variable[0, SeriesOrder.Back]);
            Assert.Equal(3.0, variable[1, SeriesOrder.Back]);
            Assert.Equal(2.0, variable[2, SeriesOrder.Back]);
        }
    }
}
