/*
 * Contract exposing one parameterless, void Register method for a notification observer, with the
 * same shape as the chat message observer registration.
 */
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Clients.WinForms.Utils;
using BRIRETO.Api.Internal.Messaging;
using BRIRETO.WinForms.Classes;
using System.Windows;
using BRIRETO.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Api.Internal;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface IRegisterNotificationObserver {
    void Register();
  }
}
