/*
 * Returns how many bars of a unit fit in one day: 1440 minutes divided by the unit's length in
 * minutes. The result is 1440 for Minutes, 24 for Hours, 1 for Days and 86400 for SecondBar; any
 * other unit returns def unchanged.
 */
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Controls
{
    internal class TimeframeConstraints
    {
        public static decimal GetMax(BarUnit barUnit, decimal def)
        {
            const int ticksPerDay = 24 * 60;
            double unitsPerDay;

            if (barUnit == BarUnit.Minutes)
            {
                unitsPerDay = 1;
            }
            else if (barUnit == BarUnit.Hours)
            {
                unitsPerDay = 60;
            }
            else if (barUnit == BarUnit.Days)
            {
                unitsPerDay = 24 * 60;
            }
            else if (barUnit == BarUnit.SecondBar)
            {
                unitsPerDay = 1.0 / 60;
            }
            else
            {
                return def;
            }

            // For example, Hours gives 1440 / 60 = 24, and SecondBar gives 1440 / (1/60) = 86400.
            var sessionBarsBase = (decimal)(ticksPerDay / unitsPerDay);
            return sessionBarsBase;
        }
    }
}
