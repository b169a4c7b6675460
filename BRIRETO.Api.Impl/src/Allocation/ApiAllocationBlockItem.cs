/*
 * Client view of an AllocationBlockItem: Lots reads straight through, Account converts the backing
 * account with ToClient on each access, and a null backing throws.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Utils;
using System;

namespace BRIRETO.Api.Impl.Allocation
{
	internal class ApiAllocationBlockItem : IAllocationBlockItem
	{
		private readonly AllocationBlockItem _backing;

		public IAccount Account => _backing.Account.ToClient();

		public int Lots => _backing.Lots;

		public ApiAllocationBlockItem(AllocationBlockItem backing)
		{
			_backing = backing ?? throw new ArgumentNullException(nameof(backing));
		}
	}
}
