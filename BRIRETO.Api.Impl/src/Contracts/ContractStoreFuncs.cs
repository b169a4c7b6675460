/*
 * Turns an optional contract lookup into a required one: AcquireContract runs the given getter and
 * throws InvalidOperationException naming the key when the getter returns None.
 */
namespace BRIRETO.Api.Impl.Contracts {
	using System;

	using  Api.Contracts;

	internal static class ContractStoreFuncs
	{
		public static Contract AcquireContract(this IContracts contracts, ContractID contractID)
			=> AcquireContract<ContractID>(contractID, contracts.Get);
		
		public static Contract AcquireContract<TKey>(
			TKey key, Func<TKey, LanguageExt.Option<Contract>> getContract)
		{
			return getContract(key).IfNone(() => 
				throw new InvalidOperationException($"Contract not found: {key}"));
		}
	}
}
