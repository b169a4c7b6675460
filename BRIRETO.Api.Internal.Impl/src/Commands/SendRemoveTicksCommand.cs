/*
 * Deletes a price tick by looking up the contract and sending a "business quotes delete ticks"
 * command built from it.
 */
using System;
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Impl.Contracts;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Internal.Impl.Commands
{
    class SendRemoveTicksCommand : ISendRemoveTicksCommand
    {
        private readonly IContracts _contracts;
        private readonly ISendServerCommand _sendServerCommand;

        public SendRemoveTicksCommand(IContracts contracts, ISendServerCommand sendServerCommand)
        {
            _contracts = contracts;
            _sendServerCommand = sendServerCommand;
        }

        /// <summary>
        /// Get returns an option. When the contract is found, the command is sent; otherwise a
        /// GFException naming the ID is thrown and nothing is sent.
        /// </summary>
        public void Send(int contractID, double price, DateTime timestamp) =>
            _contracts.Get(BRIRETO.Api.Contracts.ContractID.Create(contractID)).Match(
                contract => _sendServerCommand.Send(GetCommand(contractID, price, timestamp, contract)),
                () => { throw new GFException($"Could not find Contract ID: {contractID}");});

        /// <summary>
        /// The price is formatted by the contract's own PriceToString. Invariant keeps the date
        /// separator "/" and the time separator ":" independent of the machine's culture.
        /// </summary>
        private string GetCommand(int contractID, double price, DateTime timestamp, BRIRETO.Api.Impl.Contracts.Contract contract) =>
            FormattableString.Invariant($"business quotes delete ticks {contractID} = {contract.PriceToString(price)} {timestamp:MM/dd/yyyy HH:mm:ss}");
    }
}
