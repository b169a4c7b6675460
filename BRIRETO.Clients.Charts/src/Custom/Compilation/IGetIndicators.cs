/*
 * Looks up indicators by full type name and returns an optional read-only list.
 */
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.Compilation;

internal interface IGetIndicators
{
	Option<IReadOnlyList<CustomIndicatorInternal>> Get(string fullTypeName);
}
