namespace BRIRETO.Domain.Strategies.Properties
{
	/// <summary>The strategy descriptions (StrategyInfoResources.resx), keyed Description_{CompoundType}{StrategyType}.</summary>
	internal class StrategyInfoResources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		internal static global::System.Resources.ResourceManager ResourceManager =>
			resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager(
				"BRIRETO.Domain.Strategies.Properties.StrategyInfoResources", typeof(StrategyInfoResources).Assembly));
	}
}
