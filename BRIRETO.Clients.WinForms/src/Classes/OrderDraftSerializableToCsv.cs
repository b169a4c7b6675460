/*
 * Writes an order draft as one line of semicolon-separated fields and reads such a line back into
 * a new draft. Fields are positional, so both methods must keep the same order. Reading is
 * tolerant: missing trailing fields keep their defaults, and a parse error stops reading but still
 * returns the draft.
 */
using System;
using BRIRETO.Api.Values.Orders;
using JetBrains.Annotations;
using static System.DateTime;

namespace BRIRETO.Clients.WinForms.Classes
{
    public static class OrderDraftSerializableToCsv
    {
        public static string Serialize([NotNull] OrderDraftSerializable d)
        {
            var sep = ";";
            // The order here fixes the column positions. Start and End keep only the local long
            // time and lose the date. The eleventh column holds IcebergVolume for iceberg orders
            // and TrailingDelta for all other types.
            var str = new[]
            {
                d.AccountOrBlockSpec,
                d.Side.ToString(),
                d.Quantity.ToString(),
                d.Symbol,
                d.Type.ToString(),
                d.Flags.ToString(),
                d.PriceString,
                d.PriceString2,
                d.Start?.ToLocalTime().ToLongTimeString() ?? "default",
                d.End?.ToLocalTime().ToLongTimeString() ?? "default",
                d.Type != OrderType.Iceberg ? d.TrailingDelta.ToString() : d.IcebergVolume.ToString(),
                d.TrailingReference.ToString(),
                d.ExecInst.ToString()
            };

            return string.Join(sep, str);
        }

        public static OrderDraftSerializable Deserialize(string csvString)
        {
            var draft = new OrderDraftSerializable();
            try
            {
                // Splitting on both '~' and ';' accepts either character as the separator.
                var items = csvString.Split('~', ';');
                var i = 0;
                // Each field is read only when present, so a short line such as "ACC;Buy" sets
                // just the account and side.
                if (i < items.Length) draft.AccountOrBlockSpec = items[i++];
                if (i < items.Length) draft.Side = GFEnum<OrderSide>.ParseNoCase(items[i++]);
                if (i < items.Length)
                {
                    // An empty quantity reads as 0 rather than failing.
                    draft.Quantity = string.IsNullOrEmpty(items[i]) ? 0 : int.Parse(items[i]);
                    i++;
                }
                if (i < items.Length) draft.Symbol = items[i++];
                if (i < items.Length) draft.Type = GFEnum<OrderType>.ParseNoCase(items[i++]);
                if (i < items.Length) draft.Flags = GFEnum<OrderFlags>.ParseNoCase(items[i++]);
                if (i < items.Length) draft.PriceString = items[i++];
                if (i < items.Length) draft.PriceString2 = items[i++];
                // The time is rolled forward to be no earlier than now, so a time already past
                // today means tomorrow, and it is then stored in UTC.
                if (i < items.Length)
                    draft.Start = ExecutionTimeFuncs.FromText(items[i++], Now)?.ToUniversalTime();
                // End is rolled forward to be no earlier than the later of Start (in local time)
                // and now, so it cannot fall before Start.
                if (i < items.Length)
                    draft.End =
                        ExecutionTimeFuncs.FromText(items[i++], Max(draft.Start?.ToLocalTime() ?? MinValue, Now))
                            ?.ToUniversalTime();
                // The eleventh column is parsed according to the type read earlier. Non-trailing,
                // non-iceberg types skip it, even though Serialize writes TrailingDelta there.
                if (i < items.Length)
                    switch (draft.Type)
                    {
                        case OrderType.TrailingStop:
                        case OrderType.TrailingStopOrLimit:
                            draft.TrailingDelta = double.Parse(items[i++]);
                            break;
                        case OrderType.Iceberg:
                            draft.IcebergVolume = int.Parse(items[i++]);
                            break;
                        default:
                            i++;
                            break;
                    }

                // The trailing reference is read only for the two trailing-stop types and is
                // skipped otherwise.
                if (i < items.Length)
                    if (draft.Type == OrderType.TrailingStop ||
                        draft.Type == OrderType.TrailingStopOrLimit)
                        draft.TrailingReference = double.Parse(items[i++]);
                    else
                        i++;

                if (i < items.Length) draft.ExecInst = GFEnum<ExecInst>.ParseNoCase(items[i++]);
            }
            catch
            {
            }

            // If any parse throws, the fields read before the failure remain and the partial draft
            // is returned.
            return draft;
        }

        /// <summary>
        /// Returns the later of two times by comparing ticks; DateTime comparison ignores Kind.
        /// </summary>
        private static DateTime Max(DateTime x, DateTime y)
        {
            return x > y ? x : y;
        }
    }
}
