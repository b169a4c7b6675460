/*
 * Views (panels) made by the framework get their presenter from the program's container:
 * a view that implements IView<TPresenter> is handed a TPresenter made by StaticAccess.GetInstance.
 */
using System;
using System.Linq;

namespace BRIRETO.WinForms.Classes
{
    public interface IView<in TPresenter>
    {
        void SetPresenter(TPresenter presenter);
    }

    /// <summary>The program's container, reachable from framework code that has none (registered as a singleton).</summary>
    public class StaticAccess
    {
        private static Func<Type, object> _getInstance;

        public StaticAccess(Func<Type, object> getInstance)
        {
            _getInstance = getInstance;
        }

        public static object GetInstance(Type type)
        {
            if (_getInstance == null)
                throw new InvalidOperationException("The container is not set up yet: " + type);
            return _getInstance(type);
        }
    }

    public class TryAttachPresenter
    {
        private readonly Func<Type, object> _getInstance;

        public TryAttachPresenter(Func<Type, object> getInstance)
        {
            _getInstance = getInstance;
        }

        /// <summary>Hands each IView&lt;P&gt; the view implements a P from the container; true when any was attached.</summary>
        public bool TryAttach(object view)
        {
            if (view == null)
                return false;
            var attached = false;
            foreach (var viewInterface in view.GetType().GetInterfaces()
                         .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IView<>)))
            {
                var presenter = _getInstance(viewInterface.GetGenericArguments()[0]);
                viewInterface.GetMethod(nameof(IView<object>.SetPresenter)).Invoke(view, new[] { presenter });
                attached = true;
            }
            return attached;
        }
    }
}
