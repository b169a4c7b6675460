/*
 * Turns allocation block description messages into AllocationBlockTemplate values and replaces the
 * template store's contents with them in one Set call. A description that is null or has no map
 * entries produces no template. Each remaining entry becomes a template item carrying its account
 * ID and weight. Account IDs are not checked here; unknown accounts are dropped later when
 * CreateAllocationBlock builds a block from the template.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Msgs.Allocation.Desc;
using LanguageExt;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Values.AllocBlock;

namespace BRIRETO.Api.Impl.Allocation
{
	internal class FillAllocationBlockDescriptions : IFillAllocationBlockDescriptions
	{
		private readonly IAllocationBlockTemplates _allocationBlockTemplates;

		public FillAllocationBlockDescriptions(
			IAllocationBlockTemplates allocationBlockTemplates)
		{
			_allocationBlockTemplates = allocationBlockTemplates;
		}

		public void Fill(IReadOnlyList<AllocationBlockDescMsg> allocationBlocksData)
		{
			_allocationBlockTemplates.Set(
				GetAllocationBlocks(
					allocationBlocksData));
		}

		private IReadOnlyList<AllocationBlockTemplate> GetAllocationBlocks(
			IReadOnlyList<AllocationBlockDescMsg> allocationBlockMsgs)
		{
			return allocationBlockMsgs.Choose(
				(AllocationBlockDescMsg msg) => GetAllocationBlock(msg)).ToList();
		}

		private Option<AllocationBlockTemplate> GetAllocationBlock(
			AllocationBlockDescMsg msg)
		{
			// Optional turns a null message into None, and Filter then rejects descriptions with
			// no map entries, so Choose leaves both out of the list.
			return
				Prelude.Optional(msg)
					.Filter(desc => desc.AllocationMap.NotNull().Any())
					.Map(
						desc => new AllocationBlockTemplate(
							desc.Name,
							desc.AllocationRule,
							desc.AllocationMap
								.Select(itemDesc =>
									new AllocationBlockItemTemplate(
										AccountID.Create(itemDesc.AccountId),
										itemDesc.Weight))
								.ToList()));
		}
	}
}
