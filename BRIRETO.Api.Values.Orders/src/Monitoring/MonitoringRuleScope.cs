namespace BRIRETO.Api.Values.Monitoring
{
    public enum MonitoringRuleScope
    {
        AnyAccount,
        AnyTrader,
        SelectedAccounts
    }
}
