/*
 * Reports errors given as an exception, a message with an exception, a plain string, or text with
 * an exception.
 */
using BRIRETO.Api.Msgs;
using System;

namespace BRIRETO.Api.Impl.Connection
{
    internal interface IHandleGFApiError
    {
        void Handle(Exception exception);
        void Handle(IMsg msg, Exception ex);
        void Handle(string error);

        void Handle(string message, Exception ex);
    }
}
