/*
 * Holds the fields of one JSON message like the sample above; property names equal the JSON keys,
 * case included, so a name-matching deserializer fills them without attributes, and keys absent
 * from a message keep their defaults.
 */
using System.Linq;
using System.Windows.Forms;

//Json Received from some of the MQTT Messages
// {"ev":"Q","sym":"KBSTU","x":18,"i":"160","z":3,"p":16.81,"s":200,
// "c":[41],"t":1681850195966,"q":26500030835}
//
// ev         event type

namespace LantaNo.Vendors.Polygon
{
   public class TradePacket
   {
      public string ev { get; set; }
      public string sym { get; set; }
      public int     x   { get; set; }
      public string i { get; set; }
      public int z { get; set; }
      public double p { get; set; }
      public int s { get; set; }
      public int[] c  { get; set; }
      public long t { get; set; }
      public long q { get; set; }
      public long trfi { get; set; }
      public long trft { get; set; }
   }
}
