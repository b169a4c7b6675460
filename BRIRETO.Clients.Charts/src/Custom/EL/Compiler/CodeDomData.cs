/*
 * Immutable holder for a source's file path, text and display name, all set once in the
 * constructor.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Compiler
{
    internal class CodeDomData
    {
        public CodeDomData(string filePath, string text, string displayName)
        {
            FilePath = filePath;
            Text = text;
            DisplayName = displayName;
        }

        public string FilePath { get; }

        public string Text { get; }


        public string DisplayName { get; }
    }
}
