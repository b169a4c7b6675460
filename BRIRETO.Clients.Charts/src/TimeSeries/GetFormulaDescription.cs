/*
 * Builds a localized multi-line description of an indicator. It holds the type name, the default
 * parameter values read from the prototype, and a list of output value names when there is more
 * than one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface IGetFormulaDescription
    {
        string Get(Indicators.Indicator indi, Type timeSeriesType);
    }

    class GetFormulaDescription : IGetFormulaDescription
    {
        private readonly IGetPropFieldAggregators _getPropFieldAggregators;

        public GetFormulaDescription(IGetPropFieldAggregators getPropFieldAggregators)
        {
            _getPropFieldAggregators = getPropFieldAggregators;
        }

        public string Get(Indicators.Indicator indi, Type timeSeriesType)
        {
            // The format string passes through Resources.Localize; argument {2} is either empty or
            // starts with its own newline.
            return Resources.Localize("{0}\nDefault: {1}{2}", timeSeriesType.Name, GetDefParams(_getPropFieldAggregators.Get(timeSeriesType), indi), GetOutputSeries(indi));
        }

        private string GetDefParams(IReadOnlyList<PropFieldAggregator> propFieldAggregators, Indicators.Indicator indi)
        {
            string s = string.Empty;
            // Input is skipped, and each other parameter becomes Name=value joined by ", ", for
            // example "Period=14, Multiplier=2".
            foreach (var member in propFieldAggregators.Where(prop => prop.Name != "Input"))
            {
                if (member.Name == "Input")
                    continue;
                s += $"{member.Name}={member.GetValue(indi, null)}, ";
            }
            // Removes the trailing ", "; with no parameters the result stays empty.
            if (!string.IsNullOrEmpty(s))
                s = s.Substring(0, s.Length - 2);
            return s;
        }

        private string GetOutputSeries(Indicators.Indicator indi)
        {
            string s = "\nOutput: ";
            int cnt = 0;
            foreach (var serie in indi.SubSeries)
            {
                for (int i = 0; i < serie.CountY; i++)
                {
                    s += serie.YValueNames[i] + ", ";
                    cnt++;
                }
            }
            // One output or none adds nothing. One series with Y values Upper and Lower gives
            // "\nOutput: Upper, Lower".
            if (cnt <= 1) return String.Empty;
            return s.Substring(0, s.Length - 2);
        }
    }
}
