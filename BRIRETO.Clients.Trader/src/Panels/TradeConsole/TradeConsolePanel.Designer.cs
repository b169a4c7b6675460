#nullable disable
namespace BRIRETO.Clients.Trader.Panels.TradeConsole
{
    partial class TradeConsolePanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private BRIRETO.WinForms.ActionList.ActionGroup groupSettings;
        private BRIRETO.WinForms.ActionList.Action actSettings;
        private BRIRETO.WinForms.ActionList.ActionGroup groupRelatedViews;
        private BRIRETO.WinForms.ActionList.Action actActiveOrders;
        private BRIRETO.WinForms.ActionList.Action actCompletedOrders;
        private BRIRETO.WinForms.ActionList.Action actDOM;
        private BRIRETO.WinForms.ActionList.Action actChart;
        private BRIRETO.WinForms.ActionList.ActionGroup groupItems;
        private BRIRETO.WinForms.ActionList.Action actAdd;
        private BRIRETO.WinForms.ActionList.Action actRemove;
        private BRIRETO.WinForms.ActionList.ActionGroup groupOperations;
        private BRIRETO.WinForms.ActionList.Action actExit;
        private BRIRETO.WinForms.ActionList.Action actCancelAll;
        private BRIRETO.WinForms.ActionList.Action actReverse;
        private BRIRETO.WinForms.ActionList.Action actStrategy;
        private BRIRETO.WinForms.ActionList.Action actRollForward;
        private BRIRETO.WinForms.ActionList.Action actRollBackward;
        private BRIRETO.WinForms.ActionList.ActionGroup groupRolling;
        private BRIRETO.WinForms.ActionList.Action actPositionTasks;
        private BRIRETO.WinForms.ActionList.Action actCancelTakeProfit;
        private BRIRETO.WinForms.ActionList.Action actCancelStopLoss;
        private BRIRETO.WinForms.ActionList.Action actMoveUp;
        private BRIRETO.WinForms.ActionList.Action actMoveDown;
        
        private struct EditExitLevel
        {
            public readonly double? OriginalPrice;
            public readonly PositionState PositionState;
            public readonly bool TakeProfit;
            public EditExitLevel(PositionState PositionState, bool TakeProfit)
            {
                this.PositionState = PositionState;
                this.TakeProfit = TakeProfit;
                OriginalPrice = null;
            }
            public EditExitLevel(PositionState PositionState, bool TakeProfit, double OriginalPrice) : this(PositionState, TakeProfit)
            {
                this.OriginalPrice = OriginalPrice;
            }
        }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TradeConsolePanel));
            this.groupRolling = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actRollForward = new BRIRETO.WinForms.ActionList.Action();
            this.actRollBackward = new BRIRETO.WinForms.ActionList.Action();
            this.groupSettings = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actSettings = new BRIRETO.WinForms.ActionList.Action();
            this.groupRelatedViews = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actPositionTasks = new BRIRETO.WinForms.ActionList.Action();
            this.actActiveOrders = new BRIRETO.WinForms.ActionList.Action();
            this.actCompletedOrders = new BRIRETO.WinForms.ActionList.Action();
            this.actDOM = new BRIRETO.WinForms.ActionList.Action();
            this.actChart = new BRIRETO.WinForms.ActionList.Action();
            this.groupItems = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actAdd = new BRIRETO.WinForms.ActionList.Action();
            this.actRemove = new BRIRETO.WinForms.ActionList.Action();
            this.actMoveUp = new BRIRETO.WinForms.ActionList.Action();
            this.actMoveDown = new BRIRETO.WinForms.ActionList.Action();
            this.groupOperations = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actExit = new BRIRETO.WinForms.ActionList.Action();
            this.actCancelAll = new BRIRETO.WinForms.ActionList.Action();
            this.actCancelTakeProfit = new BRIRETO.WinForms.ActionList.Action();
            this.actCancelStopLoss = new BRIRETO.WinForms.ActionList.Action();
            this.actReverse = new BRIRETO.WinForms.ActionList.Action();
            this.actStrategy = new BRIRETO.WinForms.ActionList.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // _ListView
            // 
            this.ListView.MultiSelect = false;
            this.ListView.SelectedObjectChanged += this._ListView_OnSelectedObjectChanged;
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupSettings);
            this.actionList.ActionGroups.Add(this.groupItems);
            this.actionList.ActionGroups.Add(this.groupRolling);
            this.actionList.ActionGroups.Add(this.groupOperations);
            this.actionList.ActionGroups.Add(this.groupRelatedViews);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.Images.SetKeyName(0, "Add.png");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "Remove.png");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            this.imageList.Images.SetKeyName(6, "");
            this.imageList.Images.SetKeyName(7, "");
            this.imageList.Images.SetKeyName(8, "");
            this.imageList.Images.SetKeyName(9, "");
            this.imageList.Images.SetKeyName(10, "");
            this.imageList.Images.SetKeyName(11, "");
            this.imageList.Images.SetKeyName(12, "");
            this.imageList.Images.SetKeyName(13, "");
            this.imageList.Images.SetKeyName(14, "");
            this.imageList.Images.SetKeyName(15, "");
            this.imageList.Images.SetKeyName(16, "");
            this.imageList.Images.SetKeyName(17, "");
            this.imageList.Images.SetKeyName(18, "SymbolsAsColumns.png");
            // 
            // groupRolling
            // 
            resources.ApplyResources(this.groupRolling, "groupRolling");
            this.groupRolling.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actRollForward,
            this.actRollBackward});
            this.groupRolling.Name = "groupRolling";
            // 
            // actRollForward
            // 
            resources.ApplyResources(this.actRollForward, "actRollForward");
            this.actRollForward.IntroductionDate = new System.DateTime(2011, 10, 4, 17, 38, 30, 12);
            this.actRollForward.Name = "actRollForward";
            this.actRollForward.Click += new System.EventHandler(this.actRollForward_Click);
            // 
            // actRollBackward
            // 
            resources.ApplyResources(this.actRollBackward, "actRollBackward");
            this.actRollBackward.IntroductionDate = new System.DateTime(2011, 10, 4, 17, 42, 30, 57);
            this.actRollBackward.Name = "actRollBackward";
            this.actRollBackward.Click += new System.EventHandler(this.actRollBackward_Click);
            // 
            // groupSettings
            // 
            resources.ApplyResources(this.groupSettings, "groupSettings");
            this.groupSettings.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actSettings});
            this.groupSettings.Name = "groupSettings";
            // 
            // actSettings
            // 
            resources.ApplyResources(this.actSettings, "actSettings");
            this.actSettings.IntroductionDate = new System.DateTime(2008, 12, 10, 11, 5, 5, 984);
            this.actSettings.Name = "actSettings";
            this.actSettings.Click += new System.EventHandler(this.actSettings_Click);
            // 
            // groupRelatedViews
            // 
            resources.ApplyResources(this.groupRelatedViews, "groupRelatedViews");
            this.groupRelatedViews.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actPositionTasks,
            this.actActiveOrders,
            this.actCompletedOrders,
            this.actDOM,
            this.actChart});
            this.groupRelatedViews.Name = "groupRelatedViews";
            // 
            // actPositionTasks
            // 
            resources.ApplyResources(this.actPositionTasks, "actPositionTasks");
            this.actPositionTasks.IntroductionDate = new System.DateTime(2011, 10, 6, 17, 39, 2, 553);
            this.actPositionTasks.Name = "actPositionTasks";
            this.actPositionTasks.Click += new System.EventHandler(this.actPositionTasks_Click);
            // 
            // actActiveOrders
            // 
            resources.ApplyResources(this.actActiveOrders, "actActiveOrders");
            this.actActiveOrders.IntroductionDate = new System.DateTime(2008, 12, 10, 11, 5, 40, 625);
            this.actActiveOrders.Name = "actActiveOrders";
            this.actActiveOrders.Click += new System.EventHandler(this.actActiveOrders_Click);
            // 
            // actCompletedOrders
            // 
            resources.ApplyResources(this.actCompletedOrders, "actCompletedOrders");
            this.actCompletedOrders.IntroductionDate = new System.DateTime(2008, 12, 10, 11, 5, 55, 781);
            this.actCompletedOrders.Name = "actCompletedOrders";
            this.actCompletedOrders.Click += new System.EventHandler(this.actCompletedOrders_Click);
            // 
            // actDOM
            // 
            resources.ApplyResources(this.actDOM, "actDOM");
            this.actDOM.IntroductionDate = new System.DateTime(2008, 12, 10, 11, 6, 7, 875);
            this.actDOM.Name = "actDOM";
            this.actDOM.Click += new System.EventHandler(this.actDOM_Click);
            // 
            // actChart
            // 
            resources.ApplyResources(this.actChart, "actChart");
            this.actChart.IntroductionDate = new System.DateTime(2008, 12, 10, 11, 6, 17, 0);
            this.actChart.Name = "actChart";
            this.actChart.Click += new System.EventHandler(this.actChart_Click);
            // 
            // groupItems
            // 
            resources.ApplyResources(this.groupItems, "groupItems");
            this.groupItems.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actAdd,
            this.actRemove,
            this.actMoveUp,
            this.actMoveDown});
            this.groupItems.Name = "groupItems";
            // 
            // actAdd
            // 
            resources.ApplyResources(this.actAdd, "actAdd");
            this.actAdd.IntroductionDate = new System.DateTime(2008, 12, 10, 11, 59, 51, 281);
            this.actAdd.Name = "actAdd";
            this.actAdd.Click += new System.EventHandler(this.actAdd_Click);
            // 
            // actRemove
            // 
            resources.ApplyResources(this.actRemove, "actRemove");
            this.actRemove.IntroductionDate = new System.DateTime(2008, 12, 10, 12, 0, 0, 468);
            this.actRemove.Name = "actRemove";
            this.actRemove.Click += new System.EventHandler(this.actRemove_Click);
            // 
            // actMoveUp
            // 
            resources.ApplyResources(this.actMoveUp, "actMoveUp");
            this.actMoveUp.ImageIndex = 16;
            this.actMoveUp.IntroductionDate = new System.DateTime(2011, 10, 25, 17, 53, 25, 92);
            this.actMoveUp.Name = "actMoveUp";
            this.actMoveUp.Click += new System.EventHandler(this.actMoveUp_Click);
            // 
            // actMoveDown
            // 
            resources.ApplyResources(this.actMoveDown, "actMoveDown");
            this.actMoveDown.ImageIndex = 17;
            this.actMoveDown.IntroductionDate = new System.DateTime(2011, 10, 25, 17, 54, 8, 8);
            this.actMoveDown.Name = "actMoveDown";
            this.actMoveDown.Click += new System.EventHandler(this.actMoveDown_Click);
            // 
            // groupOperations
            // 
            resources.ApplyResources(this.groupOperations, "groupOperations");
            this.groupOperations.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actExit,
            this.actCancelAll,
            this.actCancelTakeProfit,
            this.actCancelStopLoss,
            this.actReverse,
            this.actStrategy});
            this.groupOperations.Name = "groupOperations";
            // 
            // actExit
            // 
            resources.ApplyResources(this.actExit, "actExit");
            this.actExit.IntroductionDate = new System.DateTime(2008, 12, 10, 12, 50, 40, 937);
            this.actExit.Name = "actExit";
            this.actExit.Click += new System.EventHandler(this.actExit_Click);
            // 
            // actCancelAll
            // 
            resources.ApplyResources(this.actCancelAll, "actCancelAll");
            this.actCancelAll.IntroductionDate = new System.DateTime(2008, 12, 10, 12, 51, 1, 640);
            this.actCancelAll.Name = "actCancelAll";
            this.actCancelAll.Click += new System.EventHandler(this.actCancelAll_Click);
            // 
            // actCancelTakeProfit
            // 
            resources.ApplyResources(this.actCancelTakeProfit, "actCancelTakeProfit");
            this.actCancelTakeProfit.IntroductionDate = new System.DateTime(2011, 10, 14, 14, 46, 50, 801);
            this.actCancelTakeProfit.Name = "actCancelTakeProfit";
            this.actCancelTakeProfit.Click += new System.EventHandler(this.actCancelTakeProfit_Click);
            // 
            // actCancelStopLoss
            // 
            resources.ApplyResources(this.actCancelStopLoss, "actCancelStopLoss");
            this.actCancelStopLoss.IntroductionDate = new System.DateTime(2011, 10, 14, 14, 47, 55, 557);
            this.actCancelStopLoss.Name = "actCancelStopLoss";
            this.actCancelStopLoss.Click += new System.EventHandler(this.actCancelStopLoss_Click);
            // 
            // actReverse
            // 
            resources.ApplyResources(this.actReverse, "actReverse");
            this.actReverse.IntroductionDate = new System.DateTime(2008, 12, 10, 12, 51, 29, 156);
            this.actReverse.Name = "actReverse";
            this.actReverse.Click += new System.EventHandler(this.actReverse_Click);
            // 
            // actStrategy
            // 
            resources.ApplyResources(this.actStrategy, "actStrategy");
            this.actStrategy.HasCases = true;
            this.actStrategy.IntroductionDate = new System.DateTime(2008, 12, 10, 13, 6, 30, 500);
            this.actStrategy.Name = "actStrategy";
            this.actStrategy.SplitButton = true;
            // 
            // TradeConsolePanel
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "TradeConsolePanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
