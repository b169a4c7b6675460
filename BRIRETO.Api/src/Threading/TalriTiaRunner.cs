/*
 * Calls Threading.Advance on the wrapped ITalriTia from a dedicated loop thread, pausing 10 ms
 * between passes, until Stop or Dispose clears the shared flag.
 */
using System;
using System.Threading;

namespace BRIRETO.Api.Threading
{
    public sealed class TalriTiaRunner : IDisposable
    {
        private readonly ITalriTia _talriTia;
        private bool _shouldRun;

        public TalriTiaRunner(ITalriTia talriTia) => _talriTia = talriTia;

        public void Start()
        {
            _shouldRun = true;

            new Thread(() =>
            {
                while (_shouldRun)
                {
                    _talriTia.Threading.Advance();
                    Thread.Sleep(TimeSpan.FromMilliseconds(10));
                }
            }).Start();
        }

        /// <summary>
        /// Only clears the flag. The thread is not joined, so one more Advance may run after this
        /// returns.
        /// </summary>
        public void Stop() => _shouldRun = false;

        public void Dispose() => Stop();
    }
}
