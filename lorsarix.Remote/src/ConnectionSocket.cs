/*
 * Wraps one socket for asynchronous connect, send, receive and disconnect, and reports each
 * outcome through events instead of throwing. Connect sends a host name to its first IPv4 address
 * and starts BeginConnect. ConnectCallBack then raises OnConnection and starts a receive loop in
 * which ReceiveCallBack posts the next receive after each chunk. A zero-byte read disconnects and,
 * when AutoReconnect is set, starts a timer that calls Connect again with the stored address and
 * port. The callbacks run on pool threads and share the socket field, the counters and lastIO, and
 * after Dispose closes the socket they return quietly on ObjectDisposedException.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Timers;

namespace lorsarix.Remote
{
    public partial class ConnectionSocket : IDisposable
    {
        /// <summary>
        /// Set even on the finalizer path, which skips the managed cleanup.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// A new GUID string, unless the listener constructor supplies the id.
        /// </summary>
        private string sid;
        private Socket clientSocket;
        private System.Net.Sockets.ProtocolType protocol;
        private System.Net.Sockets.SocketType sockettype;
        /// <summary>
        /// Changed through Interlocked in SendCallBack; totalReceived below is added to directly.
        /// </summary>
        private long totalSent;
        private long totalReceived;
        private object userobj;
        /// <summary>
        /// Base time for IdleTime, updated on connect, accept, send and receive.
        /// </summary>
        private DateTime lastIO;
        /// <summary>
        /// The address and port from the last Connect, which the reconnect timer uses again.
        /// </summary>
        private IPAddress paramIP;
        private int paramPort;
        private bool autoReconnect;
        /// <summary>
        /// Used as the System.Timers.Timer interval, so it is in milliseconds; the default is 5000.
        /// </summary>
        private double reconnectTime;
        private System.Timers.Timer reconnectTimer;

        public event EventHandler<ConnectionEventArgs> OnConnection;
        public event EventHandler<DataSentEventArgs> OnDataSent;
        public event EventHandler<DataReceivedEventArgs> OnDataReceived;
        public event EventHandler<ConnectionEventArgs> OnDisconnection;
        public event EventHandler<ErrorEventArgs> OnError;

        public ConnectionSocket() : this(SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp) { }

        public ConnectionSocket(SocketType socketType, ProtocolType protocolType)
        {
            sockettype = socketType;
            protocol = protocolType;
            sid = Guid.NewGuid().ToString();
            reconnectTime = 5000;
        }

        /// <summary>
        /// Wraps a socket accepted by ConnectionListener and starts receiving on it.
        /// </summary>
        public ConnectionSocket(Socket acceptedSocket, string socketId) : this(acceptedSocket.SocketType, acceptedSocket.ProtocolType)
        {
            // Sets lastIO so IdleTime counts from the moment the socket was accepted.
            clientSocket = acceptedSocket;
            sid = socketId;
            lastIO = DateTime.Now;

            StateObject so = new StateObject(clientSocket);
            // Receiving starts at once, and OnConnection is not raised for an accepted socket.
            clientSocket.BeginReceive(so.Buffer, 0, so.BufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallBack), so);
        }

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Dispose private
        private void Dispose(bool disposing)
        {
            // Managed cleanup runs only on an explicit Dispose and only once.
            if (!this.disposed && disposing)
            {

                // Closing the socket makes pending End calls in the callbacks throw
                // ObjectDisposedException, which they catch and use to stop.
                if (clientSocket != null) clientSocket.Close();
                if (reconnectTimer != null) reconnectTimer.Dispose();
            }

            disposed = true;
        }
        #endregion

        ~ConnectionSocket()
        {
            Dispose(false);
        }
        #endregion 

        #region Properties
        public string SocketId
        {
            get { return sid; }
        }
        public bool IsConnected
        {
            get
            {
                if (this.clientSocket != null) return this.clientSocket.Connected;
                else return false;
            }
        }
        public int IdleTime
        {
            get
            {
                // Milliseconds since the last I/O; for example, a last receive 2.5 seconds ago
                // gives 2500. Returns 0 when there is no socket.
                if (this.clientSocket != null) return (int)DateTime.Now.Subtract(lastIO).TotalMilliseconds;
                else return 0;
            }
        }
        public long TotalSent
        {
            get { return totalSent; }
        }
        public object Tag
        {
            get { return userobj; }
            set { userobj = value; }
        }
        public long TotalReceived
        {
            get { return totalReceived; }
        }

        #endregion

        public bool AutoReconnect
        {
            get { return autoReconnect; }
            set { autoReconnect = value; }
        }
        public double ReconnectTime
        {
            get { return reconnectTime; }
            // Values of 1000 or less are ignored: setting 500 keeps the old value, while 1500 is
            // accepted.
            set { if (value > 1000) reconnectTime = value; }
        }

        public void Connect(string hostName, int port)
        {
            // Input errors go to OnError and are not thrown.
            if (string.IsNullOrEmpty(hostName))
            {
                if (OnError != null) OnError(this, new ErrorEventArgs(sid, new ArgumentNullException("hostName")));
                return;
            }

            IPAddress[] ipList;

            // The DNS lookup is synchronous and blocks the caller.
            try { ipList = Dns.GetHostAddresses(hostName);  }
            catch (SocketException se) 
            {
                if (OnError != null) OnError(this, new ErrorEventArgs(sid, se));
                return;
            }

            // Only the first IPv4 address is tried; if the list holds only IPv6 addresses, the
            // method returns with no connection and no error.
            foreach (IPAddress ip in ipList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    this.Connect(ip, port);
                    break;
                }
            }
        }

        public void Connect(IPAddress remoteAddress, int port)
        {
            if (remoteAddress == null)
            {
                if (OnError != null) OnError(this, new ErrorEventArgs(sid, new ArgumentNullException("remoteAddress")));
                return;
            }

            // Stored before the socket exists so that a later reconnect has them.
            paramIP = remoteAddress;
            paramPort = port;

            // An existing socket is used again; after a failed connect or a completed disconnect
            // the field is null, so a new one is created.
            if (this.clientSocket == null)
            {
                try { clientSocket = new Socket(AddressFamily.InterNetwork, this.sockettype, this.protocol); }
                catch (SocketException se) 
                {
                    if (OnError != null) OnError(this, new ErrorEventArgs(sid, se));
                    return;
                }
            }
            try
            {
                // The socket is passed as the async state so the callback gets this socket even if
                // the field changes.
                this.clientSocket.BeginConnect(new IPEndPoint(remoteAddress, port), new AsyncCallback(ConnectCallBack), this.clientSocket);
            }
            catch (SocketException se)
            {
                if (OnError != null) OnError(this, new ErrorEventArgs(sid, se));
            }
        }

        public void Send(string text)
        {
            // Empty text is dropped before encoding.
            if (string.IsNullOrEmpty(text)) return;
            this.Send(Encoding.UTF8.GetBytes(text));
        }

        public void Send(string text, Encoding textEncoding)
        {
            if (string.IsNullOrEmpty(text)) return;
            // A null encoding falls back to UTF-8.
            if (textEncoding == null) textEncoding = new UTF8Encoding();
            this.Send(textEncoding.GetBytes(text));
        }

        public void Send(byte[] data)
        {
            // When not connected, or when data is null, nothing is sent and no error is raised.
            if (this.IsConnected && data != null)
            {
                try
                {
                    // Each send gets its own state that carries the socket; its buffer is not
                    // used.
                    StateObject so = new StateObject(this.clientSocket);
                    this.clientSocket.BeginSend(data, 0, data.Length, SocketFlags.None, new AsyncCallback(SendCallBack), so);
                }

                catch (SocketException se)
                {
                    if (OnError != null) OnError(this, new ErrorEventArgs(sid, se));
                    return;
                }
                // lastIO marks when the send was queued, not when it completed.
                lastIO = DateTime.Now;
            }
        }

        public void Disconnect()
        {
            if (!this.IsConnected) return;

            try
            {
                // Shutdown stops both directions, then BeginDisconnect(false) closes the
                // connection without reusing the socket.
                this.clientSocket.Shutdown(SocketShutdown.Both);
                this.clientSocket.BeginDisconnect(false, new AsyncCallback(DisconnectCallBack), this.clientSocket);
                return;
            }
            catch (SocketException se)
            {
                if (OnError != null) OnError(this, new ErrorEventArgs(sid, se));
                return;
            }
        }

        #region CallBack 
        private void ReceiveCallBack(IAsyncResult ar)
        {
            StateObject so;
            Socket workSocket;
            int read;
            try
            {
                so = (StateObject)ar.AsyncState;
                workSocket = so.WorkSocket;
                // EndReceive returns the number of bytes read, and 0 means the peer closed the
                // connection.
                read = workSocket.EndReceive(ar);
            }
            catch (SocketException se)
            {
                if (OnError != null) OnError(this, new ErrorEventArgs(sid, se));
                return;
            }
            // Dispose closed the socket, so there is nothing left to receive.
            catch (ObjectDisposedException) { return; }

            if (read > 0)
            {
                byte[] data = new byte[read];
                // Copied because the next receive reuses the buffer; a 10-byte read gives a
                // 10-byte array.
                Array.Copy(so.Buffer, data, read);

                // The handler runs before the counters update and before the next receive is
                // posted, so a slow handler delays further reads.
                if (OnDataReceived != null) OnDataReceived(this, new DataReceivedEventArgs(this, data));
                

                lastIO = DateTime.Now;
                totalReceived += read;

                // The same state and buffer are posted again, which keeps the loop running.
                try { workSocket.BeginReceive(so.Buffer, 0, so.BufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallBack), so); }
                catch (SocketException se)
                {
                    if (OnError != null) OnError(this, new ErrorEventArgs(sid, se));
                }
                catch (ObjectDisposedException) { }
            }

            else
            {
                // On a zero-byte read, the socket disconnects and then a reconnect is scheduled if
                // AutoReconnect is on.
                this.Disconnect();
                this.InitReconnect();
            }
        }
        private void SendCallBack(IAsyncResult ar)
        {
            int bytesSent;
            try
            {
                bytesSent = ((StateObject)ar.AsyncState).WorkSocket.EndSend(ar);
            }
            catch (SocketException se)
            {
                if (OnError != null) OnError(this, new ErrorEventArgs(sid, se));
                return;
            }
            catch (ObjectDisposedException) { return; }

            // The counters and OnDataSent are skipped when no bytes went out.
            if (bytesSent > 0)
            {
                lastIO = DateTime.Now;
                // Sends can complete at the same time on several pool threads.
                System.Threading.Interlocked.Add(ref totalSent, bytesSent);

                if (OnDataSent != null) OnDataSent(this, new DataSentEventArgs(this, bytesSent));
            }
        }
        private void ConnectCallBack(IAsyncResult ar)
        {
            try
            {
                // Restores the field from the state passed to BeginConnect.
                clientSocket = (Socket)ar.AsyncState;
                clientSocket.EndConnect(ar);
            }
            catch (SocketException se)
            {
                if (OnError != null) OnError(this, new ErrorEventArgs(sid, se));
                // The failed socket is dropped, so the retry's Connect builds a fresh one.
                clientSocket = null;
                // Does nothing unless AutoReconnect is set; otherwise each failure schedules one
                // more attempt.
                this.InitReconnect();
                return;
            }
            catch (ObjectDisposedException) { return; }

            // The idle clock starts at the connection, before any data is sent or received.
            lastIO = DateTime.Now;
            if (OnConnection != null) OnConnection(this, new ConnectionEventArgs(sid));

            // Returns at the empty-text check, so no bytes go out.
            this.Send(string.Empty);

            // The socket comes from the state, because a Disconnect that finishes during the
            // handlers clears the field.
            StateObject so = new StateObject((Socket)ar.AsyncState);
            try { so.WorkSocket.BeginReceive(so.Buffer, 0, so.BufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallBack), so); }
            catch (SocketException se)
            {
                if (OnError != null) OnError(this, new ErrorEventArgs(sid, se));
            }
            // Dispose closed the socket while the connection handlers ran.
            catch (ObjectDisposedException) { }
        }
        private void DisconnectCallBack(IAsyncResult ar)
        {
            try
            {
                clientSocket = (Socket)ar.AsyncState;
                clientSocket.EndDisconnect(ar);
            }
            catch (SocketException se)
            {
                if (OnError != null) OnError(this, new ErrorEventArgs(sid, se));
                return;
            }
            catch (ObjectDisposedException) { return; }
            // Cleared so that IsConnected reports false and the next Connect builds a new socket.
            this.clientSocket = null;

            // OnDisconnection is raised only after a successful EndDisconnect; an error path
            // returns without it.
            if (OnDisconnection == null) return;
            OnDisconnection(this, new ConnectionEventArgs(sid));
        }
        #endregion

        private void InitReconnect()
        {
            // When AutoReconnect is off, nothing is scheduled.
            if (!this.autoReconnect) return;
            
            // A new timer is created each time a reconnect is scheduled; the previous one is freed.
            if (reconnectTimer != null) reconnectTimer.Dispose();
            // The interval is reconnectTime milliseconds; the tick handler stops the timer so that
            // it fires once.
            reconnectTimer = new System.Timers.Timer(this.reconnectTime);
            reconnectTimer.Elapsed += new ElapsedEventHandler(ReconnectTimer_tick);
            reconnectTimer.Start();   
        }

        private void ReconnectTimer_tick(object sender, ElapsedEventArgs e)
        {
            // Stopped first, so each scheduled reconnect makes a single attempt.
            reconnectTimer.Stop();
            // Runs on a timer thread with the address and port from the last Connect call.
            this.Connect(paramIP, paramPort);
        }
    }
}
