/*
 * Turns the asynchronous TCP connect into a blocking call, so the caller gets either a connected
 * socket or the connect exception.
 */
using System;
using System.Threading;
using BRIRETO.Net;

namespace BRIRETO.Api.Impl.Connection
{
	public static class BeginServerStream
	{
		public static ISocket Connect(string host, int port)
		{
			Exception error = null;
			var gate = new ManualResetEventSlim();
			var tcpClient = new GFTcpClient();

			tcpClient.BeginConnect(host, port, ar =>
			{
				try
				{
					tcpClient.EndConnect(ar);
				}
				catch (Exception ex)
				{
					// The callback runs on another thread, so the error is captured here and
					// thrown on the waiting thread below.
					error = ex;
				}

				gate.Set();
			}, null);

			// Blocks until the callback has finished, successfully or not.
			gate.Wait();
			gate.Dispose();

			if (error != null)
			{
				tcpClient.Client.Close();
				throw error;
			}

			return tcpClient.Client;
		}
	}
}
