/*
 * Holds allocation block templates, set as one list and read as a list or by name, with None when
 * no template has that name.
 */
using BRIRETO.Api.Allocation;
using LanguageExt;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Allocation
{
    internal interface IAllocationBlockTemplates
    {
        IReadOnlyList<AllocationBlockTemplate> Get();
        Option<AllocationBlockTemplate> Get(string name);
        void Set(IReadOnlyList<AllocationBlockTemplate> allocationBlocks);
    }
}
