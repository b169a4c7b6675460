/*
 * Defines the choice, flag, state and UI values passed to the Windows WinVerifyTrust API through
 * its WINTRUST_DATA structure, along with the result codes the call returns. Every enum uses uint
 * as its base type to match the native DWORD fields.
 */
using System;

namespace BRIRETO.Clients.WinForms.Classes
{
	internal enum WinTrustDataChoice : uint
	{
		File = 1,
		Catalog = 2,
		Blob = 3,
		Signer = 4,
		Certificate = 5
	}

	/// <summary>
	/// These values combine with |; for example, RevocationCheckChainExcludeRoot |
	/// CacheOnlyUrlRetrieval gives 0x1080.
	/// </summary>
	[Flags]
	internal enum WinTrustDataProvFlags : uint
	{
		UseIe4TrustFlag = 0x00000001,
		NoIe4ChainFlag = 0x00000002,
		NoPolicyUsageFlag = 0x00000004,
		RevocationCheckNone = 0x00000010,
		RevocationCheckEndCert = 0x00000020,
		RevocationCheckChain = 0x00000040,
		RevocationCheckChainExcludeRoot = 0x00000080,
		SaferFlag = 0x00000100,
		HashOnlyFlag = 0x00000200,
		UseDefaultOsverCheck = 0x00000400,
		LifetimeSigningFlag = 0x00000800,
		CacheOnlyUrlRetrieval = 0x00001000
	}

	internal enum WinTrustDataRevocationChecks : uint
	{
		None = 0,
		WholeChain = 1
	}

	internal enum WinTrustDataStateAction : uint
	{
		Ignore = 0,
		Verify = 1,
		Close = 2,
		AutoCache = 3,
		AutoCacheFlush = 4
	}

	internal enum WinTrustDataUIChoice : uint
	{
		All = 1,
		None = 2,
		NoBad = 3,
		NoGood = 4
	}

	internal enum WinTrustDataUIContext : uint
	{
		Execute = 0,
		Install = 1
	}

	/// <summary>
	/// This is the only public enum here. Success is 0, and the other codes have the high bit set,
	/// so they fit only in an unsigned base type.
	/// </summary>
	public enum WinVerifyTrustResult : uint
	{
		Success = 0,
		ProviderUnknown = 0x800B0001,
		ActionUnknown = 0x800B0002,
		SubjectFormUnknown = 0x800B0003,
		SubjectNotTrusted = 0x800B0004,
		NotSigned = 0x800B0100
	}
}
