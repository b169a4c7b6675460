namespace BRIRETO.Clients.WinForms.Dialogs.ContinuousContractRules
{
    partial class ScheduleSplicingRuleControl
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code
        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ScheduleSplicingRuleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ScheduleSplicingRuleControl";
            this.Size = new System.Drawing.Size(240, 78);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
