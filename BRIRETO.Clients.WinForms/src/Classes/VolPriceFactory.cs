/*
 * Builds a VolPrice from two zero values and default(DateTime), which equals DateTime.MinValue;
 * each call constructs a new instance.
 */
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Subscriptions.Price;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Classes
{
    public static class VolPriceFactory
    {
        public static VolPrice CreateNull()
            => new VolPrice(0, 0.0, default(DateTime));
    }

}
