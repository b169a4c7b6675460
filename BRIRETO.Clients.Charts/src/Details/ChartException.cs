/*
 * Exception types for chart failures. ChartException carries the chart dump file path through
 * ExceptionWithAttachment, and ChartNullReferenceException adds the entries of its Data dictionary
 * to its message text.
 */
using System;
using System.Collections;
using System.Text;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Details
{

    /// <summary>An exception that names a file (a dump of the state) to go with its report.</summary>
    internal class ExceptionWithAttachment : Exception
    {
        public ExceptionWithAttachment(string message, string attachmentPath, Exception innerException)
            : base(message, innerException)
        {
            AttachmentPath = attachmentPath;
        }

        public string AttachmentPath { get; }
    }

    internal class ChartException : ExceptionWithAttachment
    {
        /// <summary>
        /// The attachment path is read from ChartControl.ChartDumpFile when the exception is
        /// created.
        /// </summary>
        public ChartException(string Message, Exception InnerException)
            : base(Message, ChartControl.ChartDumpFile, InnerException)
        {
        }
    }

    internal class ChartNullReferenceException : NullReferenceException
    {
        public ChartNullReferenceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Appends each Data entry as a tab-indented "key: value;" line, printing "null" for
        /// missing values, after the base message and a "Dictionary:" header.
        /// </summary>
        public override string Message
        {
            get
            {
                var sb = new StringBuilder(base.Message);
                sb.AppendLine();
                sb.AppendLine("Dictionary:");
                var dictionary = Data;
                if (dictionary != null)
                {
                    foreach (DictionaryEntry item in dictionary)
                    {
                        sb.AppendFormat("\t{0}: {1};", item.Key, item.Value ?? "null");
                        sb.AppendLine();
                    }
                }
                return sb.ToString();
            }
        }
    }
}
