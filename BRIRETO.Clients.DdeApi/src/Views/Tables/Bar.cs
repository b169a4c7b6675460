/*
 * Holds minute bars for one contract so that BarCell items can read them. Subscribe requests bars
 * from 93 days before today at the interval given to the constructor. Unsubscribe cancels that
 * subscription and resets it to None. ValidateParams requires the first and third DDE parameters
 * to be integers; otherwise it writes an error message into the value.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Clients.DdeApi.Classes;
using BRIRETO.Clients.DdeApi.Classes.Contract;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.DdeApi.Views.Tables
{
    public class Bar : ContractSubobject<BarCell>
    {
        /// <summary>
        /// BarCell reads this list from the end, so the last entry is index 0.
        /// </summary>
        public readonly List<BRIRETO.Api.Subscriptions.Bars.Bar> Bars = new List<BRIRETO.Api.Subscriptions.Bars.Bar>();
        protected internal Option<IBarSubscription> Subscription;
        private readonly TimeSpan _interval;

        public Bar(IContract contract, TimeSpan interval) : base(contract)
        {
            _interval = interval;
        }

        private ITalriTia Client => Global.Client;

        protected override BarCell Create(AdvisedValue value)
        {
            return new BarCell(this, value);
        }

        public override bool ValidateParams(AdvisedValue value)
        {
            // Params 0 and 2 are the minute count and bar index that BarCell parses. A failure
            // such as "abc" returns "Invalid argument: abc" as the cell's data.
            var res = ValidateParam(value.Params[0]);

            if (string.IsNullOrEmpty(res))
            {
                res = ValidateParam(value.Params[2]);
            }

            if (string.IsNullOrEmpty(res))
            {
                return base.ValidateParams(value);
            }

            value.Data = res;

            return false;
        }

        private static string ValidateParam(string paramValue)
        {
            return int.TryParse(paramValue, out _) == false ? "Invalid argument: " + paramValue : null;
        }

        protected override void Subscribe()
        {
            // The interval is truncated to whole minutes, e.g. 90 seconds requests 1-minute bars.
            Subscription = Optional(Client.Subscriptions.Bars.Subscribe(Contract.ID,
                Client.Subscriptions.Bars.Duration.Create(DateTime.Today.AddDays(-93)),
                Client.Subscriptions.Bars.Description.CreateMinutes((int) _interval.TotalMinutes)));
        }

        protected override void Unsubscribe()
        {
            Subscription.IfSome(subs =>
            {
                subs.Unsubscribe();
                Subscription = None;
            });
        }
    }
}
