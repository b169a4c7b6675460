/*
 * Static helpers shared by the program: resolving the working directory and file paths, lenient
 * conversion of strings to numbers, bools and dates, hashing, SecureString and XOR byte
 * conversion, cleaning filenames, looking up time zones and a WinForms drawing tweak. Most
 * conversions catch their own exceptions and return a caller-given default, DateTime.MinValue or
 * NaN instead of throwing, so callers check the returned value. DefaultDirectory is the one piece
 * of shared state: when it is non-empty, the directory helpers build paths under it, and otherwise
 * under the process's current directory.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace GarvaNor
{
	public class SSLibrary
	{
		////////////////////////////
		// Public Classes/Structs //
		////////////////////////////

		public enum LogType
		{
			/// <summary>
			/// Each member has an explicit number; Undefined is 0, the value an unset LogType field
			/// holds.
			/// </summary>
			Undefined = 0,
			All = 1,
			Off = 2,
			Info = 3,
			Debug = 4,
			Trace = 5,
			Warn = 6,
			Error = 7,
			Exception = 8,
			StackTrace = 9,
			Fatal = 10,
			Custom = 11
		};

		////////////
		// Public //
		////////////
		public static string DefaultDirectory { get; set; } = string.Empty;

		/////////////
		// Private //
		/////////////

		private const int XORKey = 0x81;

		public const int REALLY_BIG_NUMBER	 = 99999999;
		public const int REALLY_SMALL_NUMBER = -99999999;

		public static string GetWorkingDirectory()
		{
			// A null or empty DefaultDirectory falls back to Environment.CurrentDirectory, which
			// can change while the process runs.
			if (null != DefaultDirectory)
			{
				if (DefaultDirectory.Length > 0)
				{
					return DefaultDirectory;
				}
			}
			return Environment.CurrentDirectory;
		}

		public static string GetWorkingDirectoryWithBackslash()
		{
			// Starts from the current directory, so the result ends in a backslash even when
			// DefaultDirectory is null or empty.
			string directory = Environment.CurrentDirectory + "\\";

			try
			{
				if (null != DefaultDirectory)
				{
					if (DefaultDirectory.Length > 0)
					{
						directory = DefaultDirectory + "\\";
					}
				}
			}
			catch
			{
				directory = Environment.CurrentDirectory + "\\";

			}

			return directory;
		}

		/// <summary>
		/// Return the full filename based on the subdirectory and filename
		/// This assures we know where everything is
		/// </summary>
		/// <param name="ASubDirectory"></param>
		/// <param name="AFilename"></param>
		/// <returns></returns>
		public static string GetFilename(string ASubDirectory, string AFilename)
		{
			string workDir;
			string result = string.Empty;

			try
			{
				workDir = DefaultDirectory;

				//Is there a default directory set? If not, use the current directory
				if (workDir == string.Empty)
				{
					workDir = Environment.CurrentDirectory;
				}

				//put together the directory for this profile
				workDir = Path.GetFullPath(workDir) + @"\" + ASubDirectory + @"\";
				result = Path.GetFullPath(workDir + AFilename).ToString();


				// Creating the subdirectory here lets callers write to the returned path at once.
				if (!Directory.Exists(workDir))
				{
					Directory.CreateDirectory(workDir);
				}
			}
			catch
			{
				// Any failure in resolving the path or creating the folder gives an empty string,
				// which callers must check for.
				result = string.Empty;
			}



			return result;
		}

		public static void InitDirectory(string ADirectory)
		{
			// An empty name is skipped rather than passed to CreateDirectory.
			if (ADirectory.Length == 0)
			{
			}
			else if (!Directory.Exists(ADirectory))
			{
				Directory.CreateDirectory(ADirectory);
			}
		}

		public static int StrToInt(string AStringValue, int ADefault)
		{
			int result = ADefault;

			try
			{     
				// TryParse sets result to 0 when it fails, so the default is restored here; "12.5"
				// or "" return ADefault.
				if (!Int32.TryParse(AStringValue, out result)) result = ADefault;
			}
			catch
			{
				result = ADefault;
			}

			return result;
		}

		public static int StrToInt(string AStringValue)
		{
			return StrToInt(AStringValue, 0);
		}

		public static long StrToLong(string AStringValue, long ADefault)
		{
			long result = ADefault;

			try
			{
				if (!long.TryParse(AStringValue, out result)) result = ADefault;
			}
			catch
			{
				result = ADefault;
			}

			return result;
		}

		/// <summary>
		/// Exceptionless conversion to int to string
		/// </summary>
		/// <param name="AIntValue"></param>
		public static string IntToStr(int AIntValue)
		{
			string result;

			try
			{
				result = AIntValue.ToString();
			}
			catch
			{
				result = "NAN";
			}

			return result;
		}

		public static float StrToFloat(string AStringValue, float ADefault)
		{
			float result = ADefault;

			try
			{
				// float.TryParse uses the current culture; text it rejects returns ADefault.
				if (!float.TryParse(AStringValue, out result)) result = ADefault;
			}
			catch
			{
			}

			return result;
		}

		/// <summary>
		/// Exceptionless conversion from string to double
		/// </summary>
		/// <param name="AStringValue"></param>
		/// <param name="ADefault"></param>
		/// <returns></returns>
		public static double StrToDouble(string AStringValue, double ADefault)
		{
			double result = ADefault;

			try
			{
				if (AStringValue == null)
				{
					return ADefault;
				}

				AStringValue = AStringValue.Trim();

				if (AStringValue.Length == 0)
				{
					return ADefault;
				}

				// Accounting-style negatives are accepted: "(12.5)" becomes "-12.5" and parses as
				// -12.5.
				if (AStringValue.IndexOf('(') >= 0)
				{
					AStringValue = AStringValue.Replace('(', '-');
					AStringValue = AStringValue.Replace(')', ' ').Trim();
				}

				// A percent sign is only removed, not applied: "45%" gives 45, not 0.45.
				if (AStringValue.IndexOf('%') >= 0)
				{
					AStringValue = AStringValue.Replace('%', ' ').Trim();
				}

				result = Convert.ToDouble(AStringValue);
			}
			catch
			{
			}

			return result;
		}

		/// <summary>
		/// NaN when the text is no number, so callers can tell a missing value from zero.
		/// </summary>
		public static double StrToDouble(string AStringValue)
		{
			return StrToDouble(AStringValue, Double.NaN);
		}

		public static bool StrToBool(string AStringValue, bool ADefault)
		{
			bool result = ADefault;
			// Accepts 1, 0, true or false in any case and with surrounding spaces; any other text
			// returns ADefault.
			string test = AStringValue.ToUpper().Trim();

			switch (test)
			{
				case "1":
					{
						result = true;
						break;
					}
				case "TRUE":
					{
						result = true;
						break;
					}
				case "0":
					{
						result = false;
						break;
					}
				case "FALSE":
					{
						result = false;
						break;
					}
			}

			return result;
		}

		/// <summary>
		/// Get a hash based on the text
		/// </summary>
		/// <param name="AText"></param>
		/// <returns></returns>
		public static string HashThis(string AText)
		{
			string hash = string.Empty;

			using (SHA256Managed sha256 = new SHA256Managed())
			{
				byte[] bytes = Encoding.UTF8.GetBytes(AText);
				byte[] hashBytes = sha256.ComputeHash(bytes);
				// BitConverter writes upper-case hex pairs joined by dashes; removing the dashes
				// leaves the 64-character SHA-256 digest of the UTF-8 bytes.
				hash = BitConverter.ToString(hashBytes).Replace("-", string.Empty);
			}

			return hash;
		}

		public static SecureString EncryptString(string ARawText)
		{
			SecureString result = new SecureString();
			int textLength = ARawText.Length;
			try
			{

				for (int n = 0; n < textLength; n++)
				{
					// Copies the text one character at a time into the SecureString; MakeReadOnly
					// then blocks further changes.
					result.AppendChar(ARawText[n]);
				}
				result.MakeReadOnly();
			}
			catch
			{
			}

			return result;
		}

		public static string? DecryptString(SecureString AEncryptedText)
		{
			if (null == AEncryptedText) return null;
			// The unmanaged BSTR copy is zeroed and freed as soon as the managed string has been
			// made from it.
			IntPtr ptr = Marshal.SecureStringToBSTR(AEncryptedText);
			string? result =  Marshal.PtrToStringBSTR(ptr);
			Marshal.ZeroFreeBSTR(ptr);
			return result;
		}

		/// <summary>
		/// Get a unique key using the GUID method
		/// </summary>
		/// <returns></returns>
		public static string GetGUID()
		{
			return Guid.NewGuid().ToString();
		}

		public static DateTime YYYYMMDDNoDashesToDateTime(string ADateString)
		{
			DateTime result = DateTime.MinValue;

			try
			{
				if ((null != ADateString) && (ADateString.Length == 8))
				{
					// Fixed positions: characters 0 to 3 are the year, 4 to 5 the month and 6 to 7
					// the day.
					string[] tokens = { ADateString.Substring(0, 4), ADateString.Substring(4, 2), ADateString.Substring(6, 2) };
					int year = StrToInt(tokens[0], 0);
					int month = StrToInt(tokens[1], 0);
					int date = StrToInt(tokens[2], 0);

					// A non-numeric part parses to 0 and leaves MinValue. An impossible month or
					// day makes the DateTime constructor throw, which is caught and also leaves
					// MinValue.
					if ((year > 0) && (month > 0) && (date > 0))
					{
						result = new DateTime(year, month, date);
					}
				}
			}
			catch
			{
			}

			return result;
		}

		public static DateTime YYYYMMDDToDateTime(string ADateString)
		{
			DateTime result = DateTime.MinValue;

			try
			{
				if ((null != ADateString) && (ADateString.Length == 10))
				{
					// Needs exactly 10 characters that split on '-' into three parts, year first.
					string[] tokens = ADateString.Split('-');

					if (tokens.Length == 3)
					{
						int year = StrToInt(tokens[0], 0);
						int month = StrToInt(tokens[1], 0);
						int date = StrToInt(tokens[2], 0);

						if ((year > 0) && (month > 0) && (date > 0))
						{
							result = new DateTime(year, month, date);
						}
					}
				}
			}
			catch
			{
			}

			return result;
		}


		public static DateTime DateTimeStringToDateTime(string ADateTimeString)
		{
			DateTime result = DateTime.MinValue;
			string tmpString = ADateTimeString.Trim();

			try
			{
				if (tmpString.Length > 0)
				{
					// TryParse uses the current culture; when it fails it writes
					// default(DateTime), which equals DateTime.MinValue.
					DateTime.TryParse(ADateTimeString, out result);
				}
			}
			catch
			{
				//return datetime.minvalue
			}

			return result;
		}

		public static string QuotedString(string AString)
		{
			return '\"' + AString + '\"';
		}

		public static string SymbolToFilename(string ASymbol)
		{
			string result = ASymbol;
			// Only the first '/' is removed: "AUD/CHF" becomes "AUDCHF".
			int index = ASymbol.IndexOf("/");

			if (index >= 0)
			{
				result = ASymbol.Remove(index, 1);
			}

			return result;
		}

		public static string GetValue(string AName, string[] AList)
		{
			string nameUpper = AName.ToUpper().Trim();

			string result = "";
			int n = 0;

			while (n < AList.Count())
			{
				string nameValue = AList[n].ToString();
				// The name is the text before the first '='. Comparison ignores case and the
				// searched name is trimmed, but stored names are not. Entries without '=' are
				// skipped, and no match returns an empty string.
				int index = nameValue.IndexOf("=");

				if (index >= 0)
				{
					string currentName = nameValue.Substring(0, index);
					string currentValue = nameValue.Substring(index + 1, nameValue.Length - (index + 1));

					if (currentName.ToUpper() == nameUpper)
					{
						result = currentValue;
						break;
					}
				}

				++n;
			}

			return result;
		}

		public static bool ValidDouble(double AValue)
		{
			bool result = true;

			// Only NaN counts as invalid; infinities pass.
			if (Double.IsNaN(AValue))
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Crypt this into bytes
		/// </summary>
		/// <param name="AData"></param>
		/// <returns></returns>
		public static byte[] XCrypt(string AData)
		{
			int length = AData.Length;
			byte[] result = new byte[length];

			for (int n = 0; n < length; n++)
			{
				// Each character is XORed with XORKey and cut to its low byte, giving one byte per
				// character. Text made only of characters below 0x80 comes back unchanged through
				// the byte[] overload.
				byte b = (byte)(AData[n] ^ XORKey);
				result[n] = b;
			}

			return result;
		}

		public static string XCrypt(byte[] AData)
		{
			int length = AData.Length;
			byte[] result = new byte[length];

			for (int n = 0; n < length; n++)
			{
				// XOR with the same key restores the original byte values, which are then decoded
				// as UTF-8.
				result[n] = (byte)(AData[n] ^ XORKey);
			}

			return Encoding.UTF8.GetString(result);
		}

		/// <summary>
		/// Replace invalid chars in a filename with a '_' character.
		/// Some folks have a market tag of '/' e.g. AUD/RUR
		/// We need to strip the / when we create the actual DB file
		/// </summary>
		/// <param name="AFullFilename"></param>
		/// <returns></returns>
		public static string SanitizeFilename(string AFullFilename)
		{
			// Splitting on each invalid character and joining with '_' replaces every one of them:
			// "AUD/RUR" becomes "AUD_RUR".
			return string.Join("_", AFullFilename.Split(Path.GetInvalidFileNameChars()));
		}

		public static DateTime GetDateFromString(string ADate)
		{
			if (ADate == null)
			{
				return DateTime.MinValue;
			}

			ADate = ADate.Trim();

			if (ADate.Length == 0)
			{
				return DateTime.MinValue;
			}

			DateTime result = DateTime.MinValue;

			try
			{
				// A five-character value is read as an OLE Automation date serial, the day count
				// spreadsheets use, through FromOADate. Any other text goes through
				// Convert.ToDateTime with the current culture.
				if (ADate.Length == 5)
				{
					double dateValue = SSLibrary.StrToDouble(ADate, Double.NaN);

					if ((dateValue > 0) && (dateValue != Double.NaN))
					{
						result = DateTime.FromOADate(dateValue);
					}
				}
				else
				{
					result = Convert.ToDateTime(ADate);
				}
			}
			catch (Exception ex)
			{
				// The failure is only written to debug output; the caller gets DateTime.MinValue.
				Debug.WriteLine("SSLibrary.GetDateFromString Exception: " + ex.Message);
			}

			return result;
		}

		public static string CleanPath(string APath)
		{
			// Leaves exactly one trailing backslash: "C:\data\\" and "C:\data" both become
			// "C:\data\".
			return APath.TrimEnd('\\') + '\\';
		}

		public static DateTime ConvertStringToDateTime(string ADateString)
		{
			DateTime result = DateTime.MinValue;

			try
			{
				string strMonth = string.Empty;
				string strDay = string.Empty;
				string strYear = string.Empty;

				string[] tokens = ADateString.Split('-');

				// Three dash-separated parts are read as day, month name and year. Unreadable
				// number parts fall back to 1 through StrToInt, and an impossible date throws and
				// leaves MinValue.
				if (tokens.Length == 3)
				{
					strDay = tokens[0].Trim();
					strYear = tokens[2].Trim();

					strMonth = SSLibrary.ConvertMonthNameToMM(tokens[1]).Trim();
					result = new DateTime(SSLibrary.StrToInt(strYear, 1), SSLibrary.StrToInt(strMonth, 1), SSLibrary.StrToInt(strDay, 1));
				}
				else if (ADateString.Length == 8)
				{
					strYear = ADateString.Substring(0, 4);
					strMonth = ADateString.Substring(4, 2);
					strDay = ADateString.Substring(6, 2);

					result = new DateTime(SSLibrary.StrToInt(strYear, 1), SSLibrary.StrToInt(strMonth, 1), SSLibrary.StrToInt(strDay, 1));
				}
			}
			catch
			{

			}

			return result;
		}

		public static string ConvertMonthNameToMM(string AMonthName)
		{
			string result = "ERROR";

			// Only the first three letters count, in any case, so "September" and "sep" both give
			// "09"; shorter or unknown names give "ERROR".
			if (AMonthName.Length >= 3)
			{
				string ShortMonthName = AMonthName.Substring(0, 3);

				switch (ShortMonthName.ToUpper().Trim())
				{
					case "JAN":
						{
							result = "01";
							break;
						}
					case "FEB":
						{
							result = "02";
							break;
						}
					case "MAR":
						{
							result = "03";
							break;
						}
					case "APR":
						{
							result = "04";
							break;
						}
					case "MAY":
						{
							result = "05";
							break;
						}
					case "JUN":
						{
							result = "06";
							break;
						}
					case "JUL":
						{
							result = "07";
							break;
						}
					case "AUG":
						{
							result = "08";
							break;
						}
					case "SEP":
						{
							result = "09";
							break;
						}
					case "OCT":
						{
							result = "10";
							break;
						}
					case "NOV":
						{
							result = "11";
							break;
						}
					case "DEC":
						{
							result = "12";
							break;
						}
				}
			}
			return result;
		}

		/// <summary>
		/// Use this to reduce resource and CPU consumption and any flicker
		/// </summary>
		/// <param name="AControl"></param>
		public static void SetDoubleBuffered(Control AControl)
		{
			// DoubleBuffered is protected on Control, so it is set through reflection for any
			// control passed in.
			typeof(Control).InvokeMember("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetProperty, null, AControl, new object[] { true });
		}

		public static bool IsZero(double AValue)
		{
			bool result = false;

			try
			{
				// CompareTo treats 0 and -0 as equal and places NaN below every number, so NaN
				// returns false.
				result = (AValue.CompareTo(0d)) == 0;
			}
			catch
			{
			}

			return result;
		}

		public static decimal Sqrt(decimal AValue, decimal AEpsilon = 0.0M)
		{
			decimal result = default;

			try
			{
				// A negative value throws here; the catch below then returns 0.
				if (AValue < decimal.Zero) throw new OverflowException("Cannot calculate square root from a negative number");

				// Newton's method, starting from the double-precision square root: each step
				// replaces the estimate x with (x + value / x) / 2 until two estimates differ by
				// no more than AEpsilon.
				decimal current, last = (decimal)Math.Sqrt((double)AValue);

				do
				{
					current = last;

					// A zero estimate returns 0 at once, which avoids dividing by zero when the
					// input is 0.
					if (current == 0.0M)
						return 0;

					last = (current + AValue / current) / 2;

				} while (Math.Abs(current - last) > AEpsilon);

				result = last;
			}
			catch
			{

			}

			return result;
		}

		public static string DeleteFromString(char ACharToDelete, string AParentString)
		{
			string result = AParentString;

			try
			{
				if ((null != AParentString) && (AParentString.Length > 0))
				{
					int index = AParentString.IndexOf(ACharToDelete);

					if (index >= 0)
					{
						// Only the first occurrence is removed: deleting ',' from "a,b,c" gives
						// "ab,c".
						result = AParentString.Remove(index, 1);
					}
				}
			}
			catch
			{
			}

			return result;
		}

		public static DateTime GetDateFromEpochString(string AEpochStr)
		{
			DateTime result = DateTime.MinValue;

			try
			{
				// The text is a count of seconds since the Unix epoch and must fit in an int;
				// zero, negative or unparseable text returns MinValue.
				int epochSeconds = StrToInt(AEpochStr, 0);

				if (epochSeconds > 0)
				{
					// The result has DateTimeKind.Utc.
					result = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(epochSeconds);
				}
			}
			catch
			{
			}

			return result;
		}

		public static DateTime GetDateTimeFromEpochMSec(long AEpochMSec)
		{
			DateTime result = DateTime.MinValue;

			try
			{
				// The offset's DateTime holds UTC clock time with Kind Unspecified; a value
				// outside DateTimeOffset's range throws, and MinValue is returned.
				result = DateTimeOffset.FromUnixTimeMilliseconds(AEpochMSec).DateTime;
			}
			catch
			{

			}

			return result;
		}

		/// <summary>
		/// Used to create a safe filename from a symbol.
		/// This is mainly done for using symbol names to create db or 
		/// other files.
		/// Example: AUD/CHF would be AUD_CHF
		/// </summary>
		/// <param name="ASymbol"></param>
		/// <returns></returns>
		/// <summary>
		/// A time zone by its Windows id ("Eastern Standard Time"); where only IANA ids are known
		/// (Mono on Linux) the matching IANA zone is used instead.
		/// </summary>
		public static TimeZoneInfo FindTimeZone(string AId)
		{
			try
			{
				return TimeZoneInfo.FindSystemTimeZoneById(AId);
			}
			catch (TimeZoneNotFoundException)
			{
				switch (AId)
				{
					case "Eastern Standard Time": return TimeZoneInfo.FindSystemTimeZoneById("America/New_York");
					case "Central Standard Time": return TimeZoneInfo.FindSystemTimeZoneById("America/Chicago");
					case "GMT Standard Time": return TimeZoneInfo.FindSystemTimeZoneById("Europe/London");
					// Any other id rethrows the original TimeZoneNotFoundException, and an IANA
					// lookup that fails throws its own exception.
					default: throw;
				}
			}
		}

		public static string GetSafeSymbol(string ASymbol)
		{
			string result = ASymbol;

			try
			{
				// Same replacement as SanitizeFilename; if splitting throws, as for a null symbol,
				// the input is returned unchanged.
				result = string.Join("_", ASymbol.Split(Path.GetInvalidFileNameChars()));
			}
			catch
			{
			}

			return result;
		}


	}//end class
}
