/*
 * Holds a shared constant: the client's name for the US dollar currency.
 */
using System;

namespace BRIRETO.Api.Impl.Utils
{
	internal class Consts
	{
		internal const String TORLAFENClientUsdName = "USD";
	}
}
