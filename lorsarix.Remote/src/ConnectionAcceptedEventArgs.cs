/*
 * Carries a newly accepted ConnectionSocket to event handlers; only this assembly can construct
 * it, and the socket is read-only.
 */
using System;

namespace lorsarix.Remote
{
    public sealed class ConnectionAcceptedEventArgs : EventArgs
    {
        private ConnectionSocket _socket;

        internal ConnectionAcceptedEventArgs(ConnectionSocket Socket)
        {
            _socket = Socket;
        }

        public ConnectionSocket Socket
        {
            get { return _socket; }
        }

    }
}
