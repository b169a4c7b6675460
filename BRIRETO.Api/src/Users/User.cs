/*
 * Immutable user record with ID, name and online flag. ToString returns the name, and CompareTo
 * orders by ID only.
 */
using System;

namespace BRIRETO.Api.Users
{
    /// <summary>
    ///     Represents a user.
    /// </summary>
    public class User: IComparable
    {
        public User(
            UserID id, 
            string name,
            bool isOnline
            )
        {
            // ID is stored without a null check, unlike name, and CompareTo dereferences it.
            ID = id;
            Name = name ?? throw new ArgumentNullException(nameof(name));
            IsOnline = isOnline;
        }

        public UserID ID { get; }
        public string Name { get; }
        public bool IsOnline { get; }

        public override string ToString() => Name;

        public int CompareTo(object obj) => ID.CompareTo((obj as User)?.ID);
    }
}
