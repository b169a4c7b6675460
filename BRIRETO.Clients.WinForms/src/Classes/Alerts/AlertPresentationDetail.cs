using System;

namespace BRIRETO.Clients.WinForms.Classes.Alerts
{
    /// <summary>
    /// Wraps one rule of an alert presentation together with its position, so each rule can appear
    /// as its own row. Rule properties read and write straight through to the shared AlertConfig,
    /// so edits land in the parent's configuration. Rows sort by the parent's keyword and then by
    /// index. Only the row with index 0 shows the keyword; later rows show a dash so they read as
    /// continuations of the row above.
    /// </summary>
    public class AlertPresentationDetail : IComparable<AlertPresentationDetail>
	{
		readonly AlertConfig _alert;
	    readonly int _index;
	    readonly AlertPresentation _parent;

		public AlertPresentationDetail(AlertPresentation parent, AlertConfig alert, int index)
		{
			_parent = parent;
			_alert = alert;
			_index = index;
		}

		public int CompareTo(AlertPresentationDetail other)
		{
			var res = _parent.CompareTo(other._parent);
			if (res == 0)
			{
				res = _index.CompareTo(other._index);
			}
			return res;
		}

		public string Keyword
		{
			get
			{
				if (_index != 0)
				{
					return "  -";
				}
				return _parent.Keyword;
			}
		}

		public string Filter
		{
			get
			{
				return _alert.Filter;
			}
			set
			{
				_alert.Filter = value;
			}
		}

		public TimeRange TimeRange
		{
			get
			{
				return _alert.TimeRange;
			}
			set
			{
				_alert.TimeRange = value;
			}
		}
		public string Sound
		{
			get
			{
				return _alert.Sound;
			}
			set
			{
				_alert.Sound = value;
			}
		}

		public PresentationLevel Level
		{
			get
			{
				return _alert.Level;
			}
			set
			{
				_alert.Level = value;
			}
		}
		public string EmailGroup
		{
			get
			{
				return _alert.EmailGroup;
			}
			set
			{
				_alert.EmailGroup = value;
			}
		}

		public EventType EventType
		{
			get
			{
				return _parent.EventType;
			}
		}

		public bool LoopSound
		{
			get
			{
				return _alert.LoopSound;
			}
			set
			{
				_alert.LoopSound = value;
			}
		}
		public int Index { get { return _index; } }
		public AlertPresentation Parent { get { return _parent; } }

		public AlertConfig AlertConfig
		{
            get { return _alert; }
        }
	}
}
