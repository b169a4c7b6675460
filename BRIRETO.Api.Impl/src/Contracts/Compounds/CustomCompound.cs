/*
 * Describes a user-built compound as a compound type plus its legs, and turns it into a domain
 * Contract through the injected ICreateContract. The legs are rewrapped as plain Leg objects, and
 * the first leg's base contract supplies the shared product details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Contracts.Base;
using BRIRETO.Api.Impl.Contracts.Legs;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Domain.Common;
using BRIRETO.Domain.Common.Contracts;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Contracts.Compounds
{
    internal class CustomCompound
    {
        private readonly ICreateContract _createContract;

        public int ID { get; }

        public CompoundType CompoundType { get; }
        public IReadOnlyList<CustomCompoundLeg> Legs { get; }

        internal CustomCompound(int id, CompoundType compoundType, IReadOnlyList<CustomCompoundLeg> legs, ICreateContract createContract)
        {
            _createContract = createContract;
            ID = id;
            CompoundType = compoundType;
            Legs = legs;
        }

        public Contract CreateContract() => CreateContract(_createContract, this);

        /// <summary>
        /// Needs at least one leg, because First and Min throw on an empty list.
        /// </summary>
        private static Contract CreateContract(ICreateContract createContract, CustomCompound compound)
        {
            // Symbol, price format, group, currency, exchange and trading times come from this leg
            // only. The description is its symbol, a space, and the compound type name after
            // Tools.ExpandCamelCasing.
            var firstLeg = compound.Legs.First().Contract.BaseContract;

            // Tick size and contract size are the smallest across legs: ticks of 0.25 and 0.5 give
            // 0.25. Expiration date and month are each the earliest among the legs.
            return createContract.Create(
                None,
                compound.Legs.Select(x =>
                    new Leg(x.Contract, x.Quantity, x.Weight)
                ).ToList(),
                BaseContractFactories.FromCompound(
                    firstLeg.Symbol,
                    firstLeg.PriceFormat,
                    compound.CompoundType,
                    firstLeg.ContractGroup,
                    firstLeg.Currency,
                    firstLeg.Exchange,
                    firstLeg.StartTime,
                    firstLeg.StopTime,
                    firstLeg.Symbol + " " + Tools.ExpandCamelCasing(compound.CompoundType.ToString())
                ),
                compound.Legs.Min(l => l.Contract.TickSize),
                compound.Legs.Min(l => l.Contract.ContractSize),
                0.0,
                false,
                DateTime.MaxValue,
                compound.Legs.Min(leg => leg.Contract.ExpirationDate),
                compound.Legs.Min(leg => leg.Contract.ExpirationMonth),
                ExpirationType.Regular,
                false,
                null,
                null,
                compound.CompoundType,
                ContractKind.CustomCompound,
                0,
                false);
        }

        public override string ToString()
        {
            // Joins the type and each leg with commas, then drops the trailing comma. Two legs
            // give "Type,leg1,leg2", and no legs give just the type.
            string str = CompoundType + ",";
            foreach (var leg in Legs)
                str += leg + ",";
            return str.Substring(0, str.Length - 1);
        }
    }
}
