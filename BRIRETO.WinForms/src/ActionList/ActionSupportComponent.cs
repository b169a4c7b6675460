using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.WinForms.Docking.ToolStrips;

namespace BRIRETO.WinForms.ActionList
{
	/// <summary> Link between an action and one component that shows it (menu item, button...) </summary>
	public abstract class ActionSupportComponent
	{
		protected ActionSupportComponent(Action action, Component component)
		{
			Action = action;
			Component = component;
		}

		public Action Action { get; }

		public Component Component { get; }

		protected bool AppliesText => Action.RefreshControlText && (Action.ActionList?.AppliesText(Component) ?? true);

		public abstract void Subscribe(EventHandler click);
		public abstract void Unsubscribe(EventHandler click);

		public virtual void SetText() { }
		public virtual void SetToolTipText() { }
		public virtual void SetEnabled() { }
		public virtual void SetChecked() { }
		public virtual void SetVisible() { }
		public virtual void SetImage() { }
		public virtual void SetShortcut() { }
		public virtual void SetCases() { }

		public void SetAll()
		{
			SetText();
			SetToolTipText();
			SetEnabled();
			SetChecked();
			SetVisible();
			SetImage();
			SetShortcut();
			SetCases();
		}

		/// <summary> Text and state of one case of the action </summary>
		protected ActionCaseDetails Details(object @case)
		{
			var text = @case is Action act ? act.LocalizedText : Convert.ToString(@case);
			return Action.GetDetails(@case, text)
				?? new ActionCaseDetails(!Action.CustomChecked && Equals(@case, Action.SelectedCase), true, @case, null, text, null);
		}
	}

	internal class ToolStripItemSupport : ActionSupportComponent
	{
		private readonly ToolStripItem _item;

		public ToolStripItemSupport(Action action, ToolStripItem item) : base(action, item)
		{
			_item = item;
			if (item is ToolStripDropDownItem dd)
				dd.DropDownOpening += (s, e) => FillCases();
		}

		public override void Subscribe(EventHandler click)
		{
			if (_item is ToolStripSplitButton split)
				split.ButtonClick += click;
			else
				_item.Click += click;
		}

		public override void Unsubscribe(EventHandler click)
		{
			if (_item is ToolStripSplitButton split)
				split.ButtonClick -= click;
			else
				_item.Click -= click;
		}

		public override void SetText()
		{
			if (AppliesText)
				_item.Text = Action.LocalizedText;
		}

		public override void SetToolTipText()
		{
			_item.ToolTipText = Action.LocalizedToolTipText;
		}

		public override void SetEnabled()
		{
			_item.Enabled = Action.Enabled;
		}

		public override void SetChecked()
		{
			switch (_item)
			{
				case ToolStripMenuItem mi: mi.Checked = Action.Checked; break;
				case ToolStripButton b: b.Checked = Action.Checked; break;
				case ToolSplitButton sb: sb.Checked = Action.Checked; break;
				case ToolCheckBox cb: cb.Checked = Action.Checked; break;
			}
		}

		public override void SetVisible()
		{
			_item.Visible = Action.Visible;
		}

		public override void SetImage()
		{
			var image = Action.ShownImage;
			if (image != null)
				_item.Image = image;
		}

		public override void SetShortcut()
		{
			if (_item is ToolStripMenuItem mi)
			{
				var keys = Action.Shortcut;
				if (keys == Keys.None || ToolStripManager.IsValidShortcut(keys))
					mi.ShortcutKeys = keys;
			}
		}

		public override void SetCases()
		{
			if (_item is ToolStripDropDownItem dd && (Action.HasCases || dd.DropDownItems.Count > 0 && dd.DropDownItems[0].Tag is CaseTag))
				FillCases();
		}

		private sealed class CaseTag
		{
			public object Case;
		}

		private void FillCases()
		{
			if (!(_item is ToolStripDropDownItem dd) || !Action.HasCases)
				return;
			for (int i = dd.DropDownItems.Count - 1; i >= 0; i--)
				if (dd.DropDownItems[i].Tag is CaseTag)
					dd.DropDownItems.RemoveAt(i);
			var cases = Action.Cases;
			if (cases == null)
				return;
			foreach (var @case in cases)
				dd.DropDownItems.Add(CreateCaseItem(@case));
		}

		private ToolStripItem CreateCaseItem(object @case)
		{
			var details = Details(@case);
			var item = new ToolStripMenuItem(details.Text, details.Image)
			{
				Checked = details.Checked,
				Enabled = details.Enabled,
				ToolTipText = details.Tooltip,
				Tag = new CaseTag { Case = @case }
			};
			if (Action.TreeCases && @case is Action sub && sub.HasCases && sub.Cases != null)
			{
				foreach (var subCase in sub.Cases)
				{
					var child = new ToolStripMenuItem(Convert.ToString(subCase)) { Checked = Equals(subCase, sub.SelectedCase) };
					child.Click += (s, e) => sub.OnCaseClick(s, subCase);
					item.DropDownItems.Add(child);
				}
			}
			else
				item.Click += (s, e) =>
				{
					if (@case is Action act)
						act.Execute();
					else
						Action.OnCaseClick(s, @case);
				};
			return item;
		}
	}

	internal class ComboSupport : ToolStripItemSupport
	{
		private readonly ToolStripComboBox _combo;
		private bool _filling;

		public ComboSupport(Action action, ToolStripComboBox combo) : base(action, combo)
		{
			_combo = combo;
			combo.SelectedIndexChanged += (s, e) =>
			{
				if (!_filling && combo.SelectedItem != null)
					Action.OnCaseClick(combo, combo.SelectedItem);
			};
		}

		public override void SetText() { }

		public override void SetCases()
		{
			_filling = true;
			try
			{
				var cases = Action.Cases;
				if (cases != null && !Action.EnumEquals(cases, _combo.Items))
				{
					_combo.Items.Clear();
					foreach (var @case in cases)
						_combo.Items.Add(@case);
				}
				_combo.SelectedItem = Action.SelectedCase;
			}
			finally
			{
				_filling = false;
			}
		}
	}

	internal class ControlSupport : ActionSupportComponent
	{
		private readonly Control _control;

		public ControlSupport(Action action, Control control) : base(action, control)
		{
			_control = control;
		}

		public override void Subscribe(EventHandler click)
		{
			_control.Click += click;
		}

		public override void Unsubscribe(EventHandler click)
		{
			_control.Click -= click;
		}

		public override void SetText()
		{
			if (AppliesText && !(_control is TextBoxBase) && !(_control is ComboBox))
				_control.Text = Action.LocalizedText;
		}

		public override void SetEnabled()
		{
			_control.Enabled = Action.Enabled;
		}

		public override void SetChecked()
		{
			switch (_control)
			{
				case CheckBox cb: cb.Checked = Action.Checked; break;
				case RadioButton rb: rb.Checked = Action.Checked; break;
			}
		}

		public override void SetVisible()
		{
			_control.Visible = Action.Visible;
		}
	}
}
