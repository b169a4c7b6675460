/*
 * Builds post-allocation instructions for one order's fills, then validates and submits them per
 * contract. The constructor sets up the fill and instruction list views. OnLoad subscribes to
 * PostAllocationReceived (Dispose removes the handler) and hooks the instruction list's
 * ListChanged. It then loads the order, its fills, existing allocation blocks and templates.
 * Whenever the instruction list changes, UpdateFillsAllocations rebuilds each fill's Allocated
 * total from the checked instructions. Submit, Auto, Split and the APS checkbox all work on those
 * checked rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Legs;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.PostAllocation;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.PostAlloc;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
   public partial class AllocationInstructionsDialog : DialogBase
   {
      readonly IOrder _order;
      /// <summary>
      /// Set while UpdateFillsAllocations runs, so a nested call triggered by its own CheckObject
      /// or RefreshList calls returns at once instead of recursing.
      /// </summary>
      bool _updating;

      ITalriTia Client =>
         Classes.Global.Global.Client;

      #region Constructors

      public AllocationInstructionsDialog(IOrder order)
      {
         InitializeComponent();
         _order = order;

         // A compound contract has per-leg fills and instructions, so both lists show the contract
         // column only in that case.
         lvFills.ColumnView.ShowContract = lvAllocations.ColumnView.ShowContract = order.Contract.IsCompound;

         // Saved column states are dropped and the views reset so the column set follows the
         // ShowContract values just assigned.
         lvFills.ColumnStates.Clear();
         lvAllocations.ColumnStates.Clear();
         lvFills.ResetView();
         lvAllocations.ResetView();
      }

      #endregion

      #region Event Handlers

      protected override void OnLoad(EventArgs e)
      {
         base.OnLoad(e);

         // The designer loads the form without a live client, so nothing is wired there.
         if (DesignMode)
            return;

         Client.PostAllocation.PostAllocationReceived += TalriTia_OnPostAllocationReceived;

         // Lambdas rather than values, so the column view reads the current selection and fill
         // list each time it draws.
         lvAllocations.ColumnView.CurrentFill = () => CurrentFill;
         lvAllocations.ColumnView.CurrentFills = () => lvFills.List.Where(fill => !(fill is SummaryFill));
         (lvAllocations.ColumnView.DefaultColumn!).Style.Colorer = new QtyColorer(() => lvFills.List, IsChecked);
         lvAllocations.ColumnView.IsChecked = IsChecked;
         // From here on, any edit to the instruction list recomputes the fill totals.
         lvAllocations.List.ListChanged += lvAllocations_ListChanged;

         // Runs before ReloadTemplates, so cbTemplate is still empty and GetFromTemplate takes its
         // no-template path, offering every eligible account.
         ReloadOrder();
         ReloadTemplates();
      }

      bool IsChecked(Instruction instr) => lvAllocations.CheckedObjects.Contains(instr);

      /// <summary>
      /// Fills are reloaded before allocations because ReloadAllocations depends on CurrentFill and
      /// on the fill rows it totals into.
      /// </summary>
      void ReloadOrder()
      {
         lbClearing.Text = ("Clearing: " + _order.Account.ClearingHouse);
         lbOrder.Text = ("Order: " + _order);
         groupOrder.Text = "Order #" + _order.ID;

         lbOrderStatus.Text = "Order Status: " + _order.CurrentState;
         lbAllocStatus.Text = "Allocation Status: " + Client.PostAllocation.GetState(_order.ID);

         ReloadFills();
         ReloadAllocations();
      }

      void ReloadFills()
      {
         lbFills.Text = "Fills:";
         lvFills.Load(_order, chbAPS.Checked);
      }

      void lvFills_OnSelectedObjectsChanged(object sender, EventArgs e)
      {
      }

      /// <summary>
      /// Recomputes fill totals first, then redraws so the quantity colouring reflects them.
      /// </summary>
      void lvAllocations_ListChanged(BaseExtList<Instruction> sender, ListEventArgs<Instruction> args)
      {
         UpdateFillsAllocations();
         lvAllocations.RefreshList();
      }

      /// <summary>
      /// Prefers the selected fill unless it is a SummaryFill, then the first non-summary fill. The
      /// result is null when the list is empty or holds only summary rows.
      /// </summary>
      Fill? CurrentFill
      {
         get
         {
            if (lvFills.SelectedObject != null && lvFills.SelectedObject is not SummaryFill)
               return lvFills.SelectedObject;

            if (lvFills.List.Count > 0)
               return lvFills.List.Find(f => f is not SummaryFill)!;

            return null;
         }
      }

      IAccount MasterAccount =>
         _order.Account;

      bool IsAPS =>
         chbAPS.Checked;

      /// <summary>
      /// Read from storage on the first use of Templates, not at construction.
      /// </summary>
      readonly Lazy<List<AllocationTemplate>> _templates = new(() => UIGlobal.Storage.Get<AllocationTemplates>().Items);
      #endregion

      #region Utility Methods

      /// <summary>
      /// Clears every fill's Allocated, then adds each checked instruction's Qty to the first fill
      /// with the same contract ID and exactly equal price. For example, fills 10@100 and 5@101
      /// with checked 4@100 and 3@100 give 7 and 0. Instructions that match no fill are not
      /// counted.
      /// </summary>
      void UpdateFillsAllocations()
      {
         if (_updating)
            return;
         _updating = true;
         try
         {
            foreach (var fill in lvFills.List)
               fill.Allocated = 0;

            // ReadOnly instructions are forced back to checked, so they always stay part of the
            // allocation and of the totals.
            foreach (var instr in lvAllocations.List)
               if (instr.Status == InstructionStatus.ReadOnly && !lvAllocations.CheckedObjects.Contains(instr))
                  lvAllocations.CheckObject(instr, true);

            foreach (var instr in lvAllocations.CheckedObjects)
            {
               var fill = lvFills.List.Find(f => f.Contract.ID == instr.Contract.ID && f.Price == instr.Price);
               if (fill != null)
                  fill.Allocated += instr.Qty;
            }

            lvFills.RefreshList();
            lvAllocations.RefreshList();
         }
         finally
         {
            _updating = false;
         }
      }

      void ReloadAllocations() =>
         ReloadAllocations(GetPostAllocation(_order));

      /// <summary>
      /// Instructions from GetFromTemplate are added only for accounts missing from prealloc, and
      /// all rows are sorted together. Only the prealloc rows end up checked. Unchecking first
      /// keeps earlier checks from carrying over to the new rows.
      /// </summary>
      void ReloadAllocations(IEnumerable<Instruction> prealloc)
      {
         var preallocList = new List<Instruction>(prealloc);
         var templateList = new List<Instruction>(GetFromTemplate(preallocList));
         var all = preallocList.Concat(templateList).ToList();
         all.Sort();

         lvAllocations.UncheckAll();
         lvAllocations.List.Load(all);

         foreach (var item in preallocList)
            lvAllocations.CheckObject(item, true);

         // Called after the checks are set, since the totals depend on them.
         UpdateFillsAllocations();
      }

      /// <summary>
      /// An account qualifies only if it shares the master's risk provider and clearing house, is
      /// not a Master account, has PostAllocationPermission None, and is not APS-typed while the
      /// APS box is ticked.
      /// </summary>
      bool
         CanBeAllocated(IAccount account) =>
         account.RiskProviderId == MasterAccount.RiskProviderId &&
         account.ClearingHouse != null &&
         account.ClearingHouse.ID == MasterAccount.ClearingHouse!.ID &&
         account.Type != AccountType.Master &&
         (!this.IsAPS || account.Type != AccountType.APS) &&
         (account.PostAllocationPermission == PostAllocationPermission.None);

      /// <summary>
      /// With no current fill nothing is offered. The new instructions carry only the account and
      /// the current fill's contract, with no price or quantity set.
      /// </summary>
      IEnumerable<Instruction> GetFromTemplate(IEnumerable<Instruction> except)
      {
         var result = new List<Instruction>();
         if (CurrentFill == null)
            return result;

         AllocationTemplate? template = cbTemplate.SelectedItem as AllocationTemplate;

         // With no template, every eligible account not already in except is offered, ordered by
         // Spec.
         if (template == null)
         {
            var accs = Client.Accounts.Get().ToList();
            accs.Sort((x, y) => x.Spec.CompareTo(y.Spec));

            foreach (var item in accs.Where(CanBeAllocated))
            {
               if (!except.Any(instr => instr.Account == item))
                  result.Add(new Instruction { Account = item, Contract = CurrentFill.Contract });
            }

            return result;
         }

         foreach (var item in template.Items)
         {
            if (string.IsNullOrEmpty(item.Spec))
               continue;

            // CHID 0 with no FirmID means an internal account looked up by spec. Anything else
            // becomes an external account when its clearing house is found or a FirmID is given;
            // the clearing house may be null in the FirmID case.
            if (item.CHID == 0 && string.IsNullOrEmpty(item.FirmID))
            {
               var acc = Client.Accounts.Get(item.Spec);
               if (acc != null && !except.Any(instr => instr.Account == acc))
                  result.Add(new Instruction { Account = acc, Contract = CurrentFill.Contract });
            }
            else
            {
               var ch = Client.ClearingHouses.Get(ClearingHouseID.Create(item.CHID));
               if (ch != null || !string.IsNullOrEmpty(item.FirmID))
               {
                  if (!except.Any(instr => instr.ExternalAccount is {Spec: var spec} && spec == item.Spec))
                     result.Add(new Instruction
                     {
                        ExternalAccount = new ExternalAccount(item.Spec, ch!, item.FirmID),
                        Contract = CurrentFill.Contract
                     });
               }
            }
         }

         return result;
      }

      /// <summary>
      /// Events for other orders are ignored. On success the whole order is reloaded, refreshing
      /// the allocation status and rows, before the alert. On failure the result name is shown with
      /// its camel casing split into words.
      /// </summary>
      void TalriTia_OnPostAllocationReceived(ITalriTia a, PostAllocationEventArgs e)
      {
         if (e.Order.ID != _order.ID)
            return;

         if (e.Result == PostAllocationValidationResult.Success)
         {
            ReloadOrder();
            MessageDialog.AlertLocalized(FindForm(),
               "Post-allocation accepted successfully for {0}", e.Contract.Symbol);
         }
         else
            MessageDialog.AlertLocalized(FindForm(),
               "Post-allocation was not accepted for {0}: {1}", e.Contract.Symbol,
               BRIRETO.Domain.Common.Tools.ExpandCamelCasing(e.Result.ToString()));
      }

      #endregion

      #region Class Methods

      /// <summary>
      /// Modal; the using block disposes the dialog, which also detaches the event handler.
      /// </summary>
      internal static void Execute(IOrder order)
      {
         using var dialog = new AllocationInstructionsDialog(order);
         dialog.ShowDialog();
      }

      static int TotalLots(IPostAllocationBlockTemplate block) =>
         block.Items.Sum(i => i.Lots);

      /// <summary>
      /// The default Qty is the current fill's Qty minus the lots already in checked rows for that
      /// contract, but at least 1. For example, fill 10 with 7 checked gives 3; with 12 checked it
      /// gives 1.
      /// </summary>
      void btAdd_Click(object sender, EventArgs e)
      {
         if (CurrentFill == null)
            return;

         var block = CreateAllocation(CurrentFill.Contract);
         var instr = new Instruction
         {
            Contract = CurrentFill.Contract,
            Price = CurrentFill.Price,
            Qty = Math.Max(1, CurrentFill.Qty - TotalLots(block))
         };

         // The selector offers only eligible accounts not already present by ID. The row is added
         // only when the selector returns true.
         if (AccountSelector.Execute(instr, _order.Account.PostAllocationPermission,
            (IAccount account) => CanBeAllocated(account) && lvAllocations.List.Find((Instruction x) => x.Account.ID == account.ID) == null,
            IsAPS))
            lvAllocations.List.Add(instr);
      }

      /// <summary>
      /// Iterates over a copy because rows are removed inside the loop. An account already in the
      /// order's allocation block stops the loop with an alert. Rows removed earlier in the same
      /// pass stay removed.
      /// </summary>
      void btRemove_Click(object sender, EventArgs e)
      {
         foreach (var instruction in new List<Instruction>(lvAllocations.SelectedObjects))
         {
            var alloc = Client.PostAllocation.GetAllocationBlock(_order.ID, instruction.Contract.ID);
            if (alloc != null)
               if (instruction.ExternalAccount != null && alloc.Items.Any(i => instruction.ExternalAccount.EqualsTo(i.ExternalAccount)) ||
                   instruction.Account != null && alloc.Items.Any(i => Equals(i.Account, instruction.Account)))
               {
                  MessageDialog.AlertLocalized(FindForm(), "Cannot remove already allocated item");
                  return;
               }

            lvAllocations.List.Remove(instruction);
         }
      }

      #endregion

      #region Template Methods

      List<AllocationTemplate> Templates => _templates.Value;

      void ReloadTemplates()
      {
         cbTemplate.Items.Clear();
         Templates.ForEach(t => cbTemplate.Items.Add(t));
      }

      /// <summary>
      /// Legs of a compound contract, otherwise the contract alone.
      /// </summary>
      IEnumerable<IContract> GetContracts(IContract contract) =>
         contract.IsCompound
            ? contract.Legs.Select(leg => leg.Contract)
            : contract.Yield();

      /// <summary>
      /// Optional turns a missing allocation block into None, which Choose drops. Contracts without
      /// a block therefore contribute no instructions, and the rest are flattened into one
      /// sequence.
      /// </summary>
      IEnumerable<Instruction> GetPostAllocation(IOrder parent) =>
         GetContracts(parent.Contract).Choose(
               contract =>
                  LanguageExt.Prelude.Optional(Client.PostAllocation.GetAllocationBlock(parent.ID, contract.ID))
                     .Map(ab => ab.Items.Select(abItem => CreateInstruction(parent, abItem, contract))))
            .SelectMany(x => x);

      /// <summary>
      /// Links the block item to an active fill of the ABChildren order with the same account and
      /// the same lot count. The price must match within a hundredth of a tick, e.g. 0.0025 for a
      /// 0.25 tick. The fill is null when none matches.
      /// </summary>
      static Instruction CreateInstruction(IOrder parent, IPostAllocationBlockItem abItem, IContract contract) =>
         new(
            abItem,
            contract,
            parent.ABChildren.FirstOrDefault(ord => ord.Account.ID == abItem.Account.ID)
               ?.Fills.FirstOrDefault(fill =>
                  fill.IsActive &&
                  GFTools.EqualDouble(fill.Price, abItem.AllocationPrice, contract.TickSize / 100.0) &&
                  fill.Quantity == abItem.Lots));

      /// <summary>
      /// Every contract is validated before anything is posted. The first failure is shown and
      /// stops the submit, so a compound order is posted for all legs or none.
      /// </summary>
      void btCommit_Click(object sender, EventArgs e)
      {
         if (!Client.Connection.Aggregate.IsConnected)
         {
            MessageDialog.AlertLocalized(FindForm(), "Cannot submit while disconnected");

            return;
         }

         GetContracts(_order.Contract)
            .Select(contract => (result: Validate(contract), contract))
            .Find(result => result.result != PostAllocationValidationResult.Success)
            .Match(error =>
                  MessageDialog.AlertLocalized(FindForm(), "Please check: " +
                     BRIRETO.Domain.Common.Tools.ExpandCamelCasing(error.result.ToString()) + " for " + error.contract.Symbol)
               , () =>
                  GetContracts(_order.Contract).ForEach(contract =>
                     Client.PostAllocation.PostAllocate(
                        CreateAllocation(contract),
                        _order.ID,
                        contract.ID)));
      }

      PostAllocationValidationResult Validate(IContract contract) =>
         Client.PostAllocation.ValidatePostAllocationInstructions(
            CreateAllocation(contract), _order.ID, contract.ID);

      /// <summary>
      /// Ticking APS switches the block rule to AllOrNone. Items are rebuilt from the current
      /// checked rows on each call, so validation and posting each build their own block.
      /// </summary>
      IPostAllocationBlockTemplate CreateAllocation(IContract contract) =>
         new PostAllocationBlockTemplate(
            chbAPS.Checked
               ? PostAllocationRule.AllOrNone
               : PostAllocationRule.Default,
            GetPostAllocationBlockItems(contract).ToList());

      /// <summary>
      /// Rows with an internal account become account items by ID. All others are treated as
      /// external and use spec, optional clearing house ID and firm ID.
      /// </summary>
      IEnumerable<IPostAllocationBlockItemTemplate> GetPostAllocationBlockItems(IContract contract) =>
         lvAllocations.CheckedObjects
            .Where(i => i.Contract.ID == contract.ID)
            .Select(instr =>
               instr.Account != null
                  ? Client.PostAllocation.CreateAccountItem(instr.Account.ID, instr.Qty, instr.Price)
                  : Client.PostAllocation.CreateExternalAccountItem(instr.ExternalAccount!.Spec,
                     instr.ExternalAccount.ClearingHouse?.ID, instr.ExternalAccount.FirmID, instr.Qty,
                     instr.Price));

      /// <summary>
      /// Discards unsaved edits by rebuilding from the server's blocks plus template or default
      /// rows.
      /// </summary>
      void btnReset_Click(object sender, EventArgs e) =>
         ReloadAllocations();
      #endregion
      /// <summary>
      /// Fills are reloaded for the new mode, then only checked rows are carried over. ReadOnly
      /// rows are kept as they are. With APS on, only internal non-APS accounts are kept, repriced
      /// to the first fill of their contract. With APS off, each price is kept only if a fill
      /// matches it exactly, otherwise it becomes 0.
      /// </summary>
      private void chbAPS_CheckedChanged(object sender, EventArgs e)
      {
         ReloadFills();

         var row = new List<Instruction>();

         foreach (var item in lvAllocations.CheckedObjects)
         {
            if (item.Status == InstructionStatus.ReadOnly)
            {
               row.Add(item);
            }
            else if (chbAPS.Checked)
            {
               var fill = lvFills.List.Find(f => f.Contract.ID == item.Contract.ID);
               if (fill != null && item.Account != null && item.Account.Type != AccountType.APS)
               {
                  item.Price = fill.Price;
                  row.Add(item);
               }
            }
            else
            {
               var fill = lvFills.List.Find(f => f.Contract.ID == item.Contract.ID && f.Price == item.Price);
               item.Price = fill?.Price ?? 0;
               row.Add(item);
            }
         }
         ReloadAllocations(row);
         lvAllocations.ColumnView.ShowResidual = chbAPS.Checked;
         lvAllocations.ResetView();
      }

      /// <summary>
      /// The row returned by Split is inserted right after the selected one with the same checked
      /// state. With no selection IndexOf gives -1 and nothing happens.
      /// </summary>
      private void btSplit_Click(object sender, EventArgs e)
      {
         int index = lvAllocations.List.IndexOf(lvAllocations.SelectedObject);
         if (index >= 0)
         {
            bool chk = lvAllocations.CheckedObjects.Contains(lvAllocations.SelectedObject);
            Instruction inst = lvAllocations.SelectedObject.Split();
            lvAllocations.List.Insert(index + 1, inst);
            lvAllocations.CheckObject(inst, chk);
         }
      }

      /// <summary>
      /// Copies the fill's contract, price and quantity into the selected editable row and checks
      /// it. Changed then raises ListChanged, which recomputes the totals.
      /// </summary>
      private void lvFills_MouseDoubleClick(object sender, MouseEventArgs e)
      {
         if (lvAllocations.SelectedObject != null && lvFills.SelectedObject != null &&
             lvAllocations.SelectedObject.Status != InstructionStatus.ReadOnly)
         {
            lvAllocations.CheckObject(lvAllocations.SelectedObject, true);
            lvAllocations.SelectedObject.Contract = lvFills.SelectedObject.Contract;
            lvAllocations.SelectedObject.Price = lvFills.SelectedObject.Price;
            lvAllocations.SelectedObject.Qty = lvFills.SelectedObject.Qty;
            lvAllocations.List.Changed(lvAllocations.SelectedObject);
         }
      }

      private void cbTemplate_SelectedIndexChanged(object sender, EventArgs e)
      {
         ReloadAllocations();
      }

      private void btDeleteTemplate_Click(object sender, EventArgs e)
      {
         var item = cbTemplate.SelectedItem;
         if (item != null)
         {
            Templates.Remove((AllocationTemplate)item);
            cbTemplate.Items.Remove(item);
         }
      }

      /// <summary>
      /// A template with the same name is replaced. Every instruction row is saved, checked or not,
      /// and rows with neither kind of account are dropped.
      /// </summary>
      private void btSaveTemplate_Click(object sender, EventArgs e)
      {
         string? name = BRIRETO.WinForms.Dialogs.InputBox.ExecuteLocalized("Save Template", "Choose Name");
         if (!string.IsNullOrEmpty(name))
         {
            Templates.RemoveAll(t => t.Name == name);
            Templates.Add(new AllocationTemplate
            {
               Name = name,
               Items = lvAllocations.List.Select(CreateTemplateItem).Where(i => i != null).ToList(),
            });

            this.ReloadTemplates();
         }
      }

      /// <summary>
      /// An internal account saves only its spec, which GetFromTemplate reads back as an internal
      /// lookup since CHID stays 0. An external account without a clearing house saves CHID 0.
      /// </summary>
      AllocationTemplateItem? CreateTemplateItem(Instruction instr)
      {
         if (instr.Account != null)
            return new AllocationTemplateItem
            {
               Spec = instr.Account.Spec
            };

         if (instr.ExternalAccount != null)
            return new AllocationTemplateItem
            {
               Spec = instr.ExternalAccount.Spec,
               CHID = instr.ExternalAccount.ClearingHouse?.ID.Value ?? 0,
               FirmID = instr.ExternalAccount.FirmID
            };

         return null;
      }
      
      private void lbAcc_MouseClick(object sender, MouseEventArgs e)
      {
         lvAllocations.RefreshList();
      }

      /// <summary>
      /// Auto's first argument orders fills, the second orders accounts; true means keep the list
      /// order.
      /// </summary>
      private void LowAccountLowPrice_Click(object sender, EventArgs e)
      {
         Auto(true, true);
      }
      private void LowAccountHighPrice_Click(object sender, EventArgs e)
      {
         Auto(false, true);
      }
      private void HighAccountLowPrice_Click(object sender, EventArgs e)
      {
         Auto(true, false);
      }
      private void HighAccountHighPrice_Click(object sender, EventArgs e)
      {
         Auto(false, false);
      }
      /// <summary>
      /// The main Auto button runs the same distribution as Low Account Low Price.
      /// </summary>
      private void btnAuto_Click(object sender, EventArgs e)
      {
         LowAccountLowPrice_Click(null, null);
      }
      /// <summary>
      /// Rows are taken from the checked instructions, or all rows if none are checked, as one per
      /// distinct account. Each contract's fill lots are shared across those accounts in turn, and
      /// the result is reloaded as the new checked set.
      /// </summary>
      private void Auto(bool lowToHighFills, bool lowToHighAccounts)
      {
         if (lvFills.List.Count == 0)
            return;

         var fills = lvFills.List.Where(f => !(f is SummaryFill));
         var fillGroups = (lowToHighFills ? fills : fills.Reverse()).GroupBy(fl => fl.Contract);

         // Reverse enumerates the whole sequence, so the high-first order is the account order
         // reversed.
         var checkedInstructions = lvAllocations.CheckedObjects.Any() ? lvAllocations.CheckedObjects : lvAllocations.List;
         var allAccounts = GetNewUniqueInstructions(checkedInstructions);
         List<Instruction> instrs = (lowToHighAccounts ? allAccounts : allAccounts.Reverse()).ToList();

         if (instrs.Count == 0)
            return;

         var row = new List<Instruction>();

         foreach (var group in fillGroups)
         {
            // Each contract group starts from fresh clones, so every account gets rows for every
            // contract.
            var instructionsPerFill = instrs.Select(instr => instr.Clone()).ToList();
            var fillsList = group.ToList();
            int remainingByFillLot = fillsList.Sum(f => f.Qty);
            int fi = 0, fillRem = fillsList[fi].Qty, insrIdx = 0;
            // The step skips past the row and any splits inserted for it, at least 1, so the loop
            // always advances. It ends when fills run out; any remaining account copies are added
            // unchanged.
            for (int ii = 0; ii < instructionsPerFill.Count && fi < fillsList.Count; ii += Math.Max(1, insrIdx))
            {
               // Each account takes the ceiling of the remaining lots over the accounts left. For
               // example, fills 5@100 and 3@101 with accounts A, B, C give A 3@100, B 2@100, B
               // 1@101 and C 2@101.
               var instrRemLots = Math.Min(
                  (int) Math.Max(1, Math.Ceiling((1.0 * remainingByFillLot) / (instructionsPerFill.Count - ii))), remainingByFillLot
               );

               insrIdx = 0;
               while (instrRemLots > 0 && fillRem > 0)
               {
                  var lots = Math.Min(fillRem, instrRemLots);
                  // When an account's share spans two fills, a split row is inserted after it for
                  // the next fill's price. Count grows with each insert, so the divisor still
                  // counts only the accounts left.
                  if (insrIdx > 0)
                     instructionsPerFill.Insert(ii + insrIdx, instructionsPerFill[ii].Split());

                  var instr = instructionsPerFill[ii + insrIdx];
                  instr.Qty = lots;
                  instr.Price = fillsList[fi].Price;
                  instr.Contract = fillsList[fi].Contract;

                  remainingByFillLot -= lots;

                  instrRemLots -= lots;
                  fillRem -= lots;
                  if (fillRem <= 0)
                  {
                     if (++fi < fillsList.Count) fillRem = fillsList[fi].Qty;
                  }

                  ++insrIdx;
               }
            }
            row.AddRange(instructionsPerFill);
         }

         ReloadAllocations(row);
      }

      /// <summary>
      /// Lazily yields one new instruction per distinct internal account and per distinct external
      /// account, in first-seen order. A row with both kinds of account yields two.
      /// </summary>
      IEnumerable<Instruction> GetNewUniqueInstructions(IEnumerable<Instruction> checkedInstructions)
      {
         LanguageExt.Set<IAccount> accs = default;
         LanguageExt.Set<ExternalAccount> extAccs = default;

         foreach (var instr in checkedInstructions)
         {
            if (instr.Account != null && !accs.Contains(instr.Account))
            {
               accs = accs.Add(instr.Account);
               yield return new Instruction { Account = instr.Account };
            }

            if (instr.ExternalAccount != null && !extAccs.Contains(instr.ExternalAccount))
            {
               extAccs = extAccs.Add(instr.ExternalAccount);
               yield return new Instruction { ExternalAccount = instr.ExternalAccount };
            }
         }
      }
   }
}
