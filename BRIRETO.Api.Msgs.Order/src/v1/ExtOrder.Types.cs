/*
 * Defines the three v1 extended order kinds, stored as the int values 0 to 2.
 */
namespace BRIRETO.Api.Msgs.Order.v1

{

	public enum ExtOrderType_v1 : int
	{
		Normal = 0,
		OCO  = 1,
		OSO = 2
	}

}
