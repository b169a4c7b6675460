/*
 * Builds the list of period choices a report offers for a given period type, in display order, and
 * names which choice is the default. Daily, Monthly and Yearly each get a fixed list. Any other
 * type gets an empty list.
 */
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Classes.Report.Periods
{
    public class PeriodItemCollection : List<PeriodItem>
    {
        #region Private fields

        private PeriodType PeriodType { get; }

        #endregion

        #region Constructor

        public PeriodItemCollection(PeriodType periodType)
        {
            PeriodType = periodType;

            // Only Daily and Monthly offer Custom. Yearly offers just this year and last year.
            if (periodType == PeriodType.Daily)
            {
                Add(new PeriodItem(PeriodItemType.LastTradeDate));
                Add(new PeriodItem(PeriodItemType.Thisweek));
                Add(new PeriodItem(PeriodItemType.Lastweek));
                Add(new PeriodItem(PeriodItemType.Thismonth));
                Add(new PeriodItem(PeriodItemType.Lastmonth));
                Add(new PeriodItem(PeriodItemType.Custom));
            }
            else if (periodType == PeriodType.Monthly)
            {
                Add(new PeriodItem(PeriodItemType.Lastmonth));
                Add(new PeriodItem(PeriodItemType.Last3months));
                Add(new PeriodItem(PeriodItemType.Thisyear));
                Add(new PeriodItem(PeriodItemType.Lastyear));
                Add(new PeriodItem(PeriodItemType.Custom));
            }
            else if (periodType == PeriodType.Yearly)
            {
                Add(new PeriodItem(PeriodItemType.Thisyear));
                Add(new PeriodItem(PeriodItemType.Lastyear));
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Daily defaults to LastTradeDate and Yearly defaults to Lastyear. Monthly and any other
        /// type fall through to Lastmonth.
        /// </summary>
        public PeriodItemType GetDefaultPeriodItemType()
        {
            if (PeriodType == PeriodType.Daily)
                return PeriodItemType.LastTradeDate;
            if (PeriodType == PeriodType.Yearly)
                return PeriodItemType.Lastyear;

            return PeriodItemType.Lastmonth;
        }
        #endregion
    }
}
