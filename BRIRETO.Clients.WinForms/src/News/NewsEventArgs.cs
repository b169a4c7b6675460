/*
 * Event data that carries a list of news items to event handlers.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.News
{
    public class NewsEventArgs : EventArgs
    {
        /// <summary>
        /// Items stays null when this constructor is used.
        /// </summary>
        public NewsEventArgs() { }
        public NewsEventArgs(List<NewsItem> items)
        {
            Items = items;
        }

        public List<NewsItem> Items { get; }
    }
}
