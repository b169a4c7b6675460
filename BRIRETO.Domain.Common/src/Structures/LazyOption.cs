/*
 * Caches the result of an Option-returning factory on the first read of Value. Match, Exists,
 * IfSome and Do inspect the cached state without running the factory. Reset gives a fresh instance
 * instead of clearing this one. Bind chains a further LazyOption without evaluating anything until
 * the result's Value is read.
 */
using System;
using LanguageExt;

namespace BRIRETO.Domain.Common.Structures
{
    public class LazyOption<T>
    {
        private readonly Func<Option<T>> _getValue;
        /// <summary>
        /// Tells "not yet evaluated" apart from "evaluated to None", because _value starts as None.
        /// </summary>
        private bool _isValueSet;
        private Option<T> _value;

        public LazyOption(Func<Option<T>> getValue)
        {
            _getValue = getValue;
            _isValueSet = false;
            _value = Option<T>.None;
        }

        public Option<T> Value
        {
            get
            {
                // Once set, the factory is never called again for this instance.
                if (_isValueSet) return _value;

                _value = _getValue();
                _isValueSet = true;

                return _value;
            }
        }

        /// <summary>
        /// This instance keeps its cached value; callers must use the returned object.
        /// </summary>
        public LazyOption<T> Reset()
        {
            return new LazyOption<T>(_getValue);
        }

        /// <summary>
        /// Does not force evaluation; notInitialized runs when Value has never been read.
        /// </summary>
        public TResult Match<TResult>(Func<T, TResult> some, Func<TResult> none, Func<TResult> notInitialized)
        {
            return !_isValueSet ? notInitialized() : _value.Match(some, none);
        }

        public TResult Match<TResult>(Func<Option<T>, TResult> initialized, Func<TResult> notInitialized)
        {
            return !_isValueSet ? notInitialized() : initialized(_value);
        }

        /// <summary>
        /// False both before evaluation and after an evaluation that gave None.
        /// </summary>
        public bool Exists()
        {
            return _isValueSet && _value.IsSome;
        }

        public Unit IfSome(Action<T> f)
        {
            return _isValueSet ? _value.IfSome(f) : Unit.Default;
        }

        public void Do(Action<Option<T>> initialized)
        {
            Do(initialized, () => { });
        }

        public void Do(Action<Option<T>> initialized, Action notInitialized)
        {
            if (_isValueSet)
            {
                initialized(_value);
            }
            else
            {
                notInitialized();
            }
        }

        public LazyOption<TResult> Bind<TResult>(Func<Option<T>, LazyOption<TResult>> f)
        {
            // Reading the new instance's Value forces and caches this Value, then reads the Value
            // of the LazyOption that f returns.
            return new LazyOption<TResult>(() => f(Value).Value);
        }
    }
}
