/*
 * Exposes connection state, login and disconnect events and the current user by forwarding each
 * call to one AggregateConnectionStateMachine, which holds all of that state; this class keeps
 * none of its own. Connect and Disconnect pass context objects to the machine, and the events
 * attach handlers straight to the machine's GF-prefixed events.
 */
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Users;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Connection
{
	internal class AggregateServerConnectionApi : IServerConnectionApi
	{
		readonly AggregateConnectionStateMachine _aggregateConnectionStateMachine;
		readonly IGetCurrentUser _getCurrentUser;
		public bool IsClosed => _aggregateConnectionStateMachine.IsClosed;

		public bool IsConnecting => _aggregateConnectionStateMachine.IsConnecting;

		public bool IsConnected => _aggregateConnectionStateMachine.IsConnected;

		/// <summary>
		/// Reads the user for ServerType.Order on every access; ValueUnsafe yields null when none
		/// is known, which is why IsAdmin falls back to false.
		/// </summary>
		public CurrentUser CurrentUser => _getCurrentUser.GetCurrentUser(ServerType.Order).ValueUnsafe();

		public bool IsAdmin => CurrentUser?.IsAdmin ?? false;

		/// <summary>
		/// Adding or removing a handler here changes the machine's own event, so a handler stays
		/// subscribed for as long as the machine lives, not this wrapper.
		/// </summary>
		public event GFApiEventHandler<LoginFailedEventArgs> LoginFailed
		{
			add => _aggregateConnectionStateMachine.GFOnLoginFailed += value;
			remove => _aggregateConnectionStateMachine.GFOnLoginFailed -= value;
		}

		public event GFApiEventHandler<LoginCompleteEventArgs> LoginCompleted
		{
			add { _aggregateConnectionStateMachine.GFOnLoginComplete += value; }
			remove { _aggregateConnectionStateMachine.GFOnLoginComplete -= value; }
		}

		public event GFApiEventHandler<DisconnectedEventArgs> Disconnected
		{
			add { _aggregateConnectionStateMachine.GFOnDisconnected += value; }
			remove { _aggregateConnectionStateMachine.GFOnDisconnected -= value; }
		}
		public AggregateServerConnectionApi(AggregateConnectionStateMachine aggregateConnectionStateMachine, IGetCurrentUser getCurrentUser)
		{
			this._aggregateConnectionStateMachine = aggregateConnectionStateMachine;
			this._getCurrentUser = getCurrentUser;
		}

		public void Connect(ConnectionContext context)
		{
			_aggregateConnectionStateMachine.OnConnect(context);
		}

		public void Disconnect()
		{
			_aggregateConnectionStateMachine.OnDisconnect(new UserDisconnectionContext());
		}
	}
}
