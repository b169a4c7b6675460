/*
 * Pairs a strategy with one of its items so the pair can be a case in the strategy action's list,
 * and shows the item's text, or the strategy's text when there is no item.
 */
namespace BRIRETO.Clients.WinForms.Classes.Strategy.Management
{
    public class StrategyPair
    {
        public object Item;
        public readonly IOrderStrategy Strategy;
        public StrategyPair(IOrderStrategy strategy, object item)
        {
            Strategy = strategy;
            Item = item;
        }

        public override string ToString()
        {
            return Item?.ToString() ?? Strategy.ToString();
        }

        public override bool Equals(object obj)
        {
            var other = obj as StrategyPair;
            // Both parts are compared by reference; hashing only Strategy is consistent because
            // equal pairs share it.
            return other != null && Strategy == other.Strategy && Item == other.Item;
        }

        public override int GetHashCode()
        {
            return Strategy.GetHashCode();
        }
    }
}
