using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Connection.Status;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Execution.OrderQueries;
using BRIRETO.Api.Execution.Orders.Trades;
using BRIRETO.Api.Execution.Types;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Positions.PnL;
using BRIRETO.Api.Positions.PnL.AccountHierarchy;
using BRIRETO.Api.Processes.Monitors.States;
using BRIRETO.Api.Processes.Monitors.WhereConditions.Attributes;
using BRIRETO.Api.Processes.Monitors.WhereConditions.Attributes.Fields;
using BRIRETO.Api.SubmitStrategy.Types;
using BRIRETO.Api.Subscriptions.Price;
using BRIRETO.Clients.WinForms.Extentions;
using BRIRETO.Domain.Orders.Statuses.Open;
using BRIRETO.Domain.Orders.Trades;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using static BRIRETO.Api.Execution.Types.ExecutionServerResponses;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Classes
{
    public static class VolPriceFactory
    {
        public static VolPrice CreateNull()
            => new VolPrice(0, 0.0, default(DateTime));
    }

}
