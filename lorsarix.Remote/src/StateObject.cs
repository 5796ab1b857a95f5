/*
 * Holds a socket together with a fixed-size byte buffer and its nominal size, so the pair can be
 * passed around as one object.
 */
using System;
using System.Net.Sockets;

namespace lorsarix.Remote
{
	internal class StateObject
	{

		#region Private Fields

		private Socket __WorkSocket = null;
		private int __BufferSize = 0;
		private Byte[] __Buffer = null;

		#endregion

		#region Constructors

		protected internal StateObject() : this(32767)
		{
		}

		protected internal StateObject(int BufferSize)
		{
			__BufferSize = BufferSize;
			// The array gets one byte more than BufferSize, so the default 32767 gives a
			// 32768-byte Buffer.
			__Buffer = new Byte[__BufferSize + 1];
		}

		protected internal StateObject(Socket Socket) : this(Socket, 32767)
		{
		}

		protected internal StateObject(Socket Socket, int BufferSize)
		{
			__WorkSocket = Socket;
			__BufferSize = BufferSize;
			__Buffer = new Byte[__BufferSize + 1];
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Can be set after construction, since the parameterless and size-only constructors leave
		/// it null until it is assigned.
		/// </summary>
		public Socket WorkSocket
		{
			get
			{
				return (__WorkSocket);
			}
			set
			{
				__WorkSocket = value;
			}
		}

		public int BufferSize
		{
			get
			{
				return (__BufferSize);
			}
		}

		public byte[] Buffer
		{
			get
			{
				return (__Buffer);
			}
		}

		#endregion
	}
}
