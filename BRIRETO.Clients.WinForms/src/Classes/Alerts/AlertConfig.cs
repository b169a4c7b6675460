/*
 * Holds one alert rule (presentation level, sound, email group and three filters) and decides
 * whether an incoming event matches it. A match needs three things: the message fits the Filter
 * pattern, the time falls in TimeRange, and, when both a subject and ExtFilterField are given, the
 * named subject field fits ExtFilterValue.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace BRIRETO.Clients.WinForms.Classes.Alerts
{
	[XmlSerializable]
	public class AlertConfig
	{
		[DefaultValue(PresentationLevel.SoundOnly)]
		public PresentationLevel Level;
		[DefaultValue(false)]
		public bool LoopSound;

		public bool IsMatch(string message, DateTime nowContext, object subject, EventType eventType)
		{
			return IsTextMatch(message, Filter) && TimeRange.IsInRange(nowContext) && IsSubjectFieldMatch(subject, eventType);
		}

		bool IsSubjectFieldMatch(object subject, EventType eventType)
		{
			if (subject == null)
				return true;
			if (ExtFilterField.Length == 0)
				return true;
	
			var val = EventSubjects.GetValue(subject, eventType, ExtFilterField);
			// An empty or missing field value matches only when no value filter is set.
			if (string.IsNullOrEmpty(val))
				return ExtFilterValue.Length == 0;

			return IsTextMatch(val, ExtFilterValue);
		}

		bool IsTextMatch(string message, string filter)
		{
			var result = false;
			// An invalid pattern throws ArgumentException, which is swallowed so the rule just
			// does not match. An empty pattern matches any message.
			try
			{
				result = Regex.IsMatch(message, filter);
			}
			catch (ArgumentException)
			{
			}
			return result;
		}

		[DefaultValue("")]
		public string EmailGroup = "";
		[DefaultValue("")]
		public string ExtFilterField = "";
		[DefaultValue("")]
		public string ExtFilterValue = "";
		[DefaultValue("")]
		public string Filter = "";
		[DefaultValue("<default>")]
		public string Sound = "<default>";
		public TimeRange TimeRange = new TimeRange();
	}
}
