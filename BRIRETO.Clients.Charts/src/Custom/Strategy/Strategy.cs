/*
 * Provides the attribute that gives a strategy class its display name, with a helper that falls
 * back to the type name, and an exception that carries the strategy order that caused it.
 */
using System;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    [AttributeUsage(AttributeTargets.Class)]
    public class StrategyAttribute : Attribute
    {
        public string Name { get; }

        public StrategyAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Inherited attributes are included; when the count is anything other than exactly one,
        /// the class name is used instead.
        /// </summary>
        internal static string GetName([NotNull] IStrategy customStrategy)
        {
            var customAttributes = customStrategy.GetType().GetCustomAttributes(typeof(StrategyAttribute), true);
            if (customAttributes.Count() != 1)
            {
                return customStrategy.GetType().Name;
            }

            var attribute = customAttributes.First() as StrategyAttribute;
            return attribute.Name;
        }
    }

    internal class StrategyException : Exception
    {
        public readonly StrategyOrder Order;

        /// <summary>
        /// The message is built with string.Format from the format and arguments, so braces in the
        /// format must match the arguments given.
        /// </summary>
        public StrategyException(StrategyOrder Order, Exception inner, string format, params object[] args)
            : base(string.Format(format, args), inner)
        {
            this.Order = Order;
        }
    }
}
