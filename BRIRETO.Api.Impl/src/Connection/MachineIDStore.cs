/*
 * Builds one machine identifier per process from the first network adapter's MAC address and three
 * WMI hardware serials, hashed with MD5 and Base64-encoded.
 */
using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using BRIRETO.Api.Connection;
using System.Management;

namespace BRIRETO.Api.Impl.Connection
{
	class MachineIDStore : IGetMachineID
	{
		static readonly string _machineID;

		static MachineIDStore()
		{
			// Computed once in the static constructor, so every instance returns the same value.
			_machineID = GetMachineId();
		}

		public string Get()
		{
			return _machineID;
		}

		static string GetMachineId()
		{
			// A source that fails returns null and adds nothing to the string; a source with no
			// data adds "None".
			var result = GetMAC() + GetWmiObj("Win32_PhysicalMedia", "SerialNumber") + GetWmiObj("Win32_BaseBoard", "SerialNumber") + GetWmiObj("Win32_processor", "ProcessorID");

			var md5Hash = new MD5CryptoServiceProvider().ComputeHash(Encoding.Default.GetBytes(result));
			return Convert.ToBase64String(md5Hash);
		}

		static string GetMAC()
		{
			return Silent(() =>
			{
				var nics = NetworkInterface.GetAllNetworkInterfaces();

				// Only the first interface the system lists is used.
				return 0 < nics.Length ? nics[0].GetPhysicalAddress().ToString() : "None";
			});
		}

		static string GetWmiObj(string qry, string prop)
		{
			return Silent(() =>
			{
				foreach (var searchObject in new ManagementObjectSearcher("select * from " + qry).Get())
				{
					// Returns the property of the first object the query finds.
					return (string)searchObject[prop];
				}

				return "None";
			});
		}

		static string Silent(Func<string> get)
		{
			// Any exception, of whatever type, is swallowed and reported as null.
			try { return get(); } catch { return null; }
		}
	}

}
