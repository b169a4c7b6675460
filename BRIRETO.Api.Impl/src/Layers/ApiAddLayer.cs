/*
 * Checks that a message interception layer is not null, logs its type under the Application
 * category, then passes it to the underlying IAddLayer.
 */
using System;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Internal.Layers;

namespace BRIRETO.Api.Impl.Layers
{
    class ApiAddLayer : IApiAddLayer
    {
        readonly IAddLayer _addLayer;
        readonly IApiLog _log;

        public ApiAddLayer(IAddLayer addLayer, IApiLog log)
        {
            _addLayer = addLayer;
            _log = log;
        }
        
        public void AddLayer(MessageLayer layer)
        {
            // Checked first because the log call reads layer.GetType().
            if (layer == null)
            {
                throw new ArgumentNullException(nameof(layer));
            }

            _log.LogApp("Message interception layer added: {0}", layer.GetType());
            
            _addLayer.Add(layer);
        }
    }
}
