using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom;

namespace BRIRETO.Clients.Charts.Details
{
    /// <summary>
    /// A corner of a drawing object: a bar of the time axis and a value. The bar is kept by its
    /// timestamp, so the point stays on its time when the bars change (another timeframe, more
    /// history); its index is looked up again after DetachIndexPoint. Past the last bar the index
    /// itself is kept.
    /// </summary>
    [XmlSerializable]
    public class DrawingObjectPoint
    {
        private IndexPoint _indexPoint;
        private DateTime _timestamp = DateTime.MinValue;
        private int _x;

        [XmlIgnore, Browsable(false)]
        public DrawingObject DrawingObject { get; set; }

        public DateTime Timestamp
        {
            get { return _indexPoint?.RawTimestamp ?? _timestamp; }
            set
            {
                _timestamp = value;
                _indexPoint = null;
            }
        }

        public double Y { get; set; } = double.NaN;

        [XmlIgnore, Browsable(false)]
        public IndexPoint IndexPoint
        {
            get
            {
                if (_indexPoint == null && _timestamp != DateTime.MinValue)
                    _indexPoint = MasterSeries?.GetIndex(_timestamp, false, false);
                return _indexPoint;
            }
        }

        [XmlIgnore, Browsable(false)]
        public int IndexX
        {
            get { return IndexPoint?.X ?? _x; }
            set
            {
                _x = value;
                var index = MasterSeries?.GetIndex(value);
                _indexPoint = index;
                _timestamp = index?.RawTimestamp ?? DateTime.MinValue;
            }
        }

        [XmlIgnore, Browsable(false)]
        public DateTime X
        {
            get { return Timestamp; }
            set { Timestamp = value; }
        }

        [XmlIgnore, Browsable(false)]
        public bool IsUndefined => double.IsNaN(Y);

        /// <summary>Position in the owner area's pixels (x from the plot's left, y from the area's top).</summary>
        [XmlIgnore, Browsable(false)]
        public PointF Physical
        {
            get
            {
                var chart = DrawingObject?.Owner?.Chart;
                if (chart == null || IsUndefined)
                    return new PointF(float.NaN, float.NaN);
                return new PointF(chart.AxisX.PositionToPixels(IndexX), DrawingObject.AxisY.ValueToPixels(Y));
            }
        }

        public void AddX(int delta)
        {
            IndexX += delta;
        }

        /// <summary>Forgets the bar index; the next read finds it again by the timestamp.</summary>
        public void DetachIndexPoint()
        {
            if (_indexPoint != null)
            {
                _timestamp = _indexPoint.RawTimestamp;
                _x = _indexPoint.X;
            }
            _indexPoint = null;
        }

        private ComposedMasterSeries MasterSeries => DrawingObject?.Owner?.Chart?.AxisX.MasterSeries;
    }
}
