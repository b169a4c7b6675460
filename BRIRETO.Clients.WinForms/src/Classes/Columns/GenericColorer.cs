/*
 * Adapts a delegate into a Colorer that returns the delegate's color for each item; a null
 * delegate is rejected at construction.
 */
using System;
using System.Drawing;
using BRIRETO.WinForms.ExtList.Colors;

namespace BRIRETO.Clients.WinForms.Classes.Columns
{
  public class GenericColorer<T> : Colorer<T>
  {
    readonly Func<T, Color> _getColor;

    public GenericColorer(Func<T, Color> getColor) => 
      _getColor = getColor ?? throw new ArgumentNullException(nameof(getColor));

    public override Color Get(T item) => _getColor(item);
  }
}
