/*
 * Builds an immutable description of an allocation block from a name, an allocation rule and a
 * non-empty list of item templates with distinct accounts. The constructor runs every check before
 * it assigns any field, so no half-built template exists. Create turns a live IAllocationBlock
 * into this form and passes it through the same checks. CompareTo orders templates by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BRIRETO.Api.Values.AllocBlock;

namespace BRIRETO.Api.Allocation
{
    public sealed class AllocationBlockTemplate : IComparable
    {
        public AllocationBlockTemplate(string name, AllocationRule rule, IReadOnlyList<AllocationBlockItemTemplate> items)
        {
            // Checks run in a fixed order: rule, then items for null, empty and duplicates, then
            // name. A bad rule or item list is reported even when name is also null.
            if (!GFEnum.IsDefined<AllocationRule>(rule))
                throw new InvalidEnumArgumentException(nameof(rule), (int)rule, typeof(AllocationRule));
            if (items == null)
                throw new ArgumentNullException(nameof(items));
            if (items.Count == 0)
                throw new ArgumentException("Value cannot be an empty collection.", nameof(items));
            // Counts the items left once those whose AccountIDs compare equal under == are merged,
            // then compares that with the full count. Example: three items where the first and
            // third IDs compare equal give 3 against 2, so the constructor throws.
            if (items.Count != items.Distinct((a, b) => a.AccountID == b.AccountID).Count())
                throw new ArgumentException("Value items contains duplicate account");

            Name = name ?? throw new ArgumentNullException(nameof(name));
            Rule = rule;
            Items = items;
        }

        /// <summary>
        /// Builds one item template from each of the block's Items values, keeping the account's ID
        /// and the lots. The constructor then validates the result again, so a block with no items
        /// or zero lots throws here.
        /// </summary>
        public static AllocationBlockTemplate Create(IAllocationBlock allocationBlock)
        {
            return new AllocationBlockTemplate(allocationBlock.Name, allocationBlock.Rule, allocationBlock.Items.Values
                .Select<IAllocationBlockItem, AllocationBlockItemTemplate>(abi => new AllocationBlockItemTemplate(abi.Account.ID, abi.Lots)).ToList());
        }

        public string Name { get; }
        public AllocationRule Rule { get; }
        public IReadOnlyList<AllocationBlockItemTemplate> Items { get; }
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Returning 1 for null sorts null before any template. An obj that is not an
        /// AllocationBlockTemplate throws InvalidCastException at the cast. Names are compared with
        /// string.CompareTo, which is culture-sensitive.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;
            var other = (AllocationBlockTemplate)obj;
            return Name.CompareTo(other.Name);
        }
    }
}
