using System;
using System.Collections.Generic;
using BRIRETO.Filtering.FilterDescriptions;

namespace BRIRETO.WinForms.Filtering
{
    /// <summary>The saved filters of one item type, kept in the settings file.</summary>
    [XmlSerializable]
    public class FilterDescriptionList<T>
    {
        [XmlSerializable]
        public List<FilterDescription<T>> Filters = new List<FilterDescription<T>>();

        public FilterDescriptionList()
        {
        }

        public FilterDescriptionList(List<FilterDescription<T>> filters)
        {
            Filters = filters;
        }

        public event EventHandler Changed;

        /// <summary>The filter with this name; null when there is none.</summary>
        public FilterDescription<T> this[string name] => Filters.Find(f => f.Name == name);

        public void Add(FilterDescription<T> filter)
        {
            var index = Filters.FindIndex(f => f.Name == filter.Name);
            if (index >= 0)
                Filters[index] = filter;
            else
                Filters.Add(filter);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public bool Remove(FilterDescription<T> filter)
        {
            if (!Filters.Remove(filter))
                return false;
            Changed?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}
