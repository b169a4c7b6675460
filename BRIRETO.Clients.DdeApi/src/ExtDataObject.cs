/*
 * Clipboard data object that always offers CSV, alongside plain text or, with onlyCsv, as the only
 * format. The CSV payload is built only when it is read, as a UTF-8 stream. It carries the values
 * text, or the formulas text when Control is the only modifier held at that moment. Plain text
 * carries the values and is stored only when onlyCsv is false.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

// ReSharper disable once CheckNamespace
namespace BRIRETO.Clients.DdeApi
{
    internal sealed class ExtDataObject : DataObject
    {
        private readonly bool _onlyCsv;
        private readonly string _strFormulas;
        private readonly string _strValues;

        public ExtDataObject(string sFormulas, string sValues, bool onlyCsv)
        {
            _strFormulas = sFormulas;
            _strValues = sValues;
            _onlyCsv = onlyCsv;

            if (!onlyCsv)
            {
                SetData(DataFormats.StringFormat, _strValues);
            }
        }

        public override bool GetDataPresent(string format, bool autoconvert)
        {
            if (base.GetDataPresent(format, autoconvert))
            {
                return true;
            }

            // CSV is reported as present even though it is never stored, because GetData builds it
            // on request.
            return format == DataFormats.CommaSeparatedValue;
        }

        public override string[] GetFormats(bool autoConvert)
        {
            if (_onlyCsv)
            {
                return new[] { DataFormats.CommaSeparatedValue };
            }

            List<string> formatList = new List<string>(base.GetFormats(autoConvert));
            // Puts CSV ahead of the stored formats.
            formatList.Insert(0, DataFormats.CommaSeparatedValue);

            return formatList.ToArray();
        }

        public override object GetData(string format, bool autoConvert)
        {
            if (format == DataFormats.CommaSeparatedValue)
            {
                string data = _strValues;

                if (Control.ModifierKeys == Keys.Control)
                {
                    data = _strFormulas;
                }

                MemoryStream theStream = new MemoryStream(Encoding.UTF8.GetBytes(data));

                return theStream;
            }

            return base.GetData(format, autoConvert);
        }
    }
}
