/*
 * Component resource manager that looks up resources under the given base name instead of the name
 * derived from the type.
 */
using System;
using System.ComponentModel;

namespace BRIRETO.Clients.Charts.Utils
{
    internal class CustomComponentResourceManager : ComponentResourceManager
    {
        public CustomComponentResourceManager(Type type, string resourceName)
            : base(type)
        {
            base.BaseNameField = resourceName;
        }
    }
}
