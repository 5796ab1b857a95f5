/*
 * Drives the main window as a user would. The tests set controls found by name, press buttons with
 * PerformClick, and poll the window's log text while pumping messages, so work queued for the
 * window's thread can run. Each test gets its own shown window, disposed afterwards. Plain
 * TcpClient and TcpListener peers stand on the far side of the listener and destination
 * connections. Start runs the real program entry point to check that settings survive from one
 * start to the next.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using TCPPortListenerTool;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The window as Program creates it, driven through its controls by name; needs a display
    /// (xvfb-run).
    /// </summary>
    public class MainFormTests : IDisposable
    {
        private MainForm form = new MainForm();

        public MainFormTests()
        {
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private static T Find<T>(Form owner, string name) where T : Control
        {
            // Searches child controls at every depth. A missing name throws at [0] rather than
            // returning null.
            return (T)owner.Controls.Find(name, true)[0];
        }

        private string Log
        {
            get { return Find<TextBox>(form, "txtLog").Text; }
        }

        private void Click(string name)
        {
            Find<Button>(form, name).PerformClick();
        }

        private void WaitForLog(string pattern)
        {
            // The pattern is a regular expression, so callers escape characters such as '|'. A '.'
            // in a pattern matches any character.
            DateTime deadline = DateTime.Now.AddSeconds(10);
            while (!Regex.IsMatch(Log, pattern))
            {
                Assert.True(DateTime.Now < deadline, "the log never showed " + pattern + ":\r\n" + Log);
                // Without pumping messages, updates sent to the form's thread would never reach
                // the log while the test thread waits.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private static string Read(NetworkStream stream)
        {
            byte[] buffer = new byte[1024];
            stream.ReadTimeout = 10000;
            // Returns what a single Read delivers, up to 1024 bytes. A closed connection reads 0
            // bytes and gives "".
            return Encoding.UTF8.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
        }

        [Fact]
        public void ListenerSideAcceptsAnswersAndStops()
        {
            int port = ConnectionTests.FreePort();
            Find<NumericUpDown>(form, "numServerPort").Value = port;
            Click("btnServerStart");
            WaitForLog("Listening on port " + port);

            using (TcpClient client = new TcpClient("localhost", port))
            {
                NetworkStream stream = client.GetStream();
                WaitForLog(@"\|  ID: \S+");
                // 12 is the byte length of "hello window".
                stream.Write(Encoding.UTF8.GetBytes("hello window"), 0, 12);
                WaitForLog("Data: hello window");

                Click("btnServerSend");
                // The canned response below is 47 characters plus CRLF, which makes 49 bytes.
                WaitForLog("49 bytes sent.");
                Assert.Equal("This is a test response from the listener port!\r\n", Read(stream));

                Click("btnServerStop");
                WaitForLog("Not listening on port " + port);
                // After stop, the listener's side is closed, so the read sees end of stream.
                Assert.Equal("", Read(stream));
            }

            // The port is taken on purpose so that the next start fails and logs an error.
            TcpListener busy = new TcpListener(IPAddress.Any, port);
            busy.Start();
            Click("btnServerStart");
            WaitForLog("Error: ");
            Click("btnServerStop");
            busy.Stop();
        }

        [Fact]
        public void DestinationSideConnectsSendsReceivesAndStops()
        {
            int port = ConnectionTests.FreePort();
            TcpListener peer = new TcpListener(IPAddress.Any, port);
            peer.Start();
            Find<TextBox>(form, "txtDestinationAddress").Text = "localhost";
            Find<NumericUpDown>(form, "numDestinationPort").Value = port;
            Click("btnDestinationConnect");
            WaitForLog("Connecting to destination.");

            using (TcpClient accepted = peer.AcceptTcpClient())
            {
                NetworkStream stream = accepted.GetStream();
                // Status block with one connection id. It is used again below to require a second
                // status block after the disconnect.
                string connected = @"Destination Connection Status:\r\n  \|  ID: \S+\r\n\r\n";
                WaitForLog(connected);

                Click("btnDestinationSend");
                Assert.Equal("This is a test message from the destination port!\r\n", Read(stream));
                // 17 is the byte length of "hello destination".
                stream.Write(Encoding.UTF8.GetBytes("hello destination"), 0, 17);
                WaitForLog("Data: hello destination");

                Click("btnDestinationDisconnect");
                WaitForLog("Disconnecting from destination.");
                // (?s) lets .* cross line breaks between the two status blocks.
                WaitForLog("(?s)" + connected + ".*" + connected);
            }
            peer.Stop();

            // A fresh port with no listener makes the connect fail with a refusal.
            Find<NumericUpDown>(form, "numDestinationPort").Value = ConnectionTests.FreePort();
            Click("btnDestinationConnect");
            WaitForLog("Connection refused");
        }

        /// <summary>
        /// Runs Program.Main as a start does: the window shows, its address and listener port are
        /// read, change is applied, and the window is closed. Reload then reads the saved settings
        /// back, as the next start does.
        /// </summary>
        private static string Start(Action<MainForm> change)
        {
            string shown = null;
            EventHandler idle = null;
            // Runs on the first idle moment of Main's message loop, once the window is up. It
            // removes itself first so that later idle moments do not run it again.
            idle = (s, e) =>
            {
                Application.Idle -= idle;
                // The window Main opened is taken as the last entry in OpenForms.
                MainForm window = (MainForm)Application.OpenForms[Application.OpenForms.Count - 1];
                // Captured before change runs, so this is what the start loaded.
                shown = Find<TextBox>(window, "txtDestinationAddress").Text + ":" + Find<NumericUpDown>(window, "numServerPort").Value;
                change(window);
                window.Close();
            };
            Application.Idle += idle;
            // Main is static and non-public, so it is reached by reflection. Invoke returns only
            // once Main does, after the window closes.
            typeof(MainForm).Assembly.GetType("Bootstrap.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // Re-reads the stored settings, as a new process would.
            TCPPortListenerTool.Properties.Settings.Default.Reload();
            return shown;
        }

        [Fact]
        public void SettingsComeBackAtTheNextStart()
        {
            // The first start expects localhost and 25. The second start's edits must not show
            // until the third start, which must load them.
            Assert.Equal("localhost:25", Start(window => { }));
            Assert.Equal("localhost:25", Start(window =>
            {
                Find<TextBox>(window, "txtDestinationAddress").Text = "remotehost";
                Find<NumericUpDown>(window, "numServerPort").Value = 4321;
            }));
            Assert.Equal("remotehost:4321", Start(window => { }));
        }
    }
}
