/*
 * Builds the per-user local application data path for custom indicators, ending with a backslash.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal interface IGetAppDataPath
    {
        string Get();
    }

    internal class GetAppDataPath : IGetAppDataPath
    {
        public string Get() =>
            $"{Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)}\\GAIN\\CustomIndicators\\";
    }
}
