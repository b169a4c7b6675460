/*
 * Defines the policies that decide when a heat-map volatility state is set to Alerted or Muted. A
 * caller picks a behavior and calls UpdateAlertedState with a state; the boolean result says
 * whether AlertState was rewritten, and ResetAlertedState puts it back to None. Triggered
 * behaviors remember, per state, a trigger value captured while the state is muted, and compare it
 * with the value computed now to decide whether the mute still holds. Day and Session expire mutes
 * by clock time, Login clears every stored value when a login completes on the connection
 * aggregate, and Bucket ties the mute to a volatility value.
 */
using BRIRETO.Api;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Collections.Dictionaries;
using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.State.Behaviors
{
    #region Base Classes
    public abstract class AlertStateBehavior : IAlertStateBehavior
    {
        public AlertStateBehaviorType Type { get; }

        protected AlertStateBehavior(AlertStateBehaviorType type)
        {
            Type = type;
        }

        /// <summary>
        /// Yields a new instance of six behaviors on each enumeration; because Login's constructor
        /// subscribes to the connection aggregate, enumerating also registers a Login instance.
        /// </summary>
        public static IEnumerable<IAlertStateBehavior> GetDefinedBehaviors()
        {
            yield return new NoAction();
            yield return new AnyChange();
            yield return new State();
            yield return new Session();
            yield return new Login();
            yield return new Day();
        }

        public abstract string GetDescription();


        /// <summary>
        /// Returns true only when AlertState was changed; the target comes from GetAlertedState, so
        /// an override of either virtual changes both the test and the assignment.
        /// </summary>
        public virtual bool UpdateAlertedState(VolatilityState state)
        {
            if (CanSetAlertedState(state))
            {
                state.AlertState = GetAlertedState(state);

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sets None without any check, so it bypasses CanSetAlertedState and leaves any stored
        /// trigger values in place.
        /// </summary>
        public void ResetAlertedState(VolatilityState state)
        {
            state.AlertState = VolatilityAlertState.None;
        }

        /// <summary>
        /// Null states and states already at the target value are refused, so repeated updates with
        /// nothing new return false.
        /// </summary>
        protected virtual bool CanSetAlertedState(VolatilityState state)
            => state != null && state.AlertState != GetAlertedState(state);

        protected virtual VolatilityAlertState GetAlertedState(VolatilityState state)
            => VolatilityAlertState.Alerted;

        /// <summary>
        /// Adds a per-state memory of a trigger value taken while the state was muted: while the
        /// value computed now equals the stored one the target is Muted, otherwise Alerted. The
        /// VolatilityState instances themselves are the keys.
        /// </summary>
        protected internal abstract class TriggeredAlertStateBehavior<TTrigger> : AlertStateBehavior, ITriggeredAlertStateBehavior
        {
            private readonly SafeDictionary<VolatilityState, TTrigger> _triggerValues;

            protected abstract bool IsTriggered(VolatilityState state);
            protected abstract TTrigger GetTriggeredValue(VolatilityState state);

            protected TriggeredAlertStateBehavior(AlertStateBehaviorType type)
                : base(type)
            {
                _triggerValues = new SafeDictionary<VolatilityState, TTrigger>();
            }

            public override bool UpdateAlertedState(VolatilityState state)
            {
                if (base.UpdateAlertedState(state))
                {
                    UpdateTriggerState(state);

                    return true;
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Only the first value seen while muted is stored, so a later call cannot extend the
            /// mute window. Inside UpdateAlertedState a state only becomes Muted when a value is
            /// already stored, so the first value is recorded when AlertState was set to Muted
            /// elsewhere.
            /// </summary>
            public virtual void UpdateTriggerState(VolatilityState state)
            {
                // Store new trigger state if this a mute event
                if (state.AlertState == VolatilityAlertState.Muted && !_triggerValues.ContainsKey(state))
                    StoreTriggerValue(state);
            }

            /// <summary>
            /// Forgets every stored value at once, so each muted state computes Alerted again on
            /// its next check.
            /// </summary>
            public virtual void ResetTriggers()
            {
                _triggerValues.Clear();
            }

            /// <summary>
            /// Beyond the base test, allows the change when the subclass reports its trigger
            /// condition, or when the target is Muted and the state is not currently Alerted; an
            /// Alerted state is not moved to Muted here, and a Muted state returns to Alerted only
            /// when IsTriggered is true.
            /// </summary>
            protected sealed override bool CanSetAlertedState(VolatilityState state)
            {
                if (base.CanSetAlertedState(state))
                {
                    // Check if trigger condition is met
                    if (IsTriggered(state))
                        return true;

                    // base.GetAlertedState is the plain Alerted value, used as the comparison
                    // point instead of the overridden result.
                    var alertedState = base.GetAlertedState(state);

                    // Check if previous trigger condition is met
                    if (state.AlertState != alertedState && GetAlertedState(state) != alertedState)
                        return true;
                }

                return false;
            }

            protected sealed override VolatilityAlertState GetAlertedState(VolatilityState state)
            {
                // If trigger conditions are met reset the alert status
                // for all states that should not be muted
                return (_triggerValues.ContainsKey(state) && Equals(GetStoredTriggerValue(state), GetTriggeredValue(state)))
                    ? VolatilityAlertState.Muted
                    : base.GetAlertedState(state);
            }

            /// <summary>
            /// Absent entries yield default(TTrigger): DateTime.MinValue for Day, false for Login,
            /// 0 for Bucket; Day and Login rely on this so that states never muted count as
            /// triggered.
            /// </summary>
            protected TTrigger GetStoredTriggerValue(VolatilityState state) =>
                _triggerValues.TryGetValue(state, out var trigger) ? trigger : default;

            /// <summary>
            /// True while any state holds a stored trigger value.
            /// </summary>
            public virtual bool CanResetTriggers => _triggerValues.Count > 0;

            private void StoreTriggerValue(VolatilityState state)
            {
                // Clear mute state by setting "triggered" state to unique value.
                // Note: f(state) => trigger and f(state) => ¬trigger is no longer needed
                // as we only compare the stored trigger and not the condition itself. 
                _triggerValues[state] = GetTriggeredValue(state);
            }
        }
        #endregion

        #region AnyChange
        /// <summary>
        /// Uses the base rules unchanged: any non-null state not already Alerted, including a muted
        /// one, is set to Alerted.
        /// </summary>
        internal sealed class AnyChange : AlertStateBehavior
        {
            public AnyChange() : base(AlertStateBehaviorType.AnyChange) { }

            public override string GetDescription()
                => "Alert state will be triggered on each volatility change";
        }
        #endregion

        #region Bucket
        /// <summary>
        /// IsTriggered is always false here, so the trigger check never allows a change; the stored
        /// volatility only decides the computed target, e.g. muted at 0.25, GetAlertedState reports
        /// Muted while the volatility still reads 0.25.
        /// </summary>
        internal sealed class Bucket : TriggeredAlertStateBehavior<double>
        {
            public Bucket() : base(AlertStateBehaviorType.Bucket) { }

            protected override bool IsTriggered(VolatilityState state) => false;
            protected override double GetTriggeredValue(VolatilityState state)
                => state.ContractVolatility.Volatility;

            public override string GetDescription()
                => "Alert state will be triggered on each volatility by 'bucket' change";
        }
        #endregion

        #region Day
        /// <summary>
        /// A mute lasts until the next midnight: muting during day D stores D+1 at 00:00. Through
        /// day D, IsTriggered is false and the computed target is Muted; from midnight Now reaches
        /// the stored value, IsTriggered turns true and the state can go back to Alerted.
        /// </summary>
        internal class Day : TriggeredAlertStateBehavior<DateTime>
        {
            public Day()
                : this(AlertStateBehaviorType.Day) { }

            protected Day(AlertStateBehaviorType type)
                : base(type)
            {
            }

            protected override bool IsTriggered(VolatilityState state)
                => DateTime.Now >= GetStoredTriggerValue(state);

            protected override DateTime GetTriggeredValue(VolatilityState state)
                => DateTime.Today.AddDays(1);

            public override string GetDescription()
                => "Alert state will be triggered on volatility change once during calendar day";
        }
        #endregion

        #region Login
        internal sealed class Login : TriggeredAlertStateBehavior<bool>
        {
            /// <summary>
            /// Weak references let one static handler reach every live Login without keeping
            /// discarded instances alive; dead entries are pruned whenever an instance is added or
            /// the event fires.
            /// </summary>
            private static readonly List<WeakReference<Login>> _instances = new List<WeakReference<Login>>();
            /// <summary>
            /// Holds the aggregate already subscribed to; a subscription is added only when the
            /// client's aggregate object differs from it, so all instances share one handler.
            /// </summary>
            private static object _subscribedTo;

            public Login() : base(AlertStateBehaviorType.Login)
            {
                var aggregate = Global.Client.Connection.Aggregate;
                lock (_instances)
                {
                    _instances.RemoveAll(r => !r.TryGetTarget(out _));
                    _instances.Add(new WeakReference<Login>(this));
                    if (!ReferenceEquals(_subscribedTo, aggregate))
                    {
                        aggregate.LoginCompleted += OnAnyLoginCompleted;
                        _subscribedTo = aggregate;
                    }
                }
            }

            private static void OnAnyLoginCompleted(ITalriTia client, Api.Connection.LoginCompleteEventArgs a)
            {
                // Live targets are copied under the lock and invoked after it is released, so no
                // handler runs while the list is being changed.
                var live = new List<Login>();
                lock (_instances)
                {
                    _instances.RemoveAll(r => !r.TryGetTarget(out _));
                    foreach (var r in _instances)
                        if (r.TryGetTarget(out var login))
                            live.Add(login);
                }

                foreach (var login in live)
                    login.TalriTia_OnLoginCompleted(client, a);
            }

            /// <summary>
            /// Unmuted states have nothing stored and read false, so they count as triggered; once
            /// muted, true is stored and the target stays Muted until a completed login calls
            /// ResetTriggers.
            /// </summary>
            protected override bool IsTriggered(VolatilityState state)
                => !GetStoredTriggerValue(state);

            protected override bool GetTriggeredValue(VolatilityState state) => true;

            private void TalriTia_OnLoginCompleted(ITalriTia client, Api.Connection.LoginCompleteEventArgs a)
            {
                // Trigger alert again for all alerted states
                ResetTriggers();
            }

            public override string GetDescription()
                => "Alert state will be triggered once during logged in session";
        }
        #endregion

        #region NonAction
        internal sealed class NoAction : AlertStateBehavior
        {
            public NoAction() : base(AlertStateBehaviorType.NoAction) { }

            public override string GetDescription()
                => "Alert state trigger is disabled";

            /// <summary>
            /// Refusing every change means UpdateAlertedState always returns false and AlertState
            /// is left as it is.
            /// </summary>
            protected override bool CanSetAlertedState(VolatilityState state) => false;
        }
        #endregion

        #region Session
        internal sealed class Session : Day
        {
            public Session() : base(AlertStateBehaviorType.Session) { }

            /// <summary>
            /// Moves the Day expiry from midnight to the contract's start time on the next day:
            /// with an 08:00 start, a mute during day D stores D+1 08:00. At D+1 02:00 the computed
            /// target is already Alerted, but IsTriggered stays false until 08:00, so the change
            /// waits until then. If Contracts.Get returns null, the midnight value is kept.
            /// </summary>
            protected override DateTime GetTriggeredValue(VolatilityState state)
            {
                var triggered = base.GetTriggeredValue(state);
                var contract = Global.Client.Contracts.Get(state.Symbol);

                return (contract != null)
                    ? triggered.Date.Add(contract.StartTime)
                    : triggered;
            }

            public override string GetDescription()
                => "Alert state will be triggered on volatility change once during contract session";
        }
        #endregion

        #region State
        internal class State : AlertStateBehavior
        {
            public State() : base(AlertStateBehaviorType.State) { }

            /// <summary>
            /// Once a state is muted this behavior never changes it again; among these methods only
            /// ResetAlertedState moves it out.
            /// </summary>
            protected override bool CanSetAlertedState(VolatilityState state)
                => (base.CanSetAlertedState(state) && state.AlertState != VolatilityAlertState.Muted);

            public override string GetDescription()
                => "Alert state will be triggered only if volatility just changed from 'in-range' to 'volatile'";
        }
        #endregion
    }
}
