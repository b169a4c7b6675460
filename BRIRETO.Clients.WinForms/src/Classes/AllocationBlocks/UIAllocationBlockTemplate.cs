/*
 * Holds an editable allocation block definition (a name, a rule and an observable list of item
 * templates) while also acting as a live block. Balances, positions and items come from a real
 * block built from ToApi through the global client and cached. Any change to the item collection
 * resets that cache, so the next read rebuilds it from the current items. TotalLots, Validate and
 * CompareTo work from the templates themselves and never touch the real block.
 */
using System;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;
using System.Collections.ObjectModel;
using System.Linq;
using BRIRETO.Api.Balances;
using LanguageExt;
using System.Collections.Generic;
using BRIRETO.Api.Values.AllocBlock;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Domain.Common.Structures;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Classes.AllocationBlocks
{
  public class UIAllocationBlockTemplate : IAllocationBlock, IComparable
  {
    private readonly LazyValue<IAllocationBlock> _realBlock;

    public UIAllocationBlockTemplate(string name, AllocationRule rule,
      IList<UIAllocationBlockItemTemplate> items)
    {
      Rule = rule;
      Name = name;
      ItemTemplates = new ObservableCollection<UIAllocationBlockItemTemplate>(items);
      _realBlock = new LazyValue<IAllocationBlock>
        (() => Global.Global.Client.Allocation.Create(ToApi()));
      // Only collection changes (add, remove, replace) reset the cached block; edits to Name, Rule
      // or an existing item's Lots raise no reset here.
      ItemTemplates.CollectionChanged += (o, e) => _realBlock.Reset();
    }

    public string Name { get; set; }
    public AllocationRule Rule { get; set; }

    /// <summary>
    /// Same account and lot conversion that ToApi uses for its item list, exposed without the name
    /// and rule.
    /// </summary>
    public IReadOnlyList<AllocationBlockItemTemplate> ApiItemTemplates =>
      ItemTemplates.Select(template =>
        new AllocationBlockItemTemplate(template.AccountID, template.Lots)).ToList();

    public ObservableCollection<UIAllocationBlockItemTemplate> ItemTemplates {
      get; }

    public void Add(IAccount account, int lots) =>
      ItemTemplates.Add(new UIAllocationBlockItemTemplate(account, lots));

    public AllocationBlockTemplate ToApi() =>
      new AllocationBlockTemplate(Name, Rule,
        ItemTemplates.Select(it =>
          new AllocationBlockItemTemplate(it.AccountID, it.Lots)).ToList());

    /// <summary>
    /// Returns the message as Some when any item has zero or negative lots, and None otherwise; an
    /// empty item list passes.
    /// </summary>
    public Option<string> Validate()
    {
      if (ItemTemplates.Any(i => i.Lots <= 0))
        return "Lot quantity must be greater than zero";
      return None;
    }

    IReadOnlyDictionary<AccountID, IAllocationBlockItem> IAllocationBlock.Items =>
      _realBlock.Value.Items;

    /// <summary>
    /// Summed from the templates, so it stays current without rebuilding the real block.
    /// </summary>
    public int TotalLots => ItemTemplates.Sum(item => item.Lots);
    public IBalance TotalBalance => _realBlock.Value.TotalBalance;

    public IReadOnlyDictionary<IContract, IPosition> AvgPositions =>
      _realBlock.Value.AvgPositions;

    public IReadOnlyDictionary<IContract, IReadOnlyList<IPosition>> DetailedPositions =>
      _realBlock.Value.DetailedPositions;

    public IReadOnlyList<IPosition> GetIndividualAvgPositions() =>
      _realBlock.Value.GetIndividualAvgPositions();

    public IReadOnlyList<IPosition> GetAggregatedAvgPositions() =>
      _realBlock.Value.GetAggregatedAvgPositions();

    public IReadOnlyList<IBalance> GetBalances() =>
      _realBlock.Value.GetBalances();

    /// <summary>
    /// Orders by Name. A non-template argument compares against a null name, which string
    /// comparison places before any name.
    /// </summary>
    public int CompareTo(object obj) => Name.CompareTo((obj as UIAllocationBlockTemplate)?.Name);

    public override string ToString() => Name;
  }
}
