using System.Collections.Generic;
using BRIRETO.Api.Users;
using LanguageExt;

namespace BRIRETO.Api.Impl.Traders
{
	internal interface ITraders
	{
		IEnumerable<Trader> Get();
		Option<Trader> Get(string name);
		Option<Trader> Get(UserID id);
		void Add(Trader trader);
		void Remove(UserID id);
		void Clear();
	}
}
