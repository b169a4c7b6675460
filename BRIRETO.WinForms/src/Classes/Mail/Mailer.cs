/*
 * Sends one plain-text message over SMTP to a recipient group taken from MailSettings. SendAsync
 * holds a one-slot semaphore, so each Mailer runs one send at a time. It resolves the recipients,
 * then SeparateContacts splits them into e-mail and SMS gateway lists. SmtpSend is called once per
 * list; the SMS list gets the subject as its body and no attachments. The result is true if either
 * send succeeded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace BRIRETO.WinForms.Classes.Mail
{
	public class Mailer {
		private readonly string _sourceName;
		private readonly SemaphoreSlim _mailerSemaphore = new SemaphoreSlim(1, 1);

		public Mailer(string sourceName = null)
		{
			// When no source name is given, the machine's host name is appended to every subject.
			_sourceName = sourceName ?? IPGlobalProperties.GetIPGlobalProperties().HostName;
		}

		public async Task<bool> SendAsync(MailSettings settings, string subject, string message, string groupName, List<string> attachments)
		{
			try
			{
				await _mailerSemaphore.WaitAsync();
				if (settings.SendMail == false || string.IsNullOrEmpty(settings.Sender))
					return false;
				var group = settings.Groups.Find(_group => _group.Name==groupName);
				var emails = new List<string>();
				var smss = new List<string>();
				// An unknown groupName that looks like an e-mail address becomes the only
				// recipient. An empty or unmatched name falls back to the first group, and an
				// exception is thrown if there are no groups at all.
				if (group == null && !string.IsNullOrEmpty(groupName) && IsValidEmail(groupName))
					emails.Add(groupName);
				else
				{
					if (group == null)
					{
						if (settings.Groups.Count == 0)
							throw new Exception("No groups for TO: field");
						group = settings.Groups[0];
						if (group == null)
							return false;
					}
					SeparateContacts(group.Addresses, emails, smss);
				}
				if (!string.IsNullOrEmpty(_sourceName))
				{
					subject += " (" + _sourceName + ")";
				}
				bool mailSent = await SmtpSend(settings, subject, message, emails, attachments);
				// The two sends run one after another while the semaphore is held. If only one
				// contact list is non-empty, the other call returns false without connecting.
				bool smsSent = await SmtpSend(settings, subject, subject, smss, null);
				return mailSent || smsSent;
			}
			finally
			{
				_mailerSemaphore.Release();
			}
		}

		private async Task<bool> SmtpSend(MailSettings settings, string subject, string message, List<string> contracts, List<string> attachments)
		{
			if (contracts.Count == 0)
				return false;
			// The first contact is the To address and the rest are added as CC. A malformed
			// address throws outside the inner try, so the exception propagates out of SendAsync
			// after the finally block releases the semaphore.
			using (var mail = new MailMessage(settings.Sender, contracts[0], subject, message) { IsBodyHtml = false })
			{
				foreach (var contract in contracts.Skip(1))
				{
					mail.CC.Add(new MailAddress(contract));
				}
				// Attachment paths that are empty or not found on disk are skipped.
				foreach (var attachment in attachments.NotNull().Where(attachment => !String.IsNullOrEmpty(attachment) && File.Exists(attachment)))
				{
					mail.Attachments.Add(new Attachment(attachment));
				}
				using (var client = new SmtpClient(settings.SmtpHost, settings.SmtpPort)
				{
					DeliveryMethod = SmtpDeliveryMethod.Network,
					EnableSsl = settings.SSL
				})
				{
					// Credentials are attached only when UseAuth is set and Un is non-empty.
					if (!string.IsNullOrEmpty(settings.Un) && settings.UseAuth)
					{
						client.Credentials = new MyCredentials(settings);
					}
					try
					{
						await client.SendMailAsync(mail);
					}
					catch
					{
						return false;
					}
				}
			}
			return true;
		}

		private void SeparateContacts(string contactsString, List<string> emails, List<string> sms)
		{
			// Contacts may be separated by ';', ',' or newlines, and each is lowercased and
			// trimmed. For example, "sms:123; 456" yields "sms:123" and "456".
			var contacts = contactsString.Split(new[] { ';', ',', '\n' }).Select(contact => contact.ToLower().Trim()).Where(contact => !string.IsNullOrEmpty(contact));
			foreach (var contact in contacts)
			{
				long number;
				// An entry with an "sms:" prefix, or one made only of digits, goes to the SMS
				// list. Without an '@' it expands into five gateway addresses, one of them with a
				// leading "1". With an '@' it is kept as it is.
				if (contact.StartsWith("sms:") || long.TryParse(contact, out number))
				{
					var s = contact.Replace("sms:", "");
					if (s.IndexOf('@') == -1)
					{
						sms.Add(s + "@tmomail.net");
						sms.Add(s + "@vtext.com");
						sms.Add(s + "@messaging.sprintpcs.com");
						sms.Add("1" + s + "@mobile.mycingular.com");
						sms.Add(s + "@alltelmessage.com");
					}
					else
					{
						sms.Add(s);
					}
				}
				else
				{
					emails.Add(contact);
				}
			}
		}

		private bool IsValidEmail(string strIn)
		{
			// The pattern expects a local part of word characters, '-' or '.', then '@'. The
			// domain is either a bracketed three-part numeric prefix or dotted labels, ending in
			// 2+ letters or 1–3 digits and an optional ']'.
			return Regex.IsMatch(strIn, @"^([\w-\.]+)@((\[[0-9]{1,3}" + @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,}" + @"|[0-9]{1,3})(\]?)$");
		}

		private class MyCredentials : ICredentialsByHost
		{
			private readonly MailSettings _settings;
			public MyCredentials(MailSettings settings)
			{
				_settings = settings;
			}

			public NetworkCredential GetCredential(string host, int port, string authenticationType)
			{
				// A credential is returned only for the LOGIN mechanism; any other type gets null.
				// Pwd is decoded again on each call.
				return authenticationType.ToLower() != "login" ? null : new NetworkCredential(_settings.Un, _settings.Pwd);
			}
		}
	}
}
