/*
 * Builds and sends a market order that closes a wrapped position, then fires the result actions it
 * was given. Execute first checks the aggregate connection. If the net volume is non-zero,
 * CreateDraft fills a draft with the position's contract, its account or allocation-block split, a
 * side, the absolute volume and the comment. A draft that fails API conversion shows an alert,
 * unregisters the position's exit strategy and stops without firing. The send function can be
 * passed in; the shorter constructor sends through the global client.
 */
using System;
using System.Linq;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.WinForms.Dialogs.Messages;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Exit
{
    public class BasicExitPosition : StrategyCondition
    {
        protected readonly string Comment;
        protected readonly IPositionWrapper Position;
        protected readonly Func<UINewOrderDraft, IOrder> SendOrder;

        /// <summary>
        /// Sends through Global.Global.Client.Orders.SendOrder after converting the UI draft with
        /// ToApiUnsafe.
        /// </summary>
        public BasicExitPosition(IPositionWrapper position,
           string comment,
           params StrategyAction[] resultActions)
            : this(uiDraft => Global.Global.Client.Orders.SendOrder(uiDraft.ToApiUnsafe()), position, comment, resultActions)
        {
        }

        /// <summary>
        /// Lets the caller supply the function that turns a draft into a sent IOrder; the base
        /// condition is built from the result actions.
        /// </summary>
        public BasicExitPosition(Func<UINewOrderDraft, IOrder> sendOrder,
            IPositionWrapper position,
            string comment, 
            params StrategyAction[] resultActions)
            : base(new OrderInFinalState("close", 0, resultActions))
        {
           Position = position;
           Comment = comment;
           SendOrder = sendOrder;
        }

        private Option<UINewOrderDraft> CreateDraft()
        {
            var draft = new UINewOrderDraft
            {
                Contract = Position.PositionContract
            };
            // An ABPositionWrapper spreads the exit across the allocation block's member accounts;
            // any other wrapper uses the position's single account.
            var abPositionWrapper = Position as ABPositionWrapper;
            if (abPositionWrapper != null)
                SetABPositionAccount(draft, abPositionWrapper);
            else
                Hub.Orders.SetAccount(draft, Position.Account);
              // The flag is true for a short position, since Execute only calls this when the
              // volume is non-zero; the quantity drops the sign, e.g. a volume of -5 gives 5.
              draft.Side = APITools.GetSide((Position.Net.Volume <= 0));
              draft.Quantity = Math.Abs(Position.Net.Volume);
              draft.Type = OrderType.Market;
              draft.Comments = Comment;

              // Conversion errors show a modeless localized alert and leave an empty Option; on
              // success the Option holds the UI draft, not the converted API draft.
              var draftOption = draft.ToApiEither(Global.Global.Client).ConsumeLeft(errors => MessageDialog.AlertModelessLocalized(OwnerStyle.None, "Exit order could not be created: {0}", errors.ToLines()));
              return draftOption.Map(_ => draft);
        }

        /// <summary>
        /// Member accounts that hold a non-zero position in the contract become template items; if
        /// none do, the whole block is set as the draft's account.
        /// </summary>
        private void SetABPositionAccount(UIOrderDraft draft, ABPositionWrapper aBPositionWrapper)
        {
            IAllocationBlock block = aBPositionWrapper.Account.AllocationBlock;
            var items = block.Items.Values.Choose(item => GetAbItem(aBPositionWrapper, item)).ToList();

            if (items.Any())
                draft.UIAllocationBlock = new UIAllocationBlockTemplate(block.Name, block.Rule, items);
            else
                Hub.Orders.SetAccount(draft, block);
        }

        /// <summary>
        /// Lookup is empty when the member account has no averaged position in the contract, and a
        /// zero volume is filtered out; e.g. -3 becomes an item for 3.
        /// </summary>
        private static Option<UIAllocationBlockItemTemplate> GetAbItem(ABPositionWrapper aBPositionWrapper, IAllocationBlockItem abItem)
        {
            Option<IPosition> optPos = abItem.Account.AvgPositions.Lookup(aBPositionWrapper.Contract);
            optPos = optPos.Where(childPos => childPos.Net.Volume != 0);
            return optPos.Map(childPos => new UIAllocationBlockItemTemplate(abItem.Account, Math.Abs(childPos.Net.Volume)));
        }

        public override void Execute(IStrategyContext context)
        {
            // When disconnected it returns without sending and without firing the result actions.
            if (!Global.Global.Client.Connection.Aggregate.IsConnected)
                return;

            if (Position.Net.Volume != 0)
            {
                var order = CreateDraft();

                // A failed draft unregisters the exit strategy and returns without firing.
                if (order.IsNone)
                {
                    Hub.ExitStrategies.UnregisterExitStrategy(Position);
                    return;
                }

                // IsNone was checked above, so ValueUnsafe holds a draft here.
                IOrder resOrder = SendOrder(order.ValueUnsafe());

                // A null send result adds no strategy order, but the position is still marked
                // exited and the actions still fire.
                if (resOrder != null)
                    context.AddOrder(new StrategyOrder(resOrder, "close"));

                (context as StrategyContext)?.SetExitedPosition(Position);
            }

            // Fire also runs when the position was already flat.
            Fire(context);
        }
    }
}
