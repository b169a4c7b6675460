using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BRIRETO.Api.Contracts.CustomCompounds
{
    /// <summary>
    /// Custom compound leg template which can be converted to <see cref="CustomCompoundLeg">
    /// when passed to the server, so only contract ID, quantity and side are contained in the template 
    /// </summary>
    public sealed class CustomCompoundLegTemplate
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="contractID">ID of the contract of the leg, prefer using <see cref="IClient.ContractManager"/>'s #GetContract methods to obtain a contract</param>
        /// <param name="side">Side of the leg, must be valid and not None</param>
        /// <param name="quantity">Quantity of the leg, must be at least 1</param>
        public CustomCompoundLegTemplate(ContractID contractID, OrderSide side, Int32 quantity)
        {
            if (!GFEnum.IsDefined(side) || side == OrderSide.None)
                throw new InvalidEnumArgumentException(nameof(side), (Int32) side, typeof(OrderSide));
            if (quantity <= 0)
                throw new ArgumentOutOfRangeException(nameof(quantity));

            ContractID = contractID ?? throw new ArgumentNullException(nameof(contractID));
            Side = side;
            Quantity = quantity;
        }

        /// <summary>
        /// Contract ID of the leg
        /// </summary>
        public ContractID ContractID { get; }

        /// <summary>
        /// Side of the leg, using <see cref="OrderSide"/>
        /// </summary>
        public OrderSide Side { get; }

        /// <summary>
        /// Quantity of the leg which must be at least 1
        /// </summary>
        public Int32 Quantity { get; }

        public override String ToString()
        {
            return $"{nameof(ContractID)}:{ContractID};" + $"{nameof(Side)}:{Side};" + $"{nameof(Quantity)}:{Quantity}";
        }
    }

    /// <summary>
    /// Template of a custom compound which consists of <see cref="CustomCompoundLegTemplate">s of at least two legs
    /// </summary>
    /// <seealso cref="CustomCompoundLeg"/>
    /// <seealso cref="CustomCompoundLegTemplate" />
    public sealed class CustomCompoundTemplate
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="compoundType">Valid compound type to be used instead of the default value of <see cref="CompoundType.Customer"/></param>
        /// <param name="legs">List of compound legs, at least two legs must be defined</param>
        public CustomCompoundTemplate(CompoundType compoundType, IReadOnlyList<CustomCompoundLegTemplate> legs)
        {
            if (!GFEnum.IsDefined(compoundType) || compoundType == CompoundType.Unknown)
                throw new InvalidEnumArgumentException(nameof(compoundType), (Int32) compoundType, typeof(CompoundType));

            CompoundType = compoundType;
            Legs = legs ?? throw new ArgumentNullException(nameof(legs));
            if (legs.Count < 2)
                throw new ArgumentException("Must define at least two legs", nameof(legs));
        }

        /// <summary>
        /// Type of combined contracts
        /// </summary>
        public CompoundType CompoundType { get; }

        /// <summary>
        /// List of contract-side-quantities which consists of the compound
        /// </summary>
        public IReadOnlyList<CustomCompoundLegTemplate> Legs { get; }

        public override String ToString()
        {
            return $"{nameof(CompoundType)}:{CompoundType};" + "Legs:" + String.Join(",", Legs);
        }
    }
}
