#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;

#endregion Using Directives

namespace BrimstoneCore.Messaging
{
	public abstract class NiosSerialPortBase : IDisposable
	{
		#region .. Definitions ..

		public delegate void DataReceived(object sender, byte[] data, int dataLength);

		#endregion .. Definitions ..

		#region .. Private Data Members ..

		[SuppressMessage(@"Microsoft.Design", @"CA1051:DoNotDeclareVisibleInstanceFields")]
		protected object m_ReceiveLock = new object();

		private DataReceived OnReceiveDataEvent;
		private byte[] m_ReceiveBuffer;
		private volatile int m_ReceiveBufferAvailable;
		private EventWaitHandle m_ReceiveWaitHandle;

		#endregion .. Private Data Members ..

		#region .. Events ..

		public event DataReceived OnDataReceived
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.OnReceiveDataEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.OnReceiveDataEvent -= value;
			}
		}

		#endregion .. Events ..

		#region .. Protected Properties ..
		[SuppressMessage(@"Microsoft.Performance", @"CA1819:PropertiesShouldNotReturnArrays")]
		protected byte[] ReceiveBuffer
		{
			get
			{
				return m_ReceiveBuffer;
			}
			set
			{
				m_ReceiveBuffer = value;
			}
		}

		protected int ReceiveBufferAvailable
		{
			get
			{
				return m_ReceiveBufferAvailable;
			}
			set
			{
				m_ReceiveBufferAvailable = value;
			}
		}
		#endregion .. Protected Properties ..

		#region .. Public Properties ..

		public bool SynchronousCommunications { get; private set; }

		#endregion .. Public Properties ..

		#region .. Public Methods ..

		protected NiosSerialPortBase(bool synchronous)
		{
			SynchronousCommunications = synchronous;

			m_ReceiveBuffer = new byte[10240];
			m_ReceiveWaitHandle = new AutoResetEvent(false);
		}

		public abstract bool SendBytes(byte[] data);
		public abstract bool SendBytes(byte[] data, bool retry);
		public abstract int FlushReceiveBuffer();

		///<summary>This method reads the given number of bytes from the receive buffer.</summary>
		///<remarks>If another method writes to the receive buffer (ReceiveBuffer)
		/// during execution of this method, the results returned from this method
		/// may be unexpected results.  You must lock the m_ReceiveLock object 
		/// before you finish calling this method and all other methods that 
		/// could possible alter the receive buffer.
		///</remarks>
		/// <param name="inBytesToRead">How may bytes to get from the receiver buffer</param>
		/// <param name="inTimeOut">The maximum number of milliseconds to wait for data</param>
		/// <returns>byte[] - A byte[] containing the requested number of bytes or 
		/// null if the requested number of bytes not available</returns>
		public byte[] ReadBytes(int inBytesToRead, int inTimeOut)
		{
			byte[] returnArray = null;

			// In asynchronous mode nothing is buffered, so this method always returns null.
			if (SynchronousCommunications)
			{
				int waitRemaining;
				DateTime lastTicks = DateTime.UtcNow;

				// Each ReceiveData call sets the event once, so a wakeup may still bring too few
				// bytes; the loop re-checks the count and waits again for the time left.
				while (m_ReceiveBufferAvailable < inBytesToRead)
				{
					try
					{
						var timeDelta = DateTime.UtcNow - lastTicks;
						// Remaining time counts from when the read began, so repeated wakeups
						// don't stretch the total wait; with a 500 ms timeout and 200 ms already
						// spent, the next wait is 300 ms.
						waitRemaining = inTimeOut - Convert.ToInt32(timeDelta.TotalMilliseconds);

						// handle the unlikely case where the system clock is changed
						if (waitRemaining > inTimeOut)
						{
							lastTicks = DateTime.UtcNow;
							waitRemaining = inTimeOut;
						}
					}
					catch (OverflowException)
					{
						// Convert.ToInt32 overflows when the elapsed milliseconds exceed int
						// range; the full timeout then starts over.
						lastTicks = DateTime.UtcNow;
						waitRemaining = inTimeOut;
					}

					// On timeout the loop ends, and null is returned unless enough bytes arrived.
					if (waitRemaining <= 0)
						break;

					// Wait until the specified timeout has elapsed or until enough
					// data has been received.

					try
					{
						m_ReceiveWaitHandle.WaitOne(waitRemaining, false);
					}
					catch (ThreadInterruptedException)
					{
						// nothing to see here... probably the user pressed the cancel 
						// button or the app is closing
						break;
					}
				}

				//-> if there is enough data available in the buffer return it
				if (m_ReceiveBufferAvailable >= inBytesToRead)
				{
					returnArray = new byte[inBytesToRead];
					lock (m_ReceiveLock)
					{
						// move the requested number of bytes to return
						// array and remove those bytes from the receive buffer
						System.Buffer.BlockCopy(m_ReceiveBuffer, 0, returnArray, 0, inBytesToRead);
						m_ReceiveBufferAvailable -= inBytesToRead;
						// Unread bytes move to the front so appends can start at index
						// m_ReceiveBufferAvailable; with 10 available and 4 read, 6 bytes shift to
						// index 0.
						System.Buffer.BlockCopy(m_ReceiveBuffer, inBytesToRead,
							m_ReceiveBuffer, 0, m_ReceiveBufferAvailable);
					}
				}
			}

			return returnArray;
		}
		#endregion .. Public Methods ..

		#region .. Protected Methods ..

		protected void ReceiveData(byte[] inData, int inDataLength)
		{
			if (SynchronousCommunications)
			{
				lock (m_ReceiveLock)
				{
					//-> make room for the new data if the buffer is too small
					if (m_ReceiveBufferAvailable + inDataLength > m_ReceiveBuffer.Length)
						Array.Resize(ref m_ReceiveBuffer, Math.Max(m_ReceiveBuffer.Length * 2, m_ReceiveBufferAvailable + inDataLength));

					//-> move the new data into the buffer
					System.Buffer.BlockCopy(inData, 0, m_ReceiveBuffer, m_ReceiveBufferAvailable, inDataLength);
					m_ReceiveBufferAvailable += inDataLength;
				}

				// Wakes one waiting reader after the new bytes are counted.
				m_ReceiveWaitHandle.Set();
			}
			else
			{
				// The local copy keeps a handler removed between the null check and the call from
				// leaving a null delegate.
				var onReceiveData = OnReceiveDataEvent;

				//-> invoke the handler if one exists
				if (onReceiveData != null)
				{
					onReceiveData(this, inData, inDataLength);
				}
			}
		}
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (m_ReceiveWaitHandle != null)
			{
				// Set before Close so a reader blocked in WaitOne is released.
				m_ReceiveWaitHandle.Set();
				m_ReceiveWaitHandle.Close();
				m_ReceiveWaitHandle = null;
			}

			m_ReceiveBuffer = null;
		}

		#endregion
	}
}
