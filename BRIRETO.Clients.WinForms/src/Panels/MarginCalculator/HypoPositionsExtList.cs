/*
 * Keeps a list of hypothetical items in which the shared HypoNewItem placeholder is present while
 * the list is new, cleared, or after any removal, and is dropped when a real item is added. Each
 * added item has its property changes forwarded through a WeakPropertyChangedHandler to Changed,
 * so edits on an item refresh the list.
 */
using BRIRETO.WinForms.ExtList;
using System.Collections.Generic;
using System;
using System.ComponentModel;

namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
	public class HypoExtList : ExtList<HypoBase>
	{
		/// <summary>
		/// The weak wrapper only holds the delegate weakly. This field keeps it strongly reachable
		/// for as long as the list lives, so forwarding doesn't stop when the delegate is
		/// collected.
		/// </summary>
		private PropertyChangedEventHandler _itemChangedHandler;

		public HypoExtList() : base()
		{
			// In the designer no placeholder is added.
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
			{
				return;
			}

			AddHypoNewItem();
		}

		public override void Clear()
		{
			base.Clear();
			AddHypoNewItem();
		}

		public override bool Remove(HypoBase item)
		{
			var result = base.Remove(item);
			AddHypoNewItem();
			return result;
		}

		public override void Add(HypoBase item)
		{
			base.Add(item);
			// One delegate is created on first use and shared by every item's wrapper.
			WeakPropertyChangedHandler<HypoBase>.Create(item, _itemChangedHandler ?? (_itemChangedHandler = OnItemChanged));

			// The loop runs backwards so RemoveAt doesn't shift the items still to be checked.
			for (int i = Count - 1; i >= 0; i--)
			{
				if (this[i] is HypoNewItem)
				{
					RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// It calls base.Add, because the overridden Add would remove the placeholder again
		/// straight away. The Contains check keeps it from being added twice.
		/// </summary>
		private void AddHypoNewItem()
		{
			if (Count == 0 || !Contains(HypoNewItem.Instance))
			{
				base.Add(HypoNewItem.Instance);
			}
		}

		private void OnItemChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender is HypoBase item)
			{
				Changed(item);
			}
		}
	}

	/// <summary>
	/// Forwards PropertyChanged from one source to a handler that is held only weakly. On the first
	/// event after the handler has been collected, the wrapper unsubscribes itself from the source.
	/// </summary>
	public class WeakPropertyChangedHandler<T>
	  where T : class, INotifyPropertyChanged
	{
		private WeakReference _reference;

		private T _source;

		public static WeakPropertyChangedHandler<T> Create(T source, PropertyChangedEventHandler reference)
		{
			return new WeakPropertyChangedHandler<T>(source, reference);
		}

		public WeakPropertyChangedHandler(T source, PropertyChangedEventHandler reference)
		{
			_source = source;
			_source.PropertyChanged += OnChanged;
			_reference = new WeakReference(reference);
		}

		/// <summary>
		/// Calling Disconnect again after the first time does nothing, because _source is null by
		/// then.
		/// </summary>
		public void Disconnect()
		{
			if (_source == null)
			{
				return;
			}

			_source.PropertyChanged -= OnChanged;
			_source = default(T);
			_reference = null;
		}

		private void OnChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_reference == null)
			{
				return;
			}

			var h = _reference.Target as PropertyChangedEventHandler;

			if (h != null)
			{
				h(sender, e);
			}
			else
			{
				Disconnect();
			}
		}
	}
}
