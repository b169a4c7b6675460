/*
 * Orders contracts field by field, so contracts of one base sort by expiry and then by strike.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;

namespace BRIRETO.Clients.WinForms.Classes.Tools.Comparers
{
    public class ContractComparer : IComparer<IContract>
    {
        public int Compare(IContract x, IContract y)
        {
            return Compare_(x, y);
        }

        /// <summary>
        /// Compares base symbol, year, month, strike and put flag in turn, returning at the first
        /// difference; a non-put sorts before a put of the same strike because false precedes true,
        /// and ID decides any remaining tie.
        /// </summary>
        public static int Compare_(IContract x, IContract y)
        {
            int result = Comparer<string>.Default.Compare(x.BaseSymbol, y.BaseSymbol);
            if (result != 0) return result;
            int xexpirat = x.Year;
            int yexpirat = y.Year;
            result = Comparer<int>.Default.Compare(xexpirat,yexpirat);
            if (result != 0) return result;
            result = Comparer<int>.Default.Compare(x.Month,y.Month);
            if (result != 0) return result;
            result = x.Strike.CompareTo(y.Strike);
            if (result != 0) return result;
            result = x.IsPut.CompareTo(y.IsPut);
            if (result != 0) return result;
            return x.ID.CompareTo(y.ID);
        }
    }
}
