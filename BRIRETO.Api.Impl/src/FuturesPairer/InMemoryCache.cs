/*
 * Single-slot cache: Set keeps one item, and Get returns that last item for any key, or the
 * default value before any Set.
 */
using BRIRETO.Domain.FuturesPairer.CommonInterfaces;

namespace BRIRETO.Api.Impl.FuturesPairer
{
    internal class InMemoryCache<KeyT, ItemT> : Cache<KeyT, ItemT>
        where ItemT : CacheItem<KeyT>
    {
        private ItemT Data;

        public ItemT Get(KeyT key)
        {
            return Data;
        }

        public void Set(ItemT item)
        {
            Data = item;
        }
    }
}
