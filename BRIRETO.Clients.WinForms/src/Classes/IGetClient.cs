/*
 * Supplies an IGFAdminClient on demand through a single Get call.
 */
using BRIRETO.Api.Internal;

namespace BRIRETO.Clients.WinForms.Classes
{
	public interface IGetClient
	{
		IGFAdminClient Get();
	}
}
