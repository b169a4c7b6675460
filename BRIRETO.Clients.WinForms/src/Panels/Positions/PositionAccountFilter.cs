/*
 * Adapts an account filter so it can filter position rows. A row with an allocation block on its
 * own account passes when any account in that block passes the wrapped filter. Otherwise the
 * parent row's block is checked in the same way, and only when neither has a block is the row's
 * own account tested directly.
 */
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Filtering.Filters;

namespace BRIRETO.Clients.WinForms.Panels.Positions
{
    public class PositionAccountFilter : Filter<IPositionWrapper>
    {
        private readonly Filter<IAccount> _accountFilter;

        public PositionAccountFilter(Filter<IAccount> accountFilter)
        {
            _accountFilter = accountFilter;
        }

        public override bool Test(IPositionWrapper item)
        {
            // The row's own block is checked first, so a parent's block is consulted only when the
            // row has none.
            if (item.Account.AllocationBlock != null)
            {
                return CheckAllocationBlock(item.Account.AllocationBlock);
            } else if ((item.Parent?.Account.AllocationBlock) != null)
            {
                return CheckAllocationBlock(item.Parent.Account.AllocationBlock);
            }
            return _accountFilter.Test(item.Account.Account);
        }

        private bool CheckAllocationBlock(BRIRETO.Api.Allocation.IAllocationBlock allocationBlock)
        {
            // Any returns false on an empty Items collection, so a block with no items never
            // passes, whatever the wrapped filter accepts.
            return allocationBlock.Items.Values.Any(abItem => _accountFilter.Test(abItem.Account));
        }
    }
}
