/*
 * Builds a custom compound from a client template. It resolves each leg's contract ID through the
 * contract store and keeps the leg's side and quantity in template order.
 */
using System.Linq;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Compounds;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using CustomCompoundTemplate = BRIRETO.Api.Contracts.CustomCompounds.CustomCompoundTemplate;

namespace BRIRETO.Api.Impl.Orders
{
    internal class CreateCompound : ICreateCompound
    {
        private readonly IContracts _contracts;
        private readonly ICreateContract _createContract;

        public CreateCompound(IContracts contracts, ICreateContract createContract)
        {
            _contracts = contracts;
            _createContract = createContract;
        }

        public CustomCompound Create(CustomCompoundTemplate template)
        {
            // A leg whose contract ID is not found gets a null contract through ValueUnsafe rather
            // than raising an error.
            return new CustomCompound(0, template.CompoundType,
                template.Legs.Select(l => new CustomCompoundLeg(_contracts.Get(l.ContractID).ValueUnsafe(), l.Side,
                        l.Quantity))
                    .ToList(), _createContract);
        }
    }
}
