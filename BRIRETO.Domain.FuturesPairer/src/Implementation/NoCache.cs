/*
 * A cache that stores nothing: Get always returns default(ItemT) and Set discards the item.
 */
using BRIRETO.Domain.FuturesPairer.CommonInterfaces;

namespace BRIRETO.Domain.FuturesPairer.Implementation
{
    class NoCache<KeyT, ItemT> : Cache<KeyT, ItemT> where ItemT : CacheItem<KeyT>
    {
        public ItemT Get(KeyT key)
        {
            return default(ItemT);
        }

        public void Set(ItemT item)
        {
        }
    }
}
