/*
 * Builds a call string of the form shortName(arg, ...) from a time series instance's current
 * parameter values, in aggregator order.
 */
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface IGenerateCall
    {
        string Generate(TimeSeriesBase timeSeries, IReadOnlyList<PropFieldAggregator> propFieldAggregators, string shortName, bool isIncludeEnumMembers);
    }

    class GenerateCall : IGenerateCall
    {
        public string Generate(TimeSeriesBase timeSeries, IReadOnlyList<PropFieldAggregator> propFieldAggregators, string shortName, bool isIncludeEnumMembers)
        {
            var ret = shortName + "(";
            for (int index = 0; index < propFieldAggregators.Count; index ++)
            {
                var member = propFieldAggregators[index];
                // GetValue must return non-null here, because ToString is called on the result
                // before any checks.
                object value = member.GetValue(timeSeries, null);
                string valAsString = value.ToString();

                // A parameter named Input is written as the literal word Input rather than as its
                // value.
                if (member.Name == "Input")
                {
                    ret += "Input";
                }
                else
                {
                    // String values are quoted, and enum values are qualified with their enum type
                    // name; for example, value Close of enum PriceType becomes PriceType.Close.
                    if (value is string)
                    {
                        valAsString = "\"" + valAsString + "\"";
                    }
                    else if (value.GetType().IsEnum)
                    {
                        valAsString = value.GetType().Name + "." + valAsString;
                    }

                    ret += valAsString;
                }

                if (index < propFieldAggregators.Count - 1)
                {
                    // When enums are excluded, output stops before the first enum-valued parameter
                    // after the first one. For example, SMA with (Input, 14, PriceType.Close)
                    // gives "SMA(Input, 14)". The first parameter is always written.
                    if (isIncludeEnumMembers == false)
                    {
                        value = propFieldAggregators[index + 1].GetValue(timeSeries, null);
                        if (value.GetType().IsEnum)
                        {
                            break;
                        }
                    }
                    ret += ", ";
                }
            }
            ret += ")";
            return ret;
        }
    }
}
