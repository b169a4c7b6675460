/*
 * Wraps one socket-based proto client per connection behind a lock so that opening, writing,
 * heartbeats, timeout checks and closing can be called from different threads. Open connects, then
 * stores the client and subscribes to its message and disconnect events; every other operation
 * acts only through OpenedProtoClient, which hides a stored client that reports itself closed.
 * Disconnect notifications and failed opens are raised as Disconnected through
 * IApiInvoke.BeginInvoke rather than on the caller's thread. Write and WriteHeartbeat share
 * _lastWrite, so a real message also counts as a heartbeat.
 */
using System;
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Threading;
using BRIRETO.Net;
using BRIRETO.ProtoSharp.Serialization;
using LanguageExt;
using static BRIRETO.Dump;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Connection
{
	abstract class ApiConnection<TRequestMsg, TResponseMsg> : IConnection
	{
		/// <summary>
		/// Guards ProtoClient and every call made on the stored client.
		/// </summary>
		readonly object _connectionLock = new object();
		/// <summary>
		/// Starts at construction time, so the first heartbeat can go out no sooner than one period
		/// after the object is created.
		/// </summary>
		DateTime _lastWrite = DateTime.UtcNow;
		readonly TimeSpan _heartbeatPeriod = TimeSpan.FromSeconds(1);

		protected abstract Type GetTypeFromTag(int tag);
		readonly IConnectProtoClient _connectProtoClient;
		readonly IApiInvoke _apiInvoke;
		readonly IApiLog _log;

		/// <summary>
		/// True only while Open is running, so IsClosed and CheckTimeout treat a connection in
		/// progress as not closed and not timed out.
		/// </summary>
		volatile bool _isConnecting;

		protected ApiConnection(IConnectProtoClient connectProtoClient, IApiInvoke apiInvoke, IApiLog log)
		{
			_connectProtoClient = connectProtoClient;
			_apiInvoke = apiInvoke;
			_log = log ?? throw new ArgumentNullException(nameof(log));
		}

		public bool IsClosed
		{
			get
			{
				lock (_connectionLock)
				{
					// Closed means there is no live client and no connect is in progress; a client
					// that exists but reports IsClosed counts as absent.
					return OpenedProtoClient.IsNone && !_isConnecting;
				}
			}
		}
		
		public bool IsOpen
		{
			get
			{
				lock (_connectionLock)
				{
					return OpenedProtoClient.IsSome;
				}
			}
		}

		/// <summary>
		/// Yields None both when nothing is stored and when the stored client has already closed
		/// itself.
		/// </summary>
		protected Option<IProtoClient<TRequestMsg, TResponseMsg>> OpenedProtoClient
			=> ProtoClient.Where(s => !s.IsClosed);

		Option<IProtoClient<TRequestMsg, TResponseMsg>> ProtoClient { get; set; }

		public void Open(string host, int port)
		{
			LogTransport($"Connecting to {host}:{port}");

			_isConnecting = true;

			IProtoClient<TRequestMsg, TResponseMsg> protoClient = null;

			try
			{
				// The blocking connect runs outside the lock, so other members stay usable while
				// it waits.
				protoClient = _connectProtoClient.Connect<TRequestMsg, TResponseMsg>(GetTypeFromTag, host, port);

				lock (_connectionLock)
				{
					ProtoClient = Some(protoClient);

					// Handlers are attached before StartSync, so no incoming message or disconnect
					// is missed.
					protoClient.NewMessageReceived += RaiseNewMessageReceivedEvent;
					protoClient.Disconnected += StreamDisconnected;
					protoClient.StartSync(GetType().Name);

					// Opened is raised synchronously inside the lock, so its handlers run while
					// the lock is held.
					Opened?.Invoke();

					LogTransport("Connected to " + protoClient.Host.IfNone("unknown"));
				}

				_isConnecting = false;
			}
			catch (Exception ex)
			{
				LogTransport("Connect Failed: " + ex.Message);

				// A null client means Connect itself threw, so there is nothing to detach or
				// dispose.
				if (protoClient != null)
				{
					protoClient.NewMessageReceived -= RaiseNewMessageReceivedEvent;
					protoClient.Disconnected -= StreamDisconnected;

					lock (_connectionLock)
					{
						ProtoClient = None;
					}

					// Failures while closing the half-opened client are only logged, so the
					// original connect error is still reported below.
					try
					{
						protoClient.Close("Connect Failed");
						protoClient.Dispose();
					}
					catch (Exception e)
					{
						LogTransport($"Close: {e}");
					}
				}

				_isConnecting = false;

				_apiInvoke.BeginInvoke(() =>
				{
					// The connect error is wrapped in GFException and raised as Disconnected later
					// through _apiInvoke, not from inside Open.
					Disconnected?.Invoke(new GFException(ex));
				});
			}
		}

		public void Close(string reason)
		{
			lock (_connectionLock)
			{
				try
				{
					OpenedProtoClient.IfSome(s => s.Close(reason));
				}
				catch (Exception e)
				{
					LogTransport($"Close: {e}");
				}

				// The stored client is cleared even when it was already closed or Close threw.
				ProtoClient = None;
			}
		}

		public void Write(TRequestMsg msg)
		{
			lock (_connectionLock)
			{
				OpenedProtoClient.Match
				(
					s =>
					{
						this.LogObject("Outgoing", msg);

						s.WriteSync(msg);

						// Recording the write time lets WriteHeartbeat skip its next heartbeat.
						_lastWrite = DateTime.UtcNow;
					},
					() =>
					{
						this.LogObject("No stream", msg);

						// Writing with no open client is an error for the caller; the message is
						// logged first when transport logging is on.
						throw new LostConnectionException("Connection closed");
					}
				);
			}
		}

		public void CheckTimeout(bool isConnected)
		{
			// A connected session gets a one-minute timeout; before it is connected the limit is
			// ten minutes.
			var period = isConnected ? TimeSpan.FromMinutes(1) : TimeSpan.FromMinutes(10);
			CheckTimeout(period);
		}

		public void CheckTimeout(TimeSpan period)
		{
			lock (_connectionLock)
			{
				var maybeProtoClient = OpenedProtoClient
					.Where(s => !_isConnecting && s.CheckIsTimeoutElapsed(period));

				maybeProtoClient.IfSome(s => s.Close("Timeout"));
			}
		}

		/// <summary>
		///     Accessed at a regular interval
		/// </summary>
		public void WriteHeartbeat()
		{
			// For example, with the last write at 10.0 s, a call at 10.8 s returns here; a call at
			// 11.2 s sends a heartbeat.
			if (DateTime.UtcNow <= _lastWrite + _heartbeatPeriod)
			{
				return;
			}

			lock (_connectionLock)
			{
				var maybeProtoClient = OpenedProtoClient;

				maybeProtoClient.IfSome(protoClient => protoClient.WriteHeartbeat());
			}

			// Updated even when there was no open client, so the next attempt also waits a full
			// period.
			_lastWrite = DateTime.UtcNow;
		}

		public event Action<TResponseMsg> MessageReceived;
		public event Action<Exception> Disconnected;
		public event Action Opened;

		private void RaiseNewMessageReceivedEvent(TResponseMsg item)
		{
			MessageReceived?.Invoke(item);
		}

		void StreamDisconnected(Exception item)
		{
			lock (_connectionLock)
			{
				// Clears and disposes only when a client is stored; Disconnected is raised below
				// in every case.
				ProtoClient.IfSome
				(
					s =>
					{
						LogCore($"Disconnected: {item}");
							
						ProtoClient = None;
						s.Dispose();
					}
				);
			}

			RaiseDisconnect(item);
		}

		private void RaiseDisconnect(Exception item)
		{
			_apiInvoke.BeginInvoke(() =>
			{
				Disconnected?.Invoke(item);
			});
		}

		private void LogObject<T>(string prefix, T data)
		{
			// Checks the flag first so the message fields are formatted only when transport
			// logging is on.
			if (_log.Transport)
			{
				LogTransport(prefix + ": " + data.Fields());
			}
		}

		void LogTransport(string format, params object[] args)
		{
			// Prefixes the concrete connection type's name so log lines from the order and price
			// connections can be told apart.
			_log.LogTransport(GetType().Name + " " + format, args);
		}

		void LogCore(string item, params object[] pars)
		{
			_log.LogCore(GetType().Name + " " + item, pars);
		}
	}

}
