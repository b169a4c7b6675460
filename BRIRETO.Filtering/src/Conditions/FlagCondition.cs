/*
 * Extends enum conditions for flag enums with exact-match and any-flag tests and their negations.
 * Parsing of the comma-separated values is inherited, and every operation derives from
 * EnumOperation, so the inherited CreateFilter accepts it.
 */
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;

namespace BRIRETO.Filtering.Conditions
{
    public class FlagCondition<T, TEnum> : EnumCondition<T, TEnum>
    {
        public FlagCondition(FieldProvider<T> fieldProvider, FieldWrapper<T, TEnum> field) : base(fieldProvider, field)
        {
        }

        /// <summary>
        /// Is here is this class's own nested Is, not the enum one, so "is" means an exact flag
        /// combination.
        /// </summary>
        public override IEnumerable<Operation> Operations => new Operation[]
        { Singleton<Is>.Instance, Singleton<AnyFlag>.Instance, Singleton<IsNotFlag>.Instance, Singleton<NotAnyFlag>.Instance };

        private class Is : EnumOperation
        {
            public override Filter<TEnum> Create(List<TEnum> values)
            {
                // An empty selection falls back to NoFilter before any flag filter is built.
                if (values.Count == 0)
                {
                    return NoFilter<TEnum>.Instance;
                }

                return new ExactFlagFilter<TEnum>(values);
            }

            public override string Text => "is";
        }

        private class AnyFlag : EnumOperation
        {
            public override Filter<TEnum> Create(List<TEnum> values)
            {
                if (values.Count == 0)
                {
                    return NoFilter<TEnum>.Instance;
                }

                return new AnyFlagFilter<TEnum>(values);
            }

            public override string Text => "any";
        }

        private class NotAnyFlag : AnyFlag
        {
            public override Filter<TEnum> Create(List<TEnum> values)
            {
                // Negation wraps the base result, so "is not any" with no values gives the negated
                // NoFilter.
                return base.Create(values).Negate();
            }

            public override string Text => "is not any";
        }

        private class IsNotFlag : Is
        {
            public override Filter<TEnum> Create(List<TEnum> values)
            {
                return base.Create(values).Negate();
            }

            public override string Text => "is not";
        }
    }
}
