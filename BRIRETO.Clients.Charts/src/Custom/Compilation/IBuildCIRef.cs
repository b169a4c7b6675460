/*
 * Builds one indicator reference, optionally forced, returning an optional compile error.
 */
using BRIRETO.Clients.Charts.Custom.Ref;
using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.Compilation;

internal interface IBuildCiRef
{
	Option<CICompileError> Build(CIRef ciRef, bool forceRebuild);
}
