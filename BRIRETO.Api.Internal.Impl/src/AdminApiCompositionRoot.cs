/*
 * Builds the SimpleInjector container for the admin client. Compose first sets how constructors
 * are chosen and forbids unregistered resolution. It then adds each admin interface as a singleton
 * and passes the container on to ApiCompositionRoot.Register, whose result is returned. Because
 * every registration is a singleton, one instance of each type is shared within a container. For
 * example, LockingApi receives the same AccountLockingApi that IAccountLockingApi resolves to.
 */
using BRIRETO.Api.Impl;
using BRIRETO.Api.Impl.Config;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Internal.Commands;
using BRIRETO.Api.Internal.Connection;
using BRIRETO.Api.Internal.Contracts;
using BRIRETO.Api.Internal.Impl.Commands;
using BRIRETO.Api.Internal.Impl.Connection;
using BRIRETO.Api.Internal.Impl.Contracts;
using BRIRETO.Api.Internal.Impl.Messaging;
using BRIRETO.Api.Internal.Impl.Messaging.Notifications;
using BRIRETO.Api.Internal.Impl.Monitoring;
using BRIRETO.Api.Internal.Impl.Monitoring.BalanceGroups;
using BRIRETO.Api.Internal.Impl.Monitoring.Rules;
using BRIRETO.Api.Internal.Impl.Monitoring.Signals;
using BRIRETO.Api.Internal.Impl.Orders;
using BRIRETO.Api.Internal.Messaging;
using BRIRETO.Api.Internal.Messaging.Notifications;
using BRIRETO.Api.Internal.Monitoring;
using BRIRETO.Api.Internal.Monitoring.BalanceGroups;
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Internal.Monitoring.Signals;
using BRIRETO.Api.Internal.Orders;
using BRIRETO.Api.Internal.Risk;
using BRIRETO.SimpleInjector;
using SimpleInjector;

namespace BRIRETO.Api.Internal.Impl
{
    static class AdminApiCompositionRoot
    {
        /// <summary>
        /// Each call creates a fresh container, so instances built from one container are not
        /// shared with those of another.
        /// </summary>
        public static Container Compose()
        {
            return Compose(new Container());
        }

        public static Container Compose(Container container)
        {

            // GFAdminClient declares only an internal constructor, which SimpleInjector's default
            // behavior would not select because it expects a single public one. The option is set
            // before any registration because SimpleInjector refuses option changes once
            // registrations exist.
            container.Options.ConstructorResolutionBehavior = new InternalConstructorResolutionBehavior(container);

            container.ForbidUnregisteredTypeResolution();

            // The admin types take dependencies such as ISendMsg, IContracts and
            // ISubmitRiskAdminRequest that Register below does not add.
            // ApiCompositionRoot.Register then runs on the same container, and its return value is
            // the result.
            container = Register(container);
            return ApiCompositionRoot.Register(container);
        }

        private static Container Register(Container container)
        {
            // API Admin
            container.RegisterSingleton<ILockingApi, LockingApi>();
            container.RegisterSingleton<IAccountLockingApi, AccountLockingApi>();
            container.RegisterSingleton<IContractsAdminApi, ContractsAdminApi>();
            container.RegisterSingleton<IContractLockingApi, ContractLockingApi>();
            container.RegisterSingleton<ICashManagementApi, CashManagementApi>();
            container.RegisterSingleton<IMonitoringApi, MonitoringApi>();
            container.RegisterSingleton<IBalanceGroupConverter, BalanceGroupConverter>();
            container.RegisterSingleton<IBalanceGroupApi, BalanceGroupApi>();
            container.RegisterSingleton<IMonitoringRuleScopeApi, MonitoringRuleScopeApi>();
            container.RegisterSingleton<IMonitoringRulesApi, MonitoringRulesApi>();
            container.RegisterSingleton<ISignalsApi, SignalsApi>();
            container.RegisterSingleton<IGFAdminClient, GFAdminClient>();
            container.RegisterSingleton<ISendHardCancelCommand, SendHardCancelCommand>();
            container.RegisterSingleton<ISendKillUserCommand, SendKillUserCommand>();
            container.RegisterSingleton<ISendZeroOutCommand, SendZeroOutCommand>();
            container.RegisterSingleton<ISendServerCommand, SendServerCommand>();
            container.RegisterSingleton<ISendRemoveTicksCommand, SendRemoveTicksCommand>();
            container.RegisterSingleton<IServerCommandsApi, ServerCommandsApi>();
            container.RegisterSingleton<IRiskApi, RiskApi>();
            container.RegisterSingleton<IRiskCreateApi, RiskCreateApi>();
            container.RegisterSingleton<IOrdersAdminApi, OrdersAdminApi>();
            container.RegisterSingleton<IConnectionAdminApi, ConnectionAdminApi>();
            // CashManagementApi depends on the concrete RequestCashAdjustment class, so that class
            // is registered by its own type rather than behind an interface.
            container.RegisterSingleton<RequestCashAdjustment>();
            container.RegisterSingleton<IMessagingAdminApi, MessagingAdminApi>();
            container.RegisterSingleton<INotificationsAdminApi, NotificationsAdminApi>();
            container.RegisterSingleton<ISendNotificationAdminMessage, SendNotificationAdminMessage>();

            return container;
        }
    }
}
