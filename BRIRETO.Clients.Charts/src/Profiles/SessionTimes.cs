/*
 * Remembers the last session setting used for each base symbol in a serialisable list. Find
 * returns a new SessionTime built from the stored entry, or a default one when the symbol is
 * unknown. Update creates the entry when it is missing and copies type and times into it.
 */
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Profiles
{
	public class SessionTimes
	{
		[XmlSerializable]
		public List<LastUsedSessionTime> List = new List<LastUsedSessionTime>();

		LastUsedSessionTime FindRaw(string BaseSymbol)
		{
			foreach (LastUsedSessionTime session in List)
			{
				// Exact, case-sensitive match; if a symbol appears twice, the first entry wins.
				if (session.BaseSymbol == BaseSymbol)
					return session;
			}
			return null;
		}

		public SessionTime Find(string BaseSymbol)
		{
			LastUsedSessionTime session = FindRaw(BaseSymbol);
			return session != null ? new SessionTime(session) : new SessionTime();
		}

		public void Update(string BaseSymbol, SessionTime Session)
		{
            LastUsedSessionTime session = FindRaw(BaseSymbol);
            if (session == null)
            {
                session = new LastUsedSessionTime() { BaseSymbol = BaseSymbol };
                List.Add(session);
            }

            // Type is copied before the times because setting it to TwentyFourHour zeroes them;
            // the times copied next then overwrite whatever the type change left.
            session.Type = Session.Type;
            session.StartTime = Session.StartTime;
            session.StopTime = Session.StopTime;
        }
	}
}
