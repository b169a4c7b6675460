/*
 * Validation error for an order draft with an invalid contract ID; the message uses
 * ContractID.ToString, giving for example "ContractID (42, electronic) is invalid".
 */
using BRIRETO.Api.Contracts;

namespace BRIRETO.Api.Orders.Drafts.Validation
{
    /// <summary>
    /// Describes a non-existing contract ID
    /// </summary>
    public sealed class InvalidContractError : OrderDraftValidationError
    {
        public InvalidContractError(ContractID contractID)
        {
            ContractID = contractID;
        }

        public ContractID ContractID { get; }

        public override string Message => string.Format("{0} {1} is invalid", nameof(ContractID), ContractID);

        public override string FieldName => nameof(ContractID);
    }
}
