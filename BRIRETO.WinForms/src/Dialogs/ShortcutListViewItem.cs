using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Dialogs
{
    ///<summary>
    /// Shortcut List view items handles keys and actions for a given action and the current context
    ///</summary>
    internal class ShortcutListViewItem : ListViewItem
    {
        public const int ActionsColumn = 0;
        public const int KeysColumn = 1;
        public const int IsLocalColumn = 2;
        public PanelShortcuts PanelShortcuts;
        public ShortcutItem ShortcutItem;
        private readonly ShortcutManager.ActionData _default;

        /// <summary>
        /// Constructor. Note that default constructor has not been implemented.
        /// </summary>
        /// <param name="Action">The action to assign.</param>
        /// <param name="PanelShortcuts">The panel shortcuts control.</param>
        /// <param name="ShortcutItem">A shortcut item.</param>
        /// <param name="defaultActionData">Local/global default shortcut data</param>
        public ShortcutListViewItem(Action Action, PanelShortcuts PanelShortcuts, ShortcutItem ShortcutItem, ShortcutManager.ActionData defaultActionData)
        {
            this.PanelShortcuts = PanelShortcuts;
            this.ShortcutItem = ShortcutItem;
            _default = defaultActionData;

            Text = Action.RemoveSingleAmpersand(Action.LocalizedText);
            SubItems.Add(string.Empty);
            SubItems.Add(string.Empty);
            Shortcut = this.ShortcutItem.Shortcut;
            IsLocal = this.ShortcutItem.IsLocal;
            //leave a space on the left side so cells won't look like spreadsheet cells.
            IndentCount = 1;
        }

        /// <summary>
        /// The shortcut keys that are assigned to this item.
        /// </summary>
        public Keys Shortcut
        {
            get { return ShortcutItem.Shortcut; }
            set
            {
                if (value == Keys.None || ToolStripManager.IsValidShortcut(value))
                {
                    ShortcutItem.Shortcut = value;
                    SubItems[KeysColumn].Text = Shortcut == 0
                        ? string.Empty
                        : TypeDescriptor.GetConverter(typeof(Keys))
                            .ConvertToString(Shortcut);
                }
                else
                {
                    MessageBox.Show(
                        Resources.Localize(
                            "Valid shortcut keys are the function keys F1 through F12 alone; function keys with CTRL, ALT, or SHIFT modifiers; or other keys with CTRL, ALT, or SHIFT modifiers. CTRL, ALT, or SHIFT keys and keys other than function keys are not valid shortcut keys if used alone."),
                        Resources.Localize("Invalid shortcut"));
                }
            }
        }

        /// <summary>
        /// Whether the action has an association to the parent that is visible.
        /// </summary>
        public bool IsLocal
        {
            get { return ShortcutItem.IsLocal; }
            set
            {
                ShortcutItem.IsLocal = value;
                SubItems[IsLocalColumn].Text = value ? Resources.Localize("Yes") : "";
            }
        }

        /// <summary>
        /// Whether the shortcut is its default value
        /// </summary>
        public bool IsDefault
        {
            get => _default.IsLocal == IsLocal && _default.Shortcut == Shortcut;

            set
            {
                IsLocal = _default.IsLocal;
                Shortcut = _default.Shortcut;
            }
        }
    }
}
