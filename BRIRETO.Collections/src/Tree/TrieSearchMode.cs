/*
 * Lists three trie search modes: Everything, StartsWithOnly and ExactOnly.
 */
namespace BRIRETO.Collections.Tree {
  public enum TrieSearchMode {
    Everything,
    StartsWithOnly,
    ExactOnly
  }
}
