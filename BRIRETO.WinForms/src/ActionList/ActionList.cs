using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.WinForms.ActionList
{
	public delegate void CaseEventHandler(Action sender, object @case);

	public delegate void CaseDetailsEventHandler(Action sender, ActionCaseDetails details);

	/// <summary> How one case of an action is shown: filled by the action, adjusted by CaseDetails handlers </summary>
	public class ActionCaseDetails
	{
		public ActionCaseDetails(bool @checked, bool enabled, object @case, Image image, string text, string tooltip)
		{
			Checked = @checked;
			Enabled = enabled;
			Case = @case;
			Image = image;
			Text = text;
			Tooltip = tooltip;
		}

		public bool Checked { get; set; }
		public bool Enabled { get; set; }
		public object Case { get; }
		public Image Image { get; set; }
		public string Text { get; set; }
		public string Tooltip { get; set; }
	}

	/// <summary> Design-time picker of an action image index (the runtime needs no editor UI) </summary>
	public class ImageMapEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.None;
	}

	public class ActionCollection : List<Action>
	{
		private readonly ActionGroup _group;

		internal ActionCollection(ActionGroup group)
		{
			_group = group;
		}

		public new void Add(Action action)
		{
			base.Add(action);
			_group.Attach(action);
		}

		public new void AddRange(IEnumerable<Action> actions)
		{
			foreach (var action in actions)
				Add(action);
		}

		public new void Insert(int index, Action action)
		{
			base.Insert(index, action);
			_group.Attach(action);
		}
	}

	/// <summary> A named group of actions (one tool bar or menu section) </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public class ActionGroup : Component
	{
		internal ActionList ActionList;
		private string _text;
		private Image _image;
		private int _imageIndex = -1;

		public ActionGroup()
		{
			Actions = new ActionCollection(this);
		}

		public ActionCollection Actions { get; }

		public string Name { get; set; } = string.Empty;

		[Localizable(true)]
		public string Text
		{
			get => _text ?? Name;
			set => _text = value;
		}

		public string LocalizedText => Classes.Resources.LocalizeIf(Text);

		public int ImageIndex
		{
			get => _imageIndex;
			set => _imageIndex = value;
		}

		public Image Image
		{
			get => _image;
			set => _image = value;
		}

		public Image ShownImage
		{
			get
			{
				if (_image != null) return _image;
				var images = ActionList?.Images;
				if (images != null && _imageIndex > -1 && _imageIndex < images.Images.Count)
					return images.Images[_imageIndex];
				return Actions.Select(a => a.ShownImage).FirstOrDefault(i => i != null);
			}
		}

		internal void Attach(Action action)
		{
			if (ActionList != null)
				ActionList.Attach(action);
		}

		public override string ToString() => LocalizedText;
	}

	public class ActionGroupCollection : List<ActionGroup>
	{
		private readonly ActionList _owner;

		internal ActionGroupCollection(ActionList owner)
		{
			_owner = owner;
		}

		public new void Add(ActionGroup group)
		{
			base.Add(group);
			_owner.Attach(group);
		}

		public new void AddRange(IEnumerable<ActionGroup> groups)
		{
			foreach (var group in groups)
				Add(group);
		}
	}

	/// <summary>
	/// Holds the actions of a form or panel, binds them to menu items, buttons and tool strip items
	/// (by action name) and refreshes their state on idle through the Update events.
	/// </summary>
	public class ActionList : Component, ISupportInitialize
	{
		/// <summary> Name that unbinds a component </summary>
		public const string NoAction = null;

		private readonly Dictionary<Component, string> _bound = new Dictionary<Component, string>();
		private readonly HashSet<Component> _noText = new HashSet<Component>();
		private readonly List<IShortcutsInfo> _shortcutsInfo = new List<IShortcutsInfo>();
		private bool _updateEnabled = true;
		private bool _initializing;
		private DateTime _lastUpdate;

		public ActionList()
		{
			ActionGroups = new ActionGroupCollection(this);
			Application.Idle += Application_Idle;
		}

		public ActionList(IContainer container) : this()
		{
			container?.Add(this);
		}

		public ActionGroupCollection ActionGroups { get; }

		public IEnumerable<Action> Actions => ActionGroups.SelectMany(g => g.Actions);

		public ImageList Images { get; set; }

		/// <summary> Tool bars of the owner are being edited: clicks do nothing </summary>
		public bool DesignAtRuntime { get; set; }

		public bool OwnerDisposed { get; private set; }

		internal bool IsClickable => Click != null;

		internal IReadOnlyList<IShortcutsInfo> ShortcutsInfo => _shortcutsInfo;

		/// <summary> Raised for the actions that have no Update handler of their own </summary>
		public event EventHandler Update;

		/// <summary> Raised for the actions that have no Click handler of their own </summary>
		public event EventHandler Click;

		public bool UpdateEnabled
		{
			get => _updateEnabled;
			set
			{
				if (_updateEnabled == value) return;
				_updateEnabled = value;
				if (value)
					Application.Idle += Application_Idle;
				else
					Application.Idle -= Application_Idle;
			}
		}

		public void BeginInit()
		{
			_initializing = true;
		}

		public void EndInit()
		{
			_initializing = false;
			foreach (var action in Actions.ToList())
				Attach(action);
		}

		internal void Attach(ActionGroup group)
		{
			group.ActionList = this;
			foreach (var action in group.Actions)
				Attach(action);
		}

		internal void Attach(Action action)
		{
			action.ActionList = this;
			if (_initializing) return;
			foreach (var pair in _bound.Where(p => p.Value == action.Name).ToList())
				action.Add(pair.Key);
		}

		internal void OnNameChanged(Action action, string oldName)
		{
			if (string.IsNullOrEmpty(oldName)) return;
			foreach (var component in _bound.Where(p => p.Value == oldName).Select(p => p.Key).ToList())
				_bound[component] = action.Name;
		}

		public Action Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			return Actions.FirstOrDefault(a => a.Name == name);
		}

		internal ActionGroup FindGroup(Action action) => ActionGroups.FirstOrDefault(g => g.Actions.Contains(action));

		public string GetAction(Component component)
		{
			return component != null && _bound.TryGetValue(component, out var name) ? name : null;
		}

		public void SetAction(Component component, string actionName)
		{
			if (component == null) return;
			var old = GetAction(component);
			if (old == actionName) return;
			Find(old)?.Remove(component);
			if (string.IsNullOrEmpty(actionName))
			{
				_bound.Remove(component);
				return;
			}
			_bound[component] = actionName;
			component.Disposed -= Component_Disposed;
			component.Disposed += Component_Disposed;
			if (!_initializing)
				Find(actionName)?.Add(component);
		}

		private void Component_Disposed(object sender, EventArgs e)
		{
			SetAction(sender as Component, NoAction);
		}

		/// <summary> Whether the action's text is written to the component </summary>
		public void SetApplyActionText(Component component, bool apply)
		{
			if (apply) _noText.Remove(component);
			else _noText.Add(component);
		}

		internal bool AppliesText(Component component) => !_noText.Contains(component);

		/// <summary> Gives every bound control among the given ones (and their children) its action's tool tip </summary>
		public void SetToolTips(Control.ControlCollection controls, ToolTip toolTip)
		{
			foreach (Control control in controls)
			{
				var action = Find(GetAction(control));
				if (action != null)
					toolTip.SetToolTip(control, action.LocalizedToolTipText);
				SetToolTips(control.Controls, toolTip);
			}
		}

		/// <summary> The owner of the shortcuts: an <see cref="IShortcutsInfo"/>, or a control whose focus scopes them </summary>
		public void RegisterShortcutsInfoProvider(object provider)
		{
			var info = provider as IShortcutsInfo ?? (provider is Control control ? new ControlShortcutsInfo(control) : null);
			if (info != null && !_shortcutsInfo.Contains(info))
				_shortcutsInfo.Add(info);
		}

		private sealed class ControlShortcutsInfo : IShortcutsInfo
		{
			public ControlShortcutsInfo(Control control)
			{
				ShortcutScopeControl = control;
			}

			public string OwnerName => ShortcutScopeControl.Text;
			public bool Active => ShortcutScopeControl.ContainsFocus;
			public Control ShortcutScopeControl { get; }
		}

		internal ActionSupportComponent CreateSupport(Action action, Component component)
		{
			switch (component)
			{
				case ToolStripComboBox combo: return new ComboSupport(action, combo);
				case ToolStripItem item: return new ToolStripItemSupport(action, item);
				case Control control: return new ControlSupport(action, control);
			}
			return null;
		}

		internal void RaiseUpdate(Action action)
		{
			Update?.Invoke(action, EventArgs.Empty);
		}

		internal void RaiseClick(Action action)
		{
			Click?.Invoke(action, EventArgs.Empty);
		}

		/// <summary> Refreshes the state of every action now </summary>
		public void ForceUpdate()
		{
			if (OwnerDisposed) return;
			_lastUpdate = DateTime.UtcNow;
			if (DesignAtRuntime)
			{
				foreach (var action in Actions)
					action.Enabled = true;
				return;
			}
			Update?.Invoke(this, EventArgs.Empty);
			foreach (var action in Actions.ToList())
				action.OnUpdate(true);
		}

		private void Application_Idle(object sender, EventArgs e)
		{
			if ((DateTime.UtcNow - _lastUpdate).TotalMilliseconds < 200) return;
			try
			{
				ForceUpdate();
			}
			catch (ObjectDisposedException)
			{
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				OwnerDisposed = true;
				Application.Idle -= Application_Idle;
				foreach (var action in Actions)
					action.Dispose();
				_bound.Clear();
			}
			base.Dispose(disposing);
		}
	}
}
