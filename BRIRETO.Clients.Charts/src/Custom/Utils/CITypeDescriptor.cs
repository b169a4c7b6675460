/*
 * Exposes the public properties and fields of an indicator type through the component-model
 * descriptor interface, so that a consumer of that interface sees a filtered, editable set of
 * values instead of everything reflection finds. GetProperties drives the work: each public
 * instance property must pass isBrowsable and then Filter, which looks at the wrapped instance's
 * Scale, and is wrapped in a PropDesc or, when declared on an IndicatorBase type, an NTPropDesc.
 * Public fields declared on Indicator subclasses are then added as PseudoPropDesc entries. Writes
 * on NTPropDesc and PseudoPropDesc notify the indicator through OnChanged(DataChangedMode.Insert).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Custom = BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.Utils
{
	/// <summary>
	/// provides type descriptions for the properties of an indicator class
	/// The Filter method is invoked to determine whether a particular
	/// property should be included in the scope or not
	/// </summary>
	class CITypeDescriptor : ICustomTypeDescriptor
	{
		protected Type objectType;
		/// <summary>
		/// Filter reads Scale from this field, so it holds the constructor's instance only when
		/// that instance is a TimeSeriesBase.
		/// </summary>
		protected TimeSeriesBase instance;
		public CITypeDescriptor(Type objectType, object instance)
		{
			this.objectType = objectType;
			this.instance = instance as TimeSeriesBase;
		}
		#region ICustomTypeDescriptor Members

		public AttributeCollection GetAttributes()
		{
			// Inherited attributes are included, and OfType keeps only Attribute instances from
			// the reflected array.
			return new AttributeCollection(objectType.GetCustomAttributes(true).OfType<Attribute>().ToArray());
		}

		public string GetClassName()
		{
			return objectType.Name;
		}

		public string GetComponentName()
		{
			return objectType.Name;
		}

		public TypeConverter GetConverter()
		{
			return new TypeConverter();
		}

		public EventDescriptor GetDefaultEvent()
		{
			return null;
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return null;
		}

		public object GetEditor(Type editorBaseType)
		{
			return null;
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return new EventDescriptorCollection(new EventDescriptor[] { });
		}

		public EventDescriptorCollection GetEvents()
		{
			return new EventDescriptorCollection(new EventDescriptor[] { });
		}

		/// <summary>
		/// Looks up the property by name and uses its own BrowsableAttribute; with no attribute it
		/// asks the base type, and a type without the property answers true. Example: a derived
		/// override of Color with no attribute, over a base Color marked Browsable(false), yields
		/// false.
		/// </summary>
		public static bool isBrowsable(Type objectType, string name)
		{
			PropertyInfo[] pis = objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
			for (int i = pis.Length - 1; i >= 0; --i)
			{
				PropertyInfo pi = pis[i];
				if (pi.Name == name)
				{
					object[] attrs = pi.GetCustomAttributes(typeof(BrowsableAttribute), false);
					if (attrs.Length == 0)
						return isBrowsable(objectType.BaseType, name);
					return (attrs[0] as BrowsableAttribute).Browsable;
				}
			}
			return true;
		}

		/// <summary>
		/// The attributes argument is not used for matching; selection depends only on isBrowsable
		/// and Filter.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			List<PropertyDescriptor> props = new List<PropertyDescriptor>();
			PropertyInfo[] pis = objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
			for (int i = pis.Length - 1; i >= 0; --i)
			{
				PropertyInfo pi = pis[i];
				if (isBrowsable(objectType, pi.Name) && Filter(pi))
				{
					Type type = pi.DeclaringType;
					// The declaring type, not objectType, picks the wrapper, so only properties
					// declared on IndicatorBase-assignable types raise OnChanged when set.
					props.Add((typeof(IndicatorBase).IsAssignableFrom(type)) ? new NTPropDesc(pi) : new PropDesc(pi));
				}
			}
			FieldInfo[] fis = objectType.GetFields(BindingFlags.Instance | BindingFlags.Public);
			for (int i = fis.Length - 1; i >= 0; --i)
			{
				FieldInfo pi = fis[i];
				// IsSubclassOf is strict, so fields declared directly on Indicator itself are
				// skipped; only subclasses' fields become pseudo-properties.
				if (pi.DeclaringType.IsSubclassOf(typeof(BRIRETO.Clients.Charts.TimeSeries.Indicators.Indicator)))
				{
					object[] attrs = pi.GetCustomAttributes(typeof(BrowsableAttribute), false);
					if (attrs.Length == 0 || (attrs[0] as BrowsableAttribute).Browsable)
						props.Add(new PseudoPropDesc(pi));
				}
			}
			return new PropertyDescriptorCollection(props.ToArray());
		}

		/// <summary>
		/// When the instance's Scale is not None, every property passes. Otherwise a property with
		/// no CategoryAttribute passes, and only the first CategoryAttribute found is checked.
		/// </summary>
		protected virtual bool Filter(PropertyInfo pi)
		{
			if (instance.Scale != AreaScale.None)
				return true;
			var attrs = pi.GetCustomAttributes(typeof(CategoryAttribute), true);
			var c = attrs.Length > 0 ? attrs[0] as CategoryAttribute : null;
			if (c == null)
				return true;
			string category = SecuritySafeCategoryAttributeExt.GetCategory(c);
			if (category == "General" || category == "Show Alerts")
				return false;
			// Appearance properties inherited from a base type are hidden, except Color, Width,
			// IncludeCandlestickBody and PaintBar; Appearance properties declared on objectType
			// itself stay.
			if (category == SecuritySafeCategoryAttributeExt.GetCategory(CategoryAttribute.Appearance) &&
				pi.DeclaringType != objectType && pi.Name != "Color" && pi.Name != "Width" && pi.Name != "IncludeCandlestickBody" && pi.Name != "PaintBar")
				return false;
			if (pi.Name == "Displacement" || pi.Name == "HistoricalPeriod" || pi.Name == "TickByTickUpdate" || pi.Name == "SkipWindowFirstBars")
				return false;
			return true;
		}

		public PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(new Attribute[] { });
		}

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion
		/// <summary>
		/// Sets go through PropertySetValue to the abstract core, so property-backed and
		/// field-backed descriptors share one call path for SetValue and ResetValue.
		/// </summary>
		abstract class PropDescBase : PropertyDescriptor
		{
			protected abstract void PropertySetValueCore(object obj, object value, object[] index);

			protected PropDescBase(string name, Attribute[] attrs)
				: base(name, attrs)
			{
			}

			protected void PropertySetValue(object obj, object value, object[] index)
			{
				this.PropertySetValueCore(obj, value, index);
			}
		}

		class PropDesc : PropDescBase
		{
			private readonly PropertyInfo _pi;
			/// <summary>
			/// Holds the default captured by CanResetValue; ResetValue writes this value, so it
			/// stays null until CanResetValue has found a DefaultValueAttribute.
			/// </summary>
			private object _value;
			internal bool Browsable = true;
			public PropDesc(PropertyInfo pi)
				: base(pi.Name, GetAttributes(pi))
			{
				_pi = pi;
			}

			private static Attribute[] GetAttributes(PropertyInfo pi)
			{
				object[] attrs = pi.GetCustomAttributes(true);
				Attribute[] aa = new Attribute[attrs.Length];
				for (int i = 0; i < attrs.Length; ++i)
				{
					aa[i] = attrs[i] as Attribute;
				}
				return aa;
			}
			public override bool IsReadOnly
			{
				get { return !_pi.CanWrite; }
			}

			public override Type PropertyType
			{
				get { return _pi.PropertyType; }
			}

			public override Type ComponentType
			{
				get { return _pi.DeclaringType; }
			}

			public override bool CanResetValue(object component)
			{
				if (this.IsReadOnly)
					return false;
				// Only a DefaultValueAttribute on the property makes it resettable. CanResetValue
				// stores that default as a side effect, so call it before ResetValue.
				DefaultValueAttribute dv = Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
				if (dv == null)
					return false;
				_value = dv.Value;
				return true;
			}

			public override object GetValue(object component)
			{
				return _pi.GetValue(component, null);
			}

			public override void ResetValue(object component)
			{
				if (!this.IsReadOnly)
					this.PropertySetValue(component, _value, null);
			}

			public override void SetValue(object component, object value)
			{
				this.PropertySetValue(component, value, null);
			}

			public override bool ShouldSerializeValue(object component)
			{
				return true;
			}

			protected override void PropertySetValueCore(object obj, object value, object[] index)
			{
				_pi.SetValue(obj, value, index);
			}
		}

		class NTPropDesc : PropDesc
		{
			public NTPropDesc(PropertyInfo pi)
				: base(pi)
			{
			}

			/// <summary>
			/// The comparison uses object reference equality, so a boxed value type never matches
			/// the current value and the setter and OnChanged always run for it.
			/// </summary>
			public override void SetValue(object component, object value)
			{
				if (GetValue(component) == value)
					return;
				PropertySetValue(component, value, null);
				(component as BRIRETO.Clients.Charts.TimeSeries.Indicators.Indicator).OnChanged(DataChangedMode.Insert);
			}
		}

		/// <summary>
		/// Wraps a public field so it appears as an editable property; IsReadOnly is always false,
		/// so readonly fields are still offered for editing.
		/// </summary>
		class PseudoPropDesc : PropDescBase
		{
			private readonly FieldInfo _pi;
			private object _value;
			internal bool Browsable = true;
			public PseudoPropDesc(FieldInfo pi)
				: base(pi.Name, GetAttributes(pi))
			{
				_pi = pi;
			}
			private static Attribute[] GetAttributes(FieldInfo pi)
			{
				object[] attrs = pi.GetCustomAttributes(true);
				Attribute[] aa = new Attribute[attrs.Length];
				for (int i = 0; i < attrs.Length; ++i)
				{
					aa[i] = attrs[i] as Attribute;
				}
				return aa;
			}
			public override bool IsReadOnly
			{
				get { return false; }
			}

			public override Type PropertyType
			{
				get { return _pi.FieldType; }
			}

			public override Type ComponentType
			{
				get { return _pi.DeclaringType; }
			}

			public override bool CanResetValue(object component)
			{
				if (this.IsReadOnly)
					return false;
				// Same default capture as PropDesc: the value read here is what ResetValue later
				// writes.
				DefaultValueAttribute dv = Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
				if (dv == null)
					return false;
				_value = dv.Value;
				return true;
			}

			public override object GetValue(object component)
			{
				return _pi.GetValue(component);
			}

			public override void ResetValue(object component)
			{
				if (!this.IsReadOnly)
					this.PropertySetValue(component, _value, null);
			}

			public override void SetValue(object component, object value)
			{
				// As in NTPropDesc, equality is by reference; a successful write always raises
				// OnChanged with DataChangedMode.Insert on the component cast to Indicator.
				if (GetValue(component) == value)
					return;
				PropertySetValue(component, value, null);
				(component as BRIRETO.Clients.Charts.TimeSeries.Indicators.Indicator).OnChanged(DataChangedMode.Insert);
			}

			public override bool ShouldSerializeValue(object component)
			{
				return true;
			}

			protected override void PropertySetValueCore(object obj, object value, object[] index)
			{
				// Fields take no index, so the index passed down from PropertySetValue is ignored
				// here.
				_pi.SetValue(obj, value);
			}
		}
	}
}
