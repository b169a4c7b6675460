/*
 * Keeps one lazily created settings object for the whole process. It derives the per-user settings
 * file from the executable's name and a version-specific copy from the entry assembly's version.
 * It reads the price host from the app settings, and holds the stored settings objects, which are
 * created with the instance and never replaced.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Clients.WinForms.Panels.Turbo;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Classes.Mail;

namespace BRIRETO.Clients.Trader.Classes
{
    [XmlSerializable]
    public class Config
    {
        private static Config _instance;

        // ==================================================
        // Non-store properties
        // ==================================================

        [XmlIgnore]
        public TraderLabeling Labeling => TraderLabeling.Instance;

        /// <summary>
        /// The path comes from the AppData folder joined to the executable's file name by plain
        /// concatenation, so it is only well-formed if that folder value ends with a separator.
        /// </summary>
        [XmlIgnore]
        public string StorageFilename => DefaultStorageFilename;

        /// <summary>
        /// Sits beside the executable instead, e.g. C:\App\Trader.exe gives C:\App\Trader.xml.
        /// </summary>
        [XmlIgnore]
        public string AlternativeStorageFilename => Path.ChangeExtension(System.Windows.Forms.Application.ExecutablePath, ".xml");

        /// <summary>
        /// Derived from the storage file's directory, so it moves whenever that path changes.
        /// </summary>
        [XmlIgnore]
        public string VersionedConfigFolder => Path.GetDirectoryName(StorageFilename) + @"\Configuration";

        [XmlIgnore]
        public string VersionedConfigFile => VersionedConfigFolder + @"\Trader." + Assembly.GetEntryAssembly().GetName().Version + ".xml";

        // ==================================================
        // Helpers
        // ==================================================

        private static string DefaultStorageFilename => FolderInfo.AppDataFolder + Path.GetFileName(Path.ChangeExtension(System.Windows.Forms.Application.ExecutablePath, ".xml"));

        /// <summary>
        /// The first access creates the object and every later access returns it, so all callers
        /// share the same lists and settings.
        /// </summary>
        public static Config Instance => _instance ?? (_instance = new Config());

        // ==================================================
        // Config app settings properties
        // ==================================================

        public string PriceHost => ConfigurationManager.AppSettings["priceHost"];

        // ==================================================
        // Stored properties
        // ==================================================

        public InvAccountFilter AccountFilter { get; } = new InvAccountFilter();

        /// <summary>
        /// Get-only, so callers change its contents in place rather than assigning a new list.
        /// </summary>
        public List<DomOptions> DOMs { get; } = new List<DomOptions>();

        /// <summary>
        /// Settable: the serializer writes and reads a class-typed property only through its setter.
        /// </summary>
        public MailSettings MailSettings { get; set; } = new MailSettings();

        public RapidSettings RapidSettings { get; } = new RapidSettings();

        public List<TurboOrder> TurboOrders => TurboOrderPanel.Orders;
    }
}
