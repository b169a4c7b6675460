/*
 * User subclass that adds an admin flag, contact text and a password expiration date. It always
 * passes true for IsOnline to the base. The base null-checks the name, but nothing checks the
 * contact.
 */
using System;

namespace BRIRETO.Api.Users
{
    public sealed class CurrentUser: User
    {
        public CurrentUser(
            UserID id,
            string name,
            string contact,
            bool isAdmin,
            DateTime passwordExpirationDate
            )
            : base(id, name, true)
        {
            IsAdmin = isAdmin;
            PasswordExpirationDate = passwordExpirationDate;
            Contact = contact;
        }

        public bool IsAdmin { get; }
        public DateTime PasswordExpirationDate { get; }
        public string Contact { get; }
    }
}
