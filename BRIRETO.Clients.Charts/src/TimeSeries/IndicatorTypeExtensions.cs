/*
 * Classifies a type by where it comes from into a key prefix. Types outside the
 * Indicators.Indicator assembly get CUSTOM. Internal types whose namespace starts with the prefix
 * checked below get NT, and the remaining internal types get TORLAFEN.
 */
using System;
using BRIRETO.Clients.Charts.Custom;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    static class IndicatorTypeExtensions
    {
        public const string KeyPrefix_TORLAFEN = "TORLAFEN";
        public const string KeyPrefix_Custom = "CUSTOM";
        public const string KeyPrefix_NT = "NT";

        public static bool IsInternal(this Type type)
        {
            return type.Assembly == typeof(Indicators.Indicator).Assembly;
        }

        public static string GetKeyPrefix(this Type type)
        {
            if (type.IsInternal() == false)
                return KeyPrefix_Custom;

            if (type.Namespace.StartsWith("NinjaTrader."))
                return KeyPrefix_NT;

            return KeyPrefix_TORLAFEN;
        }

        public static bool IsTorlafen(this Type type)
        {
            return type.GetKeyPrefix() == KeyPrefix_TORLAFEN;
        }

        public static bool IsCustom(this Type type)
        {
            return type.GetKeyPrefix() == KeyPrefix_Custom;
        }
    }
}
