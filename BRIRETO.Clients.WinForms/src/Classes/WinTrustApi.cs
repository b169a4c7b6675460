using System;
using System.Runtime.InteropServices;

namespace BRIRETO.Clients.WinForms.Classes
{
	/// <summary> Checks the Authenticode signature embedded in a file (wintrust.dll, Windows only) </summary>
	public static class WinTrust
	{
		private static readonly Guid WintrustActionGenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private class WinTrustFileInfo
		{
			public uint StructSize = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo));
			public IntPtr FilePath;
			public IntPtr FileHandle = IntPtr.Zero;
			public IntPtr KnownSubject = IntPtr.Zero;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private class WinTrustData
		{
			public uint StructSize = (uint)Marshal.SizeOf(typeof(WinTrustData));
			public IntPtr PolicyCallbackData = IntPtr.Zero;
			public IntPtr SIPClientData = IntPtr.Zero;
			public WinTrustDataUIChoice UIChoice = WinTrustDataUIChoice.None;
			public WinTrustDataRevocationChecks RevocationChecks = WinTrustDataRevocationChecks.None;
			public WinTrustDataChoice UnionChoice = WinTrustDataChoice.File;
			public IntPtr FileInfoPtr;
			public WinTrustDataStateAction StateAction = WinTrustDataStateAction.Ignore;
			public IntPtr StateData = IntPtr.Zero;
			public string URLReference = null;
			public WinTrustDataProvFlags ProvFlags = WinTrustDataProvFlags.RevocationCheckChainExcludeRoot;
			public WinTrustDataUIContext UIContext = WinTrustDataUIContext.Execute;
		}

		[DllImport("wintrust.dll", ExactSpelling = true, SetLastError = false, CharSet = CharSet.Unicode)]
		private static extern WinVerifyTrustResult WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, WinTrustData pWVTData);

		public static WinVerifyTrustResult VerifyEmbeddedSignature(string fileName)
		{
			var fileInfo = new WinTrustFileInfo { FilePath = Marshal.StringToCoTaskMemAuto(fileName) };
			var fileInfoPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(WinTrustFileInfo)));
			try
			{
				Marshal.StructureToPtr(fileInfo, fileInfoPtr, false);
				return WinVerifyTrust(new IntPtr(-1), WintrustActionGenericVerifyV2, new WinTrustData { FileInfoPtr = fileInfoPtr });
			}
			finally
			{
				Marshal.FreeCoTaskMem(fileInfoPtr);
				Marshal.FreeCoTaskMem(fileInfo.FilePath);
			}
		}
	}
}
