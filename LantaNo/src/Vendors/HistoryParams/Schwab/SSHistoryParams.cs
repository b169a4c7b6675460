/*
 * Data shapes for a JSON history request: an action and a session id, plus parameters with
 * symbols, a start and an end each given as separate date and time strings, a bar count and client
 * identification. The names mirror the client-parameter shapes, and the separate namespaces keep
 * the same-named classes apart.
 */
using System;

namespace LantaNo.Vendors.HistoryParams.Schwab
  {
  public class Start
    {
    public string DT { get; set; }
    public string TM { get; set; }
    }

  public class End
    {
    public string DT { get; set; }
    public string TM { get; set; }
    }

  public class TRN
    {
    public int ID { get; set; }
    }

  public class SSHistoryParams
    {
    public string EntitlementID { get; set; }
    public string TrackingID { get; set; }
    public TRN TRN { get; set; }
    public string AppName { get; set; }
    public string AppVersion { get; set; }
    public string ChnlCd { get; set; }
    }

  public class Params
    {
    public string[] Symbols { get; set; }
    public Start Start { get; set; }
    public End End { get; set; }
    public int NumBars { get; set; }
    public SSHistoryParams ClientParams { get; set; }
    }

  public class RootObject
    {
    public string Action { get; set; }
    public string SessionId { get; set; }
    public Params Params { get; set; }
    }


  }
