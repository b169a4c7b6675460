/*
 * Pairs a compound type with its UI legs, stored as passed rather than copied. ToApi builds the
 * API template by converting each leg in order into a new list.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts.CustomCompounds;
using BRIRETO.Api.Values.Contracts;

namespace BRIRETO.Clients.WinForms.Classes.CustomCompounds {
    public class UICustomCompoundTemplate {
        public UICustomCompoundTemplate(CompoundType compoundType, IReadOnlyList<UICustomCompoundLegTemplate> legs) {
            CompoundType = compoundType;
            Legs = legs;
        }

        public CompoundType CompoundType { get; }

        public IReadOnlyList<UICustomCompoundLegTemplate> Legs { get; }

        public CustomCompoundTemplate ToApi() {
            return new CustomCompoundTemplate(CompoundType, Legs.Select(leg => leg.ToApi()).ToList());
        }
    }
}
