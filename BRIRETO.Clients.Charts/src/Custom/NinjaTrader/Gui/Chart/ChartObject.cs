using System;
using System.Drawing;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart
{
    public abstract partial class ChartObject : ICloneable, IDisposable, IDrawObject
    {
        /// <summary>
        /// This parameter indicates if the Y axis is adjusted automatically to fit 
        /// the values of the object placed on this bar period.
        /// </summary>
        public bool AutoScale { get; set; }

        /// <summary>
        /// This value indicates whether the object will be added as default item in the 
        /// Global Objects section. If true, this object is an explicit global object because it is always present on all other charts.
        /// Also, when an object is moved on a chart, with AddGlobalAsDefault == true, the object will always be moved on all other charts.
        /// If false, when an object is moved on a chart, the object will be moved on all other charts that contain a visible object of an already explicit global object.
        /// </summary>
        public bool AddGlobalAsDefault { get; set; }

        /// <summary>
        /// This parameter indicates the bar number that the chart was created on.
        /// </summary>
        public int CreatedOnBar { get; set; }

        /// <summary>
        /// This parameter indicates the time (date) that the chart was created on.
        /// </summary>
        public DateTime CreatedOnTime { get; set; }

        /// <summary>
        /// This parameters indicates the type of the draw object.
        /// </summary>
        public DrawType DrawType { get; private set; }

        /// <summary>
        /// This value determines the instrument the draw object will be visible on when moving between instruments.
        /// </summary>
        public string InstrumentOnCopyPaste { get; set; }

        /// <summary>
        /// This parameter indicates the time (date) that the chart was last seen.
        /// </summary>
        public DateTime LastSeen { get; set; }

        /// <summary>
        /// This parameter indicates if the object is locked on the platform chart, locked objects cannot be 
        /// moved by the end user.
        /// </summary>
        public bool Locked { get; set; }

        /// <summary>
        /// This parameter indicates the index number of the chart panel that the indicator this 
        /// is placed with is plotted on. Value zero represents the common price panel 1 and 
        /// all higher values represent other separate panels.
        /// </summary>
        public int Panel { get; set; }

        /// <summary>
        /// This parameter indicates if the object should be deleted on the platform chart 
        /// when the chart is reloaded or closed for the current trading session. If disabled, 
        /// the object will not be deleted for the current trading session.
        /// </summary>
        public bool Persist { get; set; }

        /// <summary>
        /// This value represents the side of the chart where the y axis scale prices are drawn. 
        /// By default the platform draws the scale to the left of the chart.
        /// </summary>
        public virtual ScaleJustification ScaleJustification { get; set; }

        /// <summary>
        /// This parameter indicatest whether the end user will be allowed to select this object. 
        /// If disabled, the end user cannot select the object, but will see the outline of the object when they are less than 4 pixels away from the object.
        /// </summary>
        public bool Selectable { get; set; }

        /// <summary>
        /// This parameter indicates if the object will be separated from other objects when grouping Z-order, i.e. it will be drawn on top.
        /// </summary>
        public bool SeparateZOrder { get; set; }

        /// <summary>
        /// This parameter represent which bar number that the chart was created on.
        /// </summary>
        public int StartBar { get; set; }

        /// <summary>
        /// This parameter is used by the platform to denote the y axis value (price) that the object was created at.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Property Tag accessible from NS "DrawObjects".
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// This parameter is used to denote the date of the current bar.
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// This value indicates if the NinjaScript drawing code is attached to this chart object.
        /// </summary>
        public bool UserDrawn { get; private set; }

        /// <summary>
        /// This value determines the instruments the draw object will be visible on.
        /// </summary>
        public string VisibleOnInstrument { get; set; }

        /// <summary>
        /// This parameter indicates the z ordering of the object. 
        /// When drawing a platform chart will draw lower ZOrder values below higher ZOrder values.
        /// Note: This parameter will only effect drawing objects on a platform chart. 
        /// This parameter does not effect drawing objects on an indicators panel (for programmatic added chart panels).
        /// </summary>
        public virtual int ZOrder { get; set; }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        protected internal abstract bool IsOutlineVisible(ChartControl chartControl, int x, int y);

        protected internal abstract void Plot(ChartControl chartControl, Graphics graphics, bool outline);
    }
}
