/*
 * The chart-side names of the NinjaTrader script API that the scripts and the API classes here
 * use: how a plot is drawn, which price scale an object uses, the drawing-object interfaces that
 * the Draw* methods return, and the members the partial chart classes leave to this file.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart
{
    /// <summary>How a plot's values are drawn; the chart draws Bar as columns, Dot as points, the rest as lines.</summary>
    public enum PlotStyle { Bar, Block, Cross, Dot, Hash, HLine, Line, Square, TriangleDown, TriangleUp }

    /// <summary>The price scale a chart object is drawn against.</summary>
    public enum ScaleJustification { Left, Right, Overlay }

    public interface IDrawObject
    {
        DrawType DrawType { get; }
        bool Locked { get; set; }
        string Tag { get; }
        bool UserDrawn { get; }
    }

    public interface IText : IDrawObject
    {
        string Text { get; set; }
    }

    public interface IDrawObjects
    {
        int Count { get; }
    }

    public abstract partial class ChartObject
    {
        public virtual void Dispose()
        {
        }
    }

    public abstract partial class ChartStyle
    {
        public virtual void Dispose()
        {
            Pen?.Dispose();
            Pen2?.Dispose();
        }
    }

    public partial class FibonacciLevel
    {
        public object Clone() => MemberwiseClone();
    }
}
