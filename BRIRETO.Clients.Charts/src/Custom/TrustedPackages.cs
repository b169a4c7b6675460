/*
 * Keeps a list of trusted packages, stored as Base64 of each path's file name only, so a name
 * trusted in one folder is trusted in any folder.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace BRIRETO.Clients.Charts.Custom
{
	/// <summary>
	/// References a package that is trusted.
	/// </summary>
	public class TrustedPackages
	{
		/// <summary>
		/// List of encoded packages.
		/// </summary>
		[XmlSerializable()]
		public List<string> EncodedPackages = new List<string>();


		#region Methods


		internal bool IsTrusted(string filePath)
		{
			return EncodedPackages.Contains(EncodeFilePath(filePath));
		}

		internal void Add(string filePath)
		{
			// Skipping known names keeps the list free of duplicates, so one Remove call clears a
			// name.
			if (IsTrusted(filePath))
				return;

			EncodedPackages.Add(EncodeFilePath(filePath));
		}

		internal void Remove(string filePath)
		{
			EncodedPackages.Remove(EncodeFilePath(filePath));
		}

		#endregion

		#region Private Methods


		private string EncodeFilePath(string filePath)
		{
			return Encode(Path.GetFileName(filePath));
		}

		private string Encode(string raw)
		{
			// Each char becomes one byte, and characters above 255 keep only their low byte; "ab"
			// gives 97, 98, then "YWI=".
			byte[] bytes = new byte[raw.Length];
			for (int i = 0; i < raw.Length; i++)
				bytes[i] = (byte)raw[i];

			return Convert.ToBase64String(bytes);
		}


		#endregion

	}
}
