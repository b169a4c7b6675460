/*
 * Stand-in for the activity telemetry service's SOAP proxy (web reference SIPServiceClient): with
 * no telemetry server the monitor parameters say disabled, so the SIP listener stops and sends
 * nothing. ActivityEventData and ActivityMonitorParameters are the types the listener fills.
 */
using System;
using System.ComponentModel;

namespace BRIRETO.Clients.WinForms.Web_References.SIPServiceClient
{
    public class ActivityMonitorParameters
    {
        public bool Enabled { get; set; }
        public bool Anonymous { get; set; }
        public int ActionThrottlingInterval { get; set; }
        public int MaxEventsPerSession { get; set; }
    }

    public class ActivityEventData
    {
        public enum ActivityTypes
        {
            Event,
            Dialog,
            Screen,
        }

        public int ActivityType { get; set; }
        public string AppTitle { get; set; }
        public string AppVersion { get; set; }
        public string Environment { get; set; }
        public string SessionID { get; set; }
        public string Sender { get; set; }
        public string WindowTitle { get; set; }
        public string WindowType { get; set; }
        public string WindowOwnerTitle { get; set; }
        public string WindowOwnerType { get; set; }
        public string ActionName { get; set; }
        public string ActionTitle { get; set; }
        public string ControlType { get; set; }
        public string PanelType { get; set; }
        public string Shortcut { get; set; }
        public DateTime Timestamp { get; set; }
    }

    public class SIPService : Component
    {
        public string Url { get; set; }

        /// <summary>Telemetry off.</summary>
        public ActivityMonitorParameters GetActivityMonitorParameters(string userName) => new ActivityMonitorParameters { Enabled = false };

        public void PostActivityData(ActivityEventData data)
        {
        }
    }

    public class StringCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] _results;

        internal StringCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            _results = results;
        }

        public string Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (string)_results[0];
            }
        }
    }

    public class DailySummaryReportCompletedEventArgs : StringCompletedEventArgs
    {
        internal DailySummaryReportCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { }
    }

    public class DailySummaryReportFormattedCompletedEventArgs : StringCompletedEventArgs
    {
        internal DailySummaryReportFormattedCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { }
    }

    public class GetActivityMonitorParametersCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] _results;

        internal GetActivityMonitorParametersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            _results = results;
        }

        public ActivityMonitorParameters Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (ActivityMonitorParameters)_results[0];
            }
        }
    }
}
