using System;
using System.Collections.Generic;
using SimpleInjector;

namespace BRIRETO.SimpleInjector
{
	public static class ContainerExtensions
	{
		/// <summary>Only registered types are resolved: a missing registration fails instead of building the concrete type.</summary>
		public static Container ForbidUnregisteredTypeResolution(this Container container)
		{
			container.Options.ResolveUnregisteredConcreteTypes = false;
			return container;
		}

		/// <summary>Starts registering one implementation under several services (see <see cref="MultiRegistration{TImplementation}"/>).</summary>
		public static MultiRegistration<TImplementation> MultiRegister<TImplementation>(this Container container)
			where TImplementation : class
		{
			return new MultiRegistration<TImplementation>(container);
		}

		/// <summary>Registers <typeparamref name="T"/> as transient and an <see cref="ITransientFactory{T}"/> that creates a new one per call.</summary>
		public static Container RegisterTransientFactory<T>(this Container container)
			where T : class
		{
			container.Register<T>(Lifestyle.Transient);
			container.RegisterInstance<ITransientFactory<T>>(new TransientFactory<T>(container));
			return container;
		}

		private sealed class TransientFactory<T> : ITransientFactory<T>
			where T : class
		{
			private readonly Container _container;

			public TransientFactory(Container container)
			{
				_container = container;
			}

			public T Create()
			{
				return _container.GetInstance<T>();
			}
		}
	}

	/// <summary>One implementation, one singleton instance, shared by every service named with <see cref="For{TService}"/>.</summary>
	public sealed class MultiRegistration<TImplementation>
		where TImplementation : class
	{
		private readonly Container _container;
		private readonly List<Type> _services = new List<Type>();

		internal MultiRegistration(Container container)
		{
			_container = container;
		}

		public MultiRegistration<TImplementation> For<TService>()
		{
			if (!typeof(TService).IsAssignableFrom(typeof(TImplementation)))
				throw new ArgumentException($"{typeof(TImplementation).Name} does not implement {typeof(TService).Name}");
			_services.Add(typeof(TService));
			return this;
		}

		public Container Singleton()
		{
			var registration = Lifestyle.Singleton.CreateRegistration<TImplementation>(_container);
			foreach (var service in _services)
				_container.AddRegistration(service, registration);
			return _container;
		}
	}
}
