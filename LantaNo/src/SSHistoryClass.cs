/*
 * Describes one history result by feed, symbol, interval and file name, and renders it as
 * key=value text or JSON in the same style as SSDataClass.
 */
namespace LantaNo
{
    using Newtonsoft.Json;
    using System;
    using System.Linq;
    using System.Text;
    using static SSEnums;

    public class SSHistoryClass
    {
        public string Type { get; set; }
        public string Feed { get; set; }
        public string Symbol { get; set; }
        public string Interval { get; set; }
        public string Filename { get; set; }

        public SSHistoryClass()
        {
            // Type is fixed to the text "History", the member name of DataPacketType.History.
            Type = SSEnums.DataPacketType.History.ToString();
        }
        /// <summary>
        /// Writes only Type, Feed, Symbol and Filename, each followed by ASeparator, so Interval
        /// never appears here; null values print as empty.
        /// </summary>
        public string ToString(string ASeparator)
        {
            string SEP = ASeparator;
            StringBuilder S = new StringBuilder();

            S.Append("Type=" + Type + SEP);
            S.Append("Feed=" + Feed + SEP);
            S.Append("Symbol=" + Symbol + SEP);
            S.Append("Filename=" + Filename + SEP);

            return S.ToString();
        }      
        /// <summary>
        /// Unlike the text forms, Json includes Interval; an enum value outside the three cases
        /// returns an empty string.
        /// </summary>
        public string ToString(SSEnums.ToStringType AType)
        {
            string R = "";

            switch (AType)
            {
                case SSEnums.ToStringType.Pipe: R = ToString("|"); break;
                case SSEnums.ToStringType.CRLF: R = ToString("\r\n"); break;
                case SSEnums.ToStringType.Json: R = JsonConvert.SerializeObject(this); break;
            }

            return R;
        }
        public override string ToString()
        {
            return ToString("|");
        }
    }
}
