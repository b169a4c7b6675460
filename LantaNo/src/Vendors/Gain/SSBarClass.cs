/*
 * Plain holder for one price bar: open, high, low, close, volume, and one timestamp kept in both
 * UTC and local time.
 */
using System;

namespace LantaNo.Vendors.Gain
{
   public class SSBarClass
   {
      public double Open;
      public double High;
      public double Low;
      public double Close;
      public ulong Volume;
      public DateTime UTCTime;
      public DateTime LocalTime;
   }


}
