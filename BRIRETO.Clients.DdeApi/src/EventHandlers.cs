/*
 * Delegate for error events carrying topic, item and data strings.
 */
using System;

namespace BRIRETO.Clients.DdeApi
{
    public delegate void ErrorEventHandler(object sender, string Topic, string Item, String Data);
}
