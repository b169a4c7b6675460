/*
 * Handles allocation blocks as templates. It lists them or finds one by name, validates one into a
 * list of errors, submits a batch, and turns a template into a live IAllocationBlock.
 * AllocationBlocksChanged is raised when the set of blocks changes.
 */
using System.Collections.Generic;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Allocation.Validation;

namespace BRIRETO.Api.Allocation
{
    public interface IAllocationApi
    {
        event GFApiEventHandler<AllocationBlocksChangedEventArgs> AllocationBlocksChanged;
        void SubmitBlocks(IReadOnlyList<AllocationBlockTemplate> allocationBlocks);
        IAllocationBlock Create(AllocationBlockTemplate template);
        IReadOnlyList<AllocationBlockTemplate> Get();
        AllocationBlockTemplate Get(string name);
        IReadOnlyList<AllocationBlockValidationError> Validate(AllocationBlockTemplate allocationBlock);
    }
}
