/*
 * InvokingLogWriterAspect writes to and clears log storage by queuing each call through
 * BeginInvoke on a shared InvokeControl, so storage calls go through that control's invoke queue.
 */
using BRIRETO.Clients.Charts.Custom.Logs.Storage;
using System;

namespace BRIRETO.Clients.Charts.Custom.Logs.Aspect
{
	internal class InvokingLogWriterAspect : ILogWriterAspect
	{
		private readonly IChartLogStorage _storage;

		public InvokingLogWriterAspect(IChartLogStorage storage)
		{
			if (storage == null) throw new ArgumentNullException(nameof(storage));

			_storage = storage;
		}

		public DateTime CurrentTime => DateTime.Now;

		/// <summary>
		/// WriteLog returns before the message has been stored.
		/// </summary>
		public void WriteLog(LogMessage message) => _invoker.BeginInvoke<Action>(() =>
		{
			_storage.Add(message);
		});

		public void ClearLog() => _invoker.BeginInvoke<Action>(() =>
		{
			_storage.Clear();
		});

		/// <summary>
		/// This is initialized at its declaration, which runs before the constructor body.
		/// </summary>
		private readonly BRIRETO.WinForms.Controls.InvokeControl _invoker = Singleton<BRIRETO.WinForms.Controls.InvokeControl>.Instance;
	}
}
