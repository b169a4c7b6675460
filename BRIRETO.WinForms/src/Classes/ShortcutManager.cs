/*
 * Restores saved keyboard shortcuts onto each panel's actions from a persisted list of
 * PanelShortcuts, where ShortcutItems are matched by action name. ReadShortcuts records each
 * action's shortcut and IsLocal as a default before overwriting them. GetDefaultShortcut later
 * returns those defaults under the key "panel.action". Once storage has loaded, AfterStorageLoad
 * asks the view manager to push the shortcuts out again.
 */
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Storage;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.WinForms.Classes
{
  public class ShortcutManager : IAfterStorageLoad
  {
    public struct ActionData
    {
      public Keys Shortcut;
      public bool IsLocal;

      public ActionData(Action action)
      {
        Shortcut = action.Shortcut;
        IsLocal = action.IsLocal;
      }
    }

    /// <summary>
    /// Holds the first-seen values per "panel.action" key. Later calls never replace an entry, so
    /// it keeps the values the action had before any restore.
    /// </summary>
    private readonly Dictionary<string, ActionData> _defaults = new Dictionary<string, ActionData>();

    public static ShortcutManager Instance => Singleton<ShortcutManager>.Instance;

    /// <summary>
    /// This list is the persisted state: storage fills it, and the Find methods read it.
    /// </summary>
    [XmlSerializable]
    public List<PanelShortcuts> List = new List<PanelShortcuts>();

    public void RegisterActionList(string name, ActionList.ActionList actionList)
    {

    }

    public void AfterStorageLoad()
    {
      ViewManager.Manager.UpdateShortcuts();
    }

    /// <summary>
    /// This function will reassign the shortcuts from a previous session.
    /// </summary>
    /// <param name="PanelName">The panel containing the shortcuts</param>
    /// <param name="ActionList">The Action list containing the names of the Action to update</param>
    public void ReadShortcuts(string PanelName, ActionList.ActionList ActionList)
    {
      PanelShortcuts panel = Find(PanelName);
      // A panel with no saved entry is left untouched, and no defaults are recorded for its
      // actions.
      if (panel != null)
      {
        foreach (Action action in ActionList.Actions)
        {
          // This must run before the overwrite below, or the default captured would be the
          // restored shortcut instead of the original one.
          StoreDefault(PanelName, action);

          ShortcutItem shortcut = panel.Find(action);
          if (shortcut != null)
          {
            action.Shortcut = shortcut.Shortcut;
            action.IsLocal = shortcut.IsLocal;
          }
        }
      }
    }

    private void StoreDefault(string panelName, Action action)
    {
      string key = GetDefaultValueKey(panelName, action);

      if(!_defaults.ContainsKey(key))
      {
        _defaults.Add(key, new ActionData(action));
      }
    }

    private static string GetDefaultValueKey(string panelName, Action action)
    {
      // Example: panel "Chart" with action "Zoom" gives the key "Chart.Zoom".
      return panelName + "." + action.Name;
    }

    public ActionData GetDefaultShortcut(string panelName, Action action)
    {
      string key = GetDefaultValueKey(panelName, action);

      // When ReadShortcuts never recorded the action, its current values are returned as the
      // default.
      if(!_defaults.ContainsKey(key))
      {
        return new ActionData(action);
      }

      return _defaults[GetDefaultValueKey(panelName, action)];
    }
    public PanelShortcuts Find(string PanelName)
    {
      // Returns the first panel whose name matches exactly, or null when there is none.
      return List.Find(ps => ps.Panel == PanelName);
    }
  }

  [XmlSerializable]
  public class PanelShortcuts
  {
    public string Panel;
    [XmlSerializable]
    public List<ShortcutItem> List = new List<ShortcutItem>();
    public PanelShortcuts() { }
    public PanelShortcuts(string PanelTypeName)
    {
      Panel = PanelTypeName;
    }

    public ShortcutItem Find(Action Action)
    {
      return List.Find(si => si.Action == Action.Name);
    }
  }
  
  /// <summary>
  /// The Shortcut field itself is not marked for XML storage; it is saved and loaded as a number
  /// through KeysCode.
  /// </summary>
  public class ShortcutItem
  {
    /// <summary>
    /// The Shortcut in action
    /// </summary>
    public Keys Shortcut;
    [XmlSerializable]
    public string Action;

    [XmlSerializable]
    public string ActionText;

    /// <summary>
    /// Indicates whether this shortcut
    /// is only set active when the parent control is active, or if
    /// the shortcut is active at all times.
    /// </summary>
    /// <value><c>true</c> if [local]; otherwise, <c>false</c>.</value>
    [XmlSerializable]
    [System.ComponentModel.DefaultValue(false)]
    public bool IsLocal;

    public ShortcutItem() { }
    public ShortcutItem(Action Action)
    {
      this.Action = Action.Name;
      Shortcut = Action.Shortcut;
      ActionText = Action.LocalizedText;
      IsLocal = Action.IsLocal;
    }

    /// <summary>
    /// Gives a readable form of the key combination through the standard Keys type converter, for
    /// example Control|S becomes text like "Ctrl+S".
    /// </summary>
    public string Keys => System.ComponentModel.TypeDescriptor.GetConverter(typeof(Keys)).
        ConvertToString(Shortcut);

    /// <summary>
    /// This is the round trip between the stored integer and the Keys flags, so any modifier bits
    /// survive the cast unchanged.
    /// </summary>
    [XmlSerializable]
    public int KeysCode
    {
      get { return (int)Shortcut; }
      set { Shortcut = (Keys)value; }
    }
  }
}
