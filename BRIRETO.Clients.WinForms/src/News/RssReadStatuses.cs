/*
 * Tracks which news items count as read, either one by one or for a whole feed, using two sets of
 * IDs kept in memory. MarkAsRead and MarkAsReadFeed record IDs, and SetRead then sets an item's
 * Read flag from them.
 */
using BRIRETO.Clients.WinForms.Classes.Tools;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.News
{
    public class RssReadStatuses
    {
        private readonly Set<string> _itemReadStatuses = new Set<string>();
        private readonly Set<string> _feedReadStatuses = new Set<string>();

        public void SetRead(NewsItem item)
        {
            // An item is read if its own RssID or its feed's RssFeedID has been recorded.
            item.Read = _itemReadStatuses.Contains(item.RssID) ||
                        _feedReadStatuses.Contains(item.RssFeedID);
        }

        public void MarkAsRead(IEnumerable<NewsItem> items)
        {
            foreach (var item in items)
            {
                item.Read = true;

                // Read is set at once here, whether or not the ID was already recorded.
                if (!_itemReadStatuses.Contains(item.RssID))
                {
                    _itemReadStatuses.Add(item.RssID);
                }
            }
        }

        public void MarkAsReadFeed(NewsItem item)
        {
            // Only the feed ID is recorded; this item's Read flag changes only when SetRead is
            // called on it.
            if (!_feedReadStatuses.Contains(item.RssFeedID))
            {
                _feedReadStatuses.Add(item.RssFeedID);
            }
        }
    }
}
