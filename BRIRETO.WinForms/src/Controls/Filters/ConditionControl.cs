/*
 * Builds one filter condition from three parts side by side: a field box, an operation box and,
 * filling the rest, the designer control that the current condition supplies for its right-hand
 * value. Choosing a field creates a fresh condition from the selected column, refills the
 * operations, swaps in that condition's designer and stores the condition in the caller's
 * TrackedProperty, which is how the result is handed back. Choosing an operation writes it into
 * the stored condition and swaps designers only when the control type changes. IsValid and OK
 * forward to the inner designer, so a host can check and commit the whole control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Drawing = System.Drawing;
using Operation = BRIRETO.Filtering.Conditions.Operation;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.Filtering;
using BRIRETO.WinForms.Classes;

using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.FilterDescriptions;

namespace BRIRETO.WinForms.Controls.Filters
{
    public class ConditionControl : Panel, IConditionDesigner
    {
        #region Fields
        /// <summary>
        /// Inner designer for the right-hand value; it stays null until the first field selection
        /// builds one.
        /// </summary>
        IConditionDesigner _designer;
        #endregion
        #region Controls
        readonly CaseBox _cmbField = new CaseBox();
        readonly CaseBox _cmbOp = new CaseBox();
        #endregion
        #region Create/Destroy
        public ConditionControl()
        {
        }
        #endregion
        #region Public Members
        public void Initialize<T>(FilterDescription<T> filterDescription, TrackedProperty<ICondition<T>> condition, T prototype)
        {
            _cmbField.Dock = DockStyle.Left;
            _cmbOp.Dock = DockStyle.Left;
            // The order of these Add calls decides the left-to-right order of the two left-docked
            // boxes.
            Controls.Add(_cmbOp);
            Controls.Add(_cmbField);
            if (filterDescription.ColumnProvider == null)
            {
                throw new ArgumentNullException("Column provider is not initialized for type " + typeof(T));
            }
            _cmbField.AddCases(filterDescription.ColumnProvider.GetColumns());
            _cmbField.SelectedIndexChanged += delegate
            {
                FieldChanged(filterDescription, condition, prototype);
            };
            _cmbOp.SelectedIndexChanged += delegate
            {
                OpChanged(condition, prototype);
            };
            _cmbOp.Leave += delegate
            {
                OpChanged(condition, prototype);
            };

            // Selecting the first column raises SelectedIndexChanged, which runs FieldChanged to
            // build the first condition and designer; with no columns this assignment fails.
            _cmbField.SelectedIndex = 0;
        }
        #endregion
        #region Non-Public Members

        void OpChanged<T>(TrackedProperty<ICondition<T>> condition, T prototype)
        {
            condition.Value.Operation = _cmbOp.SelectedItem as Operation;
            // A designer is built here only to compare its control type with the current one, so
            // the entered value stays in place when the type is unchanged.
            if (_designer == null || condition.Value.GetDesigner(prototype).Control.GetType() != _designer.Control.GetType())
            {
                DesignerChanged(prototype, condition.Value, condition.Value);
            }
        }

        void FieldChanged<T>(FilterDescription<T> filterDescription, TrackedProperty<ICondition<T>> condition, T prototype)
        {
            var col = _cmbField.SelectedItem as IColumn<T>;
            // Reselecting the column that already matches the condition's field rebuilds nothing.
            if (condition.Value == null || col.FullTitle != condition.Value.Field)
            {
                var ncondition = col.CreateCondition(filterDescription);
                ncondition.SetDefaultValue(prototype);
                _cmbOp.Items.Clear();
                _cmbOp.AddCases(ncondition.Operations);
                var priorCondition = condition.Value;
                // When the new condition has the same type as the old one, it takes over the old
                // right-hand value and operation; the operation is read before condition.Value is
                // replaced below.
                if (priorCondition != null && priorCondition.GetType() == ncondition.GetType())
                {
                    DesignerChanged(prototype, ncondition, priorCondition);
                    ncondition.Operation = condition.Value.Operation;
                }
                else
                {
                    DesignerChanged(prototype, ncondition, null);
                }
                condition.Value = ncondition;
                // Setting the selection raises SelectedIndexChanged, so OpChanged writes the
                // chosen operation back into the stored condition.
                if (ncondition.Operation != null)
                {
                    _cmbOp.SelectedItem = ncondition.Operation;
                }
                else
                {
                    _cmbOp.SelectedIndex = 0;
                }
            }
        }

        void DesignerChanged<T>(T prototype, ICondition<T> condition, ICondition<T> priorCondition)
        {
            if (_designer != null)
            {
                // Pending input in the old designer is committed first, so the RightExpression
                // copied below includes it.
                if (_designer.IsValid())
                    _designer.OK();
                Controls.Remove(_designer.Control);
                if (priorCondition != null)
                {
                    condition.RightExpression = priorCondition.RightExpression;
                }
            }
            _designer = condition.GetDesigner(prototype);
            var ctrl = _designer.Control;
            // Width is the three parts' widths plus 4 (for example, 100 + 80 + 120 gives 304);
            // height is the taller of the designer and the field box, plus 4.
            Size = new Drawing.Size(_cmbOp.Width + _cmbField.Width + ctrl.Width + 4, Math.Max(ctrl.Height, _cmbField.Height) + 4);
            ctrl.Dock = DockStyle.Fill;
            Controls.Add(ctrl);
            ctrl.BringToFront();
            ctrl.Resize += ctrl_Resize;
        }

        void ctrl_Resize(object sender, EventArgs e)
        {
            this.Size = new Drawing.Size(_cmbOp.Width + _cmbField.Width + _designer.Control.Width + 4,
                Math.Max(_designer.Control.Height, _cmbField.Height) + 1);
        }
        #endregion
        #region IConditionDesigner
        #region Properties
        public Control Control => this;

        public bool ShowButtons => true;
        #endregion
        #region Methods
        /// <summary>
        /// Valid only once a field and an operation are selected and the inner designer accepts its
        /// input.
        /// </summary>
        public bool IsValid()
        {
            return _cmbField.SelectedIndex > -1 && _cmbOp.SelectedIndex > -1
                && _designer != null && _designer.IsValid();
        }

        public void OK()
        {
            _designer.OK();
        }
        #endregion
        #endregion
    }
}
