/*
 * Abstract base for this API's event data, constructible only through subclasses.
 */
using System;

namespace BRIRETO.Api.Utils
{
    public abstract class GFApiEventArgs : EventArgs
    {
        protected GFApiEventArgs() { }
    }
}
