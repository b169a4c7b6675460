/*
 * Builds a view's columns from T by reflection at construction. It adds one column per public
 * instance property, then one per public instance field, in the order reflection returns them.
 * Each title is the member name passed through ExpandCamelCasing, and each value is read by member
 * name through DynamicField.
 */
using System;
using System.Reflection;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;


namespace BRIRETO.WinForms.ExtList.Views
{
    public class AutoExtView<T> : ExtView<T>
    {
        public AutoExtView()
        {
            foreach (var property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                AddCol(property.PropertyType, property.Name);
            }
            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                AddCol(field.FieldType, field.Name);
            }
        }


        private void AddCol(Type type, string name)
        {

            // Only exact int and DateTime members get typed columns, the DateTime one with a UTC
            // time formatter; every other type, including int?, long or bool, gets a string
            // column.
            if (type == typeof(int))
            {
                AddColumns(new Column<int>(name.ExpandCamelCasing(), new BRIRETO.Filtering.Fields.DynamicField<T, int>(name)));
                return;
            }

            if (type == typeof(DateTime))
            {
                AddColumns(new Column<DateTime>(name.ExpandCamelCasing(), new UTCTodaysTimeFormatter(), new BRIRETO.Filtering.Fields.DynamicField<T, DateTime>(name)));
                return;
            }

            AddColumns(new Column<string>(name.ExpandCamelCasing(), new BRIRETO.Filtering.Fields.DynamicField<T, string>(name)));
        }
    }
}
