/*
 * One coloured span of editor text: 1-based line and column, length and kind. Spans that look
 * alike (same length and kind) may only have moved with an edit; Equals also needs the same place.
 */
namespace BRIRETO.Clients.Charts.Custom.IDE.Parser
{
    internal class Colorer
    {
        public int line;
        public int col;
        public readonly int len;
        public readonly Coloring coloring;

        public Colorer(int line, int col, int len, Coloring coloring)
        {
            this.line = line;
            this.col = col;
            this.len = len;
            this.coloring = coloring;
        }

        public bool IsSimilar(Colorer other) => other != null && other.len == len && other.coloring == coloring;

        public override bool Equals(object obj) => obj is Colorer other && IsSimilar(other) && other.line == line && other.col == col;

        public override int GetHashCode() => ((line * 397) ^ col) * 31 + len;
    }
}
