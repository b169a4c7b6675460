/*
 * Sums the lot quantities of every item in an allocation block template.
 */
using System.Linq;
using BRIRETO.Api.Allocation;

namespace BRIRETO.Clients.WinForms.Classes.AllocationBlocks
{
  public static class AllocationBlockTemplateExtensions
  {
    public static int TotalLots(this AllocationBlockTemplate block) => 
      block.Items.Sum(item => item.Lots);
  }
}
