/*
 * Holds one feed message and formats it either as key=value pairs joined by a chosen separator or
 * as JSON through Newtonsoft. Type defaults to the Message packet type, and callers fill the other
 * properties before formatting. Each member logs exceptions through MainForm.Log and swallows
 * them, so formatting returns an empty string on failure.
 */
using Newtonsoft.Json;
using System;
using System.Reflection;
using System.Text;
using GarvaNor;

namespace LantaNo
{
  class SSMessageClass
  {
    public string Name { get; private set; } = "SSMessageClass";
    public string Feed { get; set; }
    public string Type { get; set; }
    public string Caller { get; set; }
    public string Message { get; set; }
    public string Header { get; set; }
    public string Body { get; set; }

    public SSMessageClass()
    {
      try
      {
        Type = SSEnums.DataPacketType.Message.ToString();
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>
    /// Every pair is followed by the separator, including the last, and null properties print as
    /// nothing. For example, with "|" and only Feed set to X, the result is
    /// "Feed=X|Type=Message|Caller=|Header=|Message=|Body=|". Name is not included.
    /// </summary>
    public string ToString(string ASeparator)
    {
      string ret = string.Empty;

      try
      {
        string separator = ASeparator;
        StringBuilder builder = new StringBuilder();

        builder.Append("Feed=" + this.Feed + separator);
        builder.Append("Type=" + this.Type + separator);
        builder.Append("Caller=" + this.Caller + separator);
        builder.Append("Header=" + this.Header + separator);
        builder.Append("Message=" + this.Message + separator);
        builder.Append("Body=" + this.Body + separator);

        ret = builder.ToString();
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }

      return ret;
    }

    /// <summary>
    /// A ToStringType value other than Pipe, CRLF or Json leaves the result empty. Json serializes
    /// the public properties, including Name.
    /// </summary>
    public string ToString(SSEnums.ToStringType AType)
    {
      string ret = "";

      try
      {
        switch (AType)
        {
          case SSEnums.ToStringType.Pipe:
            ret = ToString("|");
            break;

          case SSEnums.ToStringType.CRLF:
            ret = ToString("\r\n");
            break;

          case SSEnums.ToStringType.Json:
            ret = JsonConvert.SerializeObject(this);
            break;
        }
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }

      return ret;
    }

    /// <summary>
    /// The pipe-separated form is the one SSStateClass puts on its queue.
    /// </summary>
    public override string ToString()
    {
      string ret = string.Empty;

      try
      {
        ret = ToString("|");
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }

      return ret;
    }
  }
}
