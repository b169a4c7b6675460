/*
 * Wraps a reflected property or field so that callers can read its type, attributes and display
 * metadata, and get or set its value, without branching on the member kind. Attribute lookups
 * return LanguageExt Options with fallbacks. AcceptableAsParam decides which members may appear as
 * indicator parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using BRIRETO.Clients.Charts.Custom.Utils.ExpressionParameters;
using BRIRETO.Clients.Charts.Utils;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.Charts.Custom.Utils
{
	internal class PropFieldAggregator
	{
		private readonly PropertyInfo _propertyInfo;
		private readonly FieldInfo _fieldInfo;
		/// <summary>
		/// For a member that is neither a property nor a field, Type is null, SetValue does nothing
		/// and GetValue returns null.
		/// </summary>
		private readonly MemberInfo _memberInfo;

		public PropFieldAggregator(MemberInfo memberInfo)
		{
			_memberInfo = memberInfo;
			_propertyInfo = memberInfo as PropertyInfo;
			_fieldInfo = memberInfo as FieldInfo;
		}

		public Type Type
		{
			get { return _propertyInfo?.PropertyType ?? _fieldInfo?.FieldType; }
		}

		public Type DeclaringType
		{
			get { return _memberInfo.DeclaringType; }
		}

		public bool IsProperty
		{
			get { return _propertyInfo != null; }
		}

		public bool IsFullAccessProperty
		{
			// GetSetMethod and GetGetMethod return only public accessors, so a property with a
			// private setter does not count.
			get { return IsProperty && _propertyInfo.GetSetMethod() != null && _propertyInfo.GetGetMethod() != null; }
		}

		public string Name
		{
			get { return _memberInfo.Name; }
		}

		public string Category
		{
			// When there is no CategoryAttribute, ValueUnsafe yields null.
			get { return GetAttribute<CategoryAttribute>().Map(SecuritySafeCategoryAttributeExt.GetCategory).ValueUnsafe(); }
		}

		public string Description
		{
			get { return GetAttribute<DescriptionAttribute>().Map(att => att.Description).IfNone(""); }
		}

		public string DisplayName
		{
			get { return GetAttribute<DisplayNameAttribute>().Map(att => att.DisplayName).IfNone(Name); }
		}

		public override string ToString()
		{
			return Name;
		}

		public bool AcceptableAsParam
		{
			get
			{
				// These members are rejected by name, whatever their type.
				if (Name == "Displacement" || Name == "HistoricalPeriod" || Name == "TickByTickUpdate" || Name == "SkipWindowFirstBars")
					return false;
				if (IsProperty && !IsFullAccessProperty)
					return false;
				if (Type == null)
					return false;
				// Strings, enums, value types and ExpressedParameterSeries qualify; other
				// reference types, including ExpressedParameterDouble, do not. A color in the
				// Appearance category is then rejected by the category check.
				if (Type == typeof(string) || Type.IsEnum || Type.IsValueType || Type == typeof(ExpressedParameterSeries))
				{
					string category = Category;
					return category != SecuritySafeCategoryAttributeExt.GetCategory(CategoryAttribute.Appearance) && category != "General" && category != "Show Alerts";
				}
				return false;
			}
		}

		public void SetValue(object obj, object value, object[] index)
		{
			if (_propertyInfo != null)
			{
				// Properties receive the index; fields ignore it.
				_propertyInfo.SetValue(obj, value, index);
				return;
			}
			_fieldInfo?.SetValue(obj, value);
		}

		public object GetValue(object obj, object[] index)
		{
			return _propertyInfo?.GetValue(obj, index) ?? _fieldInfo?.GetValue(obj);
		}

		public object[] GetCustomAttributes(Type attributeType, bool inherit)
		{
			return _memberInfo.GetCustomAttributes(attributeType, inherit);
		}

		public bool IsBrowsable(Type inType)
		{
			bool browsable = true;
			PropertyInfo[] properties = inType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
			// The scan runs backwards and each match overwrites the result, so the earliest
			// matching property in the array decides. It is true when no property of inType has
			// this name.
			for (int i = properties.Length - 1; i >= 0; i--)
			{
				PropertyInfo property = properties[i];
				if (property.Name == Name)
				{
					foreach (object attribute in property.GetCustomAttributes(typeof(BrowsableAttribute), false))
						browsable = ((BrowsableAttribute)attribute).Browsable;
				}
			}
			return browsable;
		}

		private Option<T> GetAttribute<T>() where T : Attribute, new()
		{
			// This takes the first attribute of type T, inherited ones included, or None when
			// there is none.
			return ((IEnumerable<object>)GetCustomAttributes(typeof(T), true)).HeadOrNone().Map(o => (T)o);
		}
	}
}
