/*
 * Publishes the ten services passed to the constructor through static properties, so that code
 * with no access to the injected instance can reach them. Nothing is available until an instance
 * has been built: before that, every property reads as null.
 */
using BRIRETO.Clients.Charts;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Dialogs.Rollbacks;
using BRIRETO.Clients.WinForms.Panels.Chat;
using BRIRETO.Clients.Trader.Classes;

namespace BRIRETO.Clients.Trader.Composition
{
    /// <summary>
    /// This class is used to forward references that can not be received by normal IoC injecting.
    /// It is necessary because of the calling order of constructors
    /// </summary>
    public class StaticAccess
    {
        /// <summary>
        /// Each construction overwrites all ten static values at once, so a second instance
        /// replaces what every reader across the process sees. Arguments are stored without null
        /// checks, so a null argument becomes a null property.
        /// </summary>
        public StaticAccess(IRollback rollback, ActivateChatPanel activateChatPanel, IUnreadChatMessageCountChangedEvent unreadChatMessageCountChangedEvent, IUnreadNotificationCountChangedEvent unreadNotificationCountChangedEvent, IRegisterNotificationObserver registerNotificationObserver, IRegisterChatMessageObserver registerChatMessageObserver, IGetChatMessages getChatMessages, IGetNotifications getNotifications, ICheckPasswordExpiration checkPasswordExpiration
            , IInitializeCharts initializeCharts
            )
        {
          Rollback = rollback;
          ActivateChatPanel = activateChatPanel;
          UnreadChatMessageCountChangedEvent = unreadChatMessageCountChangedEvent;
          UnreadNotificationCountChangedEvent = unreadNotificationCountChangedEvent;
          RegisterNotificationObserver = registerNotificationObserver;
          RegisterChatMessageObserver = registerChatMessageObserver;
          GetChatMessages = getChatMessages;
          GetNotifications = getNotifications;
          CheckPasswordExpiration = checkPasswordExpiration;
          // None of these assignments reads another property, so their order does not matter.
          InitializeCharts = initializeCharts;
        }

        /// <summary>
        /// The private setter means only the constructor changes these values. Callers share one
        /// value per property regardless of how many instances exist.
        /// </summary>
        public static IRollback Rollback { get; private set; }
        public static ActivateChatPanel ActivateChatPanel { get; private set; }
        public static IUnreadChatMessageCountChangedEvent UnreadChatMessageCountChangedEvent { get; private set; }
        public static IUnreadNotificationCountChangedEvent UnreadNotificationCountChangedEvent { get; private set; }
        public static IRegisterNotificationObserver RegisterNotificationObserver { get; private set; }
        public static IRegisterChatMessageObserver RegisterChatMessageObserver { get; private set; }
        public static IGetChatMessages GetChatMessages { get; private set; }
        public static IGetNotifications GetNotifications { get; private set; }
        public static ICheckPasswordExpiration CheckPasswordExpiration { get; private set; }
        /// <summary>
        /// Like the other properties, this stays null until the constructor has run.
        /// </summary>
        public static IInitializeCharts InitializeCharts { get; private set; }
    }
}
