/*
 * Abstract base that fixes TrackedFilter's type arguments to IAccount and
 * IMultiAssetAccountOrBlock and only forwards the tracked property to the base constructor.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Classes
{
    public abstract class MultiAssetAccountOrBlockTrackedFilterAccount : TrackedFilter<IAccount, IMultiAssetAccountOrBlock>
    {
        protected MultiAssetAccountOrBlockTrackedFilterAccount(TrackedProperty<IMultiAssetAccountOrBlock> property)
            : base(property)
        {
        }
    }
}
