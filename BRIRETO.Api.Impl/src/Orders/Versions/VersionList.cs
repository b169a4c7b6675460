using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Values.Orders;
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

		/// <summary>
		///     The newest version whose command has not failed (the newest of all when every one failed).
		///     Server IDs grow with time; local IDs are negative, count down, and are newer than any server ID.
		/// </summary>
		private static Option<Version> GetCurrent(IEnumerable<Version> versions)
		{
			var byAge = versions.OrderBy(v => v.ID.Value < 0).ThenBy(v => Math.Abs(v.ID.Value)).ToList();
			return byAge.OptionLast(v => !IsFailed(v)) || byAge.OptionLast();
		}

		private static bool IsFailed(Version version)
			=> version.Command != null && (version.Command.State == CommandState.Rejected || version.Command.State == CommandState.Fail);
	}
}
