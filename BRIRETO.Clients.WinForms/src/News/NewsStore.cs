/*
 * Keeps one news list per watched security and symbol pair and refreshes all of them from two
 * groups of providers, on a timer and on demand. Subscribe creates a list and starts the timer for
 * the first pair, or queues an immediate refresh for later ones. Unsubscribe stops the timer and
 * stops listening for feed list changes when the last pair goes. Each refresh collects top-news
 * items once, filters them for each pair, asks each enabled per-instrument provider, keeps only
 * items not already in that pair's list, passes the new ones to the read-status store and raises
 * NewsReceived with them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using BRIRETO.Clients.WinForms.News.Providers;
using BRIRETO.Collections.Dictionaries;
using BRIRETO.WinForms.Controls;

namespace BRIRETO.Clients.WinForms.News
{
    public class NewsStore
    {
        // ReSharper disable once InconsistentNaming
        internal static readonly InvokeControl InvokeControl = Singleton<InvokeControl>.Instance;
        private readonly RssReadStatuses _readStatuses;
        /// <summary>
        /// As a struct it compares field by field, so two subscriptions with the same security and
        /// symbol are the same dictionary key.
        /// </summary>
        private struct Subscription
        {
            public string Security;
            public string Symbol;
        }
        private static NewsStore _instance;
        private readonly SafeDictionary<Subscription, List<NewsItem>> _subscriptions = new SafeDictionary<Subscription, List<NewsItem>>();
        private readonly List<INewsProvider> _providers = new List<INewsProvider>();
        public event EventHandler<NewsEventArgs> NewsReceived;
        /// <summary>
        /// Null whenever there are no subscriptions, which also makes Update do nothing.
        /// </summary>
        private Timer _feedUpdateTimer;
        /// <summary>
        /// Lets only one DoUpdate run at a time, whether it starts from the timer or from the
        /// thread pool.
        /// </summary>
        private readonly object _sync = new object();
        private readonly List<ITopNewsProvider> _topNewsProviders = new List<ITopNewsProvider>();

        private NewsStore()
        {
            _topNewsProviders.Add(new DowJonesProvider());
            _topNewsProviders.Add(new TopNewsProvider());
            _providers.Add(new YahooNewsProvider());
            _providers.Add(new GoogleNewsProvider());
            _readStatuses = new RssReadStatuses();
        }


        public void MarkAsRead(NewsItem item)
        {
            MarkAsRead(new List<NewsItem>{item});
        }

        public void MarkAsRead(List<NewsItem> item)
        {
            _readStatuses.MarkAsRead(item);
        }

        public void MarkAsReadFeed(NewsItem item)
        {
            _readStatuses.MarkAsReadFeed(item);
        }

        /// <summary>
        /// Lazily yields the top-news providers first and then the per-instrument providers, each
        /// time it is enumerated.
        /// </summary>
        public IEnumerable<INewsProvider> Providers
        {
            get
            {
                foreach (var topNewsProvider in _topNewsProviders)
                    yield return topNewsProvider;

                foreach (var provider in _providers)
                    yield return provider;
            }
        }

        public static NewsStore Instance
        {
            get { return _instance ?? (_instance = new NewsStore()); }
        }

        /// <summary>
        /// A null or empty security passes every item from every list. Otherwise an item passes
        /// only when its Securities list contains that security, so items whose Securities is null
        /// are left out.
        /// </summary>
        public void ForeachItem(Action<List<NewsItem>> action, string security)
        {
            var joined = new List<NewsItem>();
            foreach (var el in _subscriptions.CopyValues)
            {
                lock (el)
                foreach (var item in el)
                {
                    if ((string.IsNullOrEmpty(security) || (item.Securities != null && item.Securities.Contains(security))) && !joined.Contains(item))
                    {
                        joined.Add(item);
                    }
                }
            }
            action(joined);
        }

        public void Subscribe(string security, string symbol)
        {
            var sub = new Subscription { Symbol = symbol, Security = security };
            // Repeated subscriptions to the same pair are ignored, so they neither reset the list
            // nor start extra refreshes.
            if (!_subscriptions.ContainsKey(sub))
            {
                _subscriptions.Add(new Subscription { Symbol = symbol, Security = security }, new List<NewsItem>());
                // The new timer fires at once. Later subscriptions queue one extra refresh so the
                // new pair gets news without waiting a full interval.
                if (_subscriptions.Count == 1)
                {
                    StartActivity();
                }
                else
                {
                    ThreadPool.QueueUserWorkItem(DoUpdate);
                }
            }
        }

        public void Unsubscribe(string security, string symbol)
        {
            _subscriptions.Remove(new Subscription { Symbol = symbol, Security = security });
            if (_subscriptions.Count == 0)
            {
                StopActivity();
            }
        }

        public void Update()
        {
            // Due time 0 makes the timer fire at once and then keep its normal period.
            _feedUpdateTimer?.Change(0, NewsPluginStorage.Instance.FeedUpdateInterval);
        }

        private void StartActivity()
        {
            if (_feedUpdateTimer == null)
            {
                _feedUpdateTimer = new Timer(DoUpdate, null, 0, NewsPluginStorage.Instance.FeedUpdateInterval);
            }

            // StopActivity removes this handler, so every start is matched by exactly one removal.
            NewsPluginStorage.Instance.DataFeedListChanged += DataFeedListChanged;
        }

        private void DataFeedListChanged(object sender, EventArgs eventArgs)
        {
            ThreadPool.QueueUserWorkItem(DoUpdate);
        }

        private void StopActivity()
        {
            NewsPluginStorage.Instance.DataFeedListChanged -= DataFeedListChanged;
            if (_feedUpdateTimer != null)
            {
                _feedUpdateTimer.Dispose();
                _feedUpdateTimer = null;
            }
        }

        private void OnNewsReceived(List<NewsItem> news)
        {
            // Raised on the timer or thread-pool thread that ran the refresh, not on the UI
            // thread.
            NewsReceived?.Invoke(this, new NewsEventArgs(news));
        }

        private void DoUpdate(object state)
        {
            // Waits up to 5000 ms for a running refresh. If that refresh still holds the lock,
            // this run is dropped, not queued.
            if (!Monitor.TryEnter(_sync, 5000))
            {
                return;
            }
            try
            {
                var topNewsItems = new List<NewsItem>();
                // Iterates the result of CopyDictionary instead of the live dictionary, which
                // Subscribe and Unsubscribe change while this runs on a worker thread.
                var subscriptions = _subscriptions.CopyDictionary();
                foreach (var topNewsProvider in _topNewsProviders)
                {
                    // A top-news provider is asked only when it is entitled and enabled, and its
                    // errors are swallowed so one failing source doesn't stop the others.
                    if (topNewsProvider.Entitled && NewsPluginStorage.Instance.IsEnabled(topNewsProvider.Name))
                        try
                        {
                            topNewsItems.AddRange(topNewsProvider.Search());
                        }
                        catch
                        {
                        }
                }

                foreach (var subscription in subscriptions)
                {
                    var informer = subscription.Key;
                    var newsItems = subscription.Value;
                    // Stays null for a subscription with no security.
                    List<string> securities = null;
                    if (!string.IsNullOrEmpty(informer.Security))
                        securities = new List<string>{informer.Security};

                    var collected = new List<NewsItem>();
                    foreach (var item in topNewsItems)
                    {
                        if (!newsItems.Contains(item) && Filter(item, informer))
                        {
                            lock (newsItems) newsItems.Add(item);
                            item.Securities = item.Securities == null || securities == null ? securities ?? item.Securities : item.Securities.Union(securities).ToList();
                            collected.Add(item);
                        }
                    }

                    foreach (var newsProvider in _providers)
                    {
                        try
                        {
                            if (NewsPluginStorage.Instance.IsEnabled(newsProvider.Name))
                            {
                                foreach (var item in newsProvider.Search(informer.Security, informer.Symbol))
                                {
                                    if (!newsItems.Contains(item))
                                    {
                                        // Items from GoogleNewsProvider are also skipped when the
                                        // list already holds one with the same date, feed ID and
                                        // title, even though Contains found no match.
                                        if (item.Provider?.GetType() == typeof(GoogleNewsProvider))
                                        {
                                            if (newsItems.OptionFind(o => o.Date == item.Date && o.RssFeedID == item.RssFeedID && o.Title == item.Title).IsSome)
                                                continue;
                                        }
                                        item.Securities = securities;
                                        lock (newsItems) newsItems.Add(item);
                                        collected.Add(item);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // The event is raised only when something new came in, and each new item goes
                    // through SetRead first.
                    if (collected.Count > 0)
                    {
                        collected.ForEach(n => 
                        {
                            _readStatuses.SetRead(n);
                        });
                        OnNewsReceived(collected);
                    }
                }
            }
            catch (Exception)
            {

            }

            // Reached even after a failure, because the catch above swallows every exception, so
            // the lock is always released.
            Monitor.Exit(_sync);
        }

        private bool Filter(NewsItem item, Subscription sub)
        {
            // A subscription without a security accepts every top-news item.
            if (string.IsNullOrEmpty(sub.Security))
                return true;
            // The security matches as a substring of the upper-cased title or description, so "ibm
            // shares rise" matches security "IBM".
            return (item.Title?.ToUpper().Contains(sub.Security) ?? false)
                || (item.Description?.ToUpper().Contains(sub.Security) ?? false)
                || CheckSymbol(item.Title, sub.Symbol)
                || CheckSymbol(item.Description, sub.Symbol);
        }

        private bool CheckSymbol(string p, string symbol)
        {
            // The symbol needs at least one non-word character on each side. For example, "Buy
            // AAPL now" matches symbol AAPL, but "AAPL up" does not, because nothing comes before
            // it.
            return p != null && Regex.IsMatch(p, @"\W+" + Regex.Escape(symbol ?? string.Empty) + @"\W+");
        }
    }
}
