/*
 * Shows the shared package store's packages in a list view and marks each row by the state of its
 * local file. The list is loaded and the store's change event hooked on first control creation.
 * Every change reloads the whole list, and disposal unhooks the event.
 */
using System.IO;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Custom.CIPackages;
using BRIRETO.Clients.Charts.Custom.CustomIndicatorsWebService;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.Charts.Custom.Panels
{
    public class PackageInfoExtListView : ExtListView<PackageInfo, PackageInfoExtList, PackageInfoExtView>
    {
        private readonly IGetPackageInfoFilepath _getPackageInfoFilepath = StaticAccess.GetPackageInfoFilepath;
        private readonly PackageInfoStore _packageInfoStore = StaticAccess.PackageInfoStore;
        private bool _globalLinked;

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // The _globalLinked flag makes the subscription happen only once, even if
            // OnCreateControl runs again, and keeps the designer away from the store.
            if (!DesignMode && !_globalLinked)
            {
                List.Load(_packageInfoStore.Packages);
                _packageInfoStore.PackagesChangedEvent += PackagesListChanged;
                _globalLinked = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (_globalLinked)
            {
                _packageInfoStore.PackagesChangedEvent -= PackagesListChanged;
                _globalLinked = false;
            }

            base.Dispose(disposing);
        }

        private void PackagesListChanged()
        {
            List.Load(_packageInfoStore.Packages);
        }


        protected override ListViewItem? CreateItem(int index)
        {
            var item = base.CreateItem(index);
            if (item == null)
                return null;
            PackageInfo pi = List[index];
            string path = _getPackageInfoFilepath.Get(pi);
            // Image 1 marks a local file last written before the package's UploadingTime, and
            // image 0 marks one written at or after it. A missing file gets -1, which shows no
            // icon.
            if (File.Exists(path))
                item.ImageIndex = File.GetLastWriteTimeUtc(path) < pi.UploadingTime ? 1 : 0;
            else
                item.ImageIndex = -1;
            return item;
        }
    }
}
