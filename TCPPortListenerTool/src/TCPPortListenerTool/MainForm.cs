/*
 * Drives a Windows Forms test window with two separate TCP roles: a listener whose port comes from
 * a spin box, and one outgoing socket whose address and port come from a text box and a spin box,
 * all bound to saved settings with OnPropertyChanged updates. The constructor creates both
 * lorsarix.Remote objects once and subscribes every handler, so Start/Stop and Connect/Disconnect
 * reuse the same instances for the form's lifetime. Button clicks call into those objects and flip
 * paired Enabled states. Each event handler only formats text and passes it to AddLogText, the one
 * method that writes to the log box that both roles share.
 */
#region using ...

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using lorsarix.Forms;

#endregion

namespace TCPPortListenerTool
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The single outgoing connection, reused across Connect and Disconnect clicks rather than
		/// recreated.
		/// </summary>
		private lorsarix.Remote.ConnectionSocket connectionSocket;
		/// <summary>
		/// Holds the accepted client sockets in Connections, which the Send button iterates.
		/// </summary>
		private lorsarix.Remote.ConnectionListener connectionListener;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox txtLog;
		private System.Windows.Forms.Button btnServerSend;
		private System.Windows.Forms.NumericUpDown numServerPort;
		private System.Windows.Forms.Button btnServerStop;
		private System.Windows.Forms.Label labelServerPort;
		private System.Windows.Forms.Button btnServerStart;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button btnDestinationDisconnect;
		private System.Windows.Forms.Label labelDestinationPort;
		private System.Windows.Forms.Button btnDestinationConnect;
		private System.Windows.Forms.NumericUpDown numDestinationPort;
		private System.Windows.Forms.Button btnDestinationSend;
		private System.Windows.Forms.TextBox txtDestinationAddress;
		private System.Windows.Forms.Label labelDestinationAddress;
		private System.Windows.Forms.Label labelFooter;
		private System.Windows.Forms.PictureBox picQuabeRa;
		
		public MainForm()
		{
			// Controls are built before the network objects are created and wired, so txtLog
			// already exists when any handler can first log.
			InitializeComponent();
			
			// Each listener event maps to one handler below, and all of them log under the "Server
			// Status" heading.
			connectionListener = new lorsarix.Remote.ConnectionListener();
			connectionListener.OnConnectionAcceptedEvent += new EventHandler<lorsarix.Remote.ConnectionAcceptedEventArgs>(connectionListener_ConnectionAccepted);
			connectionListener.OnConnectionDataReceivedEvent += new EventHandler<lorsarix.Remote.DataReceivedEventArgs>(connectionListener_DataReceived);
			connectionListener.OnConnectionDataSentEvent += new EventHandler<lorsarix.Remote.DataSentEventArgs>(connectionListener_DataSent);
			connectionListener.OnConnectionClosedEvent += new EventHandler<lorsarix.Remote.ConnectionEventArgs>(connectionListener_Disconnected);
			connectionListener.OnConnectionErrorEvent += new EventHandler<lorsarix.Remote.ErrorEventArgs>(connectionListener_Error);
			connectionListener.OnListenErrorEvent += new EventHandler<lorsarix.Remote.ErrorEventArgs>(connectionListener_ListenerError);
			
			// The outgoing socket's events log under "Destination Connection Status", which keeps
			// the two roles apart in the shared log.
			connectionSocket = new lorsarix.Remote.ConnectionSocket();
			connectionSocket.OnConnection += new EventHandler<lorsarix.Remote.ConnectionEventArgs>(connectionSocket_Connected);
			connectionSocket.OnDataReceived += new EventHandler<lorsarix.Remote.DataReceivedEventArgs>(connectionSocket_DataReceived);
			connectionSocket.OnDataSent += new EventHandler<lorsarix.Remote.DataSentEventArgs>(connectionSocket_DataSent);
			connectionSocket.OnDisconnection += new EventHandler<lorsarix.Remote.ConnectionEventArgs>(connectionSocket_Disconnected);
			connectionSocket.OnError += new EventHandler<lorsarix.Remote.ErrorEventArgs>(connectionSocket_Error);
		}
		
		/// <summary>
		/// ShowDialog does not dispose a modal form when it closes, so the using block disposes it
		/// once the dialog returns.
		/// </summary>
		private void picQuabeRa_Click(object sender, EventArgs e)
		{
			using (AboutForm aboutForm = new AboutForm())
			{
				aboutForm.ShowDialog(this);
			}
		}
		private void btnServerStart_Click(object sender, System.EventArgs e)
		{
			// The spin box limits the port to 1..65535, so the cast to int never overflows; the
			// value is also bound to the saved ServerPort setting.
			connectionListener.Port = (int)numServerPort.Value;
			// The UI switches to the listening state right after Listen returns, without waiting
			// for any event; listen failures are logged separately by
			// connectionListener_ListenerError.
			connectionListener.Listen();
			
			SetServerButtonStates(true);
			
			AddLogText("Server Status", "Listening on port " + connectionListener.Port);
		}
		
		private void btnServerSend_Click(object sender, System.EventArgs e)
		{
			// Sends the fixed test reply to every currently accepted client; with no clients
			// nothing is sent and nothing is logged.
			foreach (lorsarix.Remote.ConnectionSocket server in connectionListener.Connections.AllValues())
				server.Send("This is a test response from the listener port!\r\n");
		}
		
		private void btnServerStop_Click(object sender, System.EventArgs e)
		{
			// Clients are dropped before the listener stops, so no accepted connection outlives
			// the listening socket.
			connectionListener.DisconnectAll();
			connectionListener.EndListen();
			
			SetServerButtonStates(false);
			
			// The port in this line is read back from the listener, so it shows the value set at
			// Start even if the spin box has changed since.
			AddLogText("Server Status", "Not listening on port " + connectionListener.Port);
		}
		
		private void connectionListener_ConnectionAccepted(
			object sender,
			lorsarix.Remote.ConnectionAcceptedEventArgs e)
		{
			// Accept, close and error events log only the socket ID, so a client's lines can be
			// matched up by that ID.
			AddLogText("Server Status", "ID: " + e.Socket.SocketId);
		}
		private void connectionListener_DataReceived(
			object sender,
			lorsarix.Remote.DataReceivedEventArgs e)
		{
			// Listener data is decoded as UTF-8, while the destination connection decodes as
			// ASCII, so the same bytes can log differently on each side.
			AddLogText("Server Status",
			           "\r\nClient ID: " + e.Socket.SocketId +
			           "\r\nData: " + Encoding.UTF8.GetString(e.Data));
		}
		
		/// <summary>
		/// One click of the listener Send button can produce one of these lines for each connected
		/// client.
		/// </summary>
		private void connectionListener_DataSent(
			object sender,
			lorsarix.Remote.DataSentEventArgs e)
		{
			AddLogText("Server Status",
			           "Client ID: " + e.Socket.SocketId + " - " +
			           e.BytesSent + " bytes sent.");
		}
		
		private void connectionListener_Disconnected(
			object sender,
			lorsarix.Remote.ConnectionEventArgs e)
		{
			// ConnectionEventArgs carries SocketId directly, whereas the data events reach it
			// through e.Socket.
			AddLogText("Server Status", "ID: " + e.SocketId);
		}
		
		private void connectionListener_Error(
			object sender,
			lorsarix.Remote.ErrorEventArgs e)
		{
			AddLogText("Server Status", "ID: " + e.SocketId + "\r\n" + e.ErrorDetail.Message);
		}
		
		/// <summary>
		/// Listener-level errors have no socket ID, so only the exception message is logged.
		/// </summary>
		private void connectionListener_ListenerError(
			object sender,
			lorsarix.Remote.ErrorEventArgs e)
		{
			AddLogText("Server Status", "Error: " + e.ErrorDetail.Message);
		}
		private void btnDestinationConnect_Click(object sender, System.EventArgs e)
		{
			// The log says only that a connection is starting; success is reported later by
			// connectionSocket_Connected and failure by connectionSocket_Error.
			connectionSocket.Connect(txtDestinationAddress.Text, (int)numDestinationPort.Value);
			
			// Buttons switch to the connected state at once, before the connection is confirmed.
			SetDestinationButtonStates(true);
			
			AddLogText("Destination Connection Status", "Connecting to destination.");
		}
		
		private void btnDestinationSend_Click(object sender, System.EventArgs e)
		{
			// Only reachable while Send is enabled, which happens when
			// SetDestinationButtonStates(true) runs on Connect.
			connectionSocket.Send("This is a test message from the destination port!\r\n");
		}
		private void btnDestinationDisconnect_Click(object sender, System.EventArgs e)
		{
			// The buttons return to the idle state at once; any disconnection event is logged
			// separately by connectionSocket_Disconnected.
			connectionSocket.Disconnect();
			
			SetDestinationButtonStates(false);
			
			AddLogText("Destination Connection Status", "Disconnecting from destination.");
		}
		private void connectionSocket_Connected(
			object sender,
			lorsarix.Remote.ConnectionEventArgs e)
		{
			// Logs the confirmation that btnDestinationConnect_Click leaves until the connection
			// event arrives.
			AddLogText("Destination Connection Status","ID: " + e.SocketId);
		}
		
		private void connectionSocket_DataReceived(
			object sender,
			lorsarix.Remote.DataReceivedEventArgs e)
		{
			// Bytes outside the ASCII range are shown as '?' in the log.
			AddLogText("Destination Connection Status",
			           "\r\nClient ID: " + e.Socket.SocketId +
			           "\r\nData: " + Encoding.ASCII.GetString(e.Data));
		}
		
		private void connectionSocket_DataSent(
			object sender,
			lorsarix.Remote.DataSentEventArgs e)
		{
			AddLogText("Destination Connection Status",
			           "Client ID: " + e.Socket.SocketId + " - " +
			           e.BytesSent + " bytes sent.");
		}
		
		private void connectionSocket_Disconnected(
			object sender,
			lorsarix.Remote.ConnectionEventArgs e)
		{
			AddLogText("Destination Connection Status","ID: " + e.SocketId);
		}
		
		private void connectionSocket_Error(
			object sender,
			lorsarix.Remote.ErrorEventArgs e)
		{
			AddLogText("Destination Connection Status", "ID: " + e.SocketId + "\r\n" + e.ErrorDetail.Message);
		}
		
		#region Private Helper Methods
		
		/// <summary>
		/// Its signature matches AddLogText, so it can be passed to Invoke to run the same method
		/// again on the UI thread.
		/// </summary>
		private delegate void AppendLogHandler(string source, string newText);
		
		/// <summary>
		/// Entry point for all log output; socket and listener events may call it off the UI
		/// thread, so it marshals itself back via Invoke.
		/// </summary>
		private void AddLogText(string source, string newText)
		{
			// Events can arrive after the form is disposed or before its handle exists; such
			// messages are dropped rather than throwing.
			if (txtLog == null) return;
			// Created is false until the text box's window handle exists and again after the
			// handle is destroyed; Invoke would throw without a handle.
			if (!txtLog.Created) return;
			
			// Invoke blocks the calling socket thread until the append finishes on the UI thread,
			// so log lines keep the order their events were raised in.
			if (InvokeRequired)
				Invoke(new AppendLogHandler(AddLogText), new object[] { source, newText });
			else
			{
				if (txtLog != null)
				{
					// For source "Server Status" and text "ID: 3", this appends "Server Status:",
					// a line break, "  |  ID: 3", then a blank line. InvariantCulture keeps the
					// formatting the same in every user locale.
					txtLog.AppendText(
						string.Format(CultureInfo.InvariantCulture, "{0}:\r\n  |  {1}\r\n\r\n",
						              source, newText)
					);
					// Keeps the newest entry visible after each append.
					txtLog.ScrollToCaret();
				}
			}
		}
		#endregion
		
		#region Helper Methods
		
		/// <summary>
		/// Start is enabled only while Stop and Send are disabled, and the reverse, so the listener
		/// cannot be started twice from the UI.
		/// </summary>
		private void SetServerButtonStates(bool canStop)
		{
			// For example, true disables Start and enables Stop and Send, and false reverses all
			// three. The false state matches the designer's initial Enabled values.
			btnServerStart.Enabled = !canStop;
			btnServerStop.Enabled = canStop;
			btnServerSend.Enabled = canStop;
		}
		
		/// <summary>
		/// Same exclusive toggle as the listener buttons, applied to the destination connection.
		/// </summary>
		private void SetDestinationButtonStates(bool canDisconnect)
		{
			// The designer starts Disconnect and Send as disabled, which is the same as calling
			// this method with false.
			btnDestinationConnect.Enabled = !canDisconnect;
			btnDestinationDisconnect.Enabled = canDisconnect;
			btnDestinationSend.Enabled = canDisconnect;
		}
		#endregion
		
		#region Dispose
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is disposed only on an explicit Dispose, not from a finalizer;
			// base.Dispose then disposes the form and its child controls.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for the Form Designer support.
		/// Do not change the content of this method with the Code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtLog = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.btnServerSend = new System.Windows.Forms.Button();
			this.labelServerPort = new System.Windows.Forms.Label();
			this.btnServerStop = new System.Windows.Forms.Button();
			this.numServerPort = new System.Windows.Forms.NumericUpDown();
			this.btnServerStart = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.txtDestinationAddress = new System.Windows.Forms.TextBox();
			this.labelDestinationAddress = new System.Windows.Forms.Label();
			this.btnDestinationSend = new System.Windows.Forms.Button();
			this.labelDestinationPort = new System.Windows.Forms.Label();
			this.btnDestinationDisconnect = new System.Windows.Forms.Button();
			this.numDestinationPort = new System.Windows.Forms.NumericUpDown();
			this.btnDestinationConnect = new System.Windows.Forms.Button();
			this.labelFooter = new System.Windows.Forms.Label();
			this.picQuabeRa = new System.Windows.Forms.PictureBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numServerPort)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDestinationPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picQuabeRa)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(
				this.txtLog);
			this.groupBox1.Location = new System.Drawing.Point(12, 113);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(736, 292);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Log";
			// 
			// txtLog
			// 
			this.txtLog.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtLog.Location = new System.Drawing.Point(16, 19);
			this.txtLog.Multiline = true;
			this.txtLog.Name = "txtLog";
			this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtLog.Size = new System.Drawing.Size(702, 257);
			this.txtLog.TabIndex = 3;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(
				this.btnServerSend);
			this.groupBox2.Controls.Add(this.labelServerPort);
			this.groupBox2.Controls.Add(
				this.btnServerStop);
			this.groupBox2.Controls.Add(
				this.numServerPort);
			this.groupBox2.Controls.Add(
				this.btnServerStart);
			this.groupBox2.Location = new System.Drawing.Point(12, 12);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(365, 95);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Listener Port";
			// 
			// btnServerSend
			// 
			this.btnServerSend.Enabled = false;
			this.btnServerSend.Location = new System.Drawing.Point(191, 54);
			this.btnServerSend.Name = "btnServerSend";
			this.btnServerSend.Size = new System.Drawing.Size(75, 23);
			this.btnServerSend.TabIndex = 4;
			this.btnServerSend.Text = "Se&nd";
			this.btnServerSend.UseVisualStyleBackColor = true;
			this.btnServerSend.Click += new System.EventHandler(this.btnServerSend_Click);
			// 
			// labelServerPort
			// 
			this.labelServerPort.AutoSize = true;
			this.labelServerPort.Location = new System.Drawing.Point(13, 30);
			this.labelServerPort.Name = "labelServerPort";
			this.labelServerPort.Size = new System.Drawing.Size(29, 13);
			this.labelServerPort.TabIndex = 3;
			this.labelServerPort.Text = "Port:";
			// 
			// btnServerStop
			// 
			this.btnServerStop.Enabled = false;
			this.btnServerStop.Location = new System.Drawing.Point(272, 25);
			this.btnServerStop.Name = "btnServerStop";
			this.btnServerStop.Size = new System.Drawing.Size(75, 23);
			this.btnServerStop.TabIndex = 2;
			this.btnServerStop.Text = "S&top";
			this.btnServerStop.UseVisualStyleBackColor = true;
			this.btnServerStop.Click += new System.EventHandler(this.btnServerStop_Click);
			// 
			// numServerPort
			// 
			this.numServerPort.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::TCPPortListenerTool.Properties.Settings.Default, "ServerPort", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.numServerPort.Location = new System.Drawing.Point(66, 25);
			this.numServerPort.Maximum = new decimal(new int[] {
			65535,
			0,
			0,
			0});
			this.numServerPort.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numServerPort.Name = "numServerPort";
			this.numServerPort.Size = new System.Drawing.Size(79, 20);
			this.numServerPort.TabIndex = 1;
			this.numServerPort.Value = global::TCPPortListenerTool.Properties.Settings.Default.ServerPort;
			// 
			// btnServerStart
			// 
			this.btnServerStart.Location = new System.Drawing.Point(191, 25);
			this.btnServerStart.Name = "btnServerStart";
			this.btnServerStart.Size = new System.Drawing.Size(75, 23);
			this.btnServerStart.TabIndex = 0;
			this.btnServerStart.Text = "S&tart";
			this.btnServerStart.UseVisualStyleBackColor = true;
			this.btnServerStart.Click += new System.EventHandler(this.btnServerStart_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(
				this.txtDestinationAddress);
			this.groupBox3.Controls.Add(this.labelDestinationAddress);
			this.groupBox3.Controls.Add(
				this.btnDestinationSend);
			this.groupBox3.Controls.Add(this.labelDestinationPort);
			this.groupBox3.Controls.Add(
				this.btnDestinationDisconnect);
			this.groupBox3.Controls.Add(
				this.numDestinationPort);
			this.groupBox3.Controls.Add(
				this.btnDestinationConnect);
			this.groupBox3.Location = new System.Drawing.Point(383, 12);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(365, 95);
			this.groupBox3.TabIndex = 6;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Destination Port";
			// 
			// txtDestinationAddress
			// 
			this.txtDestinationAddress.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::TCPPortListenerTool.Properties.Settings.Default, "DestinationAddress", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.txtDestinationAddress.Location = new System.Drawing.Point(66, 27);
			this.txtDestinationAddress.Name = "txtDestinationAddress";
			this.txtDestinationAddress.Size = new System.Drawing.Size(104, 20);
			this.txtDestinationAddress.TabIndex = 6;
			this.txtDestinationAddress.Text = global::TCPPortListenerTool.Properties.Settings.Default.DestinationAddress;
			// 
			// labelDestinationAddress
			// 
			this.labelDestinationAddress.AutoSize = true;
			this.labelDestinationAddress.Location = new System.Drawing.Point(13, 30);
			this.labelDestinationAddress.Name = "labelDestinationAddress";
			this.labelDestinationAddress.Size = new System.Drawing.Size(48, 13);
			this.labelDestinationAddress.TabIndex = 5;
			this.labelDestinationAddress.Text = "Address:";
			// 
			// btnDestinationSend
			// 
			this.btnDestinationSend.Enabled = false;
			this.btnDestinationSend.Location = new System.Drawing.Point(191, 54);
			this.btnDestinationSend.Name = "btnDestinationSend";
			this.btnDestinationSend.Size = new System.Drawing.Size(75, 23);
			this.btnDestinationSend.TabIndex = 4;
			this.btnDestinationSend.Text = "Se&nd";
			this.btnDestinationSend.UseVisualStyleBackColor = true;
			this.btnDestinationSend.Click += new System.EventHandler(this.btnDestinationSend_Click);
			// 
			// labelDestinationPort
			// 
			this.labelDestinationPort.AutoSize = true;
			this.labelDestinationPort.Location = new System.Drawing.Point(13, 59);
			this.labelDestinationPort.Name = "labelDestinationPort";
			this.labelDestinationPort.Size = new System.Drawing.Size(29, 13);
			this.labelDestinationPort.TabIndex = 3;
			this.labelDestinationPort.Text = "Port:";
			// 
			// btnDestinationDisconnect
			// 
			this.btnDestinationDisconnect.Enabled = false;
			this.btnDestinationDisconnect.Location = new System.Drawing.Point(272, 25);
			this.btnDestinationDisconnect.Name = "btnDestinationDisconnect";
			this.btnDestinationDisconnect.Size = new System.Drawing.Size(75, 23);
			this.btnDestinationDisconnect.TabIndex = 2;
			this.btnDestinationDisconnect.Text = "S&top";
			this.btnDestinationDisconnect.UseVisualStyleBackColor = true;
			this.btnDestinationDisconnect.Click += new System.EventHandler(this.btnDestinationDisconnect_Click);
			// 
			// numDestinationPort
			// 
			this.numDestinationPort.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::TCPPortListenerTool.Properties.Settings.Default, "DestinationPort", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.numDestinationPort.Location = new System.Drawing.Point(66, 54);
			this.numDestinationPort.Maximum = new decimal(new int[] {
			65535,
			0,
			0,
			0});
			this.numDestinationPort.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numDestinationPort.Name = "numDestinationPort";
			this.numDestinationPort.Size = new System.Drawing.Size(79, 20);
			this.numDestinationPort.TabIndex = 1;
			this.numDestinationPort.Value = global::TCPPortListenerTool.Properties.Settings.Default.DestinationPort;
			// 
			// btnDestinationConnect
			// 
			this.btnDestinationConnect.Location = new System.Drawing.Point(191, 25);
			this.btnDestinationConnect.Name = "btnDestinationConnect";
			this.btnDestinationConnect.Size = new System.Drawing.Size(75, 23);
			this.btnDestinationConnect.TabIndex = 0;
			this.btnDestinationConnect.Text = "S&tart";
			this.btnDestinationConnect.UseVisualStyleBackColor = true;
			this.btnDestinationConnect.Click += new System.EventHandler(this.btnDestinationConnect_Click);
			// 
			// labelFooter
			// 
			this.labelFooter.Location = new System.Drawing.Point(502, 415);
			this.labelFooter.Name = "labelFooter";
			this.labelFooter.Size = new System.Drawing.Size(214, 14);
			this.labelFooter.TabIndex = 7;
			this.labelFooter.Text = "";
			this.labelFooter.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// picQuabeRa
			// 
			this.picQuabeRa.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picQuabeRa.Image = ((System.Drawing.Image)(resources.GetObject("picQuabeRa.Image")));
			this.picQuabeRa.Location = new System.Drawing.Point(732, 413);
			this.picQuabeRa.Name = "picQuabeRa";
			this.picQuabeRa.Size = new System.Drawing.Size(16, 16);
			this.picQuabeRa.TabIndex = 23;
			this.picQuabeRa.TabStop = false;
			this.picQuabeRa.Click += new System.EventHandler(this.picQuabeRa_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(758, 438);
			this.Controls.Add(
				this.picQuabeRa);
			this.Controls.Add(
				this.labelFooter);
			this.Controls.Add(
				this.groupBox3);
			this.Controls.Add(
				this.groupBox2);
			this.Controls.Add(
				this.groupBox1);
			this.Name = "MainForm";
			this.Text = "TCP Port Listener";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numServerPort)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDestinationPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picQuabeRa)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
