using System.Collections.Generic;
using BRIRETO.Api.Traders.Categories;
using LanguageExt;

namespace BRIRETO.Api.Impl.Traders.Categories
{
	internal interface ITraderCategories
	{
		void Set(IReadOnlyList<TraderCategory> categories);
		IReadOnlyList<TraderCategory> Get();
		Option<TraderCategory> Get(TraderCategoryID id);
		Option<TraderCategory> Get(string name);
		void Add(TraderCategory category);
	}
}
