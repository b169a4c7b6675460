/*
 * Converts allocation data into editable UI templates. A live block's items already carry their
 * accounts. A stored template holds only account IDs, which are looked up through the supplied
 * client. IsValid applies the positive-lots rule of UIAllocationBlockTemplate.Validate to a single
 * item.
 */
using System.Linq;
using BRIRETO.Api.Allocation;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Classes.AllocationBlocks
{
  public static class UIAllocationBlockTemplateExtensions
  {
    /// <summary>
    /// Item order follows the enumeration order of the Items dictionary's values.
    /// </summary>
    public static UIAllocationBlockTemplate ToUI(this IAllocationBlock ab) =>
      new UIAllocationBlockTemplate(ab.Name, ab.Rule
        , ab.Items.Values.Select(ToUI).ToList()
      );

    public static UIAllocationBlockItemTemplate ToUI(this IAllocationBlockItem abItem) =>
      new UIAllocationBlockItemTemplate(abItem.Account, abItem.Lots);

    public static UIAllocationBlockTemplate ToUI(this AllocationBlockTemplate abTemplate, BRIRETO.Api.ITalriTia client) =>
      new UIAllocationBlockTemplate(abTemplate.Name, abTemplate.Rule
        , abTemplate.Items.Select(item => item.ToUI(client)).ToList()
      );

    public static UIAllocationBlockItemTemplate ToUI(this AllocationBlockItemTemplate abTemplate, BRIRETO.Api.ITalriTia client) =>
      new UIAllocationBlockItemTemplate(client.Accounts.Get(abTemplate.AccountID), abTemplate.Lots);

    public static bool IsValid(this UIAllocationBlockItemTemplate item) => item.Lots > 0;
  }
}
