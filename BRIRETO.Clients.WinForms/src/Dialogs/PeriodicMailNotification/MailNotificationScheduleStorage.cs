using System.Collections.Generic;
using System.Xml.Serialization;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Dialogs.PeriodicMailNotification
{
    /// <summary> The mail notification subscriptions, kept in the settings storage </summary>
    [XmlSerializable]
    public class MailNotificationScheduleStorage
    {
        public List<MailNotification> Items { get; set; } = new List<MailNotification>();

        private static MailNotificationScheduleStorage Stored => UIGlobal.Storage.Get<MailNotificationScheduleStorage>();

        /// <summary> The stored list itself: changes to it are saved by <see cref="Save"/> </summary>
        public static List<MailNotification> Load() => Stored.Items;

        public static void Save() => UIGlobal.Storage.Set<MailNotificationScheduleStorage>(null, Stored);
    }
}
