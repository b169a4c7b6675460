/*
 * Helpers over position messages. Net volume is long minus short, while IsZero holds only when
 * long plus short is zero, so 3 long and 3 short is net 0 but not zero.
 */
using BRIRETO.Api.Msgs.Order.Received.Accounts;

namespace BRIRETO.Api.Impl.Positions
{
	internal static class PositionMsgFuncs
	{
		public static int NetPosition(PositionMsg msg)
		{
			return NetPosition(msg.LongPosition, msg.ShortPosition);
		}

		private static int NetPosition(int @long, int @short)
		{
			return @long - @short;
		}

		public static bool IsZero(PositionMsg msg)
		{
			return msg.LongPosition + msg.ShortPosition == 0;
		}
	}
}
