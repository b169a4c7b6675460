/*
 * Typed integer trader category identifier on the shared ID base; Create just calls the
 * constructor.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Traders.Categories
{
    public sealed class TraderCategoryID: ID<TraderCategoryID>
    {
        public TraderCategoryID(int id) : base(id) { }
        public static TraderCategoryID Create(int id) => new TraderCategoryID(id);
    }
}
