/*
 * A client program's brand: the window title and images of the framework's labeling plus the
 * brand and client type the server and the update service identify it by, and its web links.
 */
namespace BRIRETO.Clients.WinForms.Classes.Global
{
    public class LabelingConfig : BRIRETO.WinForms.LabelingConfig
    {
        public int BrandID;
        public int ClientTypeID;
        public string CompanyName = string.Empty;
        /// <summary>Where a user changes the password; {0} takes the user name.</summary>
        public string ChangePasswordLink = string.Empty;
        public string ContactUsUrl = string.Empty;
        public string QuickStartUrl = string.Empty;
        public int QuickStartWidth = 800;
        public int QuickStartHeight = 600;
    }
}
