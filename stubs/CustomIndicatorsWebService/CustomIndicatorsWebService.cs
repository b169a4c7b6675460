/*
 * Stand-in for the indicator store's web service proxy (CustomIndicatorsWebService.asmx on the
 * store host), which cannot be had: the PackageInfo data contract the chart code reads and writes,
 * the completed-event argument types its Reference.cs delegates name, and a proxy whose calls
 * report the store as unreachable. Compiled into BRIRETO.Clients.Charts (see its csproj).
 */
using System;
using System.ComponentModel;
using System.Net;

namespace BRIRETO.Clients.Charts.Custom.CustomIndicatorsWebService
{
    [Serializable]
    public class PackageInfo
    {
        public int ID { get; set; }
        public string Name { get; set; } = string.Empty;
        public string UserName { get; set; } = string.Empty;
        public string Developer { get; set; } = string.Empty;
        public string ContactEmail { get; set; } = string.Empty;
        public string URL { get; set; } = string.Empty;
        public string Notes { get; set; } = string.Empty;
        public string Alias { get; set; } = string.Empty;
        public string MinCustomIndicatorPluginVersion { get; set; } = string.Empty;
        public int BrandID { get; set; }
        public bool Public { get; set; }
        public double Price { get; set; }
        public int Term { get; set; }
        public int TrialPeriod { get; set; }
        public DateTime UploadingTime { get; set; }
        public byte[] Content { get; set; } = new byte[0];
    }

    public class CustomIndicatorsWebService : Component
    {
        public string Url { get; set; } = string.Empty;

        private WebException Unavailable() => new WebException($"The indicator store is not available ({Url})", WebExceptionStatus.ConnectFailure);

        public PackageInfo[] GetPackages(string userName, string password, string alias, int brandID, string version) => throw Unavailable();

        public PackageInfo GetPackageContent(string userName, string password, string alias, int brandID, int packageID, string version) => throw Unavailable();

        public bool RemovePackage(string userName, string password, string alias, int brandID, int packageID, string version) => throw Unavailable();

        public void UploadPackage(string password, PackageInfo package, string version) => throw Unavailable();
    }

    public class GetPackagesCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GetPackagesCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class GetPackages1CompletedEventArgs : GetPackagesCompletedEventArgs
    {
        public GetPackages1CompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class UploadPackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public UploadPackageCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class UploadPackage1CompletedEventArgs : UploadPackageCompletedEventArgs
    {
        public UploadPackage1CompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class GetPackageContentCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GetPackageContentCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class GetPackageContent1CompletedEventArgs : GetPackageContentCompletedEventArgs
    {
        public GetPackageContent1CompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class RemovePackageCompletedEventArgs : AsyncCompletedEventArgs
    {
        public RemovePackageCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class RemovePackage1CompletedEventArgs : RemovePackageCompletedEventArgs
    {
        public RemovePackage1CompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }
}
