/*
 * Declares the contract for removing ticks at one price and timestamp from a contract given by
 * numeric ID.
 */
using System;

namespace BRIRETO.Api.Internal.Impl.Commands
{
    internal interface ISendRemoveTicksCommand
    {
        void Send(int contractID, double price, DateTime timestamp);
    }
}
