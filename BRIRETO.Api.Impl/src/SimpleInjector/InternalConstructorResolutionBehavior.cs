using System;
using System.Linq;
using System.Reflection;
using SimpleInjector;
using SimpleInjector.Advanced;

namespace BRIRETO.SimpleInjector
{
	/// <summary>Lets the container build types whose single constructor is internal (the API's implementation classes).</summary>
	public class InternalConstructorResolutionBehavior : IConstructorResolutionBehavior
	{
		private readonly IConstructorResolutionBehavior _default;

		public InternalConstructorResolutionBehavior(Container container)
		{
			_default = container.Options.ConstructorResolutionBehavior;
		}

		public ConstructorInfo GetConstructor(Type implementationType)
		{
			var constructors = implementationType.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return constructors.Length == 1 ? constructors.Single() : _default.GetConstructor(implementationType);
		}
	}
}
