using System.Collections.Generic;

namespace BRIRETO.Api.Traders.Categories
{
    public interface ITraderCategoriesApi
    {
        /// <summary>
        /// Gets all available trader categories.
        /// </summary>
        IReadOnlyList<TraderCategory> Get();

        /// <summary>
        /// Gets a trader category by name.
        /// </summary>
        /// <param name="name">
        /// The name of the category to retrieve.
        /// </param>
        TraderCategory Get(string name);

        /// <summary>
        /// Gets a trader category by id.
        /// </summary>
        /// <param name="id">
        /// The id of the category to retrieve.
        /// </param>
        TraderCategory Get(TraderCategoryID id);
    }
}
