using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	/// <summary>
	/// A container to store Accounts
	/// </summary>
	public class AccountCollection : NTCollectionBaseT<Account>
	{
		/// <summary>
		/// Add event
		/// </summary>
		public event AccountEventHandler Account;

		/// <summary>
		/// Returns true if the collection contains an account value
		/// </summary>
		/// <param name="value">The account to check</param>
		/// <returns>True if the item is in the collection</returns>
		public bool Contains(Account value)
		{
			return this.List.Contains(value);
		}

		/// <summary>
		/// Copies the items in an array from the collection
		/// </summary>
		/// <param name="array">array to copy items to</param>
		/// <param name="index">starting point to begin copying</param>
		/// <seealso cref="NinjaTrader.Cbi.Account"/>
		public void CopyTo(Account[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// Finds and returns an account by name
		/// </summary>
		/// <param name="name">The name of the account to return</param>
		/// <returns>
		/// An NTAccount of the matching account name or null if not found
		/// </returns>
		public Account FindByName(string name)
		{
			return FindBy(account => account.Name == name);
		}

		/// <summary>
		/// Returns the index of an account in the collection.
		/// </summary>
		/// <param name="value">Account</param>
		/// <returns>
		/// an int representing the index of the account or -1 if not found
		/// </returns>
		public int IndexOf(Account value)
		{
			return this.List.IndexOf(value);
		}
	}
}
