/*
 * Holds the indicator-list-changed event and raises it on the InvokeControl's thread when called
 * from another thread. A counter suppresses raises while BeginUpdate/EndUpdate pairs are open.
 */
using BRIRETO.Utils.Interlocked;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Controls;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface IIndicatorListChangedEvent
    {
        event System.Action IndicatorListChanged;
    }

    internal interface IRaiseIndicatorListChangedEvent
    {
        void Raise();
        void BeginUpdate();
        void EndUpdate();
    }

    class IndicatorListChangedEventStore : IIndicatorListChangedEvent, IRaiseIndicatorListChangedEvent
    {
        private readonly InvokeControl _invokeControl = new InvokeControl();
        public event System.Action IndicatorListChanged;
        private readonly InterlockedCounter _updateCounter = new InterlockedCounter(0);

        public void Raise()
        {
            if(IndicatorListChanged == null)
                return;
            
            // Any open BeginUpdate turns Raise into a no-op.
            if (_updateCounter.Zero == false)
                return;

            if (_invokeControl.InvokeRequired)
                _invokeControl.Invoke(IndicatorListChanged);
            else
                IndicatorListChanged();
        }

        public void BeginUpdate()
        {
            _updateCounter.Increment();
        }

        public void EndUpdate()
        {
            var newNum = _updateCounter.Decrement();
            // EndUpdate always tries to raise, so one notification follows the outermost EndUpdate
            // even if nothing called Raise in between; inner EndUpdates see a nonzero counter and
            // skip.
            Raise();
            // An unmatched EndUpdate drives the counter below zero; that call does not raise, and
            // the counter is then reset to zero.
            if (newNum < 0)
                _updateCounter.Reset();
        }
    }
}
