/*
 * Pairs a required group ID with a required display name; ordering delegates to the ID and
 * ToString returns the name.
 */
using System;

namespace BRIRETO.Api.Contracts.Groups
{
    /// <summary>
    /// Describes a contract group
    /// </summary>
    public sealed class ContractGroup : IComparable
    {
        public ContractGroup(ContractGroupID id, String name)
        {
            ID = id ?? throw new ArgumentNullException(nameof(id));
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public ContractGroupID ID { get; }

        public String Name { get; }

        public Int32 CompareTo(Object obj)
        {
            // A null or non-ContractGroup argument passes a null ID to the ID's own CompareTo.
            return ID.CompareTo((obj as ContractGroup)?.ID);
        }

        public override String ToString()
        {
            return Name;
        }
    }
}
