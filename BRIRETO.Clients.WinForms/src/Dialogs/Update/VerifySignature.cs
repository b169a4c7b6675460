/*
 * Checks a file's embedded signature and throws to reject it. Returning normally means the caller
 * may proceed.
 */
using System;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public class VerifySignature : IVerifySignature
    {
        public void Verify(string fileName)
        {
            var result = WinVerifyTrustResult.ActionUnknown;
            // If the check itself throws, result stays ActionUnknown and falls through to the user
            // prompt instead of being rejected.
            try
            {
                result = WinTrust.VerifyEmbeddedSignature(fileName);
            }
            catch
            {
            }
            if (result == WinVerifyTrustResult.Success)
            {
                return;
            }
            // Untrusted or unsigned files are rejected outright. Any other result asks the user,
            // and only a declined prompt throws.
            if (result == WinVerifyTrustResult.SubjectNotTrusted || result == WinVerifyTrustResult.NotSigned)
            {
                throw new Exception("Digital signature is not valid");
            }
            var message = Resources.Localize("We are unable to check downloaded file digital signature, are you sure you want to continue?");
            var title = Resources.Localize("Digital signature check failed");
            var confirmed = MessageDialog.Confirm(OwnerStyle.MainForm, message, title, true);
            if (!confirmed)
            {
                throw new Exception("Digital signature check failed");
            }
        }
    }
}
