/*
 * Routes incoming order messages by connection state: while connected they go straight to the
 * initialized handler, otherwise to the uninitialized one. The uninitialized handler processes
 * disconnect and login responses itself and buffers every other message. When the state machine
 * raises LoginCompleted, it takes the buffered messages and replays them through the same
 * initialized handler instance. As a result, buffered and live messages finish on one processing
 * path.
 */
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Msgs.Order;
using BRIRETO.Api.Msgs.Order.Received.Connection;
using BRIRETO.Collections.Lists;

namespace BRIRETO.Api.Impl.Messages.Order
{
  internal class ProcessOrderMessage : IProcessOrderMessage
  {

    private readonly IOrderConnectionStateMachine _connectionStateMachine;
    private readonly InitializedProcessOrderMessage _initializedProcessOrderMessage;
    private readonly UninitializedProcessOrderMessage _uninitializedProcessOrderMessage;

    public ProcessOrderMessage(
      IOrderConnectionStateMachine connectionStateMachine,
      InitializedProcessOrderMessage initializedProcessOrderMessage,
      UninitializedProcessOrderMessage uninitializedProcessOrderMessage)
    {
      _connectionStateMachine = connectionStateMachine;
      _initializedProcessOrderMessage = initializedProcessOrderMessage;
      _uninitializedProcessOrderMessage = uninitializedProcessOrderMessage;
    }

    public void Process(IOrderResponseMsg msg)
    {
      // IsConnected is read for each message, so two consecutive messages can take different
      // routes.
      if(_connectionStateMachine.IsConnected)
      {
        _initializedProcessOrderMessage.Process(msg);
      }
      else
      {
        _uninitializedProcessOrderMessage.Process(msg);
      }
    }
  }

  internal class UninitializedProcessOrderMessage : IProcessOrderMessage
  {
    /// <summary>
    /// Buffers non-connection messages that arrive before login completes, until LoginCompleted
    /// replays them.
    /// </summary>
    private readonly SafeList<IOrderResponseMsg> _delayedMessages = new SafeList<IOrderResponseMsg>();
    private readonly IProcessOrderLoginResponse _processOrderLoginResponse;
    private readonly IProcessDisconnectMsg _processDisconnectMsg;
    private readonly InitializedProcessOrderMessage _initializedProcessOrderMessage;
    private readonly IOrderConnectionStateMachine _connectionStateMachine;
    private readonly IApiLog _apiLog;

    public UninitializedProcessOrderMessage(
      IProcessOrderLoginResponse processOrderLoginResponse,
      InitializedProcessOrderMessage initializedProcessOrderMessage,
      IOrderConnectionStateMachine connectionStateMachine,
      IApiLog apiLog,
      IProcessDisconnectMsg processDisconnectMsg)
    {
      _processOrderLoginResponse = processOrderLoginResponse;
      _initializedProcessOrderMessage = initializedProcessOrderMessage;
      _connectionStateMachine = connectionStateMachine;
      _apiLog = apiLog;
      _processDisconnectMsg = processDisconnectMsg;
      // The subscription is made at construction, so every LoginCompleted raised over this
      // instance's lifetime drains the buffer.
      _connectionStateMachine.LoginCompleted += LoginCompleted;
    }

    private void LoginCompleted()
    {
      // Clear hands back the buffered messages for replay. An empty result skips both the log line
      // and the replay.
      var messages = _delayedMessages.Clear();
      if(messages.Count > 0)
      {
        _apiLog.LogCore($"Processing {messages.Count} messages received during initialization");
        messages.ForEach(m => { _initializedProcessOrderMessage.Process(m); });
      }
    }

    public void Process(IOrderResponseMsg orderResponseMsg)
    {
      switch(orderResponseMsg)
      {
      // Disconnect and login responses are handled at once in any state; only the remaining types
      // reach the buffer.
      case DisconnectMsg msg:
        _processDisconnectMsg.ProcessOrder(msg);
        break;
        
      case OrderLoginResponseMsg msg:
        _processOrderLoginResponse.Process(msg);
        break;
      default:
        // The state is checked again because it can change after the outer router picked this
        // handler. A connected state sends the message straight on, with a log line.
        if(!_connectionStateMachine.IsConnected)
        {
          _delayedMessages.Add(orderResponseMsg);
        }
        else
        {
          _apiLog.LogCore("Processing " + orderResponseMsg.GetType().Name +
                          " in UninitializedProcessOrderMessage while connected");
          _initializedProcessOrderMessage.Process(orderResponseMsg);
        }
        break;
      }
    }
  }
}
