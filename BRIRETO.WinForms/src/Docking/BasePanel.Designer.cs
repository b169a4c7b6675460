namespace BRIRETO.WinForms.Docking
{
    partial class BasePanel
    {
        /// <summary> Required designer variable.</summary>
        private System.ComponentModel.IContainer components;

        /// <summary> Actions of the panel</summary>
        public BRIRETO.WinForms.ActionList.ActionList actionList;

        /// <summary> Images of the panel actions</summary>
        public System.Windows.Forms.ImageList imageList;

        /// <summary> Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                System.Windows.Forms.Application.Idle -= CheckShowStatus_Idle;
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasePanel));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.actionList = new BRIRETO.WinForms.ActionList.ActionList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // actionList
            // 
            this.actionList.DesignAtRuntime = false;
            this.actionList.Images = this.imageList;
            this.actionList.UpdateEnabled = true;
            // 
            // BasePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MinimumSize = new System.Drawing.Size(150, 100);
            this.Name = "BasePanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
