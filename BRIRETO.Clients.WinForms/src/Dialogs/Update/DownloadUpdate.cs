/*
 * Fetches an update file over HTTP and writes it to disk, returning the written path or None. The
 * WebClient transfer runs asynchronously, but Download blocks its caller on a ManualResetEvent
 * until the completion handler has written the file or reported why it could not. Messages are
 * English format strings passed to reportProgress, and callers such as RunPluginUpdateJob localize
 * them. Cancelling the token aborts the transfer through CancelAsync.
 */
using System;
using System.Net;
using System.Threading;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    /// <summary>
    /// Receives an English format string plus its arguments, unformatted, and leaves formatting to
    /// the receiver.
    /// </summary>
    public delegate void LocalizingHandler(string englishText, params object[] args);

    public interface IDownloadUpdate
    {
        Option<string> Download(string link, LocalizingHandler reportProgress, CancellationToken cancellationToken);
    }

    public class DownloadUpdate : IDownloadUpdate
    {
        readonly IWriteFileBytes _writeFileBytes;
        readonly IGetWebClientUpdateFilePath _getWebClientUpdateFilePath;

        public DownloadUpdate(
            IWriteFileBytes writeFileBytes,
            IGetWebClientUpdateFilePath getWebClientUpdateFilePath)
        {
            _writeFileBytes = writeFileBytes ?? throw new ArgumentNullException(nameof(writeFileBytes));
            _getWebClientUpdateFilePath = getWebClientUpdateFilePath ??
                                          throw new ArgumentNullException(nameof(getWebClientUpdateFilePath));
        }

        public Option<string> Download(string link, LocalizingHandler reportProgress, CancellationToken cancellationToken)
        {
            // An empty link or an early cancellation returns None before any network object is
            // created.
            if (string.IsNullOrEmpty(link))
            {
                reportProgress("Invalid URL");
                return Prelude.None;
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return Prelude.None;
            }

            var tempClient = new WebClient();
            var gate = new ManualResetEvent(false);
            // Set only inside the completion handler after a successful write, and read after
            // WaitOne, once the handler has signalled.
            var isSuccess = false;
            var registration = cancellationToken.Register(() => tempClient.CancelAsync());
            tempClient.DownloadProgressChanged +=
                (_, e) => { ReportDownloadProgress(reportProgress, e); };

            tempClient.DownloadDataCompleted +=
                (sender, e) =>
                {
                    if (e.Cancelled)
                    {
                        reportProgress("Canceled");
                    }
                    else if (e.Error != null)
                    {
                        reportProgress("Failed to download ({0})", e.Error.Message);
                    }
                    else
                    {
                        // The target path is derived from the finished client; if it is None,
                        // nothing is written and the download counts as failed.
                        var updatePath = GetUpdateFilePath(tempClient);
                        updatePath.Match(
                            path =>
                            {
                                try
                                {
                                    _writeFileBytes.Write(path, e.Result);
                                    isSuccess = true;
                                }
                                catch (Exception ex)
                                {
                                    reportProgress("Failed to run ({0})", ex.Message);
                                }
                            },
                            () => reportProgress("No filename specified - unable to run"));
                    }

                    // Signalled on every branch, including cancel and error, so the waiting caller
                    // is always released.
                    gate.Set();
                };

            try
            {
                reportProgress("Downloading...");

                tempClient.DownloadDataAsync(new Uri(link));
                // Blocks the calling thread until the completion handler calls gate.Set.
                gate.WaitOne();

                if (!isSuccess)
                {
                    return Prelude.None;
                }

                // The path is requested a second time from the same client so it can be returned.
                return GetUpdateFilePath(tempClient);
            }
            catch (Exception ex)
            {
                // Catches failures in the synchronous part, such as a malformed link rejected by
                // new Uri.
                reportProgress("Failed to download ({0})", ex.Message);
                return Prelude.None;
            }
            finally
            {
                // The registration is released before the client is disposed, so a cancel that
                // arrives later no longer reaches CancelAsync.
                registration.Dispose();
                tempClient.Dispose();
                gate.Dispose();
            }
        }

        private Option<string> GetUpdateFilePath(WebClient webClient)
        {
            return _getWebClientUpdateFilePath.Get(webClient);
        }

        static void ReportDownloadProgress(LocalizingHandler reportProgress, DownloadProgressChangedEventArgs e)
        {
            // When the total size is unknown (0 or less), the raw byte count is reported.
            // Otherwise the fraction is formatted with "P": 512 of 2048 bytes gives 0.25, shown as
            // about 25 % in the current culture's style.
            if (e.TotalBytesToReceive <= 0)
            {
                reportProgress("{0} downloaded", e.BytesReceived);
                return;
            }

            reportProgress("{0} downloaded", ((float)e.BytesReceived / e.TotalBytesToReceive).ToString("P"));
        }
    }
}
