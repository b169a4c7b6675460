/*
 * Lets the forms designer open a user control whose base class is abstract by substituting a
 * concrete class named in an attribute. A type is marked with UserControlConcreteClassAttribute.
 * The provider, built on UserControl's description provider, finds that marked type and redirects
 * reflection and instance creation for it to the concrete class.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace BRIRETO.WinForms.Classes
{
    /// <summary>
    /// Used to flag a type definition (Class, interface, etc) as abstract with a specified concrete class (usually System.Windows.Forms.UserControl)
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UserControlConcreteClassAttribute : Attribute
    {
        private readonly Type _concreteType;

        public UserControlConcreteClassAttribute(Type concreteType)
        {
            _concreteType = concreteType;
        }

        public Type ConcreteType
        {
            get { return _concreteType; }
        }
    }

    /// <summary>
    /// Generic wrapper used to present a type definitions ..
    /// </summary>
    public class UserControlConcreteClassProvider : TypeDescriptionProvider
    {
        private Type _abstractType;
        private Type _concreteType;

        public UserControlConcreteClassProvider()
            : base(TypeDescriptor.GetProvider(typeof(UserControl)))
        {
        }

        /// <summary>
        /// Resolves once per provider instance. The first call walks from objectType up through its
        /// base types, stopping before object, and records the first type that carries the
        /// attribute; later calls keep that pair whatever type they are given. Throws if no type in
        /// the chain carries the attribute.
        /// </summary>
        private void EnsureTypes(Type objectType)
        {
            if (_abstractType == null)
            {
                for (Type t = objectType; _abstractType == null && t != null && t != typeof(object); t = t.BaseType)
                {
                    // Passing false returns only attributes declared on this exact type, so the
                    // surrounding loop does the search through base types itself.
                    object[] attrs = t.GetCustomAttributes(typeof(UserControlConcreteClassAttribute), false);
                    for (int i = 0; i < attrs.Length; ++i)
                    {
                        var a = (UserControlConcreteClassAttribute)attrs[i];
                        _abstractType = t;
                        _concreteType = a.ConcreteType;
                        break;
                    }
                }

                if (_abstractType == null)
                {
                    throw new InvalidOperationException(String.Format("No UserControlConcreteClassAttribute was found on {0} or any of its subtypes.", objectType));
                }
            }
        }

        public override Type GetReflectionType(Type objectType, object instance)
        {
            EnsureTypes(objectType);
            // Only the marked type is swapped; derived types and all other types go to the base
            // provider unchanged.
            if (objectType == _abstractType) { return _concreteType; }
            return base.GetReflectionType(objectType, instance);
        }

        public override object CreateInstance(IServiceProvider provider, Type objectType, Type[] argTypes, object[] args)
        {
            EnsureTypes(objectType);
            // An instance requested for the marked type is created from the concrete class
            // instead.
            if (objectType == _abstractType) { objectType = _concreteType; }
            return base.CreateInstance(provider, objectType, argTypes, args);
        }
    }
}
