/*
 * Contract for a vendor adapter, covering connection, login, quotes, history, subscriptions, a
 * timer hook and cleanup.
 */
namespace LantaNo.Vendors
{
    public interface IVendorInterface
    {
        SSEnums.Vendors Vendor { get; }
        string Status();
        void Connect(string[] AList);
        void Disconnect();
        void Subscribe(string ASymbol);
        void Unsubscribe(string ASymbol);
        void RequestHistory(string[] AList);
        void Login(string[] AList);
        void LogIt(string ASender, string AMessage);
        void Save(string[] AList);
        void TimerUpdate();
        void GetQuotes();
        /// <summary>
        /// Dispose is declared here directly, so implementing this interface alone does not allow a
        /// using statement.
        /// </summary>
        void Dispose();
    }
}
