/*
 * Keeps one stored default per time-series type and one per annotation type, in two lists marked
 * for XML serialization. Save replaces the stored entry of the same type or appends a new one,
 * storing a clone rather than the caller's object. CreateNew and Load look an entry up by type
 * name and return a copy of it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.Charts.Profiles
{
    public           class DefaultSeriesProperties
    {
        [XmlSerializable] public TimeSeriesList List = new TimeSeriesList ();
        [XmlSerializable] public DrawingObjectList Annotations = new DrawingObjectList ();

        /// <summary>
        /// Series match on full type name; returns the first matching index, or -1 when none
        /// matches.
        /// </summary>
        public int IndexOf (Type SeriesType)
        {
            for (var i = 0; i < List.Count; i++)
            {
                if (List [i].GetType ().FullName == SeriesType.FullName)
                {
                    return i;
                }
            }

            return -1;
        }


        /// <summary>
        /// Annotations match on the short type Name only, so types with the same simple name in
        /// different namespaces share one slot.
        /// </summary>
        public int IndexOf (string Type)
        {
            for (var i = 0; i < Annotations.List.Count; i++)
            {
                if (Annotations.List [i].GetType ().Name == Type)
                {
                    return i;
                }
            }

            return -1;
        }


        public void Save (TimeSeriesBase series)
        {
            var index = IndexOf (series.GetType ());

            if (index > -1)
                List [index] = series.Clone ();
            else
                List.Add (series.Clone ());
        }


        public Option<TimeSeriesBase> CreateNew (Type type) =>
            CreateNew (type.FullName);
        
        /// <summary>
        /// Yields None when no stored series has this full name; otherwise Some of a CreateClone
        /// copy.
        /// </summary>
        public Option<TimeSeriesBase> CreateNew (string fullName) =>
            List.OptionFind(timeSeriesBase => timeSeriesBase.GetType().FullName == fullName).Map(timeSeriesBase => timeSeriesBase.CreateClone());

        public void Save (DrawingObject DrawingObject)
        {
            var index = IndexOf (DrawingObject.GetType ().Name);

            if (index > -1)
                Annotations.List [index] = DrawingObject.Clone ();
            else
                Annotations.List.Add (DrawingObject.Clone ());
        }


        /// <summary>
        /// Returns null, not an empty object, when no annotation of this name is stored.
        /// </summary>
        public DrawingObject Load (string type)
        {
            var index = IndexOf (type);

            if (index != -1)
                return Annotations.List [index].Clone ();

            return null;
        }
    }
}
