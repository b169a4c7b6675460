/*
 * Creating dictionary that fills each missing key with a new parameterless T.
 */
namespace BRIRETO.Collections.Dictionaries {
  public class DefaultCreatingDictionary<TKey, T> : CreatingDictionary<TKey, T>
    where T : new() {
    public DefaultCreatingDictionary() : base(key => new T()) {
    }
  }
}
