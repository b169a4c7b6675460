/*
 * Delegate returning an item's keywords as a string array; contravariant in T.
 */
namespace BRIRETO.Collections.Tree {
  public delegate string[] GetKeywords<in T>(T item);
}
