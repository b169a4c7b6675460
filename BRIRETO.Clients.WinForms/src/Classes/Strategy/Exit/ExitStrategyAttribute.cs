/*
 * Attribute restricted to classes that carries one name, fixed when it is applied.
 */
using System;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Exit {
    [AttributeUsage(AttributeTargets.Class)]
    public class ExitStrategyAttribute : Attribute {

        public readonly string Name;

        /// <summary>
        /// The name is stored unchecked, so null or empty is kept as given.
        /// </summary>
        public ExitStrategyAttribute(string name) {
            this.Name = name;
        }

    }
}
