/*
 * Tells event handlers how many bytes a ConnectionSocket sent. Only this assembly can construct
 * it, and both values are fixed once it is created.
 */
using System;

namespace lorsarix.Remote
{
    public sealed class DataSentEventArgs : EventArgs
    {
        private ConnectionSocket _socket;
        private int _bytesSent;

        internal DataSentEventArgs(ConnectionSocket Socket, int BytesSent)
        {
            _socket = Socket;
            _bytesSent = BytesSent;
        }

        public ConnectionSocket Socket
        {
            get { return _socket; }
        }

        public int BytesSent
        {
            get { return _bytesSent; }
        }

    }
}
