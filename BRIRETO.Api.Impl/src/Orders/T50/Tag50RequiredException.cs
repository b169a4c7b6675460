using BRIRETO.Api.Exceptions;


namespace BRIRETO.Api.Impl.Orders.T50
{
	/// <summary>
	/// Raised when user is required to send Tag50 when sending order
	/// </summary>
	public sealed class Tag50RequiredException : GFException
	{
		internal Tag50RequiredException(): base("User is required to set Tag50")
		{
		}
	}
}
