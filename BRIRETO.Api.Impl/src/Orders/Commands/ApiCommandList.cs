/*
 * Client-side list of commands, filled once at construction by converting each value of a domain
 * CommandList. The pending and creation commands are converted up front and are null when the
 * domain list has none.
 */
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Impl.Utils;
using System.Collections.Generic;
using System.Linq;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Orders.Commands
{
    internal class ApiCommandList : List<ICommand>, ICommandList
    {
        public ICommand Pending { get; }
        public ICommand CreationCommand { get; }

        public ApiCommandList(CommandList backing)
            : base(backing.Values.Select(DomainToClientTransforms.ToClient))
        {
            // ValueUnsafe turns None into null, so Pending and CreationCommand can be null.
            Pending = backing.GetPendingCommand().Map(DomainToClientTransforms.ToClient).ValueUnsafe();
            CreationCommand = backing.GetCreationCommand.Map(DomainToClientTransforms.ToClient).ValueUnsafe();
        }

        /// <summary>
        /// Linear scan returning the first command whose ID equals commandID, or null when none
        /// matches; unlike AcceptCommand, it does not throw.
        /// </summary>
        public ICommand Get(CommandID commandID)
        {
            foreach (var c in this)
            {
                if(c.ID == commandID)
                {
                    return c;
                }
            }

            return null;
        }
    }
}
