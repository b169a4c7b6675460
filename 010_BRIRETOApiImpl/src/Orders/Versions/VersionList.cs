using System;
using System.Collections.Generic;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Orders.Versions;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;


namespace BRIRETO.Api.Impl.Orders.Versions
{
	internal partial class VersionList : SortedList<VersionID,Version>
	{
		public VersionList()
		{
			_current = new Lazy<Option<Version>>(() => GetCurrent(Values));
		}

		public void ReloadCurrent()
		{
			_current = new Lazy<Option<Version>>(() => GetCurrent(Values));
		}

		public Option<Version> Current => _current.Value;

		private Lazy<Option<Version>> _current;


		public void Add(Version item)
		{
			Add(item.ID, item);
			ReloadCurrent();
		}

		public void AddOrReplace(Version version)
		{
			this[version.ID] = version;
			ReloadCurrent();
		}

		public void Set(Version version)
		{
			this[version.ID] = version;
			ReloadCurrent();
		}
	}
}
