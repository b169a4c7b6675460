/*
 * Reads a list of strategies from XML whose child elements are named after strategy types. For
 * each child, the element name selects a time-series context, and the strategy is then
 * deserialized from that element's subtree. If deserialization fails, a fresh instance is created
 * with Running set to false. Elements with no matching context are skipped, and strategies that
 * can be neither deserialized nor created are left out, so the list can be shorter than the
 * element count.
 */
using System.Collections.Generic;
using System.Xml;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.WinForms.Storage;
using JetBrains.Annotations;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    internal class ReadStrategyXml : IReadStrategyXml
    {
        private readonly IGetStrategyContext _getStrategyContext;

        public ReadStrategyXml([NotNull] IGetStrategyContext getStrategyContext)
        {
            _getStrategyContext = getStrategyContext;
        }

        /// <summary>
        /// Expects the reader on the wrapper start element and leaves it past the matching end
        /// element.
        /// </summary>
        public IReadOnlyList<IStrategy> Read(XmlReader reader)
        {
            // The flag must be read before Read() moves the reader off the wrapper element.
            bool isEmptyElement = reader.IsEmptyElement;
            reader.Read();
            var strategies = new List<IStrategy>();
            // An empty wrapper such as <Strategies/> or the end of the input returns an empty
            // list.
            if (isEmptyElement || reader.NodeType == XmlNodeType.None)
                return strategies;

            // Each pass must move the reader past one child element, or the loop would never reach
            // the end element.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                // The element name selects the context; when none is found, the None branch calls
                // reader.Skip to jump past the whole element.
                var strategyContext = _getStrategyContext.GetByTypeName(reader.Name);
                var subtree = reader.ReadSubtree();
                strategyContext.Match(context =>
                                      {
                                          GetValue(context, subtree)
                                             .IfSome(s =>
                                                     {
                                                         strategies.Add(s);
                                                     });
                                          // Closing the subtree reader leaves the outer reader on
                                          // the child's end tag, and the Read that follows moves
                                          // it to the next sibling.
                                          subtree.Close();
                                          reader.Read();
                                      }, reader.Skip);
            }

            // Consumes the wrapper's end element.
            reader.Read();
            return strategies;
        }

        /// <summary>
        /// Tries the serializer for the context's series type first, then a default instance, and
        /// swallows any exception from either step.
        /// </summary>
        private Option<IStrategy> GetValue(TimeSeriesContext context, XmlReader subtree)
        {
            try
            {
                return Some(Serializer.Get(context.TimeSeriesType)
                                      .Deserialize(subtree) as IStrategy);
            }
            catch
            {
                // Ignore.
            }
            try
            {
                var strategy = context.CreateInstance() as IStrategy;
                // A strategy created this way is marked as not running, since its saved settings
                // could not be restored.
                strategy.Running = false;
                return Some(strategy);
            }
            catch
            {
                // Ignore
            }
            // Reached only when both deserialization and instance creation threw.
            return None;
        }
    }
}
