namespace BRIRETO.Clients.WinForms.Dialogs
{
    partial class SearchListViewControl<TListView>
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SearchBar = new System.Windows.Forms.Label();
            this.timerSearch = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // SearchBar
            // 
            this.SearchBar.BackColor = System.Drawing.SystemColors.Info;
            this.SearchBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.SearchBar.ForeColor = System.Drawing.SystemColors.InfoText;
            this.SearchBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.SearchBar.Location = new System.Drawing.Point(0, 137);
            this.SearchBar.Name = "SearchBar";
            this.SearchBar.Size = new System.Drawing.Size(150, 13);
            this.SearchBar.TabIndex = 1;
            this.SearchBar.Text = "Info:";
            this.SearchBar.Visible = false;
            // 
            // timerSearch
            // 
            this.timerSearch.Interval = 3000;
            this.timerSearch.Tick += new System.EventHandler(this.timerSearch_Tick);
            // 
            // SearchListViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.SearchBar);
            this.Name = "SearchListViewControl";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label SearchBar;
        private System.Windows.Forms.Timer timerSearch;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
