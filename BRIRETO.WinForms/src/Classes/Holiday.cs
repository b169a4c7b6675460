/*
 * Pairs a date with a name and orders holidays by date alone, so sorting a list of them puts them
 * in calendar order.
 */
using System;

namespace BRIRETO.WinForms.Classes
{
    public class Holiday : IComparable<Holiday>
    {
        public DateTime Date;
        public string Name;

        #region IComparable<Holiday> Members

        public int CompareTo(Holiday other)
        {
            return Date.CompareTo(other.Date);
        }

        #endregion
    }
}
