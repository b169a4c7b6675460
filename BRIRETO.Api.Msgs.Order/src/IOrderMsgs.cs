namespace BRIRETO.Api.Msgs.Order
{
    /// <summary>A message the client sends to the order server.</summary>
    public interface IOrderRequestMsg : IMsg
    {
    }

    /// <summary>A message the order server sends to the client.</summary>
    public interface IOrderResponseMsg : IMsg
    {
    }
}
