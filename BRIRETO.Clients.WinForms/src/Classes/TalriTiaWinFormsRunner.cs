/*
 * Drives the client's event processing from the WinForms message loop. A Windows Forms timer calls
 * Threading.Advance on every tick, so the client only advances between Start and Stop, and on the
 * thread running the message loop. The default interval is 10 ms.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Api;
using Timer = System.Windows.Forms.Timer;

namespace BRIRETO.Clients.WinForms.Classes
{
    /// <summary>
    /// Helper to run BRIRETO Client in windows forms application to get events
    /// </summary>
    public class TalriTiaWinFormsRunner
    {
        private readonly ITalriTia _talriTia;
        private readonly Timer _timer;

        public TalriTiaWinFormsRunner(ITalriTia talriTia) : this(talriTia, TimeSpan.FromMilliseconds(10))
        {
        }

        public TalriTiaWinFormsRunner(ITalriTia talriTia, TimeSpan interval)
        {
            _talriTia = talriTia ?? throw new ArgumentNullException(nameof(talriTia));
            // Fractional milliseconds are truncated. A Windows Forms Timer rejects an interval
            // below 1, so an interval under 1 ms throws here.
            _timer = new Timer {Interval = (int) interval.TotalMilliseconds};
            _timer.Tick += (sender, args) => OnTimerTick();
        }

        public void Start()
        {
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        private void OnTimerTick()
        {
            _talriTia.Threading.Advance();
        }

        /// <summary>
        /// Stops the timer before releasing it, so no further ticks call Advance.
        /// </summary>
        public void Dispose()
        {
            _timer?.Stop();
            _timer?.Dispose();
        }
    }
}
