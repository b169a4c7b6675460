/*
 * Registers message layers, allowing one per concrete type, and after each addition rewires all of
 * them into a single chain ordered by Priority.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Internal.Layers;

namespace BRIRETO.Api.Impl.Layers {
    internal class LayerStore : IAddLayer {
        private readonly IList<MessageLayer> _layers = new List<MessageLayer>();

        public void Add(MessageLayer newLayer) {
            var name = newLayer.GetType().AssemblyQualifiedName;
            if (_layers.Any(layer => layer.GetType().AssemblyQualifiedName == name))
                throw new System.InvalidOperationException("Layer " + name + " already exists");
            _layers.Add(newLayer);
            CombineLayers(_layers.ToList());
        }

        private void CombineLayers(IReadOnlyList<MessageLayer> layers) {
            // The lowest priority comes first, and each layer's upstream is the next higher one.
            // For example, priorities 1, 5 and int.MaxValue link 1 to 5 to int.MaxValue, leaving
            // both ends null. Every link is reset first so old pairings do not survive.
            var byPriority = layers.OrderBy(l => l.Priority).ToList();

            foreach (var layer in layers) {
                layer.UpstreamLayer = null;
                layer.DownstreamLayer = null;
            }
            for (int i = 0; i < byPriority.Count - 1; i++) {
                var current = byPriority[i];
                var upstream = current.UpstreamLayer = byPriority[i + 1];
                upstream.DownstreamLayer = current;
            }
        }
    }
}
