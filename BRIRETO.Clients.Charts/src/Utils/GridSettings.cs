/*
 * Holds the chart grid's appearance settings: grid lines, daily separator and tick-mark line
 * styles, which directions to draw, and the label color and font. Each property is
 * XML-serializable and carries a display name, and a type converter exposes the object in property
 * editing.
 */
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Details.Lines;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BRIRETO.Clients.Charts.Utils
{
    [TypeConverter(typeof(Converters.GridSettingsConverter))]
    public class GridSettings
    {
        LineProperties _Grid = new LineProperties();
        /// <summary>
        /// The daily separator gets its own light gray, solid defaults instead of the plain line
        /// defaults.
        /// </summary>
        LineProperties _DailySeparator = new LineProperties(Color.LightGray, 2, DashStyle.Solid);
        LineProperties _TickMark = new LineProperties();

        bool _ShowHorizontal = true;
        bool _ShowVertical = true;
        bool _VisibleTickMarks = true;
        StoredColor _LabelColor = Color.Black;
        StoredFont _LabelFont = new StoredFont();

        /// <summary>
        /// Grid lines start as default line properties and are then set to light gray and solid
        /// here.
        /// </summary>
        public GridSettings()
        {
            Grid.Color = Color.LightGray;
            Grid.Style = DashStyle.Solid;
        }

        #region Serializable Properties
        [XmlSerializableAttribute()]
        [DisplayName("Grid Lines")]
        public LineProperties Grid
        {
            get { return _Grid; }
            set { _Grid = value; }
        }

        [XmlSerializableAttribute()]
        [DisplayName("Daily Separator")]
        public LineProperties DailySeparator
        {
            get { return _DailySeparator; }
            set { _DailySeparator = value; }
        }

        [XmlSerializableAttribute()]
        [DisplayName("Tick Marks")]
        public LineProperties TickMarks
        {
            get { return _TickMark; }
            set { _TickMark = value; }
        }

        [XmlSerializableAttribute()]
        [DisplayName("Show Horizontal")]
        public bool ShowHorizontal
        {
            get { return _ShowHorizontal; }
            set { _ShowHorizontal = value; }
        }

        [XmlSerializableAttribute()]
        [DisplayName("Show Vertical")]
        public bool ShowVertical
        {
            get { return _ShowVertical; }
            set { _ShowVertical = value; }
        }

        [XmlSerializableAttribute()]
        [DisplayName("Show Tick Marks")]
        public bool VisibleTickMarks
        {
            get { return _VisibleTickMarks; }
            set { _VisibleTickMarks = value; }
        }

        [XmlSerializableAttribute()]
        [DisplayName("Label Color")]
        public StoredColor LabelColor
        {
            get { return _LabelColor; }
            set { _LabelColor = value; }
        }

        [XmlSerializableAttribute()]
        [DisplayName("Label Font")]
        public StoredFont LabelFont
        {
            get { return _LabelFont; }
            set { _LabelFont = value; }
        }
        #endregion
    }
}
