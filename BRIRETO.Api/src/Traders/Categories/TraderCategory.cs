/*
 * Immutable trader category with a required ID and name. ToString returns the name, and no
 * ordering or custom equality is defined.
 */
using System;

namespace BRIRETO.Api.Traders.Categories
{
    /// <summary>
    ///     Represents the trader category.
    /// </summary>
    public sealed class TraderCategory
    {
        public TraderCategory(TraderCategoryID id, string name)
        {
            ID = id ?? throw new ArgumentNullException(nameof(id));
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public TraderCategoryID ID { get; }
        public string Name { get; }
        public override string ToString() => Name;
    }
}
