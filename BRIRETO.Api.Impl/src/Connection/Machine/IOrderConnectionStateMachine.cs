namespace BRIRETO.Api.Impl.Connection.Machine
{
    internal interface IOrderConnectionStateMachine : IConnectionStateMachine
    {
    }
}
