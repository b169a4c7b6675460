/*
 * Provides filters that pass items according to a TrackedProperty's current value and raise the
 * filter-changed notice whenever that property changes. The one-type form passes items equal to
 * the value. The two-type abstract form leaves Test to subclasses and can route the notice through
 * an InvokeControl. Dispose unsubscribes so the property no longer holds the filter.
 */
using System;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.Controls;


namespace BRIRETO.WinForms.Classes
{
  public class TrackedFilter<T> : Filter<T>
  {
    protected TrackedProperty<T> Property;
    public TrackedFilter(TrackedProperty<T> property)
    {
      Property = property;
      Property.PropertyChanged += PropertyChanged;
    }
    public override void Dispose()
    {
      Property.PropertyChanged -= PropertyChanged;
      base.Dispose();
    }
    public override bool Test(T item)
    {
      // The static Equals treats two nulls as equal, so a null item passes while the property
      // value is null.
      return Equals(item, Property.Value);
    }
    private void PropertyChanged(T value)
    {
      RaiseFilterChanged();
    }

    public override string ToString()
    {
      return "Selected";
    }
  }

  public abstract class TrackedFilter<T, PropT> : Filter<T>
  {
    protected TrackedProperty<PropT> Property;
    private readonly InvokeControl _invoker;

    protected TrackedFilter(TrackedProperty<PropT> property, InvokeControl invoker)
    {
      _invoker = invoker;
      Property = property;

      // With no invoker, the notice is raised on whichever thread changed the property.
      if(invoker == null)
        Property.PropertyChanged += PropertyChanged;
      else
        Property.PropertyChanged += DeferredPropertyChanged;
    }
    protected TrackedFilter(TrackedProperty<PropT> property) :
      this(property, null) { }

    public override void Dispose()
    {
      Property.PropertyChanged -= PropertyChanged;
      // Both handlers are removed because either one may be attached; removing one that was never
      // added has no effect.
      Property.PropertyChanged -= DeferredPropertyChanged;
      base.Dispose();
    }

    private void PropertyChanged(PropT value)
    {
      RaiseFilterChanged();
    }
    private void DeferredPropertyChanged(PropT value)
    {
      // The notice is queued through the invoker, and when it runs it fires only if the property
      // still holds this value. Example: if the value changes to A and then quickly to B, A's
      // queued call sees B and stays silent, while B's call raises the notice.
      _invoker.BeginInvoke<Action>(() =>
      {
        if(Equals(Property.Value, value))
          RaiseFilterChanged();
      });
    }

    public override string ToString()
    {
      return "Selected";
    }
  }
}
