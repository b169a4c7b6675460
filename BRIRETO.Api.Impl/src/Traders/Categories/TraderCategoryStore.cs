/*
 * Holds trader categories indexed both by ID and by name, so either key finds the same category.
 * Set empties the store before adding the given list, replacing all earlier entries, and the
 * parameterless Get returns a list copied from the stored values.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Utils.Structures;
using BRIRETO.Api.Traders.Categories;
using LanguageExt;

namespace BRIRETO.Api.Impl.Traders.Categories
{
	internal class TraderCategoryStore : ITraderCategories
	{
		private readonly DoubleKeyedDictionary<TraderCategoryID, string, TraderCategory> _categories= new DoubleKeyedDictionary<TraderCategoryID, string, TraderCategory>();

		public void Set(IReadOnlyList<TraderCategory> categories)
		{
			_categories.Clear();
			categories.ForEach(Add);
		}

		public IReadOnlyList<TraderCategory> Get()
		{
			return _categories.Values.ToList();
		}

		public Option<TraderCategory> Get(TraderCategoryID id)
		{
			return _categories.Get(id);
		}

		public Option<TraderCategory> Get(string name)
		{
			return _categories.Get(name);
		}

		public void Add(TraderCategory category)
		{
			_categories.Set(category.ID, category.Name, category);
		}
	}
}
