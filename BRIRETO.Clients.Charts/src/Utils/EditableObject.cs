/*
 * Wraps any object so it can be listed and compared in an editor, and shows the profile, series,
 * area or annotation provider by its title or name.
 */
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using System;

namespace BRIRETO.Clients.Charts.Utils
{
    public class EditableObject : IComparable
    {
        public object obj;

        public EditableObject(object obj)
        {
            this.obj = obj;
        }

        public override string ToString()
        {
            if (this.obj is ChartProfile)
                return BRIRETO.WinForms.Classes.Resources.Localize("Current Profile");

            if (this.obj is TimeSeriesBase)
                return (this.obj as TimeSeriesBase).Title;

            if (this.obj is AreaProfile)
                return (this.obj as AreaProfile).Title;

            if (this.obj is IAutoAnnotationProvider)
                return (this.obj as IAutoAnnotationProvider).Name;

            return obj.ToString();
        }

        public override bool Equals(object obj)
        {
            // Equality and hashing come from the wrapped object, so two wrappers around the same
            // object are equal.
            return (obj is EditableObject) && this.obj.Equals((obj as EditableObject).obj);
        }

        public override int GetHashCode()
        {
            return obj.GetHashCode();
        }

        /// <summary>
        /// Returning 0 makes every pair compare as equal, so sorting does not reorder items by
        /// content.
        /// </summary>
        public int CompareTo(object obj) { return 0; }
    }
}
