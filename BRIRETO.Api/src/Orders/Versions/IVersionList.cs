using System.Collections.Generic;

namespace BRIRETO.Api.Orders.Versions
{
    public interface IVersionList : IReadOnlyList<IVersion>
    {
        /// <summary>
        /// Gets the current order version.
        /// </summary>
        IVersion Current { get; }
    }
}
