/*
 * Typed collection of positions with list access and lookups that match by the Id of the account
 * and instrument.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	public class PositionCollection : NTCollectionBaseT<Position>
	{
		public PositionCollection()
		{
		}

		public bool Contains(Position value)
		{
			return List.Contains(value);
		}

		public void CopyTo(Position[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Both arguments and each stored position's Account and Instrument must be non-null, since
		/// the predicate reads Id from all of them.
		/// </summary>
		public Position FindByAccountInstrument(Account account, Instrument instrument)
		{
			return FindBy(position => account.Id == position.Account.Id && instrument.Id == position.Instrument.Id);
		}

		public Position FindByInstrument(Instrument instrument)
		{
			return FindBy(position => instrument.Id == position.Instrument.Id);
		}

		public int IndexOf(Position value)
		{
			return List.IndexOf(value);
		}
	}
}
