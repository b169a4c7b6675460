/*
 * Runs delegates while turning any exception into None, false or a callback, so callers get Option
 * results instead of handling throws.
 */
using System;
using System.Threading.Tasks;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO
{
    public static class Try
    {
        public static Option<T> Bind<T>(Func<Option<T>> func)
        {
            try
            {
                return func();
            }
            catch
            {
                return None;
            }
        }

        public static Option<T> Bind<T>(Func<Option<T>> func, Action<Exception> onException)
        {
            try
            {
                return func();
            }
            catch (Exception e)
            {
                // The callback runs before None is returned; if the callback itself throws, that
                // exception escapes.
                onException(e);
                return Option<T>.None;
            }
        }

        public static Option<T> Map<T>(Func<T> func)
        {
            try
            {
                // Optional turns a null result into None, so a null return looks the same as a
                // throw.
                return Optional(func());
            }
            catch
            {
                return None;
            }
        }

        public static bool Execute(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void Execute(Action action, Action<Exception> onException)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                onException(e);
            }
        }

        public static OptionAsync<T> ExecuteAsync<T>(Func<Task<T>> func)
        {
            try
            {
                // This try covers only exceptions thrown synchronously while func creates the
                // task, not failures raised later by the task itself.
                return OptionalAsync(func());
            }
            catch
            {
                return None;
            }
        }
    }
}
