/*
 * Contract for finger items: each reports the Size that Finger cases add into their own Size.
 */
namespace BRIRETO.Collections.Immutable.FingerTreeDetails
{
	interface FingerTreeItem
	{
		int Size { get; }
	}
}
