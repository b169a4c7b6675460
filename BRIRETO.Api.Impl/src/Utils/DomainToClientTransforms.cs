/*
 * Extension methods that convert internal domain objects to the client-facing API types. Most of
 * them wrap the domain object in an Api adapter of the matching interface. Custom compounds, their
 * legs, plain legs and strategies are instead rebuilt as new client objects. Their nested
 * contracts, legs and orders are converted through the other overloads here. The parameter type
 * alone selects the conversion, so a new domain type needs its own overload.
 */
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Balances;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Contracts.CustomCompounds;
using BRIRETO.Api.Contracts.Legs;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Allocation;
using BRIRETO.Api.Impl.Balances;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Impl.Contracts.Continuous;
using BRIRETO.Api.Impl.Contracts.Metrics;
using BRIRETO.Api.Impl.Monitoring.BalanceGroups;
using BRIRETO.Api.Impl.Monitoring.Rules;
using BRIRETO.Api.Impl.Monitoring.Signals;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Impl.Orders.Commands;
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Api.Impl.Orders.Versions;
using static BRIRETO.Api.Impl.Margins.PortfolioMargin;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Impl.Strategies;
using BRIRETO.Api.Impl.Subscriptions;
using BRIRETO.Api.Impl.Subscriptions.Histograms;
using BRIRETO.Api.Impl.Traders;
using BRIRETO.Api.Internal.Contracts;
using BRIRETO.Api.Internal.Monitoring.BalanceGroups;
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Internal.Monitoring.Signals;
using BRIRETO.Api.Margin;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Orders.States;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Traders;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Utils
{
    internal static class DomainToClientTransforms
    {
        public static IAccount ToClient(this Account item)
        {
            return new ApiAccount(item);
        }

        public static IAllocationBlock ToClient(this AllocationBlock item)
        {
            return new ApiAllocationBlock(item);
        }

        public static IAllocationBlockItem ToClient(this AllocationBlockItem item)
        {
            return new ApiAllocationBlockItem(item);
        }

        public static IBalance ToClient(this Balance item)
        {
            return new ApiBalance(item);
        }

        public static IBaseContract ToClient(this BaseContract item)
        {
            return new ApiBaseContract(item);
        }

        public static ICommand ToClient(this Command item)
        {
            return new ApiCommand(item);
        }

        public static ICommandList ToClient(this CommandList item)
        {
            return new ApiCommandList(item);
        }

        public static IContinuousContractRule ToClient(this ContinuousContractRule item)
        {
            return new ApiContinuousContractRule(item);
        }

        public static IContract ToClient(this Contract item)
        {
            return new ApiContract(item);
        }

        /// <summary>
        /// Builds a new client compound with the same ID and compound type. Each leg is converted
        /// through the CustomCompoundLeg overload below. ToList materializes the legs, so the
        /// result holds converted legs rather than a lazy query.
        /// </summary>
        public static CustomCompound ToClient(this Contracts.Compounds.CustomCompound item)
        {
            return new CustomCompound(item.ID, item.CompoundType, item.Legs.Select(ToClient).ToList());
        }

        /// <summary>
        /// Converts the leg's contract through the Contract overload and carries quantity and side
        /// over unchanged.
        /// </summary>
        public static CustomCompoundLeg ToClient(this Contracts.Compounds.CustomCompoundLeg item)
        {
            return new CustomCompoundLeg(ToClient(item.Contract), item.Quantity, item.Side);
        }

        public static IHistogram ToClient(this Histogram item)
        {
            return new ApiHistogram(item);
        }

        public static IFill ToClient(this Fill item)
        {
            return new ApiFill(item);
        }

        public static IFillList ToClient(this FillList item)
        {
            return new ApiFillList(item);
        }

        /// <summary>
        /// Plain legs carry only a contract and a quantity, and the contract is wrapped through the
        /// Contract overload.
        /// </summary>
        public static Leg ToClient(this Contracts.Legs.Leg item)
        {
            return new Leg(ToClient(item.Contract), item.Quantity);
        }

        public static IOrder ToClient(this Order item)
        {
            return new ApiOrder(item);
        }

        public static IOrderStateList ToClient(this Orders.States.OrderStateList item)
        {
            return new Orders.States.ApiOrderStateList(item);
        }

        /// <summary>
        /// PortfolioMarginValues resolves through the static import of PortfolioMargin, so it is
        /// the type nested there.
        /// </summary>
        public static IPortfolioMarginValues ToClient(this PortfolioMarginValues item)
        {
            return new Margins.ApiPortfolioMarginValues(item);
        }

        /// <summary>
        /// Fully qualified names keep the client position interface apart from the internal one of
        /// the same name.
        /// </summary>
        public static BRIRETO.Api.Positions.IPosition ToClient(this Positions.IPosition item)
        {
            return new ApiPosition(item);
        }

        public static IPositionFill ToClient(this PositionFill item)
        {
            return new ApiPositionFill(item);
        }

        /// <summary>
        /// Rebuilds a strategy with its ID, type and state, its root order and every order held in
        /// its Orders map. The orders are converted in the map's enumeration order.
        /// </summary>
        public static BRIRETO.Api.Strategies.Strategy ToClient(this Impl.Strategies.Strategy item)
        {
            // RootOrder is an option. Map converts it when present, and ValueUnsafe yields null
            // when it is absent, so a strategy without a root order gets a null root.
            return new BRIRETO.Api.Strategies.Strategy(
                item.ID,
                item.Type,
                item.State,
                item.RootOrder.Map(ToClient).ValueUnsafe(),
                item.Orders.Values.Select(ToClient).ToList());
        }

        public static ISubscription ToClient(this Subscription item)
        {
            return new ApiSubscription(item);
        }

        public static ITrader ToClient(this Trader item)
        {
            return new ApiTrader(item);
        }

        /// <summary>
        /// Version here is the order version type from the imported versions namespaces, wrapped in
        /// its IVersion adapter.
        /// </summary>
        public static IVersion ToClient(this Version item)
        {
            return new ApiVersion(item);
        }

        public static IVersionList ToClient(this VersionList item)
        {
            return new ApiVersionList(item);
        }

        public static IBalanceGroup ToClient(this BalanceGroup item)
        {
            return new ApiBalanceGroup(item);
        }

        public static IBalanceGroupItem ToClient(this BalanceGroupItem item)
        {
            return new ApiBalanceGroupItem(item);
        }

        public static IMonitoringRule ToClient(this MonitoringRule item)
        {
            return new ApiMonitoringRule(item);
        }

        public static IMonitoringRuleScope ToClient(this MonitoringRuleScope item)
        {
            return new ApiMonitoringRuleScope(item);
        }


        public static ISignal ToClient(this Signal item)
        {
            return new ApiSignal(item);
        }

        public static IPriceMetrics ToClient(this PriceMetrics items)
        {
            return new ApiPriceMetrics(items);
        }
    }
}
