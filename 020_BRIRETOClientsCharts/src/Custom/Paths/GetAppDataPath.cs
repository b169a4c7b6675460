using System;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal class GetAppDataPath : IGetAppDataPath
    {
        public string Get() =>
            $"{Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)}\\GAIN\\CustomIndicators\\";
    }
}
