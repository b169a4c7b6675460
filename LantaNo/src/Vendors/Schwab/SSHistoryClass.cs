/*
 * Nested classes giving the shape of a history reply: RootObject holds scalar fields and an array
 * of BAR, and each BAR holds two strings, a long and four doubles. The Newtonsoft.Json import fits
 * filling them by property name. No code here fills or reads them.
 */
using Newtonsoft.Json;
using GarvaNor;

namespace LantaNo.Vendors.Schwab
{
    internal class SSHistoryClass
    {
        public class RootObject
        {
            public string S { get; set; }
            public long TI { get; set; }
            public string I { get; set; }
            public long TOT { get; set; }
            public long CUR { get; set; }
            public long NUMB { get; set; }
            public BAR[] BARS { get; set; }
            public string T { get; set; }
            public long TID { get; set; }
            public string TOPIC { get; set; }
        }

        public class BAR
        {
            public string D { get; set; }
            public string T { get; set; }
            public long V { get; set; }
            public double O { get; set; }
            public double H { get; set; }
            public double L { get; set; }
            public double C { get; set; }
        }
    }
}
