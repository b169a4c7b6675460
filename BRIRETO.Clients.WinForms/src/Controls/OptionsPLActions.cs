/*
 * Component exposing an action list that lets the user pick the options PnL calculation mode held
 * in Global.GlobalConfig. Each of the three click handlers writes one mode to the shared config,
 * and the list's Update event reads it back to set each action's Checked flag, so the checkmarks
 * follow the config even when it is changed elsewhere. A fourth action takes the three as its
 * cases. Both constructors must run InitializeComponent before InitializeActions, because the
 * latter uses the actions created there.
 */
using System;
using System.ComponentModel;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Api.Options;
using BRIRETO.WinForms.ActionList;

using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class OptionsPLActions : Component
    {
        public ActionList ActionList => actionList;
        private IContainer components;
        private ActionList actionList;
        private Action actDefaultOptionsPnL;
        private Action actTheoreticalPriceOptionsPnL;
        private Action actAutoOptionsPnL;
        public ActionGroup GroupCalculations;
        private Action actOptionsPnLCalculationMode;

        public OptionsPLActions()
        {
            InitializeComponent();
            InitializeActions();
        }

        /// <summary>
        /// Registers with the given container so it is disposed along with it; the container must
        /// not be null, since Add is called on it directly.
        /// </summary>
        public OptionsPLActions(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
            InitializeActions();
        }

        private void InitializeActions()
        {
            // Links the three mode actions as cases of the parent action, which
            // InitializeComponent marks with HasCases.
            actOptionsPnLCalculationMode.Cases = new Action[] { actDefaultOptionsPnL, actTheoreticalPriceOptionsPnL, actAutoOptionsPnL };
        }

        private void actDefault_Click(object sender, EventArgs e)
        {
            Global.GlobalConfig.OptionsPLCalculationMode = OptionsPLCalculationMode.Default;
        }

        private void actTheoreticalPrice_Click(object sender, EventArgs e)
        {
            Global.GlobalConfig.OptionsPLCalculationMode = OptionsPLCalculationMode.TheoreticalPrice;
        }

        private void actAuto_Click(object sender, EventArgs e)
        {
            Global.GlobalConfig.OptionsPLCalculationMode = OptionsPLCalculationMode.Auto;
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            // Returns early in design mode so the designer never reads Global.GlobalConfig.
            if (DesignMode)
                return;

            // Exactly one action is checked when the config holds one of these three modes; any
            // other value leaves all three unchecked.
            actAutoOptionsPnL.Checked = Global.GlobalConfig.OptionsPLCalculationMode == OptionsPLCalculationMode.Auto;
            actDefaultOptionsPnL.Checked = Global.GlobalConfig.OptionsPLCalculationMode == OptionsPLCalculationMode.Default;
            actTheoreticalPriceOptionsPnL.Checked = Global.GlobalConfig.OptionsPLCalculationMode == OptionsPLCalculationMode.TheoreticalPrice;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Update handler is attached and the actions are added to GroupCalculations between
        /// BeginInit and EndInit of the action list.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            actionList = new ActionList(components);
            GroupCalculations = new ActionGroup();
            actDefaultOptionsPnL = new Action();
            actTheoreticalPriceOptionsPnL = new Action();
            actAutoOptionsPnL = new Action();
            actOptionsPnLCalculationMode = new Action();
            ((ISupportInitialize)actionList).BeginInit();
            actionList.ActionGroups.Add(GroupCalculations);
            actionList.DesignAtRuntime = false;
            actionList.Images = null;
            actionList.UpdateEnabled = true;
            actionList.Update += actionList_Update;
            GroupCalculations.Actions.AddRange(new Action[] { actDefaultOptionsPnL, actTheoreticalPriceOptionsPnL, actAutoOptionsPnL, actOptionsPnLCalculationMode });
            GroupCalculations.Name = "GroupCalculations";
            GroupCalculations.Text = "Calculations";
            actDefaultOptionsPnL.AutoUsing = false;
            actDefaultOptionsPnL.IntroductionDate = new DateTime(2018, 11, 2, 9, 10, 0, 0);
            actDefaultOptionsPnL.Name = "actDefaultOptionsPnL";
            actDefaultOptionsPnL.Text = "Default";
            actDefaultOptionsPnL.ToolTipText = "Default options PnL calculation mode";
            actDefaultOptionsPnL.Click += actDefault_Click;
            actTheoreticalPriceOptionsPnL.AutoUsing = false;
            actTheoreticalPriceOptionsPnL.IntroductionDate = new DateTime(2018, 11, 2, 9, 10, 0, 0);
            actTheoreticalPriceOptionsPnL.Name = "actTheoreticalPriceOptionsPnL";
            actTheoreticalPriceOptionsPnL.Text = "Theoretical Price";
            actTheoreticalPriceOptionsPnL.ToolTipText = "Use theoretical price for options PnL calculations";
            actTheoreticalPriceOptionsPnL.Click += actTheoreticalPrice_Click;
            actAutoOptionsPnL.AutoUsing = false;
            actAutoOptionsPnL.IntroductionDate = new DateTime(2018, 11, 2, 9, 10, 0, 0);
            actAutoOptionsPnL.Name = "actAutoOptionsPnL";
            actAutoOptionsPnL.Text = "Auto";
            actAutoOptionsPnL.ToolTipText = "Use theoretical price for options PnL calculations during outside contract session times and default mode during inside session times";
            actAutoOptionsPnL.Click += actAuto_Click;
            actOptionsPnLCalculationMode.HasCases = true;
            actOptionsPnLCalculationMode.IntroductionDate = new DateTime(2018, 11, 2, 10, 52, 0, 0);
            actOptionsPnLCalculationMode.Name = "actOptionsPnLCalculationMode";
            actOptionsPnLCalculationMode.Text = "Options PnL Calculation Mode";
            ((ISupportInitialize)actionList).EndInit();
        }
    }
}
