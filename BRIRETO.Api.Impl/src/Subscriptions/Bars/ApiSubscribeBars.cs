/*
 * Turns a bar request for a contract ID into a registered bar subscription, or reports why it
 * cannot. Both Subscribe and Validate resolve the contract, build the subscription through
 * ICreateSubscription and run ValidateBarSubscription. Only Subscribe goes on to register it with
 * ISubscribe.
 */
namespace BRIRETO.Api.Impl.Subscriptions.Bars {
using System.Collections.Generic;
using System.Linq;
using Api.Contracts;
using Api.Exceptions;
using Api.Impl.Contracts;
using Api.Impl.Utils;
using Api.Subscriptions;
using Api.Subscriptions.Bars;

internal class ApiSubscribeBars : IApiSubscribeBars {
  readonly ISubscribe            _subscribe;
  readonly ICreateSubscription   _createSubscription;
  readonly IContracts            _contracts;

  public ApiSubscribeBars(ISubscribe            subscribe,
                          ICreateSubscription   createSubscription,
                          IContracts            contracts) {
    _subscribe = subscribe;
    _createSubscription = createSubscription;
    _contracts = contracts;
  }

  public IBarSubscription Subscribe(ContractID         contractID,
                                    Duration           duration,
                                    BarDescription     description) =>
      _contracts.Get(contractID)
                .Match(contract => {
                  var subs = _createSubscription.CreateBar(contract, duration, description);
                  // Validation runs before registration, so an invalid request throws GFException
                  // with all messages joined by "; " and never reaches ISubscribe.
                  ValidateBarSubscription.Validate(subs)
                                         .IfAny(errors => {
                                           throw new GFException("Invalid subscription: " +
                                                                 string.Join("; ", errors.ToArray()));
                                         });
                  _subscribe.Subscribe(subs);
                  return (IBarSubscription) subs.ToClient();
                },
                       () => { throw new GFException($"Contract not found: {contractID}"); });

  public IReadOnlyList<string> Validate(ContractID         contractID,
                                        Duration           duration,
                                        BarDescription     description) =>
      _contracts.Get(contractID)
                .Match(contract => ValidateBarSubscription.Validate(_createSubscription
                                                                        .CreateBar(contract, duration, description)),
                       () => $"Contract not found: {contractID}".Yield())
                .ToList();
}
}
