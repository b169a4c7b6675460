/*
 * Data shapes for a JSON request message carrying an action, a session id and parameters with a
 * symbol list and a client identification block whose TRN holds one integer ID.
 */
using System;

namespace LantaNo.Vendors.ClientParams.Schwab
  {
  public class RootObject
    {
    public string Action { get; set; }
    public string SessionId { get; set; }
    public Params Params { get; set; }
    }

  public class Params
    {
    public string[] Symbols { get; set; }
    public SSClientParams ClientParams { get; set; }
    }

  public class SSClientParams
    {
    public string EntitlementID { get; set; }
    public string TrackingID { get; set; }
    public string AppName { get; set; }
    public string AppVersion { get; set; }
    public string ChnlCd { get; set; }
    public TRN TRN { get; set; }
    }

  public class TRN
    {
    public int ID { get; set; }
    }
  }
