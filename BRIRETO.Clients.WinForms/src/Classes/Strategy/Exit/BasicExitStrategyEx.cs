/*
 * Runs an exit for one position. It first registers itself with Hub.ExitStrategies, so a second
 * exit on the same position is ignored. It then either cancels that account's working orders on
 * the contract (ClosePosition) or leaves them to finish (ClosePositionWithoutCancel). After that
 * it fires the exit built by ExitAction. The exit order goes out either through Hub.Orders or
 * straight through the client, and optional pre- and post-actions wrap it. An
 * UnregisterExitStrategy action is put first among the result actions so that the registration can
 * be released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.Domain.OrderStrategies.OrderActions;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Contracts.CustomCompounds;
using BRIRETO.Api.Allocation;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Exit
{
    public class BasicExitStrategyEx : BasicExitStrategy
    {
        /// <summary>
        /// The initial values here are always overwritten, because every constructor chains to the
        /// four-argument one.
        /// </summary>
        private readonly System.Action<string> _log = msg => { };
        private readonly bool _cancelWOonExitAll = true;
        private readonly bool _exitUsingHub;

        /// <summary>
        /// Both lists stay null until SetPreActions or SetPostActions is called; ExitAction skips
        /// them while they are null.
        /// </summary>
        private List<StrategyAction> _postActions;
        private List<StrategyAction> _preActions;

        public BasicExitStrategyEx(bool cancelWOonExitAll)
            : this(cancelWOonExitAll, false)
        {

        }
        public BasicExitStrategyEx(bool cancelWOonExitAll, bool exitUsingHub)
            : this(cancelWOonExitAll, exitUsingHub, msg => { }, false)
        {

        }
        public BasicExitStrategyEx(bool cancelWOonExitAll, bool exitUsingHub, bool isAdmin)
            : this(cancelWOonExitAll, exitUsingHub, msg => { }, isAdmin)
        {

        }
        public BasicExitStrategyEx(bool cancelWOonExitAll, bool exitUsingHub, Action<string> log, bool isAdmin)
        {
            _cancelWOonExitAll = cancelWOonExitAll;
            _exitUsingHub = exitUsingHub;
            _log = log;
            // Admin rights apply only when the caller asks for them and the connection also
            // reports admin rights.
            IsAdmin = isAdmin && Client.Connection.Order.IsAdmin;
        }

        protected override bool IsAdmin { get; }

        ITalriTia Client
        {
            get { return Global.Global.Client; }
        }
        /// <summary>
        /// Each call replaces the earlier list; ToList copies the array, so later changes to the
        /// caller's array have no effect.
        /// </summary>
        public void SetPreActions(params StrategyAction[] actions)
        {
            _preActions = actions.ToList();
        }
        public void SetPostActions(params StrategyAction[] actions)
        {
            _postActions = actions.ToList();
        }
        /// <summary>
        /// Builds a BasicExitPosition whose send delegate logs the draft and then submits it on the
        /// route chosen at construction. The stored pre- and post-actions are then wrapped around
        /// it.
        /// </summary>
        protected override StrategyAction ExitAction(IPositionWrapper position, params StrategyAction[] resultActions)
        {
            BasicExitPosition exitAction;
            if (_exitUsingHub)
            {
                exitAction = new BasicExitPosition(
                    draft =>
                    {
                        LogExit(draft);
                        return Hub.Orders.SendOrder(draft, false);
                    },
                    position, ExitComment, resultActions);
            }
            else
            {
                exitAction = new BasicExitPosition(
                    draft =>
                    {
                        LogExit(draft);
                        // The UI draft is converted with ToApiUnsafe and sent directly through the
                        // client, not through Hub.Orders.
                        return Client.Orders.SendOrder(draft.ToApiUnsafe());
                    },
                    position, ExitComment, resultActions);
            }
            if (_preActions != null)
            {
                // Walking backwards with AddFirst keeps the given order. For pre-actions [A, B], B
                // is added first and A is then put in front of it, giving A, B, exit.
                for (int i = _preActions.Count - 1; i >= 0; i--)
                    exitAction.AddFirst(_preActions[i]);
            }

            if (_postActions != null)
            {
                // AddLast appends the post-actions after the exit in the order they were given.
                foreach (var postAction in _postActions)
                    exitAction.AddLast(postAction);
            }
            return exitAction;
        }

        private void LogExit(UIOrderDraft draft)
        {
            _log($"Liquidating position: {draft.Account} - {draft.Contract}");
        }

        /// <summary>
        /// Returning early when a strategy is already registered keeps two exits from running on
        /// the same position at once.
        /// </summary>
        public override void Execute(StrategyContext rootContext, IPositionWrapper position, params StrategyAction[] resultActions)
        {
            if (Hub.ExitStrategies.ExitStrategyRegistered(position))
                return;
            Position = position;
            Hub.ExitStrategies.RegisterExitStrategy(position, this);
            // The unregister action comes before the caller's result actions in the array handed
            // to ExitAction.
            var actions =
                new List<StrategyAction>
                {
                    new UnregisterExitStrategy(position)
                };
            actions.AddRange(resultActions);
            // The flag picks between cancelling the matching working orders first and waiting for
            // them without cancelling.
            if (_cancelWOonExitAll)
                new ClosePosition(position, false, ExitComment, _log, ExitAction(position, actions.ToArray())).Execute(rootContext);
            else
                new ClosePositionWithoutCancel(position, false, ExitComment, ExitAction(position, actions.ToArray())).Execute(rootContext);
        }
    }

    /// <summary>
    /// Releases an exit-strategy registration. Execute tries three sources in turn: the order
    /// stored under "close" in the context, then the exited position recorded in a StrategyContext,
    /// then the original position if its net volume is now zero. If none of these applies, nothing
    /// is unregistered.
    /// </summary>
    class UnregisterExitStrategy : StrategyAction
    {
        private readonly IPositionWrapper _position;

        public UnregisterExitStrategy(IPositionWrapper position)
        {
            _position = position ?? throw new ArgumentNullException(nameof(position));
        }

        /// <summary>
        /// Has no child actions, and SendInitialOrders sends nothing.
        /// </summary>
        public override IEnumerable<StrategyAction> Actions
        {
            get { return new List<StrategyAction>(); }
        }

        public override void Execute(IStrategyContext context)
        {
            var order = context["close"];
            if (order != null)
            {
                Hub.ExitStrategies.UnregisterExitStrategy((order as StrategyOrder)?.Order);
            }
            else if ((context as StrategyContext)?.GetExitedPosition() != null)
            {
                Hub.ExitStrategies.UnregisterExitStrategy(((StrategyContext)context).GetExitedPosition());
            }
            else if (_position.Net.Volume == 0)
            {
                Hub.ExitStrategies.UnregisterExitStrategy(_position); 
            }
        }

        public override void SendInitialOrders(IStrategyContext context)
        {
        }
    }

}
