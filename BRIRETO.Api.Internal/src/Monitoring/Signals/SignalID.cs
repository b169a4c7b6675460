using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Internal.Monitoring.Signals {

    public class SignalID : ID<SignalID> {

        public SignalID(int id) : base(id) {}

        /// <summary>
        /// Convenience method to create a new ID just from a simple integer.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static SignalID Create(int id) => new SignalID(id);

    }

}
