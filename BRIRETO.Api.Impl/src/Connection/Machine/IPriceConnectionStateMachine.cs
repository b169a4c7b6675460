namespace BRIRETO.Api.Impl.Connection.Machine
{
    internal interface IPriceConnectionStateMachine : IConnectionStateMachine
    {
    }
}
