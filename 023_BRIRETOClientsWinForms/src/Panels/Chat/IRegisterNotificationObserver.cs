using BRIRETO.Api.Internal.Commands.Messaging;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Clients.WinForms.Utils;
using BRIRETO.Clients.WinForms.Panels.Outlook;
using BRIRETO.SimpleInjector.Interfaces;
using BRIRETO.Api.Internal.Messaging;
using BRIRETO.Clients.WinForms.Classes.Scheduler;
using BRIRETO.WinForms.Classes;
using BRIRETO.Utils.Extensions.System;
using BRIRETO.SimpleInjector.Extensions;
using System.Windows;
using BRIRETO.Utils;
using BRIRETO.Utils.Logging;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Api.Internal;
using BRIRETO.Clients.WinForms.Classes.Services.Logging;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface IRegisterNotificationObserver {
    void Register();
  }
}
