/*
 * Tracks the connection state of one vendor feed and announces each change on a queue. Set does
 * nothing when the new state equals the current one. Otherwise it enqueues a readable Message
 * packet describing the old and new state, then a State packet carrying only the new state name.
 * Only after that does it store the new state, so the message text still reads the old value. Both
 * packets are pipe-formatted SSMessageClass strings sent to MainForm.QueueFeed or to a queue the
 * caller supplies.
 */
using System;
using System.Reflection;
using GarvaNor;

namespace LantaNo
{
  public class SSStateClass
  {
    /// <summary>
    /// Starts at the enum's default value, so a Set to that same value before any other change
    /// enqueues nothing.
    /// </summary>
    public SSEnums.ConnectionState State { get; private set; }

    private SSQueue Queue { get; set; } = null;
    private SSEnums.Vendors Vendor { get; set; } = SSEnums.Vendors.None;

    public SSStateClass(SSEnums.Vendors AVendor)
    {
      try
      {
        Vendor = AVendor;
        // Copies the reference MainForm.QueueFeed holds at construction time, so later
        // reassignment of that field does not reach this instance.
        Queue = MainForm.QueueFeed;
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }
    public SSStateClass(SSEnums.Vendors AVendor, SSQueue AQueue)
    {
      try
      {
        Queue = AQueue;
        Vendor = AVendor;
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    private void SendMessage(SSEnums.ConnectionState ANewState, string ABody = "")
    {
      try
      {
        SSMessageClass message = new SSMessageClass();
        message.Feed = Vendor.ToString();
        message.Type = SSEnums.DataPacketType.Message.ToString();
        message.Caller = "LantaNo.SSStateClass.SendMessage";
        // State still holds the old value here, giving text of the form "Changing <vendor> from
        // <old> to <new>".
        message.Message = string.Format("Changing {0} from {1} to {2}", Vendor.ToString(), State.ToString(), ANewState.ToString());
        message.Body = ABody;

        MainForm.Log.Info(MethodInfo.GetCurrentMethod(), message.Message);
        Queue.Enqueue(message.ToString());
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }
    private void SendState(SSEnums.ConnectionState ANewState, string ABody = "")
    {
      try
      {
        SSMessageClass message = new SSMessageClass();
        message.Feed = Vendor.ToString();
        message.Type = SSEnums.DataPacketType.State.ToString();
        message.Caller = "LantaNo.SSStateClass.SendState";
        message.Message = ANewState.ToString();
        message.Body = ABody;

        Queue.Enqueue(message.ToString());
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }

    public void Set(SSEnums.ConnectionState ANewState, string ABody = "")
    {
      try
      {
        if (State == ANewState) { return; }

        // The Message packet is always enqueued before the State packet.
        SendMessage(ANewState, ABody);
        SendState(ANewState, ABody);
        // SendMessage and SendState catch and log their own exceptions, so State changes even if
        // an enqueue failed.
        State = ANewState;
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }
    /// <summary>
    /// Follows the same steps, in the same order, as the overload without a caller.
    /// </summary>
    public void Set(string ACaller, SSEnums.ConnectionState ANewState, string ABody = "")
    {
      try
      {
        if (State == ANewState) { return; }

        SendMessage(ANewState, ABody);
        SendState(ANewState, ABody);
        State = ANewState;
      }
      catch (Exception ex)
      {
        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
      }
    }
  }
}
