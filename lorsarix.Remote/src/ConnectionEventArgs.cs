/*
 * Carries a connection's string identifier to event handlers; the internal constructor sets it
 * once and handlers can only read it.
 */
using System;

namespace lorsarix.Remote
{
    public sealed class ConnectionEventArgs : EventArgs
    {
        private string _socketId;

        internal ConnectionEventArgs(string SocketGUID)
        {
            _socketId = SocketGUID;
        }

        public string SocketId
        {
            get { return _socketId; }
        }

    }
}
