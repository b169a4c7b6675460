/*
 * Declares a localization lookup whose Get takes English text and format arguments and returns a
 * string.
 */
namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface IGetLocalization {
    string Get(string englishText, params object[] args);
  }
}
