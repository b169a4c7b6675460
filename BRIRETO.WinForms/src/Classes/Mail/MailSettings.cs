/*
 * Holds XML-serialized mail delivery settings and named recipient groups. The Pwd property is
 * never stored directly: it is written through CryptedPwd as Base64 text and decoded on every
 * read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BRIRETO.WinForms.Classes.Mail
{
	[XmlSerializable]
	public class MailGroup
	{
		public string Name = String.Empty;
		public string Addresses = String.Empty;
	}

	[XmlSerializable]
	public class MailSettings
	{
		public bool SendMail = true;
		public string Sender = "me@mydomain.com";
		public string Un = String.Empty;
		public string CryptedPwd = String.Empty;
		public string SmtpHost = "smtp.mydomain.com";
		public int SmtpPort = 25;
		public bool UseAuth = false;
		public bool SSL = false;
		public List<MailGroup> Groups = new List<MailGroup>();

		[XmlIgnore]
		public string Pwd
		{
			get { return this.Decode(this.CryptedPwd); }
			set { this.CryptedPwd = this.Encode(value); }
		}
		
		private string Decode(string encoded)
		{
			var retVal = String.Empty;
			// Decode throws FormatException from Convert.FromBase64String if CryptedPwd is not
			// valid Base64. An empty CryptedPwd decodes to an empty Pwd.
			var bytes = Convert.FromBase64String(encoded);
			for (var i = 0; i < bytes.Length; i++) { retVal += ((char)bytes[i]).ToString(); }
			return retVal;
		}

		private string Encode(string raw)
		{
			var abytes = new byte[raw.Length];
			// Each char is cast to a single byte, so only its low 8 bits are kept. For example,
			// char 0x0141 is stored as 0x41 and reads back as 'A'.
			for (var i = 0; i < raw.Length; i++) { abytes[i] = (byte)raw[i]; }
			return Convert.ToBase64String(abytes);
		}

		public MailSettings Clone()
		{
			return Tools.Clone(this);
		}

	}
}
