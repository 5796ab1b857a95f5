/*
 * Carries an exception and the identifier of the socket it concerns to handlers.
 * ConnectionListener passes an empty identifier for errors while listening or accepting.
 */
using System;

namespace lorsarix.Remote
{
    public sealed class ErrorEventArgs : EventArgs
    {
        private string _socketId;
        private Exception _exception;

        internal ErrorEventArgs(string SocketGUID, Exception ErrorDetail)
        {
            _socketId = SocketGUID;
            _exception = ErrorDetail;
        }

        public string SocketId
        {
            get { return _socketId; }
        }

        public Exception ErrorDetail
        {
            get { return _exception; }
        }
    }
}
