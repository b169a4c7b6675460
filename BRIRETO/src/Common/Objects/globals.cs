namespace BRIRETO.Common.Objects
{
	public interface IDataFileOwner
	{
		/// <summary>
		/// The datafile that the object that implements this interface references.
		/// </summary>
		DataFile DataFile { get; set; }
	}

	public enum TransactionType
	{
		Debit = 0,
		Credit = 1,
		TransferIn = 2,
		TransferOut = 3
	}
}
