/*
 * Lists the public instance fields and properties that serve as parameters for a time series type,
 * cached per type in a static dictionary. GetList gathers the members. GetFilteredList keeps only
 * those that are acceptable as parameters and browsable, and drops repeated names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Collections.Dictionaries;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface IGetPropFieldAggregators
    {
        IReadOnlyList<PropFieldAggregator> Get(Type type);
    }

    class GetPropFieldAggregators : IGetPropFieldAggregators
    {
        private static readonly SafeDictionary<Type, IReadOnlyList<PropFieldAggregator>> _cache =
            new SafeDictionary<Type, IReadOnlyList<PropFieldAggregator>>();

        public IReadOnlyList<PropFieldAggregator> Get(Type type)
        {
            if(!_cache.ContainsKey(type))
                _cache[type] = GetFilteredList(type);
            return _cache[type];
        }

        private List<PropFieldAggregator> GetFilteredList(Type timeSeriesType)
        {
            List<PropFieldAggregator> list = GetList(timeSeriesType);
            Dictionary<string, PropFieldAggregator> dict = new Dictionary<string, PropFieldAggregator>();
            // Walking backwards keeps RemoveAt from shifting items not yet visited. For a repeated
            // name it keeps the occurrence latest in the list and drops the earlier ones.
            for (var index = list.Count-1; index >= 0; index --)
            {
                var aggregator = list[index];
                if (aggregator.AcceptableAsParam &&
                    aggregator.IsBrowsable(timeSeriesType) &&
                    dict.ContainsKey(aggregator.Name) == false)
                {
                    dict[aggregator.Name] = aggregator;
                }
                else
                {
                    list.RemoveAt(index);
                }
            }
            return list;
        }

        private List<PropFieldAggregator> GetList(Type type)
        {
            // Types outside the Indicators.Indicator assembly count as custom.
            var isCustom = type.Assembly != typeof(Indicators.Indicator).Assembly;

            BindingFlags myFlags = BindingFlags.Instance | BindingFlags.Public;
            // For custom types, only members declared at this level are read. Recursing on
            // BaseType puts the base members first, through custom bases until an internal type is
            // reached. That internal type's full member list comes first, and each custom level
            // follows with its fields before its properties.
            if (isCustom == true)
                myFlags |= BindingFlags.DeclaredOnly;

            var list = type.GetFields(myFlags).Select(member => new PropFieldAggregator(member)).ToList();
            list.AddRange(type.GetProperties(myFlags).Select(member => new PropFieldAggregator(member)));
            if (isCustom == true)
            {
                var tp = type.BaseType;
                if (tp != null)
                {
                    List<PropFieldAggregator> result = GetList(tp);
                    list.InsertRange(0, result);
                }
            }
            else
            {
                // For internal types, all public members, inherited ones included, are read at
                // once. Reversing the list puts the properties before the fields.
                list.Reverse();
            }
            return list;
        }
    }
}
