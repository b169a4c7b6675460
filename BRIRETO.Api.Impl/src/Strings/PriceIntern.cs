/*
 * Adapts the shared domain price type to the IPriceIntern contract. All formatting, stepping and
 * parsing logic is inherited from Domain.Common.PriceIntern. This class only adds constructors and
 * explicit interface members that forward to the base, so those members are reachable only through
 * an IPriceIntern reference.
 */
namespace BRIRETO.Api.Impl.Strings
{
    using System;
    using Api.Contracts;
    using Api.Utils;
    using Domain.Common;

    internal class PriceIntern : Domain.Common.PriceIntern, IPriceIntern
    {
        public PriceIntern(int     priceFormat,
                           int     priceMultiplier,
                           double  tickSize,
                           double? value,
                           double  minvalue,
                           double  maxvalue) : base(priceFormat,
                                                    priceMultiplier,
                                                    tickSize,
                                                    value,
                                                    minvalue,
                                                    maxvalue)
        {
        }

        /// <summary>
        /// Takes price format, multiplier and tick size from the contract and passes the caller's
        /// bounds through unchanged.
        /// </summary>
        public PriceIntern(IContract contract,
                           double?    value,
                           double     minvalue,
                           double     maxvalue) : this(contract.PriceFormat,
                                                       contract.PriceMultiplier,
                                                       contract.TickSize,
                                                       value,
                                                       minvalue,
                                                       maxvalue)
        {
        }

        /// <summary>
        /// Without explicit bounds, the minimum is zero unless the value is negative, in which case
        /// the value itself is the minimum: -3.5 gives -3.5, while 2.0 or null gives 0. The maximum
        /// is fixed at 1000000000.
        /// </summary>
        public PriceIntern(int     priceFormat,
                           int     priceMultiplier,
                           double  tickSize,
                           double? value) : base(priceFormat,
                                                 priceMultiplier,
                                                 tickSize,
                                                 value,
                                                 Math.Min(0, value ?? 0),
                                                 1000000000)
        {
        }
        
        /// <summary>
        /// The base keyword routes reads and writes to the inherited Value, MinValue and MaxValue
        /// rather than back into these explicit members.
        /// </summary>
        double? IPriceIntern.Value
        {
          get => base.Value;
          set => base.Value = value;
        }

        double IPriceIntern.MinValue
        {
          get => base.MinValue;
          set => base.MinValue = value;
        }

        double IPriceIntern.MaxValue
        {
          get => base.MaxValue;
          set => base.MaxValue = value;
        }

        /// <summary>
        /// Dec, Inc and FromString forward to the base unchanged, and FromString returns the base
        /// result as is.
        /// </summary>
        void IPriceIntern.Dec()
        {
            base.Dec();
        }

        void IPriceIntern.Inc()
        {
            base.Inc();
        }

        bool IPriceIntern.FromString(string text)
        {
            return base.FromString(text);
        }

        string IPriceIntern.GetPriceFormatString()
        {
            return GetPriceFormatString();
        }
    }
}
