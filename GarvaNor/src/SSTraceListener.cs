/*
 * Sends Trace and Debug output into a WinForms TextBox. Each Write or WriteLine adds a timestamp
 * prefix and appends the text, going through Invoke when the call comes from a thread other than
 * the text box's. With a null text box both methods do nothing, and errors while appending are
 * swallowed.
 */
using System.Diagnostics;
using System.Windows.Forms;
using System;

namespace GarvaNor
{
	public class SSTraceListener : TraceListener
	{
		TextBox _textBox = null;

		public SSTraceListener( TextBox ATextBox)
		{
			_textBox = ATextBox;
		}

		public override void Write(string AMessage)
		{
			try
			{
				string tmpMsg = string.Format("{0} {1}\n", DateTime.Now.ToString(DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.ffff")), AMessage);

				if (_textBox == null)
				{
					return;
				}

				if (_textBox.InvokeRequired)
				{
					// Invoke runs AppendText on the text box's thread and blocks until it is done.
					_textBox.Invoke(new AppendTextHandler(_textBox.AppendText), new object[] { tmpMsg });
				}
				else
				{
					_textBox.AppendText(tmpMsg);
				}
			}
			catch
			{

			}

		}

		public override void WriteLine(string AMessage)
		{
			string tmpMsg = string.Format("{0} {1}\r\n", DateTime.Now.ToString(DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss.ffff")), AMessage);

			if (_textBox == null) return;

			try
			{
				if (_textBox.InvokeRequired)
				{
					_textBox.Invoke(new AppendTextHandler(_textBox.AppendText), new object[] { tmpMsg });
				}
				else
				{
					_textBox.AppendText(tmpMsg);
				}
			}
			catch
			{
			}

		}

		/// <summary>
		/// Matches the signature of TextBox.AppendText so that Invoke can call it.
		/// </summary>
		delegate void AppendTextHandler(string AText);

	}
}
