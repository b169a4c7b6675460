/*
 * Turns a version string into a System.Version after first passing it through the injected
 * converter.
 */
using System;
using BRIRETO.Clients.WinForms.Dialogs.Update;

namespace BRIRETO.Clients.WinForms.Dialogs.Rollbacks
{
    public class CreateVersion : ICreateVersion
    {
        private readonly IConvertVersion _convertVersion;

        public CreateVersion(IConvertVersion convertVersion)
        {
            _convertVersion = convertVersion;
        }
        
        public Version Create(string stringVersion)
        {
            try
            {
                return new Version(_convertVersion.Convert(stringVersion));
            }
            catch (Exception)
            {
                // Any failure, from the converter or from the Version parser, becomes null, so
                // callers must check for it.
                return null;
            }
        }
    }
}
