/*
 * Supplies the indicator references to process as an enumerable sequence.
 */
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.Ref;

namespace BRIRETO.Clients.Charts.Custom.Compilation;

internal interface IGetCiRefs
{
	IEnumerable<CIRef> Get();
}
