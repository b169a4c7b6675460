/*
 * Publishes one histogram entry: a first parameter of "SIZE" in any case selects the volume,
 * anything else selects the price, and the second parameter is the entry index, which int.Parse
 * rejects unless it is an integer.
 */
using BRIRETO.Clients.DdeApi.Classes;
using BRIRETO.Clients.DdeApi.Classes.Contract;

namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	[AdvisedValueParamsDependent]
	public class HistogramCell : ContractSubobjectCell<Histogram>
	{
		private readonly int _index;

		private readonly bool _size;

		public HistogramCell(Histogram histogram, AdvisedValue advisedValue) : base(histogram, advisedValue)
		{
			_size = advisedValue.Params[0].ToUpper() == "SIZE";
			string index = advisedValue.Params[1].ToUpper();
			_index = int.Parse(index);
		}

		public override void Refresh()
		{
			// A missing histogram or an index past its end clears the cell.
			if (Parent.Hist != null && _index < Parent.Hist.Count)
			{
				AdvisedValue.Data = _size? Parent.Hist.GetVolumeAt(_index).ToString(): Parent.Hist.GetPriceAt(_index).ToString(Manager.DDECulture);
			}
			else
			{
				AdvisedValue.Data = string.Empty;
			}
		}
	}
}
