/*
 * Stand-in for the chart-pattern service's SOAP proxy (web reference AutochartistService): with no
 * pattern server each request is answered Done with an empty response, so the panel lists no
 * patterns. The request, parameter and response types are those the Autochartist panel uses.
 */
using System;
using System.ComponentModel;

namespace BRIRETO.Clients.WinForms.Web_References.AutochartistService
{
    public class PatternsParameters
    {
        public int MaxHits { get; set; }
        public bool MaxHitsSpecified { get; set; }
    }

    public class AutochartistRequest
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public AutochartistRequestType RequestType { get; set; }
        public PatternsParameters Parameters { get; set; }
    }

    public class AutochartistResponse
    {
        public AutochartistRequestStatus Status { get; set; }
        /// <summary>The patterns as XML; empty here.</summary>
        public string Response { get; set; } = string.Empty;
    }

    public class AutochartistService : Component
    {
        public string Url { get; set; }

        public event GetAutochartistResponseCompletedEventHandler GetAutochartistResponseCompleted;

        public void GetAutochartistResponseAsync(AutochartistRequest request, object userState) =>
            StandInCall.Complete(() => GetAutochartistResponseCompleted?.Invoke(this, new GetAutochartistResponseCompletedEventArgs(
                new object[] { new AutochartistResponse { Status = AutochartistRequestStatus.Done } }, null, false, userState)));
    }

    public class GetAutochartistResponseCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] _results;

        internal GetAutochartistResponseCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            _results = results;
        }

        public AutochartistResponse Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (AutochartistResponse)_results[0];
            }
        }
    }
}
