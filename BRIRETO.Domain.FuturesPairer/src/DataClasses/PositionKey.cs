/*
 * Identifies one account, contract and business day, the unit a trading session covers, with
 * helpers that order keys of the same account and contract by day.
 */
using System;

namespace BRIRETO.Domain.FuturesPairer.DataClasses
{
    public struct PositionKey : IEquatable<PositionKey>
    {
        public readonly int Account;
        public readonly int ContractID;
        public readonly DateTime BusinessDay;

        public PositionKey(int Account, int ContractID, DateTime BusinessDay)
        {
            this.Account = Account;
            this.ContractID = ContractID;
            this.BusinessDay = BusinessDay;
        }


        public AccountAndContract AccountAndContract => new AccountAndContract(Account, ContractID);

        public override bool Equals(object obj)
        {
            return obj is PositionKey && Equals((PositionKey)obj);
        }

        public override int GetHashCode()
        {
            // Built from the same three fields Equals compares, so equal keys hash alike.
            return Account + ContractID + BusinessDay.Ticks.GetHashCode();
        }

        public bool PastFor(PositionKey another)
        {
            // Keys of a different account or contract are neither past nor later, so both tests
            // return false for them.
            return Account == another.Account && ContractID == another.ContractID && BusinessDay < another.BusinessDay;
        }

        public bool LaterFor(PositionKey another)
        {
            return Account == another.Account && ContractID == another.ContractID && BusinessDay > another.BusinessDay;
        }

        public bool Equals(PositionKey another)
        {
            return Account == another.Account && ContractID == another.ContractID && BusinessDay == another.BusinessDay;
        }

        public override string ToString()
        {
            // The date pattern drops the time of day, and the slashes become the current culture's
            // date separator.
            return $"{Account} {ContractID} {BusinessDay:yyyy/MM/dd}";
        }

        public bool SameOrLater(PositionKey positionKey)
        {
            return Equals(positionKey) || LaterFor(positionKey);
        }
    }
}
