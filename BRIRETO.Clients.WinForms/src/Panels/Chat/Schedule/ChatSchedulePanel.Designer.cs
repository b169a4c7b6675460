using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Panels.Chat.Schedule
{
    partial class ChatSchedulePanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ScheduleListView lvSchedule;
        private System.Windows.Forms.Panel panel1;
        private Panel panel2;
        private ComboBox cbChannel;
        private Label label3;
        private TextBox tbMessage;
        private Label label4;
        private BRIRETO.WinForms.ActionList.ActionGroup agMain;
        private BRIRETO.WinForms.ActionList.Action actNew;
        private BRIRETO.WinForms.ActionList.Action actDelete;
        private BRIRETO.WinForms.ActionList.Action actSet;
        private BRIRETO.WinForms.ActionList.Action actOK;
        private BRIRETO.WinForms.ActionList.Action actCancel;
        private Button btnSet;
        private Button btnNew;
        private Button button2;
        private Button button1;
        private Button btnDelete;
        private BRIRETO.WinForms.Controls.ScheduleItemEditor scheduleItemEditor;
        private ComboBox cbUser;
        private Label label1;
        private CheckBox chkOnlineOnly;


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatSchedulePanel));
            this.panel1 = new System.Windows.Forms.Panel();
            this.chkOnlineOnly = new System.Windows.Forms.CheckBox();
            this.cbUser = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.scheduleItemEditor = new BRIRETO.WinForms.Controls.ScheduleItemEditor();
            this.btnSet = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.tbMessage = new System.Windows.Forms.TextBox();
            this.btnNew = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.cbChannel = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panel2 = new Panel();
            this.button2 = new Button();
            this.button1 = new Button();
            this.agMain = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actNew = new BRIRETO.WinForms.ActionList.Action();
            this.actDelete = new BRIRETO.WinForms.ActionList.Action();
            this.actSet = new BRIRETO.WinForms.ActionList.Action();
            this.actOK = new BRIRETO.WinForms.ActionList.Action();
            this.actCancel = new BRIRETO.WinForms.ActionList.Action();
            this.lvSchedule = new ScheduleListView();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // actionList config
            // 
            this.actionList.ActionGroups.Add(this.agMain);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chkOnlineOnly);
            this.panel1.Controls.Add(this.cbUser);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.scheduleItemEditor);
            this.panel1.Controls.Add(this.btnSet);
            this.panel1.Controls.Add(this.btnDelete);
            this.panel1.Controls.Add(this.tbMessage);
            this.panel1.Controls.Add(this.btnNew);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.cbChannel);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.panel2);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // chkOnlineOnly
            // 
            resources.ApplyResources(this.chkOnlineOnly, "chkOnlineOnly");
            this.chkOnlineOnly.Name = "chkOnlineOnly";
            this.chkOnlineOnly.UseVisualStyleBackColor = true;
            this.chkOnlineOnly.CheckedChanged += new System.EventHandler(this.chkOnlineOnly_CheckedChanged);
            // 
            // cbUser
            // 
            this.cbUser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUser.FormattingEnabled = true;
            resources.ApplyResources(this.cbUser, "cbUser");
            this.cbUser.Name = "cbUser";
            this.cbUser.SelectedIndexChanged += new System.EventHandler(this.cbUser_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // scheduleItemEditor
            // 
            resources.ApplyResources(this.scheduleItemEditor, "scheduleItemEditor");
            this.scheduleItemEditor.MaximumSize = new System.Drawing.Size(521, 74);
            this.scheduleItemEditor.MinimumSize = new System.Drawing.Size(521, 74);
            this.scheduleItemEditor.Name = "scheduleItemEditor";
            // 
            // btnSet
            // 
            this.actionList.SetAction(this.btnSet, "actSet");
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.Name = "btnSet";
            this.btnSet.UseVisualStyleBackColor = true;
            // 
            // btnDelete
            // 
            this.actionList.SetAction(this.btnDelete, "actDelete");
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            // 
            // tbMessage
            // 
            this.tbMessage.AcceptsReturn = true;
            resources.ApplyResources(this.tbMessage, "tbMessage");
            this.tbMessage.Name = "tbMessage";
            this.tbMessage.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tbMessage_MouseClick);
            this.tbMessage.Enter += new System.EventHandler(this.tbMessage_Enter);
            this.tbMessage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMessage_KeyPress);
            // 
            // btnNew
            // 
            this.actionList.SetAction(this.btnNew, "actNew");
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbChannel
            // 
            this.cbChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbChannel.FormattingEnabled = true;
            resources.ApplyResources(this.cbChannel, "cbChannel");
            this.cbChannel.Name = "cbChannel";
            this.cbChannel.SelectedIndexChanged += new System.EventHandler(this.cbChannel_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.button2);
            this.panel2.Controls.Add(this.button1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // button2
            // 
            this.actionList.SetAction(this.button2, "actCancel");
            resources.ApplyResources(this.button2, "button2");
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.actionList.SetAction(this.button1, "actOK");
            resources.ApplyResources(this.button1, "button1");
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // agMain
            // 
            this.agMain.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actNew,
            this.actDelete,
            this.actSet,
            this.actOK,
            this.actCancel});
            this.agMain.Name = "agMain";
            resources.ApplyResources(this.agMain, "agMain");
            // 
            // actNew
            // 
            this.actNew.Name = "actNew";
            resources.ApplyResources(this.actNew, "actNew");
            this.actNew.Click += new System.EventHandler(this.actNew_Click);
            // 
            // actDelete
            // 
            this.actDelete.Name = "actDelete";
            resources.ApplyResources(this.actDelete, "actDelete");
            this.actDelete.Click += new System.EventHandler(this.actDelete_Click);
            // 
            // actSet
            // 
            this.actSet.Name = "actSet";
            resources.ApplyResources(this.actSet, "actSet");
            this.actSet.Click += new System.EventHandler(this.actSet_Click);
            // 
            // actOK
            // 
            this.actOK.Name = "actOK";
            resources.ApplyResources(this.actOK, "actOK");
            this.actOK.Click += new System.EventHandler(this.actOK_Click);
            // 
            // actCancel
            // 
            this.actCancel.Name = "actCancel";
            resources.ApplyResources(this.actCancel, "actCancel");
            this.actCancel.Click += new System.EventHandler(this.actCancel_Click);
            // 
            // lvSchedule
            // 
            this.lvSchedule.AllowColumnReorder = true;
            this.lvSchedule.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            resources.ApplyResources(this.lvSchedule, "lvSchedule");
            this.lvSchedule.FullRowSelect = true;
            this.lvSchedule.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvSchedule.HideSelection = false;
            this.lvSchedule.MultiSelect = false;
            this.lvSchedule.Name = "lvSchedule";
            this.lvSchedule.SelectedObject = null;
            this.lvSchedule.SortColumn = "ChatScheduleItem";
            this.lvSchedule.SortReverse = false;
            this.lvSchedule.UseCompatibleStateImageBehavior = false;
            this.lvSchedule.View = System.Windows.Forms.View.Details;
            this.lvSchedule.VirtualMode = true;
            this.lvSchedule.SelectedIndexChanged += new System.EventHandler(this.lvSchedule_SelectedIndexChanged);
            // 
            // ChatSchedulePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvSchedule);
            this.Controls.Add(this.panel1);
            this.Name = "ChatSchedulePanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
