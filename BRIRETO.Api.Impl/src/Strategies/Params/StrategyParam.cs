/*
 * Holds one named strategy parameter whose value is checked against the type its parameter type
 * maps to, together with a nested set of child parameters. NormalizeName upper-cases names, so the
 * collections that hold parameters can look them up regardless of case.
 */
using System;
using BRIRETO.Api.Strategies.Params;
using BRIRETO.Api.Values.Strategies;

namespace BRIRETO.Api.Impl.Strategies.Params
{
    using BRIRETO.Api.Msgs.Strategies;

    internal class StrategyParam : IStrategyParam
    {
        private object _value;

        public string Name { get; }
        public ServerStrategyParamType Type { get; }

        public IStrategyParams Children { get; }

        public object Value
        {
            get { return _value; }

            set
            {
                // A null value skips the check, so any parameter may hold no value. Otherwise the
                // runtime type must equal the mapped type exactly, so a value of a derived type
                // fails.
                if (value != null)
                {
                    ValidateValueType(value.GetType());
                }

                _value = value;
            }
        }

        internal StrategyParam(ServerStrategyParamType type, string name, object value)
              : this(type, name, value, new StrategyParams())
        {
        }

        internal StrategyParam(ServerStrategyParamType type, string name, object value, IStrategyParams children)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            Name = name;
            // Type is assigned before Value because the Value setter validates against Type.
            Type = type;
            Value = value;
            Children = children;
        }

        private void ValidateValueType(Type valueType)
        {
            if (StrategyParamMsg.GetValueType(Type) != valueType)
            {
                throw new ArgumentException("Invalid value type.");
            }
        }

        internal static string NormalizeName(string name)
        {
            return name.ToUpperInvariant();
        }
    }
}
