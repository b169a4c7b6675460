using BRIRETO.Api.Values.Contracts;
using System;
using System.Collections.Generic;

namespace BRIRETO.Api.Contracts.CustomCompounds
{
    /// <summary>
    /// Describes a custom compound leg
    /// </summary>
    public sealed class CustomCompoundLeg : Legs.Leg
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="contract">Contract of the leg</param>
        /// <param name="quantity">Quantity of the leg</param>
        /// <param name="side">Side of the leg, using <see cref="Values.Orders.OrderSide"/></param>
        public CustomCompoundLeg(IContract contract, Int32 quantity, Values.Orders.OrderSide side) : base(contract, quantity)
        {
            Side = side;
        }

        /// <summary>
        /// Side of the leg, Unknown results in exception
        /// </summary>
        public Values.Orders.OrderSide Side { get; }
    }

    /// <summary>
    /// Describes a custom compound containing of <see cref="IContract"/>s with a <see cref="CompoundType"/>
    /// </summary>
    public sealed class CustomCompound
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Unique identifier</param>
        /// <param name="compoundType">Type of combined contracts</param>
        /// <param name="legs">Legs of the compound</param>
        public CustomCompound(Int32 id, CompoundType compoundType, IReadOnlyList<CustomCompoundLeg> legs)
        {
            ID = id;
            CompoundType = compoundType;
            Legs = legs ?? throw new ArgumentNullException(nameof(legs));
        }

        /// <summary>
        /// Contract ID which identifies the compound
        /// </summary>
        public Int32 ID { get; }

        /// <summary>
        /// Type of compound legs
        /// </summary>
        public CompoundType CompoundType { get; }

        /// <summary>
        /// List of contract-side-quantities which consists of the compound
        /// </summary>
        public IReadOnlyList<CustomCompoundLeg> Legs { get; }
    }
}
