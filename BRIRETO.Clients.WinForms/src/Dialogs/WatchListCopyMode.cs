/*
 * Flags for what to copy from a watch list; Config | Symbols gives 3.
 */
namespace BRIRETO.Clients.WinForms.Dialogs
{
	using System;

	[Flags]
	public enum WatchListCopyMode
	{
		None = 0,
		Config = 1,
		Symbols = 2,
	}
}
