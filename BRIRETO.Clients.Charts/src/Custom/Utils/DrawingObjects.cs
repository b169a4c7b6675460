/*
 * The drawing objects (texts, trendlines) an indicator script creates on its chart area: created
 * at a date/time and price, found by ID, enumerated (drawn by hand, by the script, or both),
 * deleted, and all removed again when the indicator recalculates from the start or is removed.
 * Script objects carry their indicator as Tag (so the area's list does not persist them).
 * An indicator on no chart (a strategy in a back test) keeps them in its own list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;

namespace BRIRETO.Clients.Charts.Custom
{
    public class DrawingObjects
    {
        public enum EnumerationMode
        {
            Manual = 1,
            Script = 2,
            All = 3
        }

        internal DrawingObjects(CustomIndicatorInternal owner)
        {
            OriginalIndicator = owner;
            Text = new TextObjects(this);
            Trendline = new TrendlineObjects(this);
        }

        public CustomIndicatorInternal OriginalIndicator { get; }

        [ELComplexSynonym]
        public TextObjects Text { get; }

        [ELComplexSynonym]
        public TrendlineObjects Trendline { get; }

        private DrawingObjectList Target => OriginalIndicator.AreaProfile?.DrawingObjects;

        /// <summary>The objects of an indicator on no chart (a strategy in a back test); its chart's host takes them over.</summary>
        internal readonly List<DrawingObject> List = new List<DrawingObject>();

        private List<DrawingObject> Objects
        {
            get
            {
                var target = Target;
                if (target == null) lock (List) return List.ToList();
                lock (target.List.SyncRoot) return target.List.ToList();
            }
        }

        private IEnumerable<T> Enumerate<T>(EnumerationMode mode) where T : DrawingObject
            => Objects.OfType<T>().Where(o => o.Tag == null ? (mode & EnumerationMode.Manual) != 0 : o.Tag == OriginalIndicator && (mode & EnumerationMode.Script) != 0);

        public T Create<T>(int date, int time, double price) where T : DrawingObject, new()
            => Create<T>(DateTimeEL.ToDateTime(date, time), price);

        public T Create<T>(DateTime position, double price) where T : DrawingObject, new()
        {
            var target = Target;
            var o = new T { Tag = OriginalIndicator };
            o.Corner1.Timestamp = position;
            o.Corner1.Y = price;
            if (target != null) target.Add(o);
            else lock (List) List.Add(o);
            return o;
        }

        public T Create<T>(int startDate, int startTime, double startPrice, int endDate, int endTime, double endPrice) where T : DrawingObject, new()
        {
            var o = Create<T>(startDate, startTime, startPrice);
            o.Corner2.Timestamp = DateTimeEL.ToDateTime(endDate, endTime);
            o.Corner2.Y = endPrice;
            return o;
        }

        public T Find<T>(int id) where T : DrawingObject => Objects.OfType<T>().FirstOrDefault(o => o.ID == id);

        public T GetFirst<T>(EnumerationMode mode) where T : DrawingObject => Enumerate<T>(mode).FirstOrDefault();

        public T GetNext<T>(int id, EnumerationMode mode) where T : DrawingObject
            => Enumerate<T>(mode).SkipWhile(o => o.ID != id).Skip(1).FirstOrDefault();

        /// <summary>The last active or selected object of the kind, or null.</summary>
        public T GetActive<T>() where T : DrawingObject => Objects.OfType<T>().LastOrDefault(o => o.Active || o.Selected);

        /// <returns>0 when deleted, -2 when not found</returns>
        public int DeleteByID<T>(int id) where T : DrawingObject
        {
            var o = Find<T>(id);
            if (o == null) return -2;
            Remove(o);
            return 0;
        }

        internal void Remove(DrawingObject o)
        {
            var target = Target;
            if (target != null) target.Remove(o);
            else lock (List) List.Remove(o);
        }

        public void Cleanup()
        {
            foreach (var o in Objects.Where(o => o.Tag == OriginalIndicator))
                Remove(o);
        }
    }
}
