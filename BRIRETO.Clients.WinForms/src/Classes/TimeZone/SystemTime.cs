/*
 * SystemTime copies the Win32 SYSTEMTIME layout with eight 16-bit fields. REGTZI holds three bias
 * values plus the standard and daylight transition dates, in the field order of the Windows
 * REG_TZI_FORMAT structure.
 */
namespace BRIRETO.Clients.WinForms.Classes.TimeZone
{
	public struct SystemTime
	{
		public ushort wYear;
		public ushort wMonth;
		public ushort wDayOfWeek;
		public ushort wDay;
		public ushort wHour;
		public ushort wMinute;
		public ushort wSecond;
		public ushort wMilliseconds;
	}

	/// <summary>
	/// If these fields are filled from raw registry bytes, their order and types must stay exactly
	/// as written.
	/// </summary>
	internal struct REGTZI
	{
		public int Bias;
		public int StandardBias;
		public int DaylightBias;
		public SystemTime StandardDate;
		public SystemTime DaylightDate;
	}
}
