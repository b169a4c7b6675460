/*
 * Produces a signature string from the display names of a time series type's parameters, such as
 * "SMA(Period, Input)". The result is cached per type in a static dictionary that all instances
 * share.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Collections.Dictionaries;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface IGetFunctionDefinition
    {
        string Get(Type timeSeriesType, string shortName);
    }

    class GetFunctionDefinition : IGetFunctionDefinition
    {
        private static readonly SafeDictionary<Type, string> _cache = new SafeDictionary<Type, string>();
        private readonly IGetPropFieldAggregators _getPropFieldAggregators;

        public GetFunctionDefinition(IGetPropFieldAggregators getPropFieldAggregators)
        {
            _getPropFieldAggregators = getPropFieldAggregators;
        }

        public string Get(Type timeSeriesType, string shortName)
        {
            // The cache key is the type alone, so a later call for the same type with a different
            // shortName returns the string built with the first shortName.
            if(!_cache.ContainsKey(timeSeriesType))
                _cache[timeSeriesType] = GetNewDefinition(timeSeriesType, shortName);
            return _cache[timeSeriesType];
        }

        private string GetNewDefinition(Type timeSeriesType, string shortName)
        {
            string strParams = string.Empty;
            List<string> names = new List<string>();
            foreach (var propFieldAggregator in _getPropFieldAggregators.Get(timeSeriesType))
            {
                string name = propFieldAggregator.DisplayName;
                string categoryName = propFieldAggregator.Category ?? "misc.";

                if (!string.IsNullOrEmpty(strParams))
                    strParams += ", ";

                // A name containing a comma or a semicolon is wrapped in double quotes.
                if (name.Contains(",") || name.Contains(";"))
                    name = "\"" + name + "\"";

                // A repeated name gets its category appended, with "misc." when the category is
                // null; a second Period in category Data becomes "Period (Data)". The suffixed
                // name is what later duplicate checks see.
                if (names.IndexOf(name) > -1)
                    name = name + " (" + categoryName + ")";

                strParams += name;
                names.Add(name);
            }
            return shortName + "(" + strParams + ")";
        }
    }
}
