/*
 * Flags for import targets; ToRapid and ToCSharp combine bitwise, so both together equal 3.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.IDE;

[Flags]
public enum ImportingOptions
{
	None = 0,
	ToRapid = 1,
	ToCSharp = 2
}
