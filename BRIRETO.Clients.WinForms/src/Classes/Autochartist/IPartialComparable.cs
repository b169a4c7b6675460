/*
 * Adds a PartialCompareTo method, taking the same argument as CompareTo, to both the non-generic
 * and the generic IComparable.
 */
namespace BRIRETO.Clients.WinForms.Classes.Autochartist
{
	public interface IPartialComparable : System.IComparable
	{
		int PartialCompareTo(object obj);
	}

	public interface IPartialComparable<T> : System.IComparable<T>
	{
		int PartialCompareTo(T other);
	}
}
