/*
 * Keeps a serializable list of roll rules and finds which rule applies to a contract. A rule
 * matches when its source month equals the contract's month letter and its contract list holds the
 * contract's base symbol or that of its pit/electronic counterpart. FindRollContract then builds
 * the target symbol from base symbol, roll month and a one-digit year, and looks it up through the
 * global client.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class AutoRollConfig
    {
        [XmlSerializable] public List<AutoRoll> List = new List<AutoRoll>();

        public AutoRoll Find(IContract contract)
        {
            foreach (var roll in List)
            {
                if (roll.SourceMonth != contract.MonthChar)
                    continue;
                if (roll.Contracts.IndexOf(contract.BaseSymbol) > -1)
                    return roll;
                // The second check uses the counterpart: a pit contract is swapped for its
                // electronic contract, and any other type for its pit contract.
                contract = contract.Type == ContractType.Pit ? contract.ElectronicContract : contract.PitContract;
                if (roll.Contracts.IndexOf(contract.BaseSymbol) > -1)
                    return roll;
            }

            return null;
        }

        internal IContract FindRollContract(IContract currContract)
        {
            var roll = Find(currContract);
            if (roll == null)
                return null;
            
            // The year is a single digit that wraps, so a rule whose source month letter is not
            // below its roll month moves to the next year. Example: source 'Z', roll 'H', year 9
            // gives 'H' with year 0.
            var currYear = currContract.Year;
            //DEC -> JAN rollovers
            if (roll.SourceMonth >= roll.RollMonth)
                currYear = (currYear + 1) % 10;
            
            return Global.Global.Client.Contracts.Get(currContract.BaseSymbol + roll.RollMonth + currYear);
      
        }
    }
}
