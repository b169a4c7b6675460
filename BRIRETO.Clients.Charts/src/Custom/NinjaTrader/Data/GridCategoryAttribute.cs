/*
 * Property-only category attribute; its text goes straight to CategoryAttribute, which property
 * grids use to group entries.
 */
using System;
using System.ComponentModel;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class GridCategoryAttribute : CategoryAttribute
    {
        public GridCategoryAttribute(string category) : base(category)
        { }
    }
}
