/*
 * Mutable pair of a Reject flag and a Reason string, with no behavior of its own.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class OrderProcessingEventArg
    {
        public bool Reject { get; set; }
        public string Reason { get; set; }
    }
}
