/*
 * Fluent builder for a column's display style. Each setting starts at the ColumnStyle default, and
 * every With method overwrites one setting and returns the same builder so calls chain. Build
 * combines the current settings into a new ColumnStyle, always with the default font styler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;

namespace BRIRETO.Clients.WinForms.Classes.Columns
{
  public class ColumnStyleBuilder<TCol>
  {
    Formatter<TCol> _formatter = ColumnStyle<TCol>.DefaultFormatter;
    Colorer<TCol> _colorer = ColumnStyle<TCol>.DefaultColorer;
    IComparer<TCol> _comparer = ColumnStyle<TCol>.DefaultComparer;
    HorizontalAlignment _horizontalAlignment = ColumnStyle<TCol>.DefaultAlign;

    public ColumnStyle<TCol> Build() =>
      new ColumnStyle<TCol>(
          _formatter
        , _horizontalAlignment
        , _colorer
        , _comparer
        , ColumnStyle<TCol>.DefaultFontStyler
      );

    /// <summary>
    /// A null format is turned into an empty string before the formatter is built.
    /// </summary>
    public ColumnStyleBuilder<TCol> WithFormat(string format) =>
      WithFormatter(new StringFormatter<TCol>(format ?? ""));

    public ColumnStyleBuilder<TCol> WithFormat(Func<TCol, string> getText) =>
      WithFormatter(new DelegateFormatter<TCol>(getText));

    ColumnStyleBuilder<TCol> WithFormatter(Formatter<TCol> formatter)
    {
      _formatter = formatter;
      return this;
    }

    public ColumnStyleBuilder<TCol> WithColorer(Colorer<TCol> colorer)
    {
      _colorer = colorer;
      return this;
    }

    /// <summary>
    /// Rows are ordered by the key that getKey extracts from each value, compared through
    /// GenericComparer.
    /// </summary>
    public ColumnStyleBuilder<TCol> WithComparer<TKey>(Func<TCol, TKey> getKey)
    {
      _comparer = new GenericComparer<TCol, TKey>(getKey);
      return this;
    }

    public ColumnStyleBuilder<TCol> WithAlignment(HorizontalAlignment alignment)
    {
      _horizontalAlignment = alignment;
      return this;
    }
  }
}
