/*
 * One shared T per closed generic type, built by its static initializer.
 */
namespace BRIRETO
{
    public class Singleton<T> where T : new()
    {
        public static readonly T Instance = new T();
    }
}
