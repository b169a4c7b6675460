/*
 * Three trigger price sources, Last, Bid and Ask, numbered 0 to 2.
 */
namespace BRIRETO.Clients.WinForms.Values
{
    public enum TriggerType
    {
        Last,
        Bid,
        Ask,
    }
}
