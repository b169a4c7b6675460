/*
 * Returns the current user's documents folder as Environment reports it for
 * SpecialFolder.Personal.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    public interface IGetMyDocumentsPath
    {
        string Get();
    }

    public class GetMyDocumentsPath : IGetMyDocumentsPath
    {
        public string Get() =>
            Environment.GetFolderPath(Environment.SpecialFolder.Personal);
    }
}
