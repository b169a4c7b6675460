/*
 * Keeps the alert presentations as a list for serialization plus a keyword index for lookup, and
 * fills in defaults. Reindex rebuilds the index from the list, so it must run after the list is
 * loaded or changed from outside this class. The indexers create and register a presentation with
 * one empty rule for any unknown keyword. Default adds a presentation for every event type,
 * adjusts levels, removes the old price alert entry and adds the chat and new bar entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Classes.Alerts
{
	public class AlertPresentations
	{
		readonly SortedList<string, AlertPresentation> _index = new SortedList<string, AlertPresentation>();
		readonly List<AlertPresentation> _list = new List<AlertPresentation>();
		[XmlSerializable]
		public List<AlertPresentation> List
		{
			get { return _list; }
		}

		static readonly EventType[] Alerts = new[] { EventType.CancelFailed, EventType.FillReceived, EventType.OrderRejected, EventType.ModifyFailed, EventType.PriceAlert };

		static readonly EventType[] Dangerous = new[] { EventType.PositionError, EventType.OrderOverfilled, EventType.PositionExceedLimit, EventType.OrderExceedQty, EventType.AutoLiquidationExecution, EventType.AutoLiquidationWarning, EventType.LiquidationOnlyMode, EventType.BadFillPrice };

		static readonly EventType[] Simples = new[] {
			EventType.OrderIssued,
			EventType.OrderAccepted,
			EventType.OrderFilled,
			EventType.OrderCancelled,
			EventType.OrderCompleted,
			EventType.FillReceived,
		};

		public AlertPresentation this[string keyword]
		{
			get
			{
				return Get(keyword);
			}
		}

		public AlertPresentation this[EventType et]
		{
			get
			{
				return Get(et);
			}
		}

		public void Reindex()
		{
			_index.Clear();
			foreach (var ap in List)
			{
				// For duplicate keywords only the first entry goes into the index; later ones stay
				// in the list but cannot be looked up.
				if (!_index.ContainsKey(ap.Keyword))
				{
					_index.Add(ap.Keyword, ap);
				}
			}
		}

		public void CopyTo(AlertPresentations dest)
		{
			dest._list.Clear();
			foreach (var ap in List)
			{
				// Each presentation is cloned, but the clones share their AlertConfig items with
				// this set.
				dest.List.Add(ap.Clone() as AlertPresentation);
			}
			dest.Reindex();
		}

		AlertPresentation Get(string keyword)
		{
			AlertPresentation result;
			_index.TryGetValue(keyword, out result);
			if (result == null)
			{
				result = new AlertPresentation();
				result.ConfigItems.Add(new AlertConfig());
				result.Keyword = keyword;
				_index.Add(result.Keyword, result);
				_list.Add(result);
			}
			return result;
		}

		AlertPresentation Get(EventType et)
		{
			var ap = Get(et.ToString());
			ap.EventType = et;
			return ap;
		}

		void DefaultSet(EventType et, PresentationLevel pl)
		{
			var ap = DefaultSet(et.ToString(), pl);
			if (ap == null) return;
			ap.EventType = et;
		}

		/// <summary>
		/// Creates an entry at the given level only when the keyword is unknown; existing entries
		/// keep their level.
		/// </summary>
		AlertPresentation DefaultSet(string keyword, PresentationLevel pl)
		{
			AlertPresentation result;
			_index.TryGetValue(keyword, out result);
			if (result == null)
			{
				result = new AlertPresentation();
				result.ConfigItems.Add(new AlertConfig());
				result.Keyword = keyword;
				result.Level = pl;
				_index.Add(result.Keyword, result);
				_list.Add(result);
			}
			return result;
		}

		public void Default()
		{
			Reindex();
			foreach (var et in GFEnum<EventType>.GetValues())
			{
				if (et == EventType.Undefined)
					continue;
				DefaultSet(et, PresentationLevel.EventList);
			}
			DefaultBasic();
			DeleteOldtypeAlertFromExistingConfiguration();
			DefaultSet(AlertPresentation.saMessage, PresentationLevel.SoundOnly);
            DefaultSet(AlertPresentation.saNewBar, PresentationLevel.SoundOnly);
            Reindex();
		}

		public void Validate()
		{
			Reindex();
		}

		void DeleteOldtypeAlertFromExistingConfiguration()
		{
			// Get creates and lists the entry when it is missing, then it is taken out of the
			// list. It stays in the index until Default calls Reindex.
			_list.Remove(Get(AlertPresentation.saPriceAlert));
		}

		void DefaultAdvanced()
		{
			foreach (var et in Simples)
			{
				DefaultSet(et, PresentationLevel.EventList);
			}
			foreach (var et in Dangerous)
			{
				DefaultSet(et, PresentationLevel.PopupMessage);
			}
		}

		void DefaultBasic()
		{
			foreach (var et in GFEnum<EventType>.GetValues())
			{
				if (et == EventType.Undefined)
					continue;
				var ap = Get(et);
				// Levels already at popup or event list are kept. Any other level becomes sound
				// only for the event types in Alerts and event list for the rest.
				if (ap.Level == PresentationLevel.PopupMessage || ap.Level == PresentationLevel.EventList)
				{
					continue;
				}
				ap.Level = Array.Exists(Alerts, a => a == et) ? PresentationLevel.SoundOnly : PresentationLevel.EventList;
			}
		}
	}
}
