/*
 * Contract for finger tree items that report their Size as an int.
 */
namespace BRIRETO.Collections.Immutable.FingerTreeDetails {
  public interface FingerTreeItem {
    int Size { get; }
  }
}
