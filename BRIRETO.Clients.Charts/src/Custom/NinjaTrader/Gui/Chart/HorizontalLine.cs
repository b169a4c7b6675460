using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Design;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart
{
    public partial class FibonacciLevel : ICloneable
    {
        /// <summary>
        /// This parameter indicates if the level is active and to paint it on chart.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// This parameter represents the color and styling of the fibonacci level.
        /// </summary>
        public Pen Pen { get; set; }

        /// <summary>
        /// This parameter represents the color and styling of the fibonacci level.
        /// </summary>
        public SerializablePen PenSerializable { get; set; }

        /// <summary>
        /// This parameter represents the fibonacci level ratio value, the ratio value does not indicate a price.
        /// </summary>
        public double Value { get; set; }
    }

    [TypeConverter]
    [Description]
    [XmlType(TypeName = "NTLine")]
    public class Line : Charts.Details.CustomLevel, ICloneable
    {
        private static string DefaultLineName = "Line";
        private static Color DefaultLineColor = Color.Black;
        private static double DefaultLineValue  = 0;

        /// <summary>
        /// Name of plotter/line.  This is shown within the DataBox.
        /// </summary>
        public string Name { get; set; }

        public Line() : this(DefaultLineColor, DefaultLineValue, DefaultLineName)
        {

        }

        public Line(Pen pen, double value, string name) : this(pen.Color, value, name)
        {

        }

        public Line(System.Drawing.Color color, double value, string name) : base(value, color, 1, DashStyle.DashDot)
        {
            Name = name;
        }

        /// <summary>
        /// Method to create a copy of this line.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return new Line(Color, Value, Name);
        }
    }
}
