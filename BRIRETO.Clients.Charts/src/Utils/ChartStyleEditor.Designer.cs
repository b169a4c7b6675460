using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Details;

namespace BRIRETO.Clients.Charts.Utils
{
    partial class ChartStyleEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private ComboBox cmbChartType;
        private ComboBoxMarkerStyle cmbPointStyle;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ChartStyleEditor));
            cmbChartType = new ComboBox();
            cmbPointStyle = new ComboBoxMarkerStyle();
            SuspendLayout();
            // 
            // listView
            // 
            resources.ApplyResources(listView, "listView");
            listView.SelectedIndexChanged += listView_SelectedIndexChanged;
            // 
            // cmbChartType
            // 
            cmbChartType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbChartType.FormattingEnabled = true;
            resources.ApplyResources(cmbChartType, "cmbChartType");
            cmbChartType.Name = "cmbChartType";
            cmbChartType.KeyUp += cmbPointStyle_KeyUp;
            cmbChartType.Leave += cmbChartType_Leave;
            // 
            // cmbPointStyle
            // 
            cmbPointStyle.DisabledBackColor = SystemColors.ButtonFace;
            cmbPointStyle.DisabledForeColor = SystemColors.GrayText;
            cmbPointStyle.DrawMode = DrawMode.OwnerDrawFixed;
            cmbPointStyle.DropDownHeight = 150;
            cmbPointStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPointStyle.FormattingEnabled = true;
            resources.ApplyResources(cmbPointStyle, "cmbPointStyle");
            cmbPointStyle.Name = "cmbPointStyle";
            cmbPointStyle.SelectedValue = MarkerStyle.Default;
            cmbPointStyle.KeyUp += cmbPointStyle_KeyUp;
            cmbPointStyle.Leave += cmbPointStyle_Leave;
            // 
            // ChartStyleEditor
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(cmbPointStyle);
            Controls.Add(cmbChartType);
            Name = "ChartStyleEditor";
            Controls.SetChildIndex(listView, 0);
            Controls.SetChildIndex(cmbChartType, 0);
            Controls.SetChildIndex(cmbPointStyle, 0);
            ResumeLayout(false);
        }

        #endregion
    }
}
