/*
 * Loads from a file path and returns any failure as an optional exception.
 */
using System;
using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.Compilation;

internal interface ILoadCiFromPath
{
	Option<Exception> Load(string sFile);
}
