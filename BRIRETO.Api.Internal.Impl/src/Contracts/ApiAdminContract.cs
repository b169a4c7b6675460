/*
 * Wraps an internal Contract so it can be exposed as an IAdminContract. It adds price metrics to
 * the members that ApiContract already provides from the same backing contract.
 */
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Load;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Internal.Contracts;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Internal.Impl.Contracts
{
    internal class ApiAdminContract : ApiContract, IAdminContract
    {
        private readonly BRIRETO.Api.Impl.Contracts.Contract _backing;

        public ApiAdminContract(BRIRETO.Api.Impl.Contracts.Contract backing) : base(backing)
        {
            _backing = backing;
        }

        /// <summary>
        /// Converts the optional metrics to their client form on every read, and ValueUnsafe yields
        /// null when the backing contract has none.
        /// </summary>
        public IPriceMetrics PriceMetrics => _backing.PriceMetrics.Map(DomainToClientTransforms.ToClient).ValueUnsafe();
    }
}
