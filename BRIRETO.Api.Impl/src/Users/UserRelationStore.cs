/*
 * Keeps users in a dictionary keyed both by ID and by name, so either key finds them. Set stores
 * each user under both keys. Get() returns all users ordered by name as a new list.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Utils.Structures;
using BRIRETO.Api.Users;
using LanguageExt;

namespace BRIRETO.Api.Impl.Users
{
    internal class UserRelationStore : IUserRelations
    {
        private readonly IDoubleKeyedDictionary<UserID, string, User> _users = new DoubleKeyedDictionary<UserID, string, User>();
        
        public IReadOnlyList<User> Get()
        {
            return _users.Values.OrderBy(user => user.Name).ToList();
        }

        public Option<User> Get(UserID id)
        {
            return _users.Get(id);
        }

        public Option<User> Get(string name)
        {
            return _users.Get(name);
        }

        public void Set(User user)
        {
            _users.Set(user.ID, user.Name, user);
        }

        public bool ContainsKey(UserID id)
        {
            return _users.ContainsKey(id);
        }

        public void Clear()
        {
            _users.Clear();
        }
    }
}
