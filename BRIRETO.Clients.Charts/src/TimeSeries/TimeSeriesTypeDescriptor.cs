/*
 * Supplies the component model with a filtered property list for a time series object.
 * GetProperties takes the public instance properties and drops those whose nearest Browsable
 * attribute says false. It then reverses the remaining order and removes those that ShouldInclude
 * hides for the instance's scale and profile. Each remaining property is wrapped in a PropDesc,
 * which reads and writes through reflection. Events, editors and default members are all reported
 * as absent.
 */
namespace BRIRETO.Clients.Charts.TimeSeries
{
	using System;
	using System.Linq;
	using System.ComponentModel;
	using System.Reflection;

	using BRIRETO.Clients.Charts.Profiles;
	using BRIRETO.Clients.Charts.Utils;
	using LanguageExt.UnsafeValueAccess;

	/// <Summary>
	/// Provides a ways for creating a property list out of a class with public properties.
	/// </Summary>
	internal class TimeSeriesTypeDescriptor : ICustomTypeDescriptor
	{
		private readonly Type _objectType;
		private readonly TimeSeriesBase _instance;

		public TimeSeriesTypeDescriptor(Type objectType, object instance)
		{
			_objectType = objectType;
			// ShouldInclude reads Scale and Profile from this field, so GetProperties needs an
			// instance that is a TimeSeriesBase.
			_instance = instance as TimeSeriesBase;
		}

		#region Implementation of ICustomTypeDescriptor

		public AttributeCollection GetAttributes() { return new AttributeCollection(_objectType.GetCustomAttributes(true).OfType<Attribute>().ToArray()); }

		public string GetClassName() { return _objectType.Name; }

		public string GetComponentName() { return _objectType.Name; }

		public TypeConverter GetConverter() { return new TypeConverter(); }

		public EventDescriptor GetDefaultEvent() { return null; }

		public PropertyDescriptor GetDefaultProperty() { return null; }

		public object GetEditor(Type editorBaseType) { return null; }

		public EventDescriptorCollection GetEvents(Attribute[] attributes) { return new EventDescriptorCollection(new EventDescriptor[0]); }

		public EventDescriptorCollection GetEvents() { return new EventDescriptorCollection(new EventDescriptor[0]); }

		public PropertyDescriptorCollection GetProperties(Attribute[] a)
		{
			return new PropertyDescriptorCollection(_objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
															.Where(propertyInfo => IsBrowsable(_objectType, propertyInfo.Name))
															.Reverse()
															.Where(ShouldInclude)
															.Select(propertyInfo => new PropDesc(propertyInfo))
															.ToArray());
		}

		/// <summary>
		/// Finds the last public property with this name on the given type and uses a Browsable
		/// attribute declared directly on it. Without one, it retries on the base type, and once a
		/// type has no such property the answer is true. For example, a derived redeclaration
		/// without the attribute, over a base property marked Browsable(false), stays hidden.
		/// </summary>
		private bool IsBrowsable(Type objectType, string name)
		{
			return objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
							 .OptionLast(propertyInfo => propertyInfo.Name == name)
							 .Map(propertyInfo =>
							 {
								 return propertyInfo.GetCustomAttributes<BrowsableAttribute>(false)
													.HeadOrNone()
													.Map(browsableAttribute => browsableAttribute.Browsable)
													.IfNone(() => IsBrowsable(objectType.BaseType, name));
							 })
							 .IfNone(true);
		}

		private bool ShouldInclude(PropertyInfo propertyInfo)
		{
			// The first Category attribute, inherited ones included, or null when there is none.
			var category = propertyInfo.GetCustomAttributes<CategoryAttribute>(true)
										.HeadOrNone()
										.ValueUnsafe();

			// With no scale, Appearance properties other than Color are hidden, as are the General
			// and Show Alerts categories.
			if (_instance.Scale == AreaScale.None
				&& category != null)
			{
				if (category.Equals(CategoryAttribute.Appearance) && propertyInfo.Name != "Color")
				{
					return false;
				}
				if (category.Category == "General" || category.Category == @"Show Alerts")
				{
					return false;
				}
			}
			// Without a profile the rules are stricter. Four named properties and every Appearance
			// property, Color included, are hidden, along with General and Show Alerts.
			if (_instance.Profile == null)
			{
				if (propertyInfo.Name == "Input"
				|| propertyInfo.Name == "TickByTickUpdate"
				|| propertyInfo.Name == "Displacement"
				|| propertyInfo.Name == "HistoricalPeriod"
				|| (category != null && category.Equals(CategoryAttribute.Appearance)))
				{
					return false;
				}

				if (category != null)
				{
					if (category.Category == "General" || category.Category == @"Show Alerts")
					{
						return false;
					}
				}
			}

			return true;
		}

		public PropertyDescriptorCollection GetProperties() { return GetProperties(new Attribute[0]); }

		public object GetPropertyOwner(PropertyDescriptor a) { throw new Exception("The method or operation is not implemented."); }

		#endregion

		#region Nested type: PropDesc

		private class PropDesc : PropertyDescriptor
		{
			private readonly PropertyInfo _propertyInfo;
			private object _value;

			/// <summary>
			/// The name and all attributes, inherited ones included, come from the property, so
			/// categories and descriptions follow the original declarations.
			/// </summary>
			public PropDesc(PropertyInfo propertyInfo) : base(propertyInfo.Name, GetAttributes(propertyInfo)) { _propertyInfo = propertyInfo; }

			private static Attribute[] GetAttributes(PropertyInfo propertyInfo) { return propertyInfo.GetCustomAttributes(true).OfType<Attribute>().ToArray(); }

			public override bool IsReadOnly { get { return !_propertyInfo.CanWrite; } }

			public override Type PropertyType { get { return _propertyInfo.PropertyType; } }

			public override Type ComponentType { get { return _propertyInfo.DeclaringType; } }

			/// <summary>
			/// For a writable property this also captures the current value. ResetValue writes back
			/// whatever the latest CanResetValue call captured, so CanResetValue must come first.
			/// </summary>
			public override bool CanResetValue(object component)
			{
				if (IsReadOnly)
				{
					return false;
				}
				_value = _propertyInfo.GetValue(component, null);
				return true;
			}

			public override object GetValue(object component) { return _propertyInfo.GetValue(component, null); }

			public override void ResetValue(object component)
			{
				if (IsReadOnly)
				{
					return;
				}
				_propertyInfo.SetValue(component, _value, null);
			}

			public override void SetValue(object component, object value) { _propertyInfo.SetValue(component, value, null); }

			/// <summary>
			/// Every value counts as needing serialization, whatever it is.
			/// </summary>
			public override bool ShouldSerializeValue(object component) { return true; }
		}

		#endregion
	}
}
