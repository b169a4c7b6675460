/*
 * Shows one existing condition as three link labels (field, operation and readable right-hand
 * expression) and lets each be edited in place. Clicking a label places an editor over it: a
 * CaseBox for the field or the operation, or the condition's designer. The designer is shown in a
 * FloatingForm when it wants buttons and inline otherwise. Return or Escape sends focus back to
 * the label, and the resulting Leave applies the edit unless Escape was pressed, then removes the
 * editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Filtering;
using BRIRETO.WinForms.ExtList.Columns;
using Operation = BRIRETO.Filtering.Conditions.Operation;

using Drawing = System.Drawing;
using Windows = System.Windows.Forms;

using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.FilterDescriptions;

namespace BRIRETO.WinForms.Controls.Filters
{
	public class ConditionRowControl : Windows.Panel
	{
		#region Controls
		readonly FilterLinkLabel _llLeft;
		readonly FilterLinkLabel _llSign;
		readonly FilterLinkLabel _llRight;
		#endregion
		#region Constructors
		public ConditionRowControl()
		{
			_llLeft = new FilterLinkLabel();
			_llSign = new FilterLinkLabel();
			_llRight = new FilterLinkLabel();
			_llLeft.Dock = Windows.DockStyle.Left;
			_llSign.Dock = Windows.DockStyle.Left;
			_llRight.Dock = Windows.DockStyle.Fill;
			Controls.AddRange(new[] { _llRight, _llSign, _llLeft });
			Dock = Windows.DockStyle.Fill;
			// The row is as tall as one auto-sized label.
			Height = _llLeft.Height;

			_llLeft.TabIndex = 0;
			_llSign.TabIndex = 1;
			_llRight.TabIndex = 2;
		}
		#endregion
		#region Public members
		public void Initialize<T>(FilterDescription<T> filterDescription, ICondition<T> Condition, T prototype)
		{
			_llLeft.Text = Condition.Field;
			_llSign.Text = Condition.Operation.Text;
			_llRight.Text = Condition.ReadableExpression;

			_llLeft.LinkClicked += delegate
			{
				var cols = new List<IColumn<T>>(Condition.GetOneTypeFieldHolders(true).OfType<IColumn<T>>());
				// With only one candidate column there is nothing to choose, so the click does
				// nothing.
				if (cols.Count == 1)
				{
					return;
				}
				var cb = new CaseBox();
				cb.AddCases(cols);
				var def = cols.Find(col => col.FullTitle == Condition.Field);
				cb.SelectedItem = def;
				Controls.Add(cb);
				cb.Location = _llLeft.Location;
				cb.BringToFront();
				cb.Select();
				// Set only by Escape and read by Leave, so each editing session can discard its
				// choice.
				bool cancel = false;
				cb.KeyDown += delegate (object s, Windows.KeyEventArgs kea)
				{
					if (kea.KeyCode == Windows.Keys.Return || kea.KeyCode == Windows.Keys.Escape)
					{
						cancel = kea.KeyCode == Windows.Keys.Escape;
						_llLeft.Select();
					}
				};
				cb.Leave += delegate
				{
					if (!cancel)
					{
						def = cb.SelectedItem as IColumn<T>;
						if (def != null && def.FullTitle != Condition.Field)
						{
							var ncond = def.CreateCondition(filterDescription);
							// The new condition takes the old one's list position, operation and
							// right-hand value; reassigning the captured Condition makes every
							// later click on any label work on the replacement.
							filterDescription.Conditions[filterDescription.Conditions.IndexOf(Condition)] = ncond;
							ncond.Operation = Condition.Operation;
							ncond.RightExpression = Condition.RightExpression;
							Condition = ncond;
							_llLeft.Text = Condition.Field;
							_llSign.Text = Condition.Operation.Text;
							_llRight.Text = Condition.ReadableExpression;
						}
					}
					Controls.Remove(cb);
					// Disposal is deferred through BeginInvoke so the box is not disposed while
					// its own Leave handler is still running.
					BeginInvoke(new Action(cb.Dispose));
				};
				// Picking an item moves focus at once, so a mouse choice commits through Leave
				// without pressing Return.
				cb.SelectedIndexChanged += (s, ee) => _llLeft.Select();
			};

			_llSign.LinkClicked += delegate
			{
				var cb = new CaseBox();
				cb.AddCases(Condition.Operations);
				cb.SelectedItem = Condition.Operation;
				Controls.Add(cb);
				cb.Location = _llSign.Location;
				cb.BringToFront();
				cb.Select();
				bool cancel = false;
				cb.KeyDown += delegate (object s, Windows.KeyEventArgs kea)
				{
					if (kea.KeyCode == Windows.Keys.Return || kea.KeyCode == Windows.Keys.Escape)
					{
						cancel = kea.KeyCode == Windows.Keys.Escape;
						_llSign.Select();
					}
				};
				cb.Leave += delegate
				{
					if (!cancel)
					{
						Condition.Operation = cb.SelectedItem as Operation;
						_llSign.Text = Condition.Operation.Text;
					}
					Controls.Remove(cb);
					BeginInvoke(new Action(cb.Dispose));
				};
				cb.SelectedIndexChanged += (s, ee) => _llSign.Select();
			};

			_llRight.LinkClicked += delegate
			{
				var designer = Condition.GetDesigner(prototype);
				if (designer.ShowButtons)
				{
					if (!FloatingForm.Show(designer, PointToScreen(_llRight.Location)))
						_llRight.Text = Condition.ReadableExpression;
				}
				else
				{
					bool cancel = false;
					Controls.Add(designer.Control);
					designer.Control.Location = _llRight.Location;
					designer.Control.BringToFront();
					designer.Control.Select();
					designer.Control.KeyDown += delegate (object s, Windows.KeyEventArgs kea)
					{
						// Return is accepted only when the designer reports valid input; Escape
						// always ends editing.
						if ((kea.KeyCode == Windows.Keys.Return && designer.IsValid())
							|| (kea.KeyCode == Windows.Keys.Escape))
						{
							cancel = kea.KeyCode == Windows.Keys.Escape;
							_llRight.Select();
						}
					};
					designer.Control.Leave += delegate
					{
						if (!cancel && designer.IsValid())
						{
							designer.OK();
							_llRight.Text = Condition.ReadableExpression;
						}
						Controls.Remove(designer.Control);
					};
				}
				// Refreshes the label right after the editor opens; the inline path updates it
				// again when its edit is committed.
				_llRight.Text = Condition.ReadableExpression;
			};
		}

        protected override void OnMouseClick(Windows.MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Taking focus makes any open inline editor lose focus, which commits or cancels it
            // through its Leave handler.
            Select();
        }
        #endregion
    }
}
