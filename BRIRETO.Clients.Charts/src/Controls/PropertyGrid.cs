/*
 * Derives from the shared grid and, before each service request, uses reflection on private fields
 * of the Windows Forms grid's inner grid view to read its edit box and drop-down holder. When no
 * edit is in progress, it clears the holder field. Both constructors pass true to the base and
 * create the components container that Dispose later releases.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.WinForms.Controls;
using Control = System.Windows.Forms.Control;

namespace BRIRETO.Clients.Charts.Controls {
    public class PropertyGrid : BRIRETO.WinForms.Controls.PropertyGrid
    {
        public PropertyGrid()
            : base(true)
        {
            InitializeComponent();
        }

        public PropertyGrid(System.ComponentModel.IContainer container)
            : base(true)
        {
            // Adding the grid to the container means disposing the container also disposes this
            // grid.
            container.Add(this);
            InitializeComponent();
        }
        protected override object GetService(Type service) {
            // The reset runs first on every lookup, and the base result is returned unchanged.
            ResetDropDownHolder();
            return base.GetService(service);
        }


        /// <summary>
        /// 解决下拉箭头显示不全的问题
        /// https://stackoverflow.com/questions/46686212/c-sharp-propertygrid-dropdownacthand-cut-off-on-location-change
        /// </summary>
        private void ResetDropDownHolder()
        {
            //// access the private field gridView
            var gridViewFieldInfo = typeof(System.Windows.Forms.PropertyGrid).GetField("gridView", BindingFlags.Instance | BindingFlags.NonPublic);
            // Fields are found by private name, so when that name is absent the method returns and
            // does nothing.
            if (gridViewFieldInfo == null)
            {
                return;
            }
            var gridView = gridViewFieldInfo.GetValue(this);

            //// access field 'edit' from gridView
            var editControlField = gridViewFieldInfo.FieldType.GetField("edit", BindingFlags.Instance | BindingFlags.NonPublic);
            // A missing field yields null here, which the check below treats as no active edit.
            var editControl = (Control)editControlField?.GetValue(gridView);

            //// access field 'dropDownHolder' from gridView, then check if it's visible
            var dropDownControlField = gridViewFieldInfo.FieldType.GetField("dropDownHolder", BindingFlags.Instance | BindingFlags.NonPublic);
            var dropDownControl = (Control)dropDownControlField?.GetValue(gridView);

            // Only an edit box that is both visible and focused counts as editing, and then the
            // holder is kept.
            if (editControl == null || editControl.Visible == false || editControl.Focused == false)
            {
                // if it's not visible, discard the control. the propertygrid will create a new one next time we click the combobox.
                if (dropDownControl == null || dropDownControl.Visible == false)
                {
                    // When the holder field was not found, the null-conditional call skips the
                    // write.
                    dropDownControlField?.SetValue(gridView, null);
                }
            }
        }

        #region Component Designer generated code
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose( bool disposing )
        {
            // The container is released only when disposing is true.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
        #endregion
    }
}
