/*
 * Buffers received strategy link messages per strategy ID until something takes them. Add relies
 * on CreatingDictionary building a fresh list from its factory for an ID not yet present. Take
 * hands over the whole list and drops the key, so each buffered message is returned only once.
 */
using System.Collections.Generic;
using BRIRETO.Api.Msgs.Order.Received.Strategies;
using BRIRETO.Api.Strategies;
using BRIRETO.Collections.Dictionaries;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Strategies.State
{
    internal class PendingStrategyLinksStore : IPendingStrategyLinks
    {
        private readonly CreatingDictionary<StrategyID, List<StrategyLinkMsg>> _pendingLinks =
            new CreatingDictionary<StrategyID, List<StrategyLinkMsg>>(
                x => new List<StrategyLinkMsg>()
            );

        public IReadOnlyList<StrategyLinkMsg> Take(StrategyID strategyID)
        {
            var list = _pendingLinks.Lookup(strategyID);
            // The entry is removed only when it was found; the list already looked up is still
            // returned.
            list = list.Do(_ => _pendingLinks.Remove(strategyID));
            // An ID with nothing buffered yields a new empty list, not null.
            return list.IfNone(new List<StrategyLinkMsg>());
        }

        public void Add(StrategyLinkMsg linkMsg)
        {
            _pendingLinks[StrategyID.Create(linkMsg.StrategyID)].Add(linkMsg);
        }

        public bool ContainsKey(StrategyID strategyID)
        {
            return _pendingLinks.ContainsKey(strategyID);
        }
    }
}
