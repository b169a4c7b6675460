/*
 * Declares a factory that builds a SingleNotificationPanel for a given receiver string.
 */
namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface ICreateSingleNotificationPanel {
    SingleNotificationPanel Create(string receiver);
  }
}
