/*
 * Public view of trader categories that forwards lookups to the category store; the by-name and
 * by-ID lookups unwrap the Option with ValueUnsafe, returning the type's default value when no
 * category matches.
 */
using System.Collections.Generic;
using BRIRETO.Api.Traders.Categories;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Traders.Categories
{
	internal class TraderCategoriesApi:ITraderCategoriesApi
	{
		private readonly ITraderCategories _traderCategories;

		public TraderCategoriesApi(ITraderCategories traderCategories)
		{
			_traderCategories = traderCategories;
		}

		public IReadOnlyList<TraderCategory> Get()
		{
			return _traderCategories.Get();
		}

		public TraderCategory Get(string name)
		{
			return _traderCategories.Get(name).ValueUnsafe();
		}

		public TraderCategory Get(TraderCategoryID id)
		{
			return _traderCategories.Get(id).ValueUnsafe();
		}
	}
}
