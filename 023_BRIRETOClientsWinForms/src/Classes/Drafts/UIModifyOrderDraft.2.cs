using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.CustomCompounds;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Classes.Drafts
{
    public partial class UIModifyOrderDraft
    {
        /// <summary>A modify draft of the order, holding its current version's values.</summary>
        public UIModifyOrderDraft(ITalriTia client, IOrder order)
        {
            Original = order;
            base.Side = order.Side;
            base.Contract = order.Contract;
            base.Account = Optional(order.Account);
            base.Comments = order.Comments;
            UIAllocationBlock = Optional(order.AllocationBlock).Map(block => block.ToUI());
            base.CustomCompound = Optional(order.CustomCompound).Map(compound => new UICustomCompoundTemplate(compound.CompoundType,
                compound.Legs.Select(leg => new UICustomCompoundLegTemplate(leg.Contract, leg.Side, leg.Quantity)).ToList()));

            var version = order.Versions.Current;
            Quantity = version.Quantity;
            Type = version.Type;
            Price = version.Price;
            Price2 = version.Price2;
            Flags = version.Flags;
            ExecInst = version.ExecInst;
            TrailingStopData = version.TrailingStopData;
            IcebergData = version.IcebergData;
            DeltaTicks = version.DeltaTicks;
            DeltaTicks2 = version.DeltaTicks2;
            Start = version.Start;
            End = version.End;
            if (version.Command != null)
                SubmissionType = version.Command.SubmissionType;
        }
    }
}
