using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Scheduler;
using BRIRETO.Clients.WinForms.Classes.Services.Logging;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.SimpleInjector.Extensions;
using BRIRETO.SimpleInjector.Interfaces;
using BRIRETO.Utils;
using BRIRETO.Utils.Extensions.System;
using BRIRETO.Utils.Logging;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Langs;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface IRegisterChatMessageObserver {
    void Register();
  }
}
