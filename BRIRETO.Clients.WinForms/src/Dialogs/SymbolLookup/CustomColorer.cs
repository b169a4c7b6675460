/*
 * Lets a component take a settable callback that picks a Color for each item; because the
 * delegate's T is contravariant, a handler written for a base type can serve derived items.
 */
using System.Drawing;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup {
  public delegate Color CustomColorHandler<in T>(T item);

  public interface ICustomColorColorer<T> {
    CustomColorHandler<T> CustomColorCallback { get; set; }
  }
}
