/*
 * Collects UI activity reported by ActivityMonitor and posts it to the SIP web service from a
 * background queue thread. Start subscribes to the dialog and action events and starts the queue.
 * The handlers build ActivityEventData records, and Enqueue filters them by global config, server
 * parameters, a per-session cap and a throttle on action events. Send runs on the queue thread: it
 * creates the service on first use, fetches per-user parameters once, stamps app and session
 * details and posts the record. A failure or a disabled parameter set calls Stop, which
 * unsubscribes and signals the queue to end.
 */
using System;
using System.Reflection;
using BRIRETO.Clients.WinForms.Web_References;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Web_References.SIPServiceClient;
using BRIRETO.Utils;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Classes.SIP
{
    public class SIPListener
    {
        /// <summary>
        /// The handlers drop a record whenever 100 or more are still waiting to be sent.
        /// </summary>
        private const int QueueCapacity = 100;

        private readonly string _sessionID;
        private readonly ThreadedQueue<ActivityEventData> _queue;

        private SIPService _service;
        /// <summary>
        /// These defaults apply until the server returns per-user parameters: at most 1000 records
        /// per session and 500 ms between accepted action events.
        /// </summary>
        private ActivityMonitorParameters _activityMonitorParameters = new ActivityMonitorParameters { Anonymous = false, ActionThrottlingInterval = 500, MaxEventsPerSession = 1000, Enabled = true };
        private string _appVersion;
        private int _eventCounter;
        private DateTime _lastEvent;
        private bool _started;
        private bool _gotParams;

        public SIPListener()
        {
            _queue = new ThreadedQueue<ActivityEventData>(Send,
                () => true, "SIPSender") { IsBackground = true };
            // Each listener instance gets its own session ID, and that ID is stamped on every
            // record it posts.
            _sessionID = Guid.NewGuid().ToString();
        }

        public string AppVersion
        {
            get { return _appVersion ?? (_appVersion = Assembly.GetEntryAssembly().GetName().Version.ToString()); }
        }

        public void Start()
        {
            // The flag keeps repeated Start calls from subscribing the handlers twice.
            if (!_started)
            {
                _started = true;
                ActivityMonitor.NewEvent += ActivityMonitor_NewEvent;
                ActivityMonitor.NewDialog += ActivityMonitor_NewDialog;
                _queue.Start();
            }
        }

        public void Stop()
        {
            if (_started)
            {
                _started = false;
                ActivityMonitor.NewEvent -= ActivityMonitor_NewEvent;
                ActivityMonitor.NewDialog -= ActivityMonitor_NewDialog;
                _queue.SignalStop();
            }
        }

        private void Enqueue(ActivityEventData eventData)
        {
            // Every accepted record counts toward MaxEventsPerSession, dialogs and screens
            // included.
            if (Global.Global.GlobalConfig.SIPEnabled && _activityMonitorParameters.Enabled && (_eventCounter < _activityMonitorParameters.MaxEventsPerSession))
            {
                // Only action events are throttled. With a 500 ms interval, a click 300 ms after
                // the last accepted click is dropped, and a dropped click does not move
                // _lastEvent.
                if ((eventData.ActivityType != (int) ActivityEventData.ActivityTypes.Event) ||
                    ((DateTime.UtcNow - _lastEvent).TotalMilliseconds > _activityMonitorParameters.ActionThrottlingInterval))
                {
                    _eventCounter++;
                    if (eventData.ActivityType == (int) ActivityEventData.ActivityTypes.Event)
                    {
                        _lastEvent = DateTime.UtcNow;
                    }
                    _queue.Enqueue(eventData);
                }
            }
        }

        private void ActivityMonitor_NewDialog(DialogRecord obj)
        {
            if (_queue.Count < QueueCapacity)
            {
                Enqueue(new ActivityEventData()
                {
                    ActivityType = obj.BasePanel ? (int)ActivityEventData.ActivityTypes.Dialog : (int)ActivityEventData.ActivityTypes.Screen,
                    WindowTitle = obj.WindowTitle,
                    WindowType = obj.WindowType,
                    WindowOwnerTitle = obj.OwnerTitle,
                    WindowOwnerType = obj.OwnerType,
                    Timestamp = DateTime.UtcNow,
                });
            }
        }

        private void ActivityMonitor_NewEvent(ActionRecord obj)
        {
            if (_queue.Count < QueueCapacity)
            {
                Enqueue(new ActivityEventData()
                {
                    ActivityType = (int)ActivityEventData.ActivityTypes.Event,
                    WindowTitle = obj.WindowTitle,
                    WindowType = obj.WindowType,
                    ActionName = obj.ActionName,
                    ActionTitle = obj.ActionTitle,
                    ControlType = obj.ControlType,
                    PanelType = obj.PanelType,
                    Shortcut = obj.Shortcut,
                    Timestamp = DateTime.UtcNow,
                });
            }
        }

        private bool ValidInitialization()
        {
            if (_service == null)
            {
                _service = new SIPService
                {
                    Url = UIGlobal.SIPUrl
                };
            }
            // Parameters are requested once, and only after a user name is known. The flag is set
            // before the call, so a failing request is not retried; its exception reaches Send,
            // which stops the listener.
            if (!_gotParams && !string.IsNullOrEmpty(Global.Global.LoggedUserName))
            {
                _gotParams = true;
                _activityMonitorParameters = _service.GetActivityMonitorParameters(Global.Global.LoggedUserName);
            }
            return _activityMonitorParameters.Enabled;
        }      

        private void Send(ActivityEventData eventData)
        {
            try
            {
                if (ValidInitialization())
                {
                    eventData.AppTitle = Global.Global.Labeling.AppTitle;
                    eventData.AppVersion = AppVersion;
                    eventData.Environment = UIGlobal.TradingEnvironment;
                    eventData.SessionID = _sessionID;
                    // Anonymous parameters send an empty sender instead of the user name.
                    eventData.Sender = _activityMonitorParameters.Anonymous ? string.Empty : Global.Global.LoggedUserName;
                    _service.PostActivityData(eventData);
                }
                else
                {
                    // If the server disables monitoring, the listener unsubscribes and the queue
                    // stops.
                    Stop();
                }
            }
            catch
            {
                // Any error in setup or posting stops the listener for good, with no retry.
                Stop();
            }
        }
    }
}
