using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Common;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Utils
{
    partial class AutoNumericEditor<T>
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private RadioButton rbAuto;
        private RadioButton rbValue;
        protected NumericUpDown nudValue;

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
            var resources = new CustomComponentResourceManager(typeof(AutoNumericEditor<>), "AutoNumericEditor");
            rbAuto = new RadioButton();
            rbValue = new RadioButton();
            nudValue = new NumericUpDown();
            ((ISupportInitialize)(nudValue)).BeginInit();
            SuspendLayout();
            // 
            // rbAuto
            // 
            resources.ApplyResources(rbAuto, "rbAuto");
            rbAuto.Name = "rbAuto";
            rbAuto.TabStop = true;
            rbAuto.UseVisualStyleBackColor = true;
            rbAuto.CheckedChanged += rbAuto_CheckedChanged;
            rbAuto.KeyUp += AutoDoubleEditor_KeyUp;
            // 
            // rbValue
            // 
            resources.ApplyResources(rbValue, "rbValue");
            rbValue.Name = "rbValue";
            rbValue.TabStop = true;
            rbValue.UseVisualStyleBackColor = true;
            rbValue.CheckedChanged += rbValue_CheckedChanged;
            rbValue.KeyUp += AutoDoubleEditor_KeyUp;
            // 
            // nudValue
            // 
            nudValue.DecimalPlaces = 4;
            resources.ApplyResources(nudValue, "nudValue");
            nudValue.Maximum = new Decimal(new[] { 1000000, 0, 0, 0 });
            nudValue.Minimum = new Decimal(new[] { 10000, 0, 0, Int32.MinValue });
            nudValue.Name = "nudValue";
            nudValue.KeyUp += AutoDoubleEditor_KeyUp;
            // 
            // AutoNumericEditor
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            Controls.Add(nudValue);
            Controls.Add(rbValue);
            Controls.Add(rbAuto);
            Name = "AutoNumericEditor";
            KeyUp += AutoDoubleEditor_KeyUp;
            ((ISupportInitialize)(nudValue)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
