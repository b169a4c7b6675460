namespace BRIRETO.Clients.WinForms.Dialogs.ContinuousContractRules
{
    /// <summary>
    /// The standard spot based splicing rule calculated using front month and second month contracts depend on the days from front month
    /// </summary>
    public class SpotMonthSplicingRule : ISplicingRule
    {
        public SpotMonthSplicingRule(int deltaDays)
        {
            DeltaDays = deltaDays;
        }

        public int DeltaDays { get; }
    }
}
