using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using BRIRETO.WinForms.Classes;


namespace BRIRETO.Clients.WinForms.Panels.AccountSummary
{
    public partial class SummaryHeaderItem<T>
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

         void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComResManagerForGenerics(typeof(SummaryHeaderItem<T>), "SummaryHeaderItem");
            lbCaption = new System.Windows.Forms.Label();
            lbValue = new System.Windows.Forms.Label();
            SuspendLayout();
            //
            // lbCaption
            //
            lbCaption.AutoEllipsis = true;
            resources.ApplyResources(lbCaption, "lbCaption");
            lbCaption.Name = "lbCaption";
            lbCaption.SizeChanged += new System.EventHandler(lbCaption_SizeChanged);
            lbCaption.MouseDown += new MouseEventHandler(BubbleMouseDown);
            //
            // lbValue
            //
            lbValue.AutoEllipsis = true;
            resources.ApplyResources(lbValue, "lbValue");
            lbValue.Name = "lbValue";
            lbValue.SizeChanged += new System.EventHandler(lbCaption_SizeChanged);
            lbValue.MouseDown += new MouseEventHandler(BubbleMouseDown);
            //
            // SummaryHeaderItem
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lbValue);
            Controls.Add(lbCaption);
            Name = "SummaryHeaderItem";
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Label lbCaption;
        private System.Windows.Forms.Label lbValue;
    }
}
