/*
 * Resolves a linked file name to a path. A name that already has a directory part is only trimmed
 * and returned. A bare name is tried under four folders in a fixed order, and the first candidate
 * that exists wins. If no candidate exists, the result is the candidate built under the last
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BRIRETO.Clients.Charts.Custom.Paths;

namespace BRIRETO.Clients.Charts.Custom
{
	internal class FindLinkedFile : IFindLinkedFile
	{
		private readonly IGetPrecompiledPath _getPrecompiledPath;
		private readonly IGetRootPath _getRootPath;
		private readonly IGetLibraryPath _getLibraryPath;
		private readonly IGetCompiledCiFolderPath _getCompiledCiFolderPath;

		public FindLinkedFile(
			IGetPrecompiledPath getPrecompiledPath,
			IGetRootPath getRootPath,
			IGetLibraryPath getLibraryPath,
			IGetCompiledCiFolderPath getCompiledCiFolderPath)
		{
			_getPrecompiledPath = getPrecompiledPath;
			_getRootPath = getRootPath;
			_getLibraryPath = getLibraryPath;
			_getCompiledCiFolderPath = getCompiledCiFolderPath;
		}

		/// <summary>
		/// The order here is the search order. Each folder is joined to the name by plain
		/// concatenation, so it must end with a separator.
		/// </summary>
		private IEnumerable<string> TestFolders
		{
			get
			{
				return new[]
				{
					_getRootPath.Get(),
					_getPrecompiledPath.Get(),
					_getLibraryPath.Get(),
					_getCompiledCiFolderPath.Get()
				};
			}
		}

		public string Find(string linkedFile)
		{
			var source = linkedFile.Trim();
			// A name such as "sub\a.cs" has a directory part, so it is returned without checking
			// whether it exists.
			if (!String.IsNullOrEmpty(Path.GetDirectoryName(source)))
			{
				return source;
			}

			foreach (var testFolder in TestFolders)
			{
				// If no file exists, the loop ends with the compiled-folder candidate, and that
				// path is returned.
				source = testFolder + linkedFile.Trim();
				if (File.Exists(source))
				{
					break;
				}
			}

			return source;
		}
	}
}
