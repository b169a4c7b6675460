/*
 * Client-side snapshot of a domain VersionList: every version is converted to IVersion in the
 * backing list's key order, and Current is null when the backing list has no current version.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders.Versions;
using LanguageExt.UnsafeValueAccess;


namespace BRIRETO.Api.Impl.Orders.Versions
{
	internal class ApiVersionList : List<IVersion>, IVersionList
	{
		public IVersion Current { get; }

		public ApiVersionList(VersionList backing) : base(backing.Values.Select(DomainToClientTransforms.ToClient))
		{
			Current = backing.Current.Map(DomainToClientTransforms.ToClient).ValueUnsafe();
		}
	}
}
