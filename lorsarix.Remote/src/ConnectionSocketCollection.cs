using System.Collections.Generic;

namespace lorsarix.Remote
{
    /// <summary>
    /// Connection sockets keyed by their socket id. Accepts and disconnects arrive on pool
    /// threads, so every member locks and AllValues returns a snapshot.
    /// </summary>
    public class ConnectionSocketCollection
    {
        private Dictionary<string, ConnectionSocket> sockets = new Dictionary<string, ConnectionSocket>();

        public ConnectionSocket this[string socketId]
        {
            get { lock (sockets) return sockets[socketId]; }
        }

        public void Add(string socketId, ConnectionSocket socket)
        {
            lock (sockets) sockets.Add(socketId, socket);
        }

        public void Remove(string socketId)
        {
            lock (sockets) sockets.Remove(socketId);
        }

        public bool HasKey(string socketId)
        {
            lock (sockets) return sockets.ContainsKey(socketId);
        }

        public ConnectionSocket[] AllValues()
        {
            lock (sockets)
            {
                ConnectionSocket[] values = new ConnectionSocket[sockets.Count];
                sockets.Values.CopyTo(values, 0);
                return values;
            }
        }

        /// <summary>
        /// Disconnects every connection and leaves the collection empty
        /// </summary>
        public void Clear()
        {
            ConnectionSocket[] values;
            lock (sockets)
            {
                values = AllValues();
                sockets.Clear();
            }
            foreach (ConnectionSocket socket in values)
                socket.Disconnect();
        }
    }
}
