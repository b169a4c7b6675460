namespace BRIRETO.Clients.Charts.Custom.Panels {
    partial class WatchPanel {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private BRIRETO.WinForms.ActionList.Action actSource;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WatchPanel));
            this.actSource = new BRIRETO.WinForms.ActionList.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // groupGeneral
            // 
            this.groupGeneral.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actSource});
            // 
            // actSource
            // 
            this.actSource.HasCases = true;
            this.actSource.Name = "actSource";
            resources.ApplyResources(this.actSource, "actSource");
            this.actSource.TreeCases = true;
            // 
            // WatchPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WatchPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
