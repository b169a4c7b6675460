using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using BRIRETO.Clients.Charts.Expressions;

namespace BRIRETO.Clients.Charts.Details.Lines
{
    /// <summary>Where a line's text stands: below or above the line.</summary>
    public enum LineTextAlignment
    {
        Lower,
        Upper
    }

    /// <summary>What a horizontal line writes beside itself.</summary>
    public enum LineTextMode
    {
        None,
        CustomText,
        CurrentValue,
        CustomTextAndCurrentValue
    }

    /// <summary>A band of a trend channel: its upper or lower line.</summary>
    public enum TrendLevel
    {
        Up,
        Down
    }

    /// <summary>A drawing made of lines that expressions can read by name.</summary>
    public interface ILineProvider
    {
        /// <summary>Names of the lines, such as "Line(3)".</summary>
        IEnumerable<ExpressionName> LineNames { get; }

        /// <summary>A line as (bar index, value) of its start and end: Location and (Right, Bottom).</summary>
        RectangleF GetLine(int index);
    }

    /// <summary>A drawing whose changed settings pass to the other drawings of its group.</summary>
    public interface IGroupDrawingObject
    {
        void PropertyValueChanged(PropertyDescriptor pd);
    }
}
