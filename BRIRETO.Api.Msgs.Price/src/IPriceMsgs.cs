namespace BRIRETO.Api.Msgs.Price
{
    /// <summary>A message the client sends to the price server.</summary>
    public interface IPriceRequestMsg : IMsg
    {
    }

    /// <summary>A message the price server sends to the client.</summary>
    public interface IPriceResponseMsg : IMsg
    {
    }
}
