/*
 * A [Debug] field or property of an indicator shown in the watch panel: its name, type and current
 * value, read when the list shows it.
 */
using System;
using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.Panels
{
    public class IndicatorMemberInfo : IComparable<IndicatorMemberInfo>
    {
        private readonly object _instance;
        private readonly MemberInfo _member;

        private IndicatorMemberInfo(object instance, MemberInfo member)
        {
            _instance = instance;
            _member = member;
        }

        public static IndicatorMemberInfo Create(object instance, PropertyInfo property) => new IndicatorMemberInfo(instance, property);

        public static IndicatorMemberInfo Create(object instance, FieldInfo field) => new IndicatorMemberInfo(instance, field);

        public string Name => _member.Name;

        public string PropertyType => (_member is PropertyInfo p ? p.PropertyType : ((FieldInfo)_member).FieldType).Name;

        public object Value
        {
            get
            {
                try
                {
                    return _member is PropertyInfo p ? p.GetValue(_instance, null) : ((FieldInfo)_member).GetValue(_instance);
                }
                catch (Exception e)
                {
                    return (e.InnerException ?? e).Message;
                }
            }
        }

        public int CompareTo(IndicatorMemberInfo other) => string.Compare(Name, other?.Name, StringComparison.Ordinal);
    }
}
