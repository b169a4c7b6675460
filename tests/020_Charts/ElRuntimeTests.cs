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
    }
}
