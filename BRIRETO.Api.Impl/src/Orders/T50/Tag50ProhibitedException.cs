using BRIRETO.Api.Exceptions;

namespace BRIRETO.Api.Impl.Orders.T50
{
	/// <summary>
	/// Raised when user is not permitted to send Tag50 when sending order
	/// </summary>
	public sealed class Tag50ProhibitedException : GFException
	{
		internal Tag50ProhibitedException() : base("User is not permitted to set Tag50")
		{
		}
	}
}
