/*
 * Builds a left-aligned column style from delegates, one for a cell's text and one for the key
 * that rows sort by through GenericComparer.
 */
using System;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;

namespace BRIRETO.Clients.WinForms.Classes.Tools.ColumnStyles
{
    public class GenericStyle<T, TKey> : ColumnStyle<T>
    {
        /// <summary>
        /// With no text delegate, the cell shows the key's ToString.
        /// </summary>
        public GenericStyle(Colorer<T> colorer, Func<T, TKey> getKey)
            : this(colorer, t => getKey(t).ToString(), getKey)
        {
        }

        public GenericStyle(Func<T, string> getString, Func<T, TKey> getKey)
            : this(DefaultColorer, getString, getKey)
        {
        }

        public GenericStyle(Colorer<T> colorer, Func<T, string> getString, Func<T, TKey> getKey)
            : base(new DelegateFormatter<T>(getString), HorizontalAlignment.Left, colorer, new GenericComparer<T, TKey>(getKey))
        {
        }
    }

    public class GenericStyle<T> : GenericStyle<T, string>
    {
        /// <summary>
        /// One delegate serves as both display text and sort key, so rows sort by the shown string.
        /// </summary>
        public GenericStyle(Func<T, string> getKey)
            : base(getKey, getKey)
        {
        }
    }
}
