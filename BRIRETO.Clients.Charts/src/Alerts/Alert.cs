/*
 * Alert is a serializable chart alert made of a compare expression, a message, a sound, an
 * optional trade action and limits on how often it fires. Alerts.Check calls each listed alert's
 * Check. That compiles the expression against the chart when needed, evaluates it once the timeout
 * since the last signal has passed, and on a signal counts an iteration and notifies by sound, by
 * a modeless dialog or through the supplied trade-action delegate. Property setters report changes
 * through the owning Alerts collection; subscribing to its Changed event is what binds every
 * listed alert to it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Alerts
{   
    public class Alert
    {     
        /// <summary>
        /// These constants also feed the DefaultValue attributes below, so the field initializers
        /// and the declared defaults stay equal.
        /// </summary>
        private const bool ActionConfirmationDefault = true;
        private const bool PlaySoundOnlyDefault = false;
        private const bool EnabledDefault = true;
        private const int MaxIterationsDefault = 10;
        private const int TimeoutDefault = 10;

        /// <summary>
        /// Receives the localized message, the trade action and the ActionConfirmation flag from
        /// SignalAction.
        /// </summary>
        public delegate void ExecuteConfirmAlertTradeAction(string msg, AlertTradeAction action, bool confirm);
        public delegate void ExecuteAlertTradeAction(string msg, AlertTradeAction action);

        private AlertTradeAction _TradeAction;
        private int _Iterations;
        private bool _Signaled;

        /// <summary>
        /// Leaves _Alerts null, so RaiseChanged does nothing until an Alerts collection that holds
        /// this alert gets a Changed subscriber.
        /// </summary>
        private Alert()
        { }

        public Alert(Alerts Alerts)
        {
            _Alerts = Alerts;
        }

        internal Alerts _Alerts;
        private string _Message = string.Empty;
        [XmlSerializable()]
        public string Message
        {
            get
            {
                return _Message;
            }
            set
            {
                _Message = value;
                RaiseChanged();
            }
        }

        private bool _ActionConfirmation = ActionConfirmationDefault;
        [XmlSerializable()]
        [DefaultValue(ActionConfirmationDefault)]
        public bool ActionConfirmation
        {
            get
            {
                return _ActionConfirmation;
            }
            set
            {
                _ActionConfirmation = value;
                RaiseChanged();
            }
        }

        private string _Sound = string.Empty;
        [XmlSerializable()]
        public string Sound
        {
            get
            {
                return _Sound;
            }
            set
            {
                _Sound = value;
                RaiseChanged();
            }
        }

        private bool _PlaySoundOnly = PlaySoundOnlyDefault;
        [XmlSerializable()]
        [DefaultValue(PlaySoundOnlyDefault)]
        public bool PlaySoundOnly
        {
            get { return _PlaySoundOnly; }
            set
            {
                if (_PlaySoundOnly != value)
                {
                    _PlaySoundOnly = value;
                    RaiseChanged();
                }
            }
        }

        private bool _Enabled = EnabledDefault;
        [XmlSerializable()]
        [DefaultValue(EnabledDefault)]
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                // Re-enabling starts a fresh count, so an alert disabled by reaching MaxIterations
                // fires again; with MaxIterations of 0 or less, the reset itself disables it
                // again.
                if (_Enabled != value)
                {
                    _Enabled = value;
                    if (_Enabled)
                        ResetIterations();
                    RaiseChanged();
                }
            }
        }

        private AlertLifetime _Lifetime = AlertLifetime.Repetitive;
        [XmlSerializable()]
        public AlertLifetime Lifetime
        {
            get { return _Lifetime; }
            set
            {
                // No RaiseChanged call here; the Iterations setter reached through ResetIterations
                // raises it.
                if (_Lifetime != value)
                {
                    _Lifetime = value;
                    ResetIterations();
                }
            }
        }

        private int _MaxIterations = MaxIterationsDefault;
        [XmlSerializable()]
        [DefaultValue(MaxIterationsDefault)]
        public int MaxIterations
        {
            get { return _MaxIterations; }
            set
            {
                if (_MaxIterations != value)
                {
                    _MaxIterations = value;
                    ResetIterations();
                }
            }
        }

        private int _Timeout = TimeoutDefault;
        [XmlSerializable()]
        [DefaultValue(TimeoutDefault)]
        public int Timeout
        {
            get { return _Timeout; }
            set
            {
                if (_Timeout != value)
                {
                    _Timeout = value;
                    ResetIterations();
                }
            }
        }

        [XmlSerializable()]
        public AlertTradeAction TradeAction
        {
            get
            {
                return _TradeAction;
            }
            set
            {
                if (_TradeAction != value)
                {
                    _TradeAction = value;
                    RaiseChanged();
                }
            }
        }



        /// <summary>
        /// Clearing LastSignal to MinValue lets the next Check pass its timeout test at once.
        /// </summary>
        private void ResetIterations()
        {
            Iterations = 0;
            LastSignal = DateTime.MinValue;
        }



        public int Iterations
        {
            get { return _Iterations; }
            // Only an increase stamps LastSignal, so Check's Iterations++ sets the time that
            // SignalAction then prints. The alert disables itself at MaxIterations, for example on
            // the tenth signal with the default of 10, or on the first signal when Lifetime is
            // Once.
            private set
            {
                if (_Iterations < value)
                    LastSignal = DateTime.Now;
                _Iterations = value;
                if ((_Iterations >= MaxIterations) || ((_Iterations > 0) && (Lifetime == AlertLifetime.Once)))
                    Enabled = false;
                RaiseChanged();
            }
        }

        private DateTime _LastSignal = DateTime.MinValue;
        public DateTime LastSignal
        {
            get { return _LastSignal; }
            private set { _LastSignal = value; }
        }

        private BasicCompareExpression _Expression = new BasicCompareExpression();
        [XmlSerializable()]
        public BasicCompareExpression Expression
        {
            get
            {
                return _Expression;
            }
            set
            {
                _Expression = value;
            }
        }


        /// <summary>
        /// Latch for the last evaluation result, not serialized, used to fire only on a
        /// false-to-true change.
        /// </summary>
        private bool Signaled
        {
            get { return _Signaled; }
            set
            {
                if (_Signaled != value)
                    _Signaled = value;
            }
        }

        /// <summary>
        /// Errors are swallowed. Check evaluates only in the Initialized or Calculated state and
        /// calls Compile again only while the state is still None.
        /// </summary>
        internal void Compile(ChartProfile Chart)
        {
            try
            {
                Expression.Compile(new ChartCalculator(Chart));
                Expression.Initialize(Chart);
            }
            catch { }
        }

        protected internal virtual void Check(ChartProfile Chart, ExecuteConfirmAlertTradeAction execution)
        {
            if (Enabled)
            {
                // Timeout is in seconds: with 10 and a signal at 12:00:00, nothing is evaluated
                // before 12:00:10, and Signaled is not updated meanwhile either.
                if (LastSignal < DateTime.Now.AddSeconds(-Timeout))
                {
                    if (Expression.State == ExpressionState.None)
                        Compile(Chart);

                    if ((Expression.State == ExpressionState.Initialized) || (Expression.State == ExpressionState.Calculated))
                    {
                        try
                        {
                            var e = Expression;
                            if (e.Evaluate())
                            {
                                // Reminder fires on every true result that passes the timeout;
                                // other lifetimes fire only when the result turns true after being
                                // false.
                                if ((Lifetime == AlertLifetime.Reminder) || !Signaled)
                                {
                                    Signaled = true;
                                    // The increment comes before SignalAction so LastSignal
                                    // already holds this signal's time.
                                    Iterations++;
                                    SignalAction(execution);
                                }
                            }
                            else
                                Signaled = false;
                        }
                        catch { }
                    }
                }
            }
        }



        /// <summary>
        /// The sound always plays. The message falls back to the expression text and gets the
        /// signal time appended. The dialog appears only when there is no trade action or no
        /// delegate and PlaySoundOnly is off; otherwise the delegate receives the message.
        /// </summary>
        protected virtual void SignalAction(ExecuteConfirmAlertTradeAction execution)
        {
            BRIRETO.WinForms.Classes.Sound.Play(Sound);
            var message = Message;
            if (string.IsNullOrEmpty(message))
                message = Expression.Text;
            message = Resources.Localize("{0} at {1}", message, (LastSignal).ToShortTimeString());

            if ((TradeAction == AlertTradeAction.None) || (execution == null))
            {
                if (!PlaySoundOnly)
                {
                    MessageDialog.AlertModeless(OwnerStyle.LastFocused, message);
                }
            }
            else
                execution(message, TradeAction, ActionConfirmation);
        }

        private void RaiseChanged()
        {
            if (_Alerts != null)
                _Alerts.RaiseChanged(this);
        }
    }

    /// <summary>
    /// List-backed collection that checks its alerts and relays their changes as one Changed event.
    /// </summary>
    public class Alerts
    {
        public void Add(Alert Alert)
        {
            List.Add(Alert);
            // A null sender marks a change to the list itself rather than to one alert.
            RaiseChanged(null);
        }

        public void Remove(Alert Alert)
        {
            List.Remove(Alert);
            RaiseChanged(null);
        }

        /// <summary>
        /// Alerts are checked in list order, each with the same chart and delegate.
        /// </summary>
        public void Check(ChartProfile Chart, Alert.ExecuteConfirmAlertTradeAction execution)
        {
            foreach (var alert in List)
                alert.Check(Chart, execution);
        }

        [XmlSerializable()]
        public List<Alert> List = new List<Alert>();

        internal void RaiseChanged(Alert Alert)
        {
            if (_Changed != null)
                _Changed(Alert, EventArgs.Empty);
        }
        private event EventHandler _Changed;
        public event EventHandler Changed
        {
            add
            {
                // Rebinds the back-reference on each alert present at subscription time, including
                // alerts loaded through the List field.
                foreach (var alert in List)
                    alert._Alerts = this;
                _Changed += value;
            }
            remove { _Changed -= value; }
        }


    }

    class AlertLifetimeCombo : EnumExtCombo<AlertLifetime>
    {
        public AlertLifetimeCombo() { }
    }

}
