/*
 * Serializable package model that holds indicator sources as raw bytes along with subscription
 * metadata. StorePackage binary-serializes it and DeserializePackage reads it back through a type
 * binder, so the field names and types form the stored format.
 */
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.Custom.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using SourceKind = BRIRETO.Clients.Charts.Custom.Utils.SourceKind;

namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
	[Serializable]
	public class Package
	{
		public List<Entity> Entities = new List<Entity>();

		public string DeveloperID = "";

		public string Name = "";

		public string URL = "";

		public string ContactEmail = "";

		public string Notes = "";

		public bool Public;

		public double SubscriptionFee;

		public SubscriptionTerm Term;

		public string DeveloperName = "";

		public int TrialPeriod = 14;
		
		/// <summary>
		/// Taken from PackageBrandIDStore when the object is constructed, not when it is stored.
		/// </summary>
		public int BrandID = PackageBrandIDStore.Get();

		/// <summary>
		/// For example, Name "Trend" gives "Trend.cilib.ind".
		/// </summary>
		public string CommonBinFilename => Name + ".cilib.ind";

		/// <summary>
		/// Joins entity names with ", ", so entities A and B give "A, B", and no entities give an
		/// empty string.
		/// </summary>
		public string EntityList
		{
			get
			{
				var result = string.Empty;

				foreach (Entity e in Entities)
				{
					if (!string.IsNullOrEmpty(result))
						result += ", ";

					result += e.Name;
				}

				return result;
			}
		}

		/// <summary>
		/// Reads each source file completely into an Entity. A source that is itself a package is
		/// rejected, so packages cannot nest.
		/// </summary>
		public static Package Create(IEnumerable<CIRef> sources)
		{
			var result = new Package();

			foreach (CIRef source in sources)
			{
				if (source.Kind == SourceKind.Package)
					throw new Exception("Cannot include nested package " + source.Name);

				byte[] fileContent;

				using (FileStream fileStream = new FileStream(source.FilePath, FileMode.Open, FileAccess.Read))
				{
					fileContent = new byte[fileStream.Length];
					fileStream.Read(fileContent, 0, fileContent.Length);
				}

				result.Entities.Add(new Entity(source.Name, source.Kind, fileContent));
			}

			return result;
		}

		[Serializable]
		public class Entity
		{
			public byte[] Content;
			public string Name;
			public Custom.Utils.SourceKind Kind;

			public Entity(string name, Custom.Utils.SourceKind kind, byte[] content)
			{
				Name = name;
				Kind = kind;
				Content = content;
			}
		}
	}
}
