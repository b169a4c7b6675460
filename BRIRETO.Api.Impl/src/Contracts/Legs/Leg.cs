/*
 * Pairs a contract with the quantity and weight it contributes as one leg.
 */
namespace BRIRETO.Api.Impl.Contracts.Legs;

internal class Leg
{
   public Contract Contract { get; }
   public int Quantity { get; }
   public double Weight { get; }

   internal Leg(Contract contract, int qty, double weight)
   {
      Contract = contract;
      Quantity = qty;
      Weight = weight;
   }
}
