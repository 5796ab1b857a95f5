/*
 * Pairs a ConnectionSocket with received bytes for event handlers. Data returns the same array
 * that was passed to the constructor, so every handler shares that one array.
 */
using System;

namespace lorsarix.Remote
{
    public sealed class DataReceivedEventArgs : EventArgs
    {
        private ConnectionSocket _socket;
        private byte[] _buffer;

        internal DataReceivedEventArgs(ConnectionSocket Socket, byte[] Buffer)
        {
            _socket = Socket;
            _buffer = Buffer;
        }

        public ConnectionSocket Socket
        {
            get { return _socket; }
        }

        public byte[] Data
        {
            get { return _buffer; }
        }

    }
}
