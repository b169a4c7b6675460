using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.WinForms.ActionList
{
	/// <summary>
	/// Runs an action when its shortcut is pressed anywhere in the application: a local action only
	/// while the focus is inside its owner, a global one while its owner is the active view.
	/// </summary>
	internal static class ActionActivityCatcher
	{
		private const int WM_KEYDOWN = 0x100;
		private const int WM_SYSKEYDOWN = 0x104;

		private static readonly Dictionary<Keys, List<Action>> _actions = new Dictionary<Keys, List<Action>>();
		private static Filter _filter;

		public static void AssignShortcut(Action action, Keys newKeys, Keys oldKeys)
		{
			if (oldKeys != Keys.None && _actions.TryGetValue(oldKeys, out var old))
				old.Remove(action);
			if (newKeys == Keys.None)
				return;
			if (!_actions.TryGetValue(newKeys, out var list))
				_actions[newKeys] = list = new List<Action>();
			list.Add(action);
			if (_filter == null)
			{
				_filter = new Filter();
				Application.AddMessageFilter(_filter);
			}
		}

		/// <summary> Executes the action bound to keys in the current scope; true when one ran </summary>
		internal static bool Process(Keys keys, Control focused)
		{
			if (!_actions.TryGetValue(keys, out var list))
				return false;
			foreach (var action in list.ToList())
			{
				var actionList = action.ActionList;
				if (actionList == null || actionList.OwnerDisposed || !action.Enabled || !action.Visible)
					continue;
				var inScope = actionList.ShortcutsInfo.Any(info => action.IsLocal
					? focused != null && info.ShortcutScopeControl != null && info.ShortcutScopeControl.ContainsFocus
					: info.Active);
				if (inScope)
				{
					action.Execute();
					return true;
				}
			}
			return false;
		}

		private sealed class Filter : IMessageFilter
		{
			public bool PreFilterMessage(ref Message m)
			{
				if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN)
					return false;
				var keys = (Keys)(m.WParam.ToInt64() & 0xFFFF) | Control.ModifierKeys;
				if (keys == Keys.None || (keys & Keys.KeyCode) == Keys.ControlKey || (keys & Keys.KeyCode) == Keys.ShiftKey || (keys & Keys.KeyCode) == Keys.Menu)
					return false;
				try
				{
					return Process(keys, Control.FromHandle(m.HWnd));
				}
				catch (ObjectDisposedException)
				{
					return false;
				}
			}
		}
	}
}
