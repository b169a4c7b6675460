using System;

namespace BRIRETO.Clients.WinForms.News.Rss;

/// <summary>
/// Includes the item in one or more categories.
/// </summary>
[Serializable]
public class RssCategory : RssElement {
    /// <summary>
    /// The comma separated list of category names.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Identifies the categorization taxonomy. This is a string identifying a category taxonomy system. 
    /// It may include a domain name, a materialized pathname, and/or a namespace name.
    /// </summary>
    public string Domain { get; set; }
}
