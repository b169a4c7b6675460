/*
 * Injectable wrapper around Resources.Localize, so update classes can translate English text with
 * format arguments.
 */
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public interface IGetLocalization
    {
        string Get(string englishText, params object[] args);
    }

    public class GetLocalization : IGetLocalization
    {
        public string Get(string englishText, params object[] args)
        {
            return Resources.Localize(englishText, args);
        }
    }
}
