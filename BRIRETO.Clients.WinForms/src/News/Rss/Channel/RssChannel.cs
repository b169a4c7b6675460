/*
 * Describes one channel and its items for display in a property grid. Each value is stored in a
 * hidden settable property, and a read-only twin with a display name and description exposes it,
 * so the grid shows labelled values that can't be edited there. Values without a twin, such as the
 * image, rating, docs, time-to-live, categories, skip flags and items, stay out of the grid and
 * are used from code only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BRIRETO.Clients.WinForms.News.Rss.Channel;

/// <summary>
/// An RSS channel.
/// </summary>
[Serializable]
public class RssChannel : RssElement {
    /// <summary>
    /// Same fallback order as RssItem.ToString, written with null-coalescing: only null moves on,
    /// so an empty Title is returned as is.
    /// </summary>
    public override string ToString() {
        return Title ?? Description ?? "RssChannel";
    }

    #region Common properties

    /// <summary>
    /// The name of the channel. It's how people refer to your service.
    /// If you have an HTML website that contains the same information as your RSS file, the
    /// title of your channel should be the same as the title of your website.
    /// </summary>
    [Browsable(false)]
    public string Title { get; set; }

    /// <summary>
    /// The name of the channel. It's how people refer to your service.
    /// If you have an HTML website that contains the same information as your RSS file, the
    /// title of your channel should be the same as the title of your website.
    /// </summary>
    [DisplayName("Name"), Description("The name of the channel")]
    [Browsable(true)]
    public string TitleInfo => this.Title;

    /// <summary>
    /// The URL to the HTML website corresponding to the channel.
    /// </summary>
    [Browsable(false)]
    public Uri Link { get; set; }

    /// <summary>
    /// Maps a null Link to an empty string; otherwise it shows the Uri's text form.
    /// </summary>
    [DisplayName("Website URL"), Description("URL of the website named in the title")]
    [Browsable(true)]
    public string URLInfo => this.Link?.ToString() ?? string.Empty;

    /// <summary>
    /// Phrase or sentence describing the channel.
    /// </summary>
    [Browsable(false)]
    public string Description { get; set; }

    /// <summary>
    /// Like the other twins it simply forwards the stored value, so it is null while Description is
    /// unset.
    /// </summary>
    [DisplayName("Description"), Description("Description of the channel")]
    [Browsable(true)]
    public string DescInfo => this.Description;

    /// <summary>
    /// The language the channel is written in.
    /// </summary>
    [Browsable(false)]
    public string Language { get; set; }

    [DisplayName("Language"), Description("Language the channel is written in")]
    [Browsable(true)]
    public string LanguageInfo => this.Language;

    #endregion Common properties

    #region Optional properties

    /// <summary>
    /// Information about a gif or jpeg image that can be displayed with the channel.
    /// </summary>
    [Browsable(false)]
    public RssImage Image { get; set; }

    /// <summary>
    /// Copyright notice for content in the channel.
    /// </summary>
    [Browsable(false)]
    public string Copyright { get; set; }

    /// <summary>
    /// Carries no Browsable attribute, yet it is still shown like the other twins, since public
    /// properties are browsable by default.
    /// </summary>
    [Description("Copyright notice for content in the channel"), DisplayName("Copyright information")]
    public string CopyrightInfo => Copyright;

    /// <summary>
    /// The email address of the managing editor.
    /// </summary>
    [Browsable(false)]
    public string ManagingEditor { get; set; }

    [DisplayName("Managing editor"), Description("The email address of the managing editor of the channel, the person to contact for editorial inquiries")]
    [Browsable(true)]
    public string ManagingEditorInfo => this.ManagingEditor;

    /// <summary>
    /// The email address of the channels webmaster.
    /// </summary>
    [Browsable(false)]
    public string WebMaster { get; set; }

    [DisplayName("Webmaster"), Description("The email address of the webmaster for the channel")]
    [Browsable(true)]
    public string WebMasterInfo => this.WebMaster;

    /// <summary>
    /// The PICS rating for the channel.
    /// </summary>
    [Browsable(false)]
    public string Rating { get; set; }

    /// <summary>
    /// The publication date for the content in the channel.
    /// </summary>
    [Browsable(false)]
    public DateTime PubDate { get; set; }

    /// <summary>
    /// Returns PubDate exactly as it was set; unlike RssItem.PubDate, this class does no time-zone
    /// conversion.
    /// </summary>
    [DisplayName("Publication date"), Description("The publication date for the content in the channel, expressed as the coordinated universal time (UTC)")]
    [Browsable(true)]
    public DateTime PubDateInfo => this.PubDate;

    /// <summary>
    /// The last time the content of the channel changed.
    /// </summary>
    [Browsable(false)]
    public DateTime LastBuildDate { get; set; }

    [DisplayName("Last build date"), Description("The date-time the last time the content of the channel changed, expressed as the coordinated universal time (UTC)")]
    [Browsable(true)]
    public DateTime LastBuildDateInfo => LastBuildDate;

    [Browsable(false)]
    public string Generator { get; set; }

    [DisplayName("Generator"), Description("A string indicating the program used to generate the channel")]
    [Browsable(true)]
    public string GeneratorInfo => this.Generator;

    /// <summary>
    /// Has no displayed twin, so it appears nowhere in the grid.
    /// </summary>
    [Browsable(false)]
    public string Docs { get; set; }

    /// <summary>
    /// Channel time-to-live in minutes.
    /// </summary>
    [Browsable(false)]
    public int TimeToLive { get; set; }

    /// <summary>
    /// Zero or more categories to which this channel are assigned.
    /// </summary>
    [Browsable(false)]
    public IList<RssCategory> Categories { get; } = new System.Collections.ObjectModel.Collection<RssCategory>();

    /// <summary>
    /// Starts as seven false flags; the setter accepts any array, including null or one of another
    /// length, with no check.
    /// </summary>
    [Browsable(false)]
    public bool[] SkipDays { get; set; } = new bool[7];

    /// <summary>
    /// Starts as twenty-four false flags and, like SkipDays, can be replaced without a length
    /// check.
    /// </summary>
    [Browsable(false)]
    public bool[] SkipHours { get; set; } = new bool[24];

    #endregion Optional properties

    #region Items

    /// <summary>
    /// Created with the channel and get-only, so callers add and remove items but can't swap the
    /// list or set it to null.
    /// </summary>
    [Browsable(false)]
    public IList<RssItem> Items { get; } = new List<RssItem>();

    #endregion Items
}
