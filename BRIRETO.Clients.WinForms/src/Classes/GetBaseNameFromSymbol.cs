using System;

namespace BRIRETO.Clients.WinForms.Classes
{
    public static class GetBaseNameFromSymbol
    {
        public static string Get(string symbol)
        {
            // RUT quarterly index options have form, e.g. RUTM7 P498 (RUT Mini-Russell Jun17 498.00 Put)
            // The weekly options have form, e.g. US3M7 C193 (US Weeklys Fri3 Jun17 193.00 Call)
            int indexOfSpace = symbol.IndexOf("(");
            if (indexOfSpace > -1) {
                int indexOfClosingPar = symbol.IndexOf(")", indexOfSpace);
                if (indexOfClosingPar == -1) {
                    indexOfClosingPar = symbol.Length - 1;
                }
                symbol = symbol.Remove(indexOfSpace, indexOfClosingPar - indexOfSpace + 1);
                return Get(symbol);
            }

            // index options (RUT/SPX?RUA/NDX/OEX/VIX) have form, e.g. SPX Aug16 1760 C
            if (symbol.Length > 2) {
                int indexOfCP = symbol.IndexOf(" C");
                if (indexOfCP == -1) {
                    indexOfCP = symbol.IndexOf(" P");
                }
                // "NDX COS"
                if (indexOfCP > 3 && double.TryParse(symbol.Substring(indexOfCP + 2), out _)) {
                    symbol = symbol.Substring(0, indexOfCP);
                }
                // remove date and strike price
                return symbol.Substring(0, symbol.Length - 3);
            }

            return symbol;
        }
    }
}
