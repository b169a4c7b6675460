/*
 * Sends a "business orders ZEROOUT" command with the account ID and kind appended after spaces.
 * kind is inserted as given, so a null kind leaves the line ending in a space.
 */
using BRIRETO.Api.Utils;
using BRIRETO.Api.Msgs.Order.Admin.Sent;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Internal.Connection;
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Accounts;

namespace BRIRETO.Api.Internal.Impl.Commands
{
    class SendZeroOutCommand : ISendZeroOutCommand
    {
        private readonly ISendServerCommand _sendServerCommand;

        public SendZeroOutCommand(ISendServerCommand sendServerCommand)
        {
            _sendServerCommand = sendServerCommand;
        }

        public void ZeroOut(AccountID accountID, string kind) =>
            _sendServerCommand.Send($"business orders ZEROOUT {accountID} {kind}");
    }
}
