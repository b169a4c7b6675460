/*
 * Abstract triple of name, formatted value and color for one displayed data item, plus a plain
 * list type that holds them.
 */
using System.Collections.Generic;
using System.Drawing;

namespace BRIRETO.Clients.Charts.Utils
{
    internal abstract class NamedDataPair
    {
        public abstract string Name { get; }
        public abstract string Formatted { get; }
        public abstract Color Color { get; }
    }

    internal class NamedDataPairs : List<NamedDataPair>
    {
    }
}
