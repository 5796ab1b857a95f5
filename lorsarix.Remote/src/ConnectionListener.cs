using System;
using System.Net;
using System.Net.Sockets;

namespace lorsarix.Remote
{
    /// <summary>
    /// Socket listener for incoming connections
    /// </summary>
    public partial class ConnectionListener : IDisposable
    {
        #region Attributes
        private bool disposed = false;
        private Socket objSocket;
        private IPAddress _IP;

        private object objTag;
        private int _Port;
        private bool blnListening;
        private ConnectionSocketCollection _Connections;
        #endregion
        #region Events
        public event EventHandler<ConnectionAcceptedEventArgs> OnConnectionAcceptedEvent;
        public event EventHandler<ConnectionEventArgs> OnConnectionClosedEvent;
        public event EventHandler<DataSentEventArgs> OnConnectionDataSentEvent;
        public event EventHandler<DataReceivedEventArgs> OnConnectionDataReceivedEvent;
        public event EventHandler<ErrorEventArgs> OnConnectionErrorEvent;
        public event EventHandler<ErrorEventArgs> OnListenErrorEvent;
        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConnectionListener()
            : this(-1)
        {
        }

        /// <summary>
        /// Listens on every local address at the given port
        /// </summary>
        public ConnectionListener(int port)
        {
            _Port = port;
            _IP = IPAddress.Any;
            _Connections = new ConnectionSocketCollection();
        }

        /// <summary>
        /// Closes the listening socket once. GC.SuppressFinalize stops the finalizer from running
        /// again after an explicit Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The socket is closed only on the explicit Dispose path. The finalizer path only sets
            // the flag, because the socket may already have been finalized.
            if (!this.disposed && disposing && objSocket != null)
            {
                // Cleared first, as in EndListen, so the accept that the close completes ends the
                // loop instead of calling EndAccept on the closed socket.
                blnListening = false;
                objSocket.Close();
            }
            this.disposed = true;
        }
        ~ConnectionListener()
        {
            Dispose(false);
        }

        #endregion
        #region Properties
        /// <summary>
        /// IP Address where the listener is bound listen
        /// </summary>
        public System.Net.IPAddress IP
        {
            get { return _IP; }
            set { _IP = value; }
        }
        /// <summary>
        /// Port to listen
        /// </summary>
        public int Port
        {
            get { return _Port; }
            set
            {
                // Changes are ignored while listening, because the endpoint was already bound in
                // Listen with the old port.
                if (blnListening)
                    return;
                _Port = value;
            }
        }
        /// <summary>
        /// Collection of connection sockets
        /// </summary>
        public ConnectionSocketCollection Connections
        {
            get { return _Connections; }
        }
        /// <summary>
        /// Listening flag
        /// </summary>
        public bool Listening
        {
            get { return blnListening; }
        }
        /// <summary>
        /// Application tag (This inormation is not used by the object)
        /// </summary>
        public object Tag
        {
            get { return objTag; }
            set { objTag = value; }
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Start listening port
        /// </summary>
        public virtual void Listen()
        {
            if (blnListening)
                return;
            // Set before binding, so a repeated call returns early. It is not cleared when Bind or
            // Listen throws, so EndListen must run before Listen can try again.
            blnListening = true;
            objSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint objEndPoint = new IPEndPoint(_IP, _Port);
            try
            {
                objSocket.Bind(objEndPoint);
                // Up to 100 pending connections may queue before they are accepted.
                objSocket.Listen(100);
                // The listening socket is passed as async state, so the callback keeps accepting
                // on this socket even if objSocket is later replaced.
                objSocket.BeginAccept(new AsyncCallback(objSocket_EndAcceptConnection), objSocket);
            }
            catch (SocketException objException)
            {
                // Bind and listen failures are reported through OnListenErrorEvent instead of
                // being thrown. Exceptions other than SocketException still propagate.
                if (OnListenErrorEvent != null)
                    OnListenErrorEvent(this, new ErrorEventArgs(String.Empty, objException));
            }
            
        }
        /// <summary>
        /// End listening port
        /// </summary>
        public virtual void EndListen()
        {
            if (!blnListening)
                return;
            blnListening = false;
            // Closing completes the pending BeginAccept. The callback then sees blnListening false
            // and returns without posting another accept.
            objSocket.Close();
        }
        /// <summary>
        /// Disconnect specific socket
        /// </summary>
        /// <param name="socketId">Socket Identifier (GUID)</param>
        public void DisconnectSocket(string socketId)
        {
            if (!_Connections.HasKey(socketId))
                return;
            _Connections[socketId].Disconnect();
        }
        /// <summary>
        /// Disconnect all sockets
        /// </summary>
        public virtual void DisconnectAll()
        {
            _Connections.Clear();
        }
        #endregion

        #region Private methods
        private void objSocket_EndAcceptConnection(IAsyncResult result)
        {
            // Checked first so that after EndListen the accept loop stops instead of calling
            // EndAccept on a closed socket.
            if (!blnListening)
                return;
            Socket objListener;
            Socket objWorker;
            ConnectionSocket objConnection;
            try
            {
                objListener = (Socket)result.AsyncState;
                objWorker = objListener.EndAccept(result);
            }
            catch (SocketException objException)
            {
                if (OnListenErrorEvent != null)
                    OnListenErrorEvent(this, new ErrorEventArgs(String.Empty, objException));
                // A failed accept, such as a client that reset before it was accepted, is reported
                // and the loop goes on while the listener is listening.
                if (blnListening)
                    try { ((Socket)result.AsyncState).BeginAccept(new AsyncCallback(objSocket_EndAcceptConnection), result.AsyncState); }
                    // EndListen or Dispose closed the socket after the check.
                    catch (ObjectDisposedException) { }
                return;
            }
            // EndListen or Dispose closed the socket after the check above.
            catch (ObjectDisposedException) { return; }
                
            // Each connection gets a fresh GUID string. It is both its key in Connections and the
            // SocketId seen in events.
            objConnection = new ConnectionSocket(objWorker, System.Guid.NewGuid().ToString());
            objConnection.OnDataSent += new EventHandler<DataSentEventArgs>(this.connectionSocket_OnDataSent);
            objConnection.OnDataReceived += new EventHandler<DataReceivedEventArgs>(this.connectionSocket_OnDataReceived);
            objConnection.OnDisconnection += new EventHandler<ConnectionEventArgs>(connectionSocket_OnDisconnection);
            objConnection.OnError += new EventHandler<ErrorEventArgs>(connectionSocket_OnError);

            // Added before the accepted event fires, so handlers can already find the connection
            // by its id.
            this._Connections.Add(objConnection.SocketId, objConnection);

            if (OnConnectionAcceptedEvent != null)
                OnConnectionAcceptedEvent(this, new ConnectionAcceptedEventArgs(objConnection));
            // Re-armed only after the accepted handlers return. A handler that throws prevents any
            // further accepts.
            try { objListener.BeginAccept(new AsyncCallback(objSocket_EndAcceptConnection), objListener); }
            // EndListen or Dispose closed the socket while the handlers ran.
            catch (ObjectDisposedException) { }

        }

        void connectionSocket_OnDisconnection(object sender, ConnectionEventArgs e)
        {
            // Removed before OnConnectionClosedEvent is raised, so handlers no longer find the id
            // in Connections.
            _Connections.Remove(e.SocketId);
            if (OnConnectionClosedEvent != null)
                OnConnectionClosedEvent(sender, e);
        }
        private void connectionSocket_OnDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Forwarded with the original sender, so handlers receive the connection rather than
            // the listener.
            if (OnConnectionDataReceivedEvent != null)
                OnConnectionDataReceivedEvent(sender, e);
        }
        private void connectionSocket_OnDataSent(object sender, DataSentEventArgs e)
        {
            if (OnConnectionDataSentEvent != null)
                OnConnectionDataSentEvent(sender, e);
        }

        void connectionSocket_OnError(object sender, ErrorEventArgs e)
        {
            if (OnConnectionErrorEvent != null)
                OnConnectionErrorEvent(sender, e);
        }

        #endregion


    }
}
