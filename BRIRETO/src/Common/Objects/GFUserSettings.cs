/*
 * Holds one user's preferences and converts them to and from XML. GetXmlString builds a fixed
 * element layout by hand, and CreateFromXml reads the same paths back into a new instance, so
 * every element name must match in both methods, including the spelling
 * openMostRecentFileOnStarup. CreateFromXml starts from the constructor's defaults, and a default
 * stays in place wherever a node is missing or cannot be parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Xml;

namespace BRIRETO.Common.Objects
{
	[LicenseProvider(typeof(CustomLicenseProvider))]
	public class GFUserSettings
	{
		/// <summary>
		/// Limits only how many file entries CreateFromXml reads. The list itself has no limit, so
		/// GetXmlString writes every entry it holds.
		/// </summary>
		public const int MAX_NUMBER_OF_MRU_FILES = 4;

		/// <summary>
		/// Contains the most recently used file paths, up to MAX_NUMBER_OF_MRU_FILES
		/// </summary>
		private List<string> mostRecentlyUsedFiles;
		public List<string> MostRecentlyUsedFiles
		{
			get
			{
				return mostRecentlyUsedFiles;
			}
			set
			{
				mostRecentlyUsedFiles = value;
			}
		}

		/// <summary>
		/// Contains the most recently used column sizes in GridForm file paths
		/// </summary>
		private Dictionary<string, int> columnSizes;
		public Dictionary<string, int> ColumnSizes
		{
			get
			{
				return columnSizes;
			}
			set
			{
				columnSizes = value;
			}
		}

		/// <summary>
		/// Keep track of when the settings were last opened so that they can be deleted after a month
		/// </summary>
		private DateTime lastDateUsed;
		public DateTime LastDateUsed
		{
			get
			{
				return lastDateUsed;
			}
			set
			{
				lastDateUsed = value;
			}
		}

		/// <summary>
		/// Keep track if the settings were loaded from a file or not to help cite a firs tiem user
		/// </summary>
		private bool firstTime;
		public bool FirstTime
		{
			get
			{
				return firstTime;
			}
			set
			{
				firstTime = value;
			}
		}

		private bool openMostRecentFileOnStartup;
		public bool OpenMostRecentFileOnStartup
		{
			get
			{
				return openMostRecentFileOnStartup;
			}
			set
			{
				openMostRecentFileOnStartup = value;
			}
		}

		private string version;
		public string Version
		{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}

		/// <summary>
		/// Contains the last saved summary or pie state(which one and at what level)
		/// </summary>
		private string lastSelectedPieOrSummaryMode;
		public string LastSelectedPieOrSummaryMode
		{
			get
			{
				return lastSelectedPieOrSummaryMode;
			}
			set
			{
				lastSelectedPieOrSummaryMode = value;
			}
		}

		public GFUserSettings()
		{
			// LicenseManager.Validate throws if the license check fails, so no instance is
			// created, and CreateFromXml fails the same way because it calls this constructor.
			LicenseManager.Validate(typeof(GFUserSettings));
			mostRecentlyUsedFiles = new List<string>();
			columnSizes = new Dictionary<string, int>();
			lastDateUsed = DateTime.Now;
			// Starts true, so settings that were never loaded count as a first use until
			// CreateFromXml clears the flag.
			firstTime = true;
			version = string.Empty;
			lastSelectedPieOrSummaryMode = string.Empty;
		}

		public string GetXmlString()
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendLine("<userSettings>");
			sb.AppendLine("    <mostRecentlyUsedFiles>");
			// SecurityElement.Escape turns characters such as < and & into entities so that a path
			// cannot break the markup, and InnerText decodes them again when the file is read.
			foreach (string file in mostRecentlyUsedFiles) sb.AppendLine(string.Format("        <file>{0}</file>", System.Security.SecurityElement.Escape(file)));
			sb.AppendLine("    </mostRecentlyUsedFiles>");
			sb.AppendLine("    <columnSizes>");
			foreach (string mod in columnSizes.Keys)
				sb.AppendLine(string.Format("        <mod name=\"{0}\" width=\"{1}\"/>", System.Security.SecurityElement.Escape(mod), columnSizes[mod]));
			sb.AppendLine("    </columnSizes>");
			// Booleans are written as True or False, and bool.TryParse accepts these forms when
			// CreateFromXml reads them back.
			sb.AppendFormat("    <firstTime>{0}</firstTime>{1}", firstTime, Environment.NewLine);
			sb.AppendFormat("    <openMostRecentFileOnStarup>{0}</openMostRecentFileOnStarup>{1}",
				openMostRecentFileOnStartup, Environment.NewLine);
			sb.AppendFormat("    <version>{0}</version>{1}", version, Environment.NewLine);
			sb.AppendFormat("    <lastSelectedPieOrSummaryMode>{0}</lastSelectedPieOrSummaryMode>{1}", lastSelectedPieOrSummaryMode, Environment.NewLine);
			sb.AppendLine("</userSettings>");

			return sb.ToString();
		}

		public static GFUserSettings CreateFromXml(XmlDocument xml)
		{
			GFUserSettings userSettings = new GFUserSettings();

			// Reading stops at MAX_NUMBER_OF_MRU_FILES. With six file nodes, only the first four
			// are kept, in document order.
			XmlNodeList mruFiles = xml.SelectNodes("/userSettings/mostRecentlyUsedFiles/file");
			foreach (XmlNode node in mruFiles)
			{
				if (userSettings.MostRecentlyUsedFiles.Count >= MAX_NUMBER_OF_MRU_FILES)
				{
					break;
				}
				userSettings.MostRecentlyUsedFiles.Add(node.InnerText);
			}

			mruFiles = xml.SelectNodes("/userSettings/columnSizes/mod");
			// A repeated name makes Dictionary.Add throw, a missing attribute makes
			// SelectSingleNode return null, and a non-numeric width makes Convert.ToInt32 throw,
			// so one bad mod node ends the whole load.
			foreach (XmlNode node in mruFiles)
				userSettings.ColumnSizes.Add(node.SelectSingleNode("@name").InnerText,
					Convert.ToInt32(node.SelectSingleNode("@width").InnerText));

			XmlNode newNode = xml.SelectSingleNode("/userSettings/firstTime");

			// If the value cannot be parsed, the default true is kept. If there is no firstTime
			// node, any stored column sizes are taken as a sign of an earlier run and clear the
			// flag.
			if (newNode != null)
			{
				bool firstTime = false;
				if (bool.TryParse(newNode.InnerXml, out firstTime))
					userSettings.FirstTime = firstTime;
			}
			else
				if (userSettings.ColumnSizes.Count > 0) userSettings.FirstTime = false;

			newNode = xml.SelectSingleNode("/userSettings/openMostRecentFileOnStarup");
			if (newNode != null)
			{
				bool openMostRecentFileOnStartup = false;
				if (bool.TryParse(newNode.InnerXml, out openMostRecentFileOnStartup))
					userSettings.OpenMostRecentFileOnStartup = openMostRecentFileOnStartup;
			}

			newNode = xml.SelectSingleNode("/userSettings/version");
			// InnerXml returns entities such as &amp; exactly as written, unlike the InnerText
			// used for file paths above.
			if (newNode != null) userSettings.version = newNode.InnerXml;

			newNode = xml.SelectSingleNode("/userSettings/lastSelectedPieOrSummaryMode");
			if (newNode != null) userSettings.lastSelectedPieOrSummaryMode = newNode.InnerXml;

			return userSettings;
		}
	}
}
