/*
 * Publishes one field of one bar as DDE data. The three parameters are a minute count, a field
 * name and a bar index counted back from the newest bar. Refresh writes "0" for an index outside
 * the bar list. TIME gives the open time in local time and VOLUME the raw volume. OPEN, HIGH, LOW
 * and CLOSE give a price formatted by the contract in the DDE culture.
 */
using System;
using BRIRETO.Clients.DdeApi.Classes;
using BRIRETO.Clients.DdeApi.Classes.Contract;

// ReSharper disable All

namespace BRIRETO.Clients.DdeApi.Views.Tables
{
    [AdvisedValueParamsDependent(RequiredParamsCount = 3)]
    public class BarCell : ContractSubobjectCell<Bar>
    {
        private readonly int _index;
        private readonly string _field;
        private readonly int _minutes;

        public BarCell(Bar bar, AdvisedValue advisedValue) : base(bar, advisedValue)
        {
            _minutes = int.Parse(advisedValue.Params[0]);
            // The field name is upper-cased once, so Refresh matches it regardless of case.
            _field = advisedValue.Params[1].ToUpper();
            _index = int.Parse(advisedValue.Params[2]);
        }

        public override void Refresh()
        {
            var data = "0";

            // Index 0 is the newest bar: with 10 bars, index 0 reads Bars[9] and index 9 reads
            // Bars[0].
            if (_index >= 0 && _index < Parent.Bars.Count)
            {
                var b = Parent.Bars[Parent.Bars.Count - _index - 1];

                if (_field == "TIME")
                {
                    data = b.OpenTimestamp.ToLocalTime().ToString();
                }
                else if (_field == "VOLUME")
                {
                    data = b.Volume.ToString();
                }
                else
                {
                    // An unrecognised field name is formatted as a price of 0.
                    var value = 0.0;
                    if (_field == "OPEN")
                    {
                        value = b.Open;
                    }
                    else if (_field == "HIGH")
                    {
                        value = b.High;
                    }
                    else if (_field == "LOW")
                    {
                        value = b.Low;
                    }
                    else if (_field == "CLOSE")
                    {
                        value = b.Close;
                    }

                    data = Parent.Contract.PriceToString(value, Manager.DDECulture);
                }
            }

            AdvisedValue.Data = data;
        }
    }
}
