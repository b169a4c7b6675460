/*
 * Internal exception type, derived from GFException, that carries only a message.
 */
using BRIRETO.Api.Exceptions;

namespace BRIRETO.Api.Impl.Utils
{
	internal class GFInternalException : GFException
	{
		public GFInternalException(string message) : base(message) { }
	}
}
