using System;
using System.Net.Sockets;

namespace lorsarix.Remote.Internal
{
    /// <summary>
    /// Socket state class, used to pass state to asynchrony operations
    /// </summary>
    internal class SocketState
    {
        private Socket socket; //socket reference
        private int bufferSize; //buffer size
        private byte[] buffer; //data buffer

        /// <summary>
        /// The default capacity is 32767 bytes.
        /// </summary>
        protected internal SocketState() : this(32767) { }

        protected internal SocketState(int bufferSize) //constructor
        {
            this.bufferSize = bufferSize;
            // The array is one byte longer than bufferSize: 32768 bytes for the default.
            // BufferSize returns the requested size, not the array length.
            buffer = new byte[this.bufferSize + 1];
        }

        protected internal SocketState(Socket workSocket) : this(workSocket, 32767) { }

        protected internal SocketState(Socket workSocket, int bufferSize) //constructor
        {
            socket = workSocket;
            this.bufferSize = bufferSize;
            buffer = new byte[this.bufferSize + 1];
        }

        //Socket that receives incoming data.

        /// <summary>
        /// Return data receiver socket
        /// </summary>
        /// <returns>Socket receiver</returns>
        public Socket ReceptorSocket()
        {
            return socket;
        }
        /// <summary>
        /// Sets a new data receiver socket
        /// </summary>
        /// <param name="receptorSocket">New socket</param>
        public void ReceptorSocket(Socket receptorSocket)
        {
            // This overload acts as the setter for the receiving socket.
            socket = receptorSocket;
        }

        /// <summary>
        /// Buffer size
        /// </summary>
        public int BufferSize()
        {
            return bufferSize;
        }

        /// <summary>
        /// Inner byte buffer  
        /// </summary>
        public byte[] Buffer()
        {
            // Returns the same array on every call, so callers share and overwrite one buffer.
            return buffer;
        }
    }
}
