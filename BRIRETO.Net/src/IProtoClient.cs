/*
 * Declares the message client contract: typed writes and heartbeats, a reader started by StartSync
 * that raises NewMessageReceived, and a Disconnected event that carries an Exception.
 */
using System;
using System.Security.Cryptography;
using LanguageExt;

namespace BRIRETO.Net
{
  public interface IProtoClient<in TOutput, out TInput> : IDisposable
  {
    event Action<TInput> NewMessageReceived;

    event Action<Exception> Disconnected;

    bool IsClosed { get; }

    Option<string> Host { get; }

    int TraceLevel { get; set; }

    void WriteSync(TOutput item);

    void WriteHeartbeat();

    void StartSync(string name);

    void Close(string msg);

    bool CheckIsTimeoutElapsed(TimeSpan period);

    void SetCryptoProvider(SymmetricAlgorithm alg);
  }
}
