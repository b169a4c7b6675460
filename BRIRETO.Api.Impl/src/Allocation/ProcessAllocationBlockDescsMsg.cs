/*
 * Handles a full set of allocation block descriptions. The non-null entries are stored as
 * templates through IFillAllocationBlockDescriptions. The allocation-blocks-changed event is then
 * raised with the templates read back from the store. That order matters, because raising first
 * would publish the previous templates.
 */
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using System.Linq;
using static BRIRETO.EnumerableTExtensions;

namespace BRIRETO.Api.Impl.Allocation
{
	internal class ProcessAllocationBlockDescsMsg : IProcessAllocationBlockDescsMsg
	{
		private readonly IAllocationBlockTemplates _allocationBlockTemplates;
		private readonly IRaiseAllocationBlocksChangedEvent _raiseAllocationBlocksChangedEvent;
		private readonly IFillAllocationBlockDescriptions _fillAllocationBlockDescriptions;

		public ProcessAllocationBlockDescsMsg(
			IAllocationBlockTemplates allocationBlockTemplates,
			IRaiseAllocationBlocksChangedEvent raiseAllocationBlocksChangedEvent,
			IFillAllocationBlockDescriptions fillAllocationBlockDescriptions)
		{
			_allocationBlockTemplates = allocationBlockTemplates;
			_raiseAllocationBlocksChangedEvent = raiseAllocationBlocksChangedEvent;
			_fillAllocationBlockDescriptions = fillAllocationBlockDescriptions;
		}

		public void Process(AllocationBlockDescsMsg msg)
		{
			_fillAllocationBlockDescriptions.Fill(
				msg.AllocationBlocks.NotNull().ToList());

			// Reading the store again, rather than reusing the message, means listeners see only
			// the templates that survived filtering, without descriptions that had no map entries.
			_raiseAllocationBlocksChangedEvent.Raise(
				_allocationBlockTemplates.Get());
		}
	}
}
