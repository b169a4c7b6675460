/*
 * Watches two folders and turns file events into events about CIRef objects. The library folder is
 * watched with no filter and with its subfolders; the compiled folder is watched only for
 * top-level ".ind" files. GetCIRef maps each event path to a ref: recognised source files directly
 * in the library, import or rapid folders get a new ref, ".ind" and ".errors" files are looked up,
 * and any other path gives null and is ignored. Created events for non-".ind" files also enqueue a
 * build, and deleted events for refs that are not compiled also delete the ref. A rename is
 * handled as a delete of the old path followed by a create of the new one. No events arrive until
 * Register has been called.
 */
using System;
using System.IO;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.Logs;
using BRIRETO.Clients.Charts.Custom.Logs.Storage;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.WinForms.Controls;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.Charts.Custom
{
	internal class CiFileWatcher
	{
		/// <summary>
		/// Each handler is queued through BeginInvoke on this control and runs later, after the
		/// watcher callback has returned.
		/// </summary>
		private readonly InvokeControl _invokeControl = new InvokeControl();
		private readonly IEnqueueCiBuildTask _enqueueCiBuildTask;
		private readonly IFindCiRef _findCiRef;
		private readonly IGetLibraryPath _getLibraryPath;
		private readonly IGetCiImportPath _getCiImportPath;
		private readonly IGetRapidPath _getRapidPath;
		private readonly IGetCompiledCiFolderPath _getCompiledCiFolderPath;
		private readonly ICreateCiRef _createCiRef;
		private readonly IDeleteCiRef _deleteCiRef;
		private readonly FileChartLogStorage _logStorage;
		/// <summary>
		/// Both watchers stay null until Register runs, and either one is also null if its
		/// constructor threw inside CreateWatcher.
		/// </summary>
		private FileSystemWatcher _watcher;
		private FileSystemWatcher _compiledWatcher;

		/// <summary>
		/// Created listeners receive the CIRef as the sender.
		/// </summary>
		public event EventHandler Created;
		public event EventHandler Deleted;
		public event EventHandler Changed;

		public CiFileWatcher(
			IEnqueueCiBuildTask enqueueCiBuildTask,
			IFindCiRef findCiRef,
			IGetLibraryPath getLibraryPath,
			IGetCiImportPath getCiImportPath,
			IGetRapidPath getRapidPath,
			IGetCompiledCiFolderPath getCompiledCiFolderPath,
			ICreateCiRef createCiRef,
			IDeleteCiRef deleteCiRef,
			FileChartLogStorage logStorage)
		{
			_enqueueCiBuildTask = enqueueCiBuildTask;
			_findCiRef = findCiRef;
			_getLibraryPath = getLibraryPath;
			_getCiImportPath = getCiImportPath;
			_getRapidPath = getRapidPath;
			_getCompiledCiFolderPath = getCompiledCiFolderPath;
			_createCiRef = createCiRef;
			_deleteCiRef = deleteCiRef;
			_logStorage = logStorage;
		}

		/// <summary>
		/// These paths are read again from the providers on every access and are never cached, so
		/// GetCIRef always compares against the current folders.
		/// </summary>
		private string LibraryPath => Local(_getLibraryPath.Get());
		private string ImportPath => Local(_getCiImportPath.Get());
		private string RapidPath => Local(_getRapidPath.Get());
		private string CompiledCiPath => Local(_getCompiledCiFolderPath.Get());
		/// <summary>
		/// Extensions are lower case because GetCIRef lower-cases the event's extension before
		/// comparing.
		/// </summary>
		private string ELExt => ".el";
		private string ELExtStrategy => ".elts";
		private string RapidExt => ".ci.xml";
		private string PackageExt => ".cilib";
		private string CSharpExt => ".cs";
		private string CompiledDllExt => ".ind";

		/// <summary>The folder as the file system names it: the library's paths are written with '\', no separator off Windows (a watcher there sees nothing).</summary>
		private static string Local(string path) => path.Replace('\\', Path.DirectorySeparatorChar);

		/// <summary>
		/// Both watchers are created in this order, and each one reports to the same four handlers.
		/// </summary>
		public void Register()
		{
			_watcher = CreateWatcher(LibraryPath, null, isIncludeSubfolders: true);
			_compiledWatcher = CreateWatcher(CompiledCiPath, "*" + CompiledDllExt, isIncludeSubfolders: false);
		}

		/// <summary>
		/// Any exception is logged to the chart log storage. The method then returns whatever was
		/// built so far: null if the constructor threw, or a partly set up watcher otherwise.
		/// </summary>
		private FileSystemWatcher CreateWatcher(
			string path,
			string filter,
			bool isIncludeSubfolders)
		{
			FileSystemWatcher watcher = null;
			try
			{
				watcher = filter != null
					? new FileSystemWatcher(path, filter)
					: new FileSystemWatcher(path);
				watcher.IncludeSubdirectories = isIncludeSubfolders;
				watcher.Deleted += Watcher_Deleted;
				watcher.Changed += Watcher_Changed;
				watcher.Created += Watcher_Created;
				watcher.Renamed += Watcher_Renamed;
				// Raising is switched on last, so no event can arrive before all four handlers are
				// attached.
				watcher.EnableRaisingEvents = true;
			}
			catch (Exception ex)
			{
				_logStorage.Add(new LogMessage(ex, this, null));
			}

			return watcher;
		}

		private void Watcher_Created(object sender, FileSystemEventArgs e)
		{
			var ciRef = GetCIRef(e);
			PostCreated(ciRef, e.FullPath);
		}

		private void Watcher_Changed(object sender, FileSystemEventArgs e)
		{
			// Without a Changed subscriber, GetCIRef is skipped, so no ref gets created for this
			// event.
			if (Changed != null)
			{
				PostEvent(Changed, GetCIRef(e));
			}
		}

		private void Watcher_Deleted(object sender, FileSystemEventArgs e)
		{
			PostDeleted(GetCIRef(e), e.FullPath);
		}

		/// <summary>
		/// The old and new names are mapped independently. Renaming "a.cs" to "a.txt" in the
		/// library folder therefore only posts a delete, and the reverse rename only posts a
		/// create.
		/// </summary>
		private void Watcher_Renamed(object sender, RenamedEventArgs e)
		{
			PostDeleted(GetCIRef(e.OldFullPath, e.OldName), e.OldFullPath);
			PostCreated(GetCIRef(e.FullPath, e.Name), e.FullPath);
		}

		/// <summary>
		/// isCompiled is taken at event time, before posting. Deleting an ".ind" file, or a source
		/// whose ref is up to date, only raises Deleted; any other deletion also passes the ref to
		/// _deleteCiRef.
		/// </summary>
		private void PostDeleted(CIRef ciRef, string fullPath)
		{
			if (ciRef == null) return;

			bool isCompiled = ciRef.IsUpToDate || Path.GetExtension(fullPath)?.ToLower() == CompiledDllExt;
			PostEvent((t, arg) =>
			{
				Deleted?.Invoke(t, arg);

				if (!isCompiled)
				{
					_deleteCiRef.Delete(ciRef, true);
				}
			}, ciRef);
		}

		private void PostCreated(CIRef ciRef, string fullPath)
		{
			if (ciRef == null) return;

			// Creating an ".ind" file only announces the ref. Any other recognised file also
			// queues a non-forced build.
			bool compiledInd = Path.GetExtension(fullPath)?.ToLower() == CompiledDllExt;
			PostEvent((t, arg) =>
			{
				// With no Created subscriber, neither the event nor the build happens.
				if (Created == null) return;

				Created(ciRef, arg);
				if (!compiledInd)
				{
					BuildAsync(ciRef, false);
				}
			}, ciRef);
		}

		/// <summary>
		/// A null ref or handler is dropped silently, which is how GetCIRef's null results end up
		/// ignored.
		/// </summary>
		private void PostEvent(EventHandler handler, CIRef ciref)
		{
			if (ciref != null && handler != null)
			{
				_invokeControl.BeginInvoke(handler, ciref, null);
			}
		}

		private void BuildAsync(CIRef ciRef, bool forceRebuild)
		{
			_enqueueCiBuildTask.Enqueue(new BuildTask(ciRef, forceRebuild, null, null));
		}

		private CIRef GetCIRef(FileSystemEventArgs e)
		{
			return GetCIRef(e.FullPath, e.Name);
		}

		/// <summary>
		/// The directory is lower-cased and given a trailing separator, so it equals a folder path
		/// only if the provider's path ends with a separator. For example, "C:\Lib\x.cs" gives
		/// "c:\lib\", which matches a LibraryPath of "C:\Lib\". Files in subfolders never match.
		/// </summary>
		private CIRef GetCIRef(string fullPath, string name)
		{
			// gets the folder name of the changed file, converted to lower case and with a trailing separator
			string folder = (Path.GetDirectoryName(fullPath) ?? string.Empty).ToLower() + Path.DirectorySeparatorChar;
			// gets the extension of the changed file, converted to lower case
			string ext = (Path.GetExtension(name) ?? string.Empty).ToLower();

			// if a new C# file was added, create a new CIRef
			if (folder.ToLower() == LibraryPath.ToLower())
			{
				if (ext == CSharpExt)
				{
					return CreateCiRef(fullPath);
				}
			}

			// Files with the ".el" and ".elts" extensions count only when they sit directly in the
			// import folder.
			if (folder.ToLower() == ImportPath.ToLower())
			{
				if (ext == ELExt || ext == ELExtStrategy)
				{
					return CreateCiRef(fullPath);
				}
			}

			// Package files count only when they sit directly in the library folder, as C# files
			// do.
			if (folder.ToLower() == LibraryPath.ToLower())
			{
				if (ext == PackageExt)
				{
					return CreateCiRef(fullPath);
				}
			}

			// if a new Rapid indicator was added, create a new CIRef
			if (folder.ToLower() == RapidPath.ToLower())
			{
				// GetExtension returns only the last extension, so "x.ci.xml" gives ".xml". The
				// full-path check then keeps only files ending in ".ci.xml".
				if (ext == ".xml" && fullPath.ToLower().EndsWith(RapidExt))
				{
					return CreateCiRef(fullPath);
				}
			}

			// Compiled and ".errors" files are looked up in any folder. Every other unmatched path
			// gives null.
			if (ext != CompiledDllExt && ext != ".errors") return null;

			fullPath = fullPath.ToLower();
			// An ".errors" file is looked up by its sibling ".ind" path plus its own path, so
			// "a.errors" is searched as "a.ind". ValueUnsafe turns a missing ref into null.
			return ext != ".errors"
				? _findCiRef.Find(fullPath).ValueUnsafe()
				: _findCiRef.Find(Path.ChangeExtension(fullPath, CompiledDllExt.Substring(1)), fullPath).ValueUnsafe();
		}

		private CIRef CreateCiRef(string fullPath)
		{
			return _createCiRef.Create(fullPath);
		}
	}
}
