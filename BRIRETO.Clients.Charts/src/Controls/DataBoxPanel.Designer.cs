namespace BRIRETO.Clients.Charts.Controls
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class DataBoxPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            var resources = new ComponentResourceManager(typeof(DataBoxPanel));
            this.SuspendLayout();
            // 
            // DataBoxPanel
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Cursor = Cursors.SizeAll;
            this.Name = "DataBoxPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion
    }
}
