/*
 * Identifies a position by account and contract, ignoring the business day.
 */
namespace BRIRETO.Domain.FuturesPairer.DataClasses
{
    public struct AccountAndContract
    {
        public readonly int Account;
        public readonly int ContractID;

        public AccountAndContract(int Account, int ContractID)
        {
            this.Account = Account;
            this.ContractID = ContractID;
        }

        public override int GetHashCode()
        {
            // Hashes the text form, so equal values always hash alike; the separator keeps (1, 23)
            // and (12, 3) apart as "1//23" and "12//3".
            return ToString().GetHashCode();
        }

        public override string ToString()
        {
            return $"{Account}//{ContractID}";
        }

        public override bool Equals(object obj)
        {
            if (obj is AccountAndContract)
            {
                var another = (AccountAndContract)obj;
                return another.Account == Account && another.ContractID == ContractID;
            }
            return false;
        }
    }
}
