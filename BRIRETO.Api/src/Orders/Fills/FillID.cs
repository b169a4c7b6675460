using BRIRETO.Api.Utils;


namespace BRIRETO.Api.Orders.Fills
{
    /// <summary>
    /// Unique identifier of a fill.
    /// </summary>
    public sealed class FillID : ID<FillID>
    {
        public FillID(int id) :
            base(id) { }


        public static FillID Create(int id)
        {
            return new FillID(id);
        }
    }
}
