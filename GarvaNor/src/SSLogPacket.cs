/*
 * Holds one log entry: its time, log type, sender, application, tag and message as raw bytes.
 */
using System;

namespace GarvaNor
{
	public class SSLogPacket
	{
		public DateTime Time
		{
			get;
			set;
		}

		public SSLibrary.LogType Type
		{
			get;
			set;
		}

		public string Sender
		{
			get;
			set;
		}

		public byte[] Message
		{
			get;
			set;
		}

		public string Application
		{
			get;
			set;
		}

		public string Tag
		{
			get;
			set;
		}



	}//end class
}
