namespace BRIRETO.Clients.Charts.Details
{
    /// <summary>A point of a range series: a lower (Y) and an upper (Y2) value.</summary>
    public class RangePoint : DataPoint
    {
        public double Y2;

        protected internal RangePoint(DataSeries ds, IndexPoint x, int localX)
            : base(ds, x, localX)
        {
        }

        public override double this[int subseries]
        {
            get { return subseries == 0 ? Y : subseries == 1 ? Y2 : double.NaN; }
            set
            {
                if (subseries == 0)
                    Y = value;
                else if (subseries == 1)
                    Y2 = value;
            }
        }
    }
}
