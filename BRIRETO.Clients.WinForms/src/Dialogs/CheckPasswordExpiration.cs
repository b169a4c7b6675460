/*
 * Decides whether to warn the current user that their password is about to expire or has already
 * expired. The warning window comes from client properties, and a reminder time kept in the config
 * limits the prompt to once a day.
 */
using BRIRETO.Api;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs.Messages;
using BRIRETO.Api.Users;
using System;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class CheckPasswordExpiration : ICheckPasswordExpiration
    {
        private const int DefaultPasswordExpirationWarningDays = 7;
        private const double ReminderFrequencyDays = 1;

        public void Check(ITalriTia client, GlobalConfig config)
        {
            Optional(client.Connection.Aggregate.CurrentUser).IfSome(currentUser =>
            {
                DateTime passwordExpirationDate = currentUser.PasswordExpirationDate;

                if (passwordExpirationDate == DateTime.MinValue)
                    return;

                var warningDays = GetPasswordExpirationWarningDays(client);

                // The cast truncates toward zero, so 6.7 days left gives 6, and 0.5 days left
                // gives 0, which falls through to the expired message below.
                var daysUntilPasswordExpiration = (int) (passwordExpirationDate - DateTime.UtcNow).TotalDays;

                if (daysUntilPasswordExpiration > warningDays)
                    return;

                if ((config.LastPasswordExpiredReminderTime.AddDays(ReminderFrequencyDays) >= DateTime.Now))
                    return;

                // Stamped before either message is shown, so the one-day wait starts now.
                config.LastPasswordExpiredReminderTime = DateTime.Now;

                if (daysUntilPasswordExpiration >= 1)
                {
                    PasswordExpiration.ShowAboutToExpire(currentUser, daysUntilPasswordExpiration);
                }
                else
                {
                    PasswordExpiration.ShowExpiredMessage(currentUser);
                }
            });
        }

        /// <summary>
        /// Uses 7 days when ParseInt yields no value for the property.
        /// </summary>
        private int GetPasswordExpirationWarningDays(ITalriTia client) =>
            client.Properties.ParseInt("PasswordExpirationWarningDays").IfNone(DefaultPasswordExpirationWarningDays);
    }
}
