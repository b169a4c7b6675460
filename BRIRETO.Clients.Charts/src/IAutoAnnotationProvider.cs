using System;
using System.Collections.Generic;
using System.Drawing;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts
{
    /// <summary>A provider added or refreshed an annotation.</summary>
    public delegate void AddAnnotationEvent(IAutoAnnotation annotation);

    /// <summary>The annotations of a provider whose tag has the given value were removed or changed.</summary>
    public delegate void AnnotationEvent(IAutoAnnotationProvider provider, string tag, object value);

    /// <summary>
    /// A source of annotations the chart places by itself (time lines, orders and fills, strategy
    /// signals). The chart clones a provider per history series, keeps its settings in the profile's
    /// AutoAnnotationStorage and asks it for the annotations of the visible time range.
    /// </summary>
    public interface IAutoAnnotationProvider
    {
        string Name { get; }
        IEnumerable<string> TagNames { get; }
        HistoryTimeSeries History { get; set; }
        bool MasterOnly { get; }
        IEnumerable<IAutoAnnotation> Get(DateTime from, DateTime to, Timeframe timeframe, TimeSpan timeAlignment);
        IAutoAnnotationProvider Clone();
        void Activate();
        void Deactivate();
        event EventHandler Changed;
        event AddAnnotationEvent Add;
        event AnnotationEvent Remove;
        event AnnotationEvent AnnotationChanged;
    }

    /// <summary>One annotation: where it stands, what it shows and the drawing object that shows it.</summary>
    public interface IAutoAnnotation
    {
        DateTime Point { get; }
        double Price { get; }
        string Text { get; }
        string Tooltip { get; }
        string AnchorTo { get; }
        Color BackColor { get; }
        Color ForeColor { get; }
        IAutoAnnotationProvider Provider { get; }
        object GetTag(string name);
        DrawingObject CreateContainer();
    }
}
