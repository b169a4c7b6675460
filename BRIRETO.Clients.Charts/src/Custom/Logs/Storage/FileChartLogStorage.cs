/*
 * FileChartLogStorage appends each log message as a line in a per-run file and raises
 * LogMessageAdded for every message. The file path and the writer are both created lazily, on
 * first use.
 */
using BRIRETO.Domain.Common.Logging;
using BRIRETO.WinForms.Classes;
using LanguageExt;
using System;
using System.IO;
using System.Windows.Forms;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.Charts.Custom.Logs.Storage
{
	internal class FileChartLogStorage : IChartLogStorage, IDisposable
	{
		private readonly Lazy<string> _path;

		private Option<StreamWriter> _writer = None;

		public FileChartLogStorage()
		{
			// The name is the executable's file name followed by the start time down to
			// milliseconds in yyyyMMddHHmmssfff form and the ".ci" extension, all placed directly
			// in the local app data folder.
			_path = new Lazy<string>(() => $"{FolderInfo.AppLocalDataFolder}{System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath)}{DateTime.Now:yyyyMMddHHmmssfff}.ci");
		}

		public event Action<LogMessage> LogMessageAdded;

		public string Path => _path.Value;

		public void Add(LogMessage item)
		{
			GetWriter().IfSome(writer =>
			{
				Try.Execute(() =>
				{
					writer.WriteLine(item.ToString());
					writer.Flush();
				});
			});

			// The event is raised even when there is no writer or the write did not go through.
			LogMessageAdded?.Invoke(item);
		}

		public void Clear()
		{
		}

		/// <summary>
		/// If opening the writer gives None, None is stored again, so the next Add tries to open
		/// the file again.
		/// </summary>
		private Option<StreamWriter> GetWriter() => _writer.OrElse(()
			=> _writer = Try.Map(() => new StreamWriter(Path)));

		public void Dispose()
		{
			_writer.IfSome(w => w.Dispose());
		}
	}
}
