/*
 * Immutable exchange record whose ID and name are required and null-checked, while IsPaidData is a
 * plain flag.
 */
using System;

namespace BRIRETO.Api.Exchanges
{
    public sealed class Exchange : IComparable
    {
        public Exchange(ExchangeID id,
            string name,
            bool isPaidData)
        {
            ID = id ?? throw new ArgumentNullException(nameof(id));
            Name = name ?? throw new ArgumentNullException(nameof(name));

            IsPaidData = isPaidData;
        }

        public ExchangeID ID { get; }
        public string Name { get; }
        public bool IsPaidData { get; }

        /// <summary>
        /// Ordering depends on the ID alone, and a non-Exchange argument is passed to ID.CompareTo
        /// as null.
        /// </summary>
        public int CompareTo(object obj) => ID.CompareTo((obj as Exchange)?.ID);

        public override string ToString() => Name;
    }
}
