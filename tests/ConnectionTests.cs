/*
 * Runs each test against its own listener, built with the test object, which xUnit creates anew
 * for every test, on a port that FreePort just found unused. The listener's accept, data and close
 * events, and each client's connect, data, disconnect and error events, land as strings in
 * blocking queues, whatever thread raises them. Expect and Accept take items off a queue until the
 * wanted one appears, so a test must wait for events in the order they can happen. Dispose drops
 * every connection and stops the listener after each test.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using lorsarix.Remote;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A ConnectionListener on a free port and ConnectionSockets connecting to it on this machine.
    /// Every event is queued as text, and Expect waits for one of them.
    /// </summary>
    public class ConnectionTests : IDisposable
    {
        private ConnectionListener listener = new ConnectionListener(FreePort());
        /// <summary>
        /// Shared by the listener's handlers and Expect. BlockingCollection lets the event threads
        /// add while the test thread blocks in TryTake.
        /// </summary>
        private BlockingCollection<string> listenerEvents = new BlockingCollection<string>();

        /// <summary>
        /// The handlers are attached before Listen, so no accept or early data can be raised with
        /// nobody subscribed.
        /// </summary>
        public ConnectionTests()
        {
            listener.OnConnectionAcceptedEvent += (s, e) => listenerEvents.Add("accepted " + e.Socket.SocketId);
            listener.OnConnectionDataReceivedEvent += (s, e) => listenerEvents.Add(Encoding.UTF8.GetString(e.Data));
            listener.OnConnectionClosedEvent += (s, e) => listenerEvents.Add("closed " + e.SocketId);
            listener.Listen();
        }

        public void Dispose()
        {
            // Disconnects first, while the listener still tracks its connections, then stops
            // accepting.
            listener.DisconnectAll();
            listener.EndListen();
        }

        /// <summary>
        /// A port that is free now, above 32767 to try the window's spin boxes and below Linux's
        /// ephemeral ports.
        /// </summary>
        internal static int FreePort()
        {
            // Next's upper bound is exclusive, so the first try falls in 61000 to 64999. A port
            // already bound makes Start throw, and the loop moves one up, for example from 61000
            // to 61001. The port is only known to be free at the moment of the probe.
            for (int port = new Random().Next(61000, 65000); ; port++)
            {
                TcpListener probe = new TcpListener(IPAddress.Any, port);
                try { probe.Start(); }
                catch (SocketException) { continue; }
                // Releases the port at once so the caller can bind it.
                probe.Stop();
                return port;
            }
        }

        /// <summary>
        /// Every item taken and not matched is thrown away, so later calls cannot see it. Each
        /// TryTake waits up to 10 seconds, and the wait starts over after every unmatched item. The
        /// test fails only when the queue stays empty that long.
        /// </summary>
        private static void Expect(BlockingCollection<string> events, string expected)
        {
            string item;
            while (events.TryTake(out item, 10000))
                if (item == expected) return;
            Assert.Fail("no event: " + expected);
        }

        private static ConnectionSocket Client(BlockingCollection<string> events)
        {
            ConnectionSocket client = new ConnectionSocket();
            client.OnConnection += (s, e) => events.Add("connected");
            client.OnDataReceived += (s, e) => events.Add(Encoding.UTF8.GetString(e.Data));
            client.OnDisconnection += (s, e) => events.Add("disconnected");
            // Errors are queued as the exception's type name, such as "SocketException", so a test
            // can expect a failure by its kind.
            client.OnError += (s, e) => events.Add(e.ErrorDetail.GetType().Name);
            return client;
        }

        /// <summary>
        /// Connects a new client and returns the id that the listener gave its connection.
        /// </summary>
        private string Accept(ConnectionSocket client)
        {
            // Connect's failures come back as OnError events, not as exceptions.
            client.Connect("localhost", listener.Port);
            string item;
            while (listenerEvents.TryTake(out item, 10000))
                if (item.StartsWith("accepted ")) return item.Substring(9);
            Assert.Fail("no connection accepted");
            return null;
        }

        [Fact]
        public void ListenerReceivesAndAnswersEveryConnection()
        {
            BlockingCollection<string> events = new BlockingCollection<string>();
            ConnectionSocket client = Client(events);
            string id = Accept(client);
            Expect(events, "connected");
            Assert.InRange(client.IdleTime, 0, 10000);
            // The same id looks up the listener's side of the connection.
            Assert.InRange(listener.Connections[id].IdleTime, 0, 10000);

            client.Send("hello listener");
            Expect(listenerEvents, "hello listener");

            // AllValues returns a copy, so the loop still works if a connection is removed while
            // it runs.
            foreach (ConnectionSocket connection in listener.Connections.AllValues())
                connection.Send("hello client");
            Expect(events, "hello client");
        }

        [Fact]
        public void ClientDisconnectClosesItsConnection()
        {
            BlockingCollection<string> events = new BlockingCollection<string>();
            ConnectionSocket client = Client(events);
            string id = Accept(client);
            Expect(events, "connected");
            Assert.True(listener.Connections.HasKey(id));

            client.Disconnect();
            Expect(listenerEvents, "closed " + id);
            Assert.False(listener.Connections.HasKey(id));

            // Checks that disposing a connected socket closes it on the listener as Disconnect
            // does. The data round trip first proves the connection is live.
            ConnectionSocket disposed = Client(events);
            id = Accept(disposed);
            Expect(events, "connected");
            disposed.Send("receiving");
            Expect(listenerEvents, "receiving");
            disposed.Dispose();
            Expect(listenerEvents, "closed " + id);
        }

        [Fact]
        public void ListenerDisconnectsOneThenAllConnections()
        {
            BlockingCollection<string> eventsA = new BlockingCollection<string>();
            BlockingCollection<string> eventsB = new BlockingCollection<string>();
            // The clients are not awaited as connected. Only the listener's accept is needed
            // before it can drop them.
            string idA = Accept(Client(eventsA));
            string idB = Accept(Client(eventsB));

            listener.DisconnectSocket(idA);
            Expect(listenerEvents, "closed " + idA);
            Expect(eventsA, "disconnected");
            Assert.True(listener.Connections.HasKey(idB));

            listener.DisconnectAll();
            // Checked right after the call, so DisconnectAll must empty the collection before it
            // returns, not when the close events arrive.
            Assert.Empty(listener.Connections.AllValues());
            Expect(eventsB, "disconnected");
        }

        [Fact]
        public void EndListenStopsAccepting()
        {
            listener.EndListen();
            Assert.False(listener.Listening);
            // With nothing listening, TcpClient's connecting constructor throws.
            Assert.ThrowsAny<SocketException>(() => new TcpClient("localhost", listener.Port));

            ConnectionListener disposed = new ConnectionListener(FreePort());
            disposed.Listen();
            // Dispose must stop listening as EndListen does.
            disposed.Dispose();
            Assert.False(disposed.Listening);
        }

        [Fact]
        public void ConnectAndListenFailuresComeBackAsEvents()
        {
            BlockingCollection<string> events = new BlockingCollection<string>();
            ConnectionSocket client = Client(events);
            // An empty host comes back as an ArgumentNullException event, not as an exception
            // thrown to the caller.
            client.Connect("", listener.Port);
            Expect(events, "ArgumentNullException");
            // A fresh port has no listener, so the connection is refused.
            client.Connect("localhost", FreePort());
            Expect(events, "SocketException");

            // The first listener still holds the port, so this second Listen fails. Its error is
            // routed into the shared queue.
            ConnectionListener second = new ConnectionListener(listener.Port);
            second.OnListenErrorEvent += (s, e) => listenerEvents.Add("listen error");
            second.Listen();
            Expect(listenerEvents, "listen error");
        }

        [Fact]
        public void AutoReconnectConnectsOnceTheListenerStarts()
        {
            BlockingCollection<string> events = new BlockingCollection<string>();
            ConnectionSocket client = Client(events);
            client.AutoReconnect = true;
            client.ReconnectTime = 1500;
            int port = FreePort();
            client.Connect("localhost", port);
            // The first attempt fails because nothing listens yet. With AutoReconnect on, the
            // client keeps trying, and the retry must succeed within Expect's 10-second wait.
            Expect(events, "SocketException");

            ConnectionListener late = new ConnectionListener(port);
            late.Listen();
            Expect(events, "connected");
        }
    }
}
