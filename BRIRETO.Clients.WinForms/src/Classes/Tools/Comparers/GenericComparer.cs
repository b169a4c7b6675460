/*
 * Compares two objects by a key taken from each with a caller-supplied delegate.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;

namespace BRIRETO.Clients.WinForms.Classes.Tools.Comparers
{
    public class GenericComparer<T, TKey> : IComparer<T>
    {
        readonly Func<T, TKey> _getKey;


        public GenericComparer(Func<T, TKey> getKey)
        {
            _getKey = getKey;
        }

        public int Compare(T x, T y)
        {
            // Null arguments go to Comparison.CompareNulls; the lambda compares the extracted keys
            // with TKey's default comparer.
            return Comparison.CompareNulls(x, y, (x_, y_) => Comparer<TKey>.Default.Compare(_getKey(x_), _getKey(y_)));
        }
    }
}
