/*
 * Stores whether greek calculation is enabled, and lets it change only while every connection
 * state machine is closed.
 */
using BRIRETO.Api.Impl.Connection.Machine;
using LanguageExt;
using System;
using System.Linq;

namespace BRIRETO.Api.Impl.Connection
{
    class GreekCalculationEnablement : IGreekCalculationEnablement
    {
        private readonly IGetConnectionStateMachine _getConnectionStateMachine;
        private bool _isGreekCalculationEnabled;

        public GreekCalculationEnablement(IGetConnectionStateMachine getConnectionStateMachine)
        {
            _getConnectionStateMachine = getConnectionStateMachine;
        }

        public void Set(bool isEnabled)
        {
            // A single state machine that is not closed makes the change fail, so the setting
            // stays fixed for the life of a session.
            if (_getConnectionStateMachine.All.All(sm => sm.IsClosed) == false)
            {
                throw new InvalidOperationException("Cannot change greek calculation enablement while connected.");
            }

            _isGreekCalculationEnabled = isEnabled;
        }

        public bool Get()
        {
            // Returns false until Set has succeeded at least once.
            return _isGreekCalculationEnabled;
        }
    }

}
