/*
 * Holds an expression's text and moves it through a state sequence. Setting Text marks it Defined,
 * or None when empty. A Calculator compiles it and calls Body to bind the compiled type and method
 * (Compiled), Initialize creates an instance around a root object (Initialized), and Evaluate
 * invokes the method (Calculated). A failure at any of these steps is stored in LastError, which
 * marks the expression Invalid before the exception is rethrown.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

namespace BRIRETO.Clients.Charts.Expressions
{
    [TypeConverter(typeof (ExpressionConverter))]
    public class Expression
    {
        Exception _lastError;
        string _text = "";
        /// <summary>
        /// Body sets the type and method and Initialize sets the instance; Evaluate needs all
        /// three.
        /// </summary>
        Type _bodyType;
        object _bodyObject;
        MethodInfo _bodyMethod;

        public Expression()
        {
        }

        public Expression(string text)
        {
            Text = text;
        }

        public object LastCalculatedValue
        {
            get;
            private set;
        }

        [XmlSerializable]
        public string Text
        {
            get { return _text; }
            // Equal text returns at once. Text that differs only in spaces, tabs or newlines is
            // stored but keeps the current state, error and compiled body. Any other change clears
            // LastError and drops back to Defined, or None for empty text, so the expression must
            // be compiled again.
            set
            {
                string oldText = _text;
                if (oldText == value)
                {
                    return;
                }

                _text = value;
                if (PureCode(oldText) == PureCode(value))
                {
                    return;
                }
                LastError = null;
                State = string.IsNullOrEmpty(_text) ? ExpressionState.None : ExpressionState.Defined;
            }
        }

        public ExpressionState State
        {
            get; private set;
        }

        /// <summary>
        /// Text, body and LastError stay; Evaluate returns null until Initialize runs again.
        /// </summary>
        public void Reset()
        {
            State = ExpressionState.None;
        }

        /// <summary>
        /// Any state ordered after Compiled in ExpressionState falls back to Compiled, keeping the
        /// bound type and method; earlier states are left alone.
        /// </summary>
        protected void Downgrade()
        {
            if (State > ExpressionState.Compiled)
            {
                State = ExpressionState.Compiled;
            }
        }

        [XmlIgnore]
        public Exception LastError
        {
            get { return _lastError; }
            // A non-null error forces Invalid, but null leaves State as it is, which is why the
            // Text setter assigns State right after clearing the error.
            protected set
            {
                _lastError = value;
                if (_lastError != null)
                {
                    State = ExpressionState.Invalid;
                }
            }
        }

        /// <summary>
        /// Called by the calculator after an in-memory compile. A lookup failure is recorded and
        /// rethrown, and the calculator then wraps it.
        /// </summary>
        public void Body(Type type, string function)
        {
            _bodyType = type;
            try
            {
                _bodyMethod = type.GetMethod(function);
                State = ExpressionState.Compiled;
            }
            catch (Exception error)
            {
                LastError = error;
                throw;
            }
        }

        public void Compile(Calculator calculator)
        {
            Compile(calculator, true);
        }

        /// <summary>
        /// Translation or compile errors are stored in LastError, which makes the expression
        /// Invalid, and are then rethrown.
        /// </summary>
        public void Compile(Calculator calculator, bool andLoad)
        {
            try
            {
                calculator.CompileInternal(this, andLoad);
            }
            catch (Exception error)
            {
                LastError = error;
                throw;
            }
        }

        /// <summary>
        /// Calls the generated constructor with root, so root must match the calculator's RootType;
        /// Body must have set the type first.
        /// </summary>
        public void Initialize(object root)
        {
            try
            {
                _bodyObject = Activator.CreateInstance(_bodyType, new object[] { root });
                State = ExpressionState.Initialized;
            }
            catch (Exception error)
            {
                LastError = error;
                throw;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the expression is neither Initialized nor
        /// Calculated, for example after a text change or an error.
        /// </summary>
        public object Evaluate()
        {
            if (State != ExpressionState.Initialized && State != ExpressionState.Calculated)
            {
                return null;
            }

            try
            {
                LastCalculatedValue = _bodyMethod.Invoke(_bodyObject, null);
                State = ExpressionState.Calculated;
                return LastCalculatedValue;
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps exceptions thrown inside evaluate, so the inner exception is
                // recorded and rethrown and callers see the original error.
                LastError = e.InnerException;
                throw e.InnerException ?? e;
            }
            catch (Exception e)
            {
                LastError = e;
                throw;
            }
        }

        /// <summary>
        /// Return type written into the generated evaluate method and its cast; it is object unless
        /// a typed subclass overrides it.
        /// </summary>
        protected internal virtual Type ResultType
        {
            get { return typeof (object); }
        }

        /// <summary>
        /// Strips spaces, tabs and newlines for the Text comparison; null becomes empty, so null
        /// and whitespace-only text compare equal.
        /// </summary>
        string PureCode(string code)
        {
            return code != null ? code.Replace(" ", "").Replace("\t", "").Replace("\n", "") : string.Empty;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
