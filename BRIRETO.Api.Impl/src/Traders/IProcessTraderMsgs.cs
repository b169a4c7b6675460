using System.Collections.Generic;
using BRIRETO.Api.Msgs.Order.Received.Users;
using BRIRETO.Api.Msgs.Traders;
using LanguageExt;

namespace BRIRETO.Api.Impl.Traders
{
	internal interface IProcessTraderMsgs
	{
		Unit ProcessUpdate(TraderUpdateMsg msg);
		IEnumerable<string> Process(IReadOnlyList<TraderMsg> traderMsgs);
	}
}
