/*
 * Holds one chart sample: a position on the shared time index plus a Y value, with its own style,
 * marker and an empty flag. The horizontal coordinate comes from the attached IndexPoint plus a
 * local offset. The virtual indexer exposes values per subseries, and the base class answers only
 * subseries 0. WriteXml writes a point as one element and reads the owning series' CountY to
 * decide how many values go into the Y attribute.
 */
using BRIRETO.Clients.Charts;
using BRIRETO.Clients.Charts.Custom.Colors;
using System;

using System.Drawing;
using System.Globalization;
using System.Xml;

namespace BRIRETO.Clients.Charts.Details
{
    public class DataPoint
    {
        public readonly int LocalX;

        public double Y;

        public readonly DataPointStyle Style = new DataPointStyle();

        public MarkerStyle MarkerStyle = MarkerStyle.None;

        internal int _Offset;

        /// <summary>
        /// Points start out empty until Empty is set to false.
        /// </summary>
        private bool _empty = true;

        private readonly DataSeries _dataSeries;

        protected internal DataPoint(DataSeries ds, IndexPoint x, int localX)
        {
            this._dataSeries = ds;
            this.IndexX = x;
            this.LocalX = localX;
        }

        public bool Empty
        {
            get { return this._empty; }
            set
            {
                if ((this._empty != value))
                {
                    this._empty = value;
                }
            }
        }

        public IndexPoint IndexX { get; internal set; }

        /// <summary>
        /// Falls back to 0 when no IndexPoint is attached; e.g. IndexX.X of 120 with _Offset 2
        /// gives 122.
        /// </summary>
        public int X => (this.IndexX?.X + this._Offset) ?? 0;

        public virtual DateTime Timestamp => this.IndexX.RawTimestamp;

        /// <summary>
        /// Only subseries 0 maps onto Y: other indices read as NaN, and writes to them are dropped.
        /// </summary>
        public virtual double this[int subseries]
        {
            get
            {
                if (subseries != 0)
                {
                    return double.NaN;
                }
                return this.Y;
            }
            set
            {
                if (subseries != 0)
                {
                    return;
                }
                this.Y = value;
            }
        }

        internal PointF ToPointF(int subseries)
        {
            return new PointF((float)this.X, (float)this[subseries]);
        }

        internal void WriteXml(XmlWriter xtw)
        {
            // The element is named after the runtime type, so a subclass writes its own element
            // name.
            xtw.WriteStartElement(this.GetType().Name);
            try
            {
                xtw.WriteAttributeString("X", this.X.ToString());
                xtw.WriteAttributeString("Empty", this.Empty.ToString());
                xtw.WriteAttributeString("LocalX", this.LocalX.ToString());
                if (this.Style.Color != Color.Empty)
                {
                    xtw.WriteAttributeString("Color", this.Style.Color.ToString());
                }
                if ((Color)this.Style.ExternalColor != Color.Empty)
                {
                    xtw.WriteAttributeString("ExternalColor", this.Style.ExternalColor.ToString());
                }
                if (this.MarkerStyle != MarkerStyle.None)
                {
                    xtw.WriteAttributeString("MarkerStyle", this.MarkerStyle.ToString());
                }
                string outS = string.Empty;

                // Writes one value per subseries of the owning series, joined by commas in
                // invariant culture; with CountY 3 and Y 1.5 the base indexer yields
                // "1.5,NaN,NaN".
                for (int i = 0; i < this._dataSeries.CountY; ++i)
                {
                    if (outS != string.Empty)
                    {
                        outS += ",";
                    }
                    outS = outS + this[i].ToString(CultureInfo.InvariantCulture);
                }
                xtw.WriteAttributeString("Y", outS);
            }
            finally
            {
                // Runs even if writing an attribute throws, so the start and end elements stay
                // balanced.
                xtw.WriteEndElement();
            }
        }
    }
}
