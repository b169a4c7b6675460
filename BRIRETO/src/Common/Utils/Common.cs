using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using BRIRETO.Localization;
using System.Web.Services.Protocols;
using System.Text.RegularExpressions;
using BRIRETO.Common.Utils;
using BRIRETO.Common.Encryption;


namespace BRIRETO.Common.Utils
{
    /// <summary>
    /// Helper class for String Manipulations
    /// </summary>
    public class StringLib
    {
        public static string RemoveDiacritics(string s)
        {
            String normalizedString = s.Normalize(NormalizationForm.FormD);
            StringBuilder stringBuilder = new StringBuilder();

            for (int i = 0; i < normalizedString.Length; i++)
            {
                Char c = normalizedString[i];
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) !=
                    System.Globalization.UnicodeCategory.NonSpacingMark)
                    stringBuilder.Append(c);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Capitalizes the first letter of a word. Does not affect any
        /// letters which occur after the first letter of the string.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string CapitalizeFirstLetter(string s)
        {
            if (s.Length > 0)
            {
                return string.Format("{0}{1}", Char.ToUpper(s[0]), s.Substring(1));
            }
            else
                return s;
        }

        public static string GetClosingBalanceKeyString(DateTime dt)
        {
            return StringLib.GetClosingBalanceKeyString(dt.Year, dt.Month);
        }

        public static string GetClosingBalanceKeyString(int year, int month)
        {
            return string.Format("{0}{1}", year, month.ToString().PadLeft(2, '0'));
        }

        public static string SanitizeString(string stringToSanitize)
        {
            if (string.IsNullOrEmpty(stringToSanitize))
            {
                return string.Empty;
            }

            return Regex.Replace(stringToSanitize, "[%;<>~]", string.Empty);
        }
    }
}
namespace BRIRETO.Common.Utils
{
    /// <summary>
    /// This class is used to sort objects inside a BindingList.
    /// </summary>
    public class SortableBindingList<T> : System.ComponentModel.BindingList<T>
    {

        #region Fields

        private PropertyDescriptor sortPropertyValue = null;
        private ListSortDirection sortDirectionValue = ListSortDirection.Ascending;
        private bool isSortedValue = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public SortableBindingList() : base() { }

        /// <summary>
        /// Constructor with Enumerable
        /// </summary>
        /// <param name="enumerable"></param>
        public SortableBindingList(IEnumerable<T> enumerable)
        {
            if (enumerable == null)
                throw new ArgumentNullException("enumerable");
            foreach (T item in enumerable)
            {
                this.Add(item);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns whether the list supports sorting.
        /// </summary>
        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        /// <summary>
        /// Returns whether the object is sorted (or not).
        /// </summary>
        protected override bool IsSortedCore
        {
            get { return isSortedValue; }
        }

        /// <summary>
        /// Returns which property sorting is applied to.
        /// </summary>
        protected override PropertyDescriptor SortPropertyCore
        {
            get { return sortPropertyValue; }
        }

        /// <summary>
        /// Descending/Ascending sort.
        /// </summary>        
        protected override ListSortDirection SortDirectionCore
        {
            get { return sortDirectionValue; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sorts the list by the given property and direction.
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="direction"></param>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            List<T> listRef = this.Items as List<T>;

            sortPropertyValue = prop;
            sortDirectionValue = direction;
            isSortedValue = true;

            Comparison<T> comparison = delegate(T t1, T t2)
            {

                int mod = direction == ListSortDirection.Ascending ? 1 : -1;
                object value1 = prop.GetValue(t1);
                object value2 = prop.GetValue(t2);
                return mod * Comparer.Default.Compare(value1, value2);
            };

            listRef.Sort(comparison);
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// No custom sort to remove.
        /// </summary>
        /// <remarks>
        /// This is the most straightforward way to remove sorting.
        /// Normally, the purpose of this method is to re-set a custom
        /// sort, if it has been overridden by other methods.
        /// </remarks>
        protected override void RemoveSortCore()
        {
            isSortedValue = false;
            sortPropertyValue = base.SortPropertyCore;
            sortDirectionValue = base.SortDirectionCore;
        }

        #endregion
    }
}
