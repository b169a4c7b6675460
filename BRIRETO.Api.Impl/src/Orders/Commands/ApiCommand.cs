/*
 * Presents a domain Command as the client-facing ICommand by forwarding every property read to the
 * backing object when the property is accessed. Version and Order are converted to client types
 * through DomainToClientTransforms on each read rather than once in the constructor. The wrapper
 * has no state of its own beyond the backing reference.
 */
using BRIRETO.Api.Impl.Orders.Versions;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Values.Orders;
using System;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Orders.Commands
{
    internal class ApiCommand : ICommand
    {
        private readonly Command _backing;

        public CommandID ID => _backing.ID;
        public CommandType Type => _backing.Type;
        public CommandState State => _backing.State;
        /// <summary>
        /// Map&lt;IVersion&gt; fixes the converted type, and ValueUnsafe gives null when the
        /// backing Version is None, so clients receive a null IVersion instead of an Option.
        /// </summary>
        public IVersion Version { get { var backingVersion = _backing.Version; return backingVersion.Map<IVersion>(DomainToClientTransforms.ToClient).ValueUnsafe(); } }
        public string ResultComments => _backing.ResultComments;
        public DateTime ResultTimestamp => _backing.ResultTimestamp;
        public string ExchangeOrderID => _backing.ExchangeOrderID;
        public string AppSoftware => _backing.AppSoftware;
        public DateTime Timestamp => _backing.Timestamp;
        public string TypeState => _backing.TypeState;
        public IOrder Order => _backing.Order.ToClient();
        public SubmissionType SubmissionType => _backing.SubmissionType;

        public ApiCommand(Command backing)
        {
            // Rejecting null here lets every forwarding getter dereference _backing without
            // further checks.
            if (backing == null)
            {
                throw new ArgumentNullException("backing");
            }

            _backing = backing;
        }

        /// <summary>
        /// Delegates so that log output for the wrapper matches the domain command's own text.
        /// </summary>
        public override string ToString()
        {
            return _backing.ToString();
        }
    }
}
