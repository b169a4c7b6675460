/*
 * Builds the application's dependency container. Compose creates it, applies this trader's
 * registrations, adds a Func<Type, object> resolver, and then lets the charts module register on
 * the same container before returning it. Simple Injector locks a container once it has been used,
 * so every registration must happen before the first resolve. Most services are singletons keyed
 * by interface, presenters go through transient factories, and the chat and notification stores
 * are each mapped to several interfaces.
 */
using BRIRETO.SimpleInjector;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.Clients.WinForms.Dialogs.Rollbacks;
using BRIRETO.Clients.WinForms.Dialogs.Update;
using BRIRETO.Clients.WinForms.Panels.Chat;
using BRIRETO.Clients.Trader.Classes;
using BRIRETO.WinForms.Classes;
using SimpleInjector;
using System;

namespace BRIRETO.Clients.Trader.Composition
{
  public static class TraderCompositionRoot
  {
    public static Container Compose()
    {
      var container = new Container();
      container.ForbidUnregisteredTypeResolution();

      RegisterTypes(container);
      ConfigureServices(container);
      // This runs after the local registrations. Simple Injector rejects overriding by default, so
      // registering a service type that is already registered here would throw.
      ChartsCompositionRoot.RegisterTypes(container);

      return container;
    }

    private static void RegisterTypes(Container container)
    {
      container.RegisterSingleton<IStartProcess, StartProcess>();
      container.RegisterSingleton<IInstallMainUpdate, InstallMainUpdate>();
      container.RegisterSingleton<IConvertVersion, ConvertVersion>();
      container.RegisterSingleton<ICreateUpdateManager, CreateUpdateManager>();
      container.RegisterSingleton<ICreateUpdateJob, CreateUpdateJob>();
      container.RegisterSingleton<IVerifySignature, VerifySignature>();
      container.RegisterSingleton<IGetWebClientUpdateFilePath, GetWebClientUpdateFilePath>();
      container.RegisterSingleton<IWriteFileBytes, WriteFileBytes>();
      container.RegisterSingleton<IDownloadUpdate, DownloadUpdate>();
      container.RegisterSingleton<IInstallPluginUpdate, InstallPluginUpdate>();
      container.RegisterSingleton<ILaunchThread, LaunchThread>();
      container.RegisterSingleton<IRunParallel, RunParallel>();
      container.RegisterSingleton<IGetLocalization, GetLocalization>();
      container.RegisterSingleton<IRunPluginUpdateJob, RunPluginUpdateJob>();
      container.RegisterSingleton<ICreateUpdateDialog, CreateUpdateDialog>();
      container.RegisterSingleton<ICheckUpdates, CheckUpdates>();
      container.RegisterSingleton<IShowRollbackAlert, ShowRollbackAlert>();
      container.RegisterSingleton<ICreateVersion, CreateVersion>();
      container.RegisterSingleton<ICreateRollbackDialog, CreateRollbackDialog>();
      container.RegisterSingleton<IRollback, Rollback>();
      // These are registered by concrete class, so consumers must depend on StaticAccess and
      // Starter directly. This StaticAccess is a different type from the BRIRETO.WinForms.Classes
      // one registered at the end, or the second registration would throw.
      container.RegisterSingleton<StaticAccess>();
      container.RegisterSingleton<Starter>();
      container.RegisterSingleton<IRunProcessSynchronous, RunProcessSynchronous>();
      container.RegisterSingleton<ActivateChatPanel>();
      
      // Unlike the services above, presenters are not registered as singletons; they go through
      // the transient-factory helper.
      container.RegisterTransientFactory<ChatPanelPresenter>();
      container.RegisterTransientFactory<NotificationPanelPresenter>();
      container.RegisterTransientFactory<SingleChatPanelPresenter>();
      container.RegisterTransientFactory<SingleNotificationPanelPresenter>();

      // ChatMessageStore is exposed under five interfaces: reading, observing, marking read, and
      // two events. The chain is closed by Singleton(), so as it reads, these interfaces share one
      // store, and a read mark and the unread-count event work on the same state.
      container.MultiRegister<ChatMessageStore>()
      .For<IGetChatMessages>()
      .For<IRegisterChatMessageObserver>()
      .For<IMarkChatMessageRead>()
      .For<IUnreadChatMessageCountChangedEvent>()
      .For<IChatMessageReceivedEvent>()
      .Singleton();

      container.MultiRegister<NotificationStore>()
      .For<IGetNotifications>()
      .For<IRegisterNotificationObserver>()
      .For<IMarkNotificationRead>()
      .For<IUnreadNotificationCountChangedEvent>()
      .For<INotificationReceivedEvent>()
      .Singleton();

      container.RegisterSingleton<ILoginCompleteEvent, LoginCompleteEvent>();
      container.RegisterSingleton<IGetClient, GetClient>();
      container.RegisterSingleton<ICreateSingleChatPanel, CreateSingleChatPanel>();
      container.RegisterSingleton<ICreateSingleNotificationPanel, CreateSingleNotificationPanel>();
      container.RegisterSingleton<IShowMessageDialog, ShowMessageDialog>();
      container.RegisterSingleton<ICheckPasswordExpiration, CheckPasswordExpiration>();
      // Fully qualified because another StaticAccess is registered above.
      container.RegisterSingleton<BRIRETO.WinForms.Classes.StaticAccess>();
    }

    private static void ConfigureServices(Container container)
    {
      // Lets consumers resolve any registered type at run time. The lambda captures this
      // container, and the GetInstance delegate it returns is reused as a singleton.
      container.RegisterSingleton<Func<Type, object>>(() => container.GetInstance);
    }
  }
}
