/*
 * A contract load group description that carries no data; only its type tells it apart from other
 * descriptions.
 */
using BRIRETO.Api.Contracts.Load.Expression;

namespace BRIRETO.Api.Contracts.Grouping
{
    public sealed class UniqueExpirationDescription : IContractLoadGroupDescription
    {
    }
}
