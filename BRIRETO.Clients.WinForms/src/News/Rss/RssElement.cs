using System;

namespace BRIRETO.Clients.WinForms.News.Rss;

/// <summary>
/// Abstract base class for RSS web elements, like RssChannel and RssItem.
/// </summary>
[Serializable]
public abstract class RssElement { }
