using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Custom.Colors;

namespace BRIRETO.Clients.Charts.Details.Lines
{
    /// <summary>
    /// Color (its alpha is the transparency), width and dash style of a line, with the pen and brush that
    /// draw it. Changed is raised on every change; the pen and brush are made again on next use.
    /// </summary>
    [XmlSerializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class LineProperties : IDisposable
    {
        private Color _color = System.Drawing.Color.Black;
        private int _width = 1;
        private DashStyle _style = DashStyle.Solid;
        private LineCap _startCap = LineCap.Flat;
        private LineCap _endCap = LineCap.Flat;
        private Pen _pen;
        private Brush _brush;

        public LineProperties()
        {
        }

        public LineProperties(Color color)
        {
            _color = color;
        }

        public LineProperties(Color color, int width, DashStyle style)
            : this(color)
        {
            _width = width;
            _style = style;
        }

        public event EventHandler Changed;

        /// <summary>The line's color; its alpha is the transparency.</summary>
        [XmlIgnore]
        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color == value)
                    return;
                _color = value;
                RaiseChanged();
            }
        }

        /// <summary>The color as saved (name and transparency).</summary>
        [Browsable(false)]
        [XmlElement("Color")]
        public StoredColor StoredColor
        {
            get { return new StoredColor(_color); }
            set { Color = value ?? new StoredColor(); }
        }

        [XmlSerializable]
        public int Width
        {
            get { return _width; }
            set
            {
                if (_width == value)
                    return;
                _width = value;
                RaiseChanged();
            }
        }

        [XmlSerializable]
        public DashStyle Style
        {
            get { return _style; }
            set
            {
                if (_style == value)
                    return;
                _style = value;
                RaiseChanged();
            }
        }

        [XmlSerializable]
        public LineCap StartCap
        {
            get { return _startCap; }
            set
            {
                if (_startCap == value)
                    return;
                _startCap = value;
                RaiseChanged();
            }
        }

        [XmlSerializable]
        public LineCap EndCap
        {
            get { return _endCap; }
            set
            {
                if (_endCap == value)
                    return;
                _endCap = value;
                RaiseChanged();
            }
        }

        /// <summary>Transparency of the color, 0 (opaque) to 100.</summary>
        [XmlIgnore]
        public int Transparency
        {
            get { return StoredColor.Transparency; }
            set
            {
                var color = StoredColor;
                color.Transparency = value;
                Color = color;
            }
        }

        [XmlIgnore, Browsable(false)]
        public Pen Pen
        {
            get
            {
                return _pen ?? (_pen = new Pen(_color, Math.Max(1, _width)) { DashStyle = _style, StartCap = _startCap, EndCap = _endCap });
            }
        }

        [XmlIgnore, Browsable(false)]
        public Brush Brush
        {
            get { return _brush ?? (_brush = new SolidBrush(_color)); }
        }

        protected void RaiseChanged()
        {
            ResetTools();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void ResetTools()
        {
            _pen?.Dispose();
            _pen = null;
            _brush?.Dispose();
            _brush = null;
        }

        public void Dispose()
        {
            ResetTools();
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}", _color, _width, _style);
        }
    }
}
