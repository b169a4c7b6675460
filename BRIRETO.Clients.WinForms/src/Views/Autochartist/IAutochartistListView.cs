/*
 * Exposes the list view's selected item as a settable IPartialComparable.
 */
using BRIRETO.Clients.WinForms.Classes.Autochartist;

namespace BRIRETO.Clients.WinForms.Views.Autochartist {
  public interface IAutochartistListView {
    IPartialComparable SelectedObject { get; set; }
  }
}
