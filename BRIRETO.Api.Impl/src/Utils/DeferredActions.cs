/*
 * Collects actions and runs them in the order they were added when the object is disposed, for
 * example at the end of a using block. Each action runs through Try.Execute with the exception
 * callback given at construction.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Exceptions;

namespace BRIRETO.Api.Impl.Utils
{
    internal class DeferredActions : IDisposable
    {
        private readonly Action<Exception> _onException;
        private readonly List<Action> _actions = new List<Action>();

        public DeferredActions(Action<Exception> onException)
        {
            this._onException = onException;

        }
        public void Defer(Action action)
        {
            _actions.Add(action);           
        }

        #region IDisposable Support

        public void Dispose()
        {
            Execute();
        }

        /// <summary>
        /// The list is never cleared, so a second Dispose runs every action again.
        /// </summary>
        private void Execute()
        {
            _actions.ForEach(action =>
            {
                Try.Execute(action, _onException);
            });
        }
        #endregion

      
    }
}
