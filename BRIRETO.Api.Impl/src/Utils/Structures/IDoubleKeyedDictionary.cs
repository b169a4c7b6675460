using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Api.Impl.Utils.Structures
{
    internal interface IDoubleKeyedDictionary<TPrimaryKey, TSecondaryKey, TValue>
    {
        IEnumerable<TValue> Values { get; }
        int Count { get; }
        Option<TValue> Get(TPrimaryKey key);
        Option<TValue> Get(TSecondaryKey key);
        void Set(TPrimaryKey primaryKey, TSecondaryKey secondaryKey, TValue value);
        void Add(TPrimaryKey primaryKey, TSecondaryKey secondaryKey, TValue value);
        void Remove(TPrimaryKey primaryKey, TSecondaryKey secondaryKey);
        bool ContainsKey(TPrimaryKey id);
        void Clear();
    }
}
