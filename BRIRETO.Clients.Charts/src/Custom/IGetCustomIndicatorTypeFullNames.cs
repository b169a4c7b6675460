/*
 * Maps one assembly path string to a read-only list of type full-name strings.
 */
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Custom
{
    interface IGetCustomIndicatorTypeFullNames
    {
        IReadOnlyList<string> Get(string assemblyPath);
    }
}
