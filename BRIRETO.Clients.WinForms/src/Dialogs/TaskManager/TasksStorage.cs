using System.Collections.Generic;
using System.Xml.Serialization;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Dialogs.TaskManager
{
    /// <summary> The scheduled tasks, kept in the settings storage </summary>
    [XmlSerializable]
    public class TasksStorage
    {
        public List<Task> Items { get; set; } = new List<Task>();

        public static TasksStorage Load() => UIGlobal.Storage.Get<TasksStorage>();

        public static void Save(TasksStorage storage) => UIGlobal.Storage.Set<TasksStorage>(null, storage);
    }
}
