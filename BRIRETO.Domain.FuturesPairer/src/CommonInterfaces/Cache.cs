using System.Collections.Concurrent;

namespace BRIRETO.Domain.FuturesPairer.CommonInterfaces
{
    /// <summary>
    /// A Cache item provides a product-specific way to compute it's key.
    /// </summary>
    public interface CacheItem<out TKey>
    {
        TKey Key { get; }
    }

    /// <summary>
    /// Stores specific type fo cache items in a certain storage.
    /// </summary>
    public interface Cache<in TKey, TItem>
        where TItem : CacheItem<TKey>
    {
        TItem Get(TKey key);
        void Set(TItem item);
    }
}
