using System.Collections.Generic;
using System.Windows.Forms;

//Temporary Note
// {
//    Results [{ o,   Open
//               h,   High
//               l,   Low
//               c,   Close
//               v,   Volume   
//               t,   Epoch in miliseconds
//               otc, null
//               vw   VWAP 
//             }
//            ]
//
// }
//
//  Polygon Custom Bars
//  https://api.polygon.io//v2/aggs/ticker/AAPL/range/1/day/2023-01-09/2024-01-09?adjusted=true&sort=asc&limit=5000&apiKey=YOUR_API_KEY
//  {
//       "ticker":"AAPL",
//       "queryCount":2,
//       "resultsCount":2,
//       "adjusted":true,
//       "results":
//          [
//             {
//                 "v":1.3598119E8,
//                 "vw":155.0129,
//                 "o":152.34,
//                 "c":153.91,
//                 "h":156.14,
//                 "l":152.12,
//                 "t":1684821600000,
//                 "n":1
//              },
//              {
//                 "v":1.26374042E8,"vw":147.2253,"o":154.23,"c":152.75,"h":154.28,"l":145.06,"t":1684908000000,"n":1}
//              ],
//       "status":"OK","request_id":"17b7c8fc1247b8be4fb344c71edfdad3","count":2}  

namespace LantaNo.Vendors.Polygon.History
{
   public class PolygonHistoryClass
   {
      public string ticker { get; set; }
      public int queryCount { get; set; }
      public int resultsCount { get; set; }
      public bool adjusted { get; set; }
      public List<Result> results { get; set; }
      public string status { get; set; }
      public string request_id { get; set; }
      public int count { get; set; }
      public string next_url { get; set; }

      public class Result
      {
         public double o { get; set; }   // Open
         public double h { get; set; }   // High
         public double l { get; set; }   // Low
         public double c { get; set; }   // Close   
         public double v { get; set; }   // Volume
         public long t { get; set; }   // Epoch in milliseconds
         public bool otc { get; set; }
         public double n { get; set; }
         public double vw { get; set; }   // VWAP
      }
   }
}
