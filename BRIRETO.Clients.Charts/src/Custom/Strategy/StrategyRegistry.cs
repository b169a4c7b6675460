/*
 * Keeps strategy contexts keyed by strategy attribute name and answers lookups by name, type name
 * and assembly. Registration accepts only strategy contexts whose assembly location resolves to a
 * CI ref, and otherwise deletes that assembly file. Registering an existing name replaces the
 * entry and raises the rebuilt event only when the assembly location matches. With a different
 * location the old entry stays.
 */
using System.Collections.Generic;

using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.TimeSeries;

using LanguageExt;

using System.IO;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    internal class StrategyRegistry : IRegisterStrategy,
                                      IGetStrategyContext,
                                      IGetStrategyNames,
                                      IIsStrategyAvailable,
                                      IGetStrategyCiRef
    {
        private readonly IRaiseStrategyRebuiltEvent _raiseStrategyRebuiltEvent;
        private readonly IGetCiRefs                 _getCiRefs;
        private readonly IFindCiRef                 _findCiRef;

        /// <summary>
        /// Registered contexts keyed by StrategyAttributeName; Replace keeps one entry per name.
        /// </summary>
        private readonly BRIRETO.Collections.Lists.SafeSortedList<string, TimeSeriesContext> _strategies =
            new BRIRETO.Collections.Lists.SafeSortedList<string, TimeSeriesContext>();

        public StrategyRegistry(IRaiseStrategyRebuiltEvent raiseStrategyRebuiltEvent, IGetCiRefs getCiRefs,
                                IFindCiRef findCiRef)
        {
            _raiseStrategyRebuiltEvent = raiseStrategyRebuiltEvent;
            _getCiRefs                 = getCiRefs;
            _findCiRef                 = findCiRef;
        }

        #region IRegisterStrategy

        /// <summary>
        /// Non-strategy contexts are ignored.
        /// </summary>
        public void Register(TimeSeriesContext timeSeriesContext)
        {
            if (timeSeriesContext.IsStrategy == false)
            {
                return;
            }
            
            string strategyAssemblyLocation = timeSeriesContext.AssemblyLocation;

            // A resolved CI ref adds or replaces the entry; an unresolved one deletes the assembly
            // file and registers nothing.
            _findCiRef.Find(strategyAssemblyLocation).Match(_ =>
            {
                Option<TimeSeriesContext> strategies = _strategies.Lookup(timeSeriesContext.StrategyAttributeName);

                strategies.Match(oldContext => { Replace(oldContext, timeSeriesContext); },
                                 () =>
                                 {
                                     _strategies.Add(timeSeriesContext.StrategyAttributeName, timeSeriesContext);
                                 });}, () =>
                                 {
                                     File.Delete(strategyAssemblyLocation);
                                 });
        }

        #endregion

        #region IGetStrategyNames

        public IReadOnlyList<string> Get()
        {
            return _strategies.Keys;
        }

        #endregion

        #region IIsStrategyAvailable

        /// <summary>
        /// True when the name is registered.
        /// </summary>
        public bool Get(string strategyName)
        {
            return _strategies.Lookup(strategyName).IsSome;
        }

        #endregion

        #region IGetStrategyContext

        /// <summary>
        /// Searches the values for the first context with this type name; None if none matches.
        /// </summary>
        public Option<TimeSeriesContext> GetByTypeName(string typeName)
        {
            return _strategies.LockedValues.Find(context => context.TypeName == typeName);
        }

        public Option<TimeSeriesContext> GetByStrategyName(string strategyName)
        {
            return _strategies.Lookup(strategyName);
        }

        public Option<TimeSeriesContext> Get(IStrategy strategy)
        {
            return GetByStrategyName(strategy.Name);
        }

        #endregion

        #region IGetStrategyCiRef

        /// <summary>
        /// Finds the CIRef whose bin path equals the strategy's assembly location, compared after
        /// ToLower. It returns None when the name is unregistered or no ref matches.
        /// </summary>
        Option<CIRef> IGetStrategyCiRef.Get(string strategyName)
        {
            return _strategies.Lookup(strategyName).Bind(registeredType =>
                                                         {
                                                             return _getCiRefs.Get().Find(ciRef =>
                                                             {
                                                                 return ciRef.BinFilePath.ToLower() == registeredType.AssemblyLocation.ToLower();
                                                             });
                                                         });
        }

        #endregion

        /// <summary>
        /// A context from a different assembly location is ignored. Otherwise the entry is removed
        /// and re-added under the new context's name, then subscribers get both contexts.
        /// </summary>
        private void Replace(
            TimeSeriesContext oldContext,
            TimeSeriesContext newContext)
        {
            if (oldContext.AssemblyLocation != newContext.AssemblyLocation)
            {
                return;
            }

            _strategies.Remove(oldContext.StrategyAttributeName);

            _strategies.Add(newContext.StrategyAttributeName, newContext);

            _raiseStrategyRebuiltEvent.Raise(oldContext, newContext);
        }
    }
}
