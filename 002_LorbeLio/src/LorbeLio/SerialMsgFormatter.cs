/************************************************************************/
/*
	File:		SerialMsgFormatter.cs
	Contains:   Formatter class for Zenrolio Serial Protocol
*/
/************************************************************************/
using System;
using System.IO;
using System.Collections;
using System.Runtime.Serialization;

namespace LorbeLio {
	#region Definitions
	public enum ErrSerialCodes {
		kErrNone			 = 0,
		kErrSerial			 = 1,
		kErrParseNoCommand	 = 2,
		kErrParseNoCheckSum	 = 3,
		kErrBadCheckSum		 = 4,
		kErrParseNoSubCommand = 5
	}
	#endregion
	public sealed class SerialMsgFormatter:IDisposable,IFormatter {
		#region Internal Class
		/// <summary>
		/// Holds the start and end indexes of a frame, with -1 meaning not found.
		/// </summary>
		private class Delimiters {
			public int sIndex;
			public int eIndex;
			public Delimiters() {
				sIndex = -1; eIndex = -1;
			}
		}
		#endregion

		#region Private Fields
		private byte[] buffer;
		private int byteCount;
		private enum EMsgState {STATE_MSG_DATA, STATE_MSG_TEXT, STATE_MSG_ESC, STATE_MSG_START, STATE_MSG_END};
		private static byte backspace = 0x7F;
		private static byte controlH = 0x08;
		// IFormatter Interface
		private SerializationBinder binder;
		private StreamingContext context;
		private ISurrogateSelector surrogateSelector;
		#endregion
		#region Constructor
		public SerialMsgFormatter() {
			byteCount = 0;
			buffer = new Byte[1024];	// Some arbitrary size which should be enough to hold a max size response or bad data
		}
		#endregion
		#region Disposal
		private void gd() {	// Global Destructor
			buffer = null;
		}
		#endregion
		#region Serialization (IFormatter Interface)
		/// <summary>
		/// A SerialMsg is written directly, and a collection is written element by element. Any
		/// other object writes nothing.
		/// </summary>
		public void Serialize(Stream serializationStream, Object graph) {
			SerialMsg curMsg = graph as SerialMsg;
			byte[] data;
			if(curMsg != null) {
				data = curMsg.FormatMessage();
				serializationStream.Write(data, 0, data.Length);			
			} else {
				ICollection col = graph as ICollection;
				if(col != null) {
					IEnumerator e = col.GetEnumerator();
					if(e.MoveNext()) {
						do {
							this.Serialize(serializationStream, e.Current);
						} while (e.MoveNext());
					}
				}
			}
		}
		/// <summary>
		/// A refusal takes precedence over an acknowledge. If neither flag is set, nothing is
		/// written.
		/// </summary>
		public void SerializeAck(Stream serializationStream, SerialMsg msg) {
			byte[] data;
			if (msg.Nak) {
				data = SerialResponse.Nak.FormatMessage();
				serializationStream.Write(data, 0, data.Length);			
			} else if (msg.Acknowledge) {
				data = SerialResponse.Ack.FormatMessage();
				serializationStream.Write(data, 0, data.Length);			
			}
		}
		
		/// <summary>
		/// Takes one complete message from the front of the buffer. Bytes before the '(' are
		/// dropped along with the message.
		/// </summary>
		public SerialMsg ParseMessage() {
			SerialMsg msgResponse = null;
			Delimiters sd = FindMsg(buffer, 0, byteCount);
			if(sd.sIndex >= 0) {
				if(sd.eIndex >= 0) {
					// eI is one past the ')'. For example, with byteCount 10 and a frame at 2..5,
					// eI is 6 and 4 bytes shift to the front.
					int sI = sd.sIndex, eI = sd.eIndex+1;
					msgResponse = new SerialMsg();
					msgResponse.ParseMessage(buffer, sI);
					msgResponse.SetEncodedMessageBytes(buffer, sI, (eI-sI));
					int cnt = byteCount - eI;	// leftover count...
					byteCount = cnt;
					Array.Copy(buffer, eI, buffer, 0, cnt);
				}
			}
			return msgResponse;
		}
		
		/// <summary>
		/// Returns a SerialMsg, a byte[] of stray bytes, an empty array when every byte read was
		/// erased, or null when the read returned nothing.
		/// </summary>
		public object Deserialize(Stream serializationStream) {
			object response = null;
			// Try the current buffer...
			if(byteCount > 0) {
				response = ParseMessage();
			}
			if(response == null) {
				// Reads only into the free space after the buffered bytes.
				int amt = serializationStream.Read(buffer, byteCount, (buffer.Length-byteCount));
				// Look for the special case of either terminal emulators
				// which can't send control characters without using
				// 'key up' links, or for error recovery on real message
				// streams. You can remove the preceding byte with a
				// control-H or DEL character.
				//
				// This will remove the bytes and shorten the byte array...
				//
				int returnCnt = SerialMsgFormatter.RemoveBackspaces(buffer, byteCount, amt);
				byteCount = returnCnt;
				if(returnCnt > 0) {
					response = ParseMessage();
					if(response == null) {
						// Didn't find a complete message, copy everything (don't count on find msg failing)
						Delimiters sd = FindMsg(buffer, 0, byteCount);
						int mIdx = sd.sIndex;
						int copyAmount = byteCount;
						// Only copy up to the beginning of the message...
						// Although later we may want to scan the bytes.
						if(mIdx >= 0 && sd.eIndex <= 0 && (mIdx > 0 || byteCount < buffer.Length)){
							copyAmount = mIdx;
						}
						byte[] xarray = new byte[ copyAmount ];
						Array.Copy(buffer, 0, xarray, 0, copyAmount);
						int cnt = byteCount - copyAmount;
						byteCount = cnt;
						Array.Copy(buffer, copyAmount, buffer, 0, cnt);
						response = xarray;
					}
				} else if(amt > 0) {
					response = new byte[0];
				}
			}
			return response;
		}
		/// <summary>
		/// Drops all buffered bytes, including any partial frame.
		/// </summary>
		public void ResetBuffer() {
			byteCount = 0;
		}
		#endregion
		#region IFormatter Interface
		public SerializationBinder Binder {
			get { return binder; }
			set { binder = value; }
		}	
		public StreamingContext Context {
			get { return context; }
			set { context = value; }
		}	
        public ISurrogateSelector SurrogateSelector {
			get { return surrogateSelector; }
			set { surrogateSelector = value; }
		}
		#endregion
		#region Internal Helper Methods
		/// <summary>
		/// Scans for one framed message: '(' starts it and ')' ends it. Inside quoted text, CR or
		/// LF also ends it, and a backslash makes the next byte be skipped. A later '(' restarts
		/// the frame. An index of -1 means not found.
		/// </summary>
		private static Delimiters FindMsg(byte[] msgData, int startIndex, int cnt) {
			int i;
			Delimiters sz = new Delimiters();
			EMsgState msgSt = EMsgState.STATE_MSG_START;
			for(i=startIndex;i<cnt;i++) {
				switch(msgSt) {
					case EMsgState.STATE_MSG_DATA:
						switch(msgData[i]) {
							case 0x22:	// '"'
								msgSt = EMsgState.STATE_MSG_TEXT;
								break;
							case 0x28:	// '('
								sz.sIndex = i;	// Just in case...
								sz.eIndex = -1;
								break;
							case 0x29:	// ')'
								msgSt = EMsgState.STATE_MSG_END;
								sz.eIndex = i;
								break;
							default:
								break;
						}
						break;
					case EMsgState.STATE_MSG_TEXT:
						switch(msgData[i]) {
							case 0x0A:	// LF
							case 0x0D:	// Carriage Return
							case 0x29:	// ')'
								msgSt = EMsgState.STATE_MSG_END;
								sz.eIndex = i;
								break;
							case 0x22:	// '"'
								msgSt = EMsgState.STATE_MSG_DATA;
								break;
							case 0x28:	// '('
								sz.sIndex = i;
								sz.eIndex = -1;
								break;
							case 0x5C:	// '\\'
								msgSt = EMsgState.STATE_MSG_ESC;
								break;
							default:
								break;
						}
						break;
					case EMsgState.STATE_MSG_ESC:
						msgSt = EMsgState.STATE_MSG_TEXT;
						break;
					case EMsgState.STATE_MSG_START:
						if(msgData[i] == 0x28) {
							msgSt = EMsgState.STATE_MSG_DATA;
							sz.sIndex = i; sz.eIndex = -1;
						}
						break;
					case EMsgState.STATE_MSG_END:
						break;
					default:
						msgSt = EMsgState.STATE_MSG_START;
						sz.sIndex = -1; sz.eIndex = -1;
						break;
				}
				// Stops at the first complete frame, so eIndex belongs to the earliest message.
				if(msgSt == EMsgState.STATE_MSG_END) {
					break;	// Found complete message, Send
				}
			}
			return sz;
		}

		/// <summary>
		/// Compacts the bytes in place so that 0x08 or 0x7F erases the byte kept before it, and
		/// returns the new total count from index 0 rather than the number of bytes added. Because
		/// the limit is j &gt; 0 and not j &gt; startIndex, a backspace can also erase bytes
		/// buffered by an earlier read. For example, with "AB" already buffered (startIndex 2) and
		/// "\x08C" read (count 2), the result is "AC" and the method returns 2.
		/// </summary>
		private static int RemoveBackspaces(byte[] data, int startIndex, int count) {
			int newI;
			int j = startIndex;
			int max = startIndex + count;
			for(newI=startIndex;newI<max;newI++) {
				switch(data[newI]) {
					case 0x08:
					case 0x7F:
						if(j > 0) {
							j--;
						}
						break;
					default:
						// While nothing has been erased yet, the bytes are already in place, so
						// only the write index advances.
						if(j == newI) {
							j++;
						} else {
							data[j] = data[newI];
							j++;
						}
						break;
				}
			}
			return j;	// this is the new 'count' to use
		}
		#endregion
		#region IDispose Implementation
		protected void Dispose(bool disposing) {
			if(disposing) {
				buffer = null;
			}
		}
		public void Dispose() {
			// Passing true releases the buffer; SuppressFinalize then skips finalization for this
			// object.
			Dispose(true);
			// Take this object off the Finalization queue
			// and prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
