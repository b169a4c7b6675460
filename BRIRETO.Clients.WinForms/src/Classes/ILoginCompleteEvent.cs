/*
 * Exposes one LoginCompleted event that carries LoginCompleteEventArgs to its subscribers.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Utils;

namespace BRIRETO.Clients.WinForms.Classes
{
	public interface ILoginCompleteEvent
	{
		event GFApiEventHandler<LoginCompleteEventArgs> LoginCompleted;
	}
}
