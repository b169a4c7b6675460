/*
 * Exposes the allocation API by handing each call to one injected collaborator, keeping no state
 * of its own beyond those references. Event subscriptions are stored on the injected changed-event
 * object, so that object, not this class, fires AllocationBlocksChanged. Templates are read and
 * validated through their own services. Created blocks are turned into their client-facing form
 * before being returned.
 */
using System.Collections.Generic;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Allocation.Validation;
using BRIRETO.Api.Impl.Allocation.Validation;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Utils;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Allocation
{
    internal class AllocationApi : IAllocationApi
    {
        /// <summary>
        /// Adding or removing a handler goes straight to the injected event object, so every
        /// subscriber shares that object's invocation list.
        /// </summary>
        public event GFApiEventHandler<AllocationBlocksChangedEventArgs> AllocationBlocksChanged
        {
            add => _allocationBlocksChangedEvent.AllocationBlocksChanged += value;
            remove => _allocationBlocksChangedEvent.AllocationBlocksChanged -= value;
        }

        private readonly IAllocationBlocksChangedEvent _allocationBlocksChangedEvent;
        private readonly IAllocationBlockTemplates _allocationBlockTemplates;
        private readonly ISubmitAllocationBlocks _submitAllocationBlocks;
        private readonly IValidateAllocationBlockTemplate _validateAllocationBlockTemplate;
        private readonly ICreateAllocationBlock _createAllocationBlock;
    
        internal AllocationApi(
            IAllocationBlocksChangedEvent allocationBlocksChangedEvent,
            IAllocationBlockTemplates allocationBlockTemplates, ISubmitAllocationBlocks submitAllocationBlocks,
            IValidateAllocationBlockTemplate validateAllocationBlockTemplate, ICreateAllocationBlock createAllocationBlock)
        {
            _allocationBlocksChangedEvent = allocationBlocksChangedEvent;
            _allocationBlockTemplates = allocationBlockTemplates;
            _submitAllocationBlocks = submitAllocationBlocks;
            _validateAllocationBlockTemplate = validateAllocationBlockTemplate;
            _createAllocationBlock = createAllocationBlock;
        }

        public void SubmitBlocks(IReadOnlyList<AllocationBlockTemplate> allocationBlocks)
        {
            _submitAllocationBlocks.Submit(allocationBlocks);
        }

        /// <summary>
        /// Builds the internal block from the template and converts it with ToClient, so callers
        /// never hold the internal AllocationBlock.
        /// </summary>
        public IAllocationBlock Create(AllocationBlockTemplate template)
        {
            return _createAllocationBlock.Create(template).ToClient();
        }

        public IReadOnlyList<AllocationBlockTemplate> Get()
        {
            return _allocationBlockTemplates.Get();
        }

        /// <summary>
        /// Unwraps the optional lookup with ValueUnsafe instead of matching on it. When no template
        /// has this name, the caller receives the default value rather than an exception.
        /// </summary>
        public AllocationBlockTemplate Get(string name)
        {
            return _allocationBlockTemplates.Get(name).ValueUnsafe();
        }

        public IReadOnlyList<AllocationBlockValidationError> Validate(AllocationBlockTemplate allocationBlock)
        {
            return _validateAllocationBlockTemplate.Validate(allocationBlock);
        }
    }
}
