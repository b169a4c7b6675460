/*
 * Event data with no payload; it only signals that a configuration change occurred.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Users
{
    public sealed class ConfigChangedEventArgs: GFApiEventArgs
    {
        public ConfigChangedEventArgs()
        {
        }
    }
}
