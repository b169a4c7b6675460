/*
 * Locked dictionary that creates and stores a new T the first time a missing key is read.
 */
namespace BRIRETO.Collections.Dictionaries {
  public class SafeDefaultDictionary<TKey, T> : CreatingSafeDictionary<TKey, T>
    where T : new() {
    public SafeDefaultDictionary() : base(Create) {
    }

    private static T Create(TKey key) {
      return new T();
    }
  }
}
