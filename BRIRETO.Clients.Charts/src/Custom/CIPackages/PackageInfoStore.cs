/*
 * Caches the server's package list and offers lookups by name for the current user. Also defines a
 * PackageInfo list ordered by ID and a reader that decrypts a package file and binary-deserializes
 * it.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.CustomIndicatorsWebService;
using BRIRETO.WinForms.ExtList;
using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
	public class PackageInfoStore
	{
		readonly CIWebServiceHelper _ciWebServiceHelper;

		/// <summary>
		/// Starts as an empty list, so Find returns no match before the first Fetch.
		/// </summary>
		public IReadOnlyList<PackageInfo> Packages
		{
			get;
			private set;
		} = new List<PackageInfo>();


		public PackageInfoStore(CIWebServiceHelper ciWebServiceHelper)
		{
			_ciWebServiceHelper = ciWebServiceHelper;
		}

		public event Action PackagesChangedEvent;

		public bool CanFetch => CIWebServiceHelper.IsReady;

		/// <summary>
		/// Replaces the whole list with a fresh server result, then notifies subscribers.
		/// </summary>
		public void Fetch()
		{
			Packages = _ciWebServiceHelper.GetPackages();

			PackagesChangedEvent?.Invoke();
		}

		public Option<PackageInfo> Find(string name)
		{
			// Matches only packages uploaded by the logged-in user, so same-named packages from
			// other users are ignored.
			return Packages.Find(pi => pi.Name == name && pi.UserName == CIWebServiceHelper.Username);
		}
	}

	public class PackageInfoExtList : ExtList<PackageInfo>
	{
		/// <summary>
		/// Orders entries by their numeric ID.
		/// </summary>
		public PackageInfoExtList() : base(
			Comparer<PackageInfo>.Create(
				(x, y) => x.ID.CompareTo(y.ID)))
		{
		}
	}

	static class DeserializePackage
	{
		/// <summary>
		/// Any failure while decrypting or deserializing is logged and returned as None. Opening
		/// the file sits outside the try, so a missing file throws instead.
		/// </summary>
		public static Option<Package> Deserialize(string filePath)
		{
			using (var packageFileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
			{
				try
				{
					var rawData = Custom.Utils.Encryptor.Decrypt(packageFileStream);

					var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter {Binder = new PackageBinder()};

					return bf.Deserialize(new System.IO.MemoryStream(rawData)) as Package;
				}
				catch (Exception ex)
				{
					System.Diagnostics.Trace.TraceError("Package deserialization failed for '" + filePath + "': " + ex);
					return Option<Package>.None;
				}
			}
		}

		class PackageBinder : System.Runtime.Serialization.SerializationBinder
		{
			static readonly System.Collections.Generic.HashSet<Type> KnownTypes = new System.Collections.Generic.HashSet<Type>
			{
				typeof(Package),
				typeof(Package.Entity),
				typeof(List<Package.Entity>),
				typeof(Package.Entity[]),
				typeof(SubscriptionTerm),
				typeof(Custom.Utils.SourceKind)
			};

			/// <summary>
			/// First accepts an exact type from Package's assembly when it is in KnownTypes.
			/// Otherwise it falls back to substring matching on the type name. "Entity" is tested
			/// before "Package" because a nested entity name contains both words. Within that
			/// branch, a name also containing "List" maps to List&lt;Package.Entity&gt;. Unmatched
			/// names throw, and Deserialize turns that into None.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type ti = typeof(Package).Assembly.GetType(typeName);
				if (ti != null && KnownTypes.Contains(ti))
					return ti;

				if (typeName.Contains("Entity"))
				{
					if (typeName.Contains("List"))
						return typeof(List<Package.Entity>);
					return typeof(Package.Entity);
				}
				if (typeName.Contains("SubscriptionTerm"))
					return typeof(SubscriptionTerm);
				if (typeName.Contains("SourceKind"))
					return typeof(Custom.Utils.SourceKind);
				if (typeName.Contains("Package"))
					return typeof(Package);

				throw new System.Runtime.Serialization.SerializationException("Unexpected type in package: " + typeName);
			}
		}
	}
}
