using System.Collections.Generic;
using BrimstoneCore.Handlers;
using BrimstoneCore.Messaging;
using Common.ComponentModel;
using Common.Logging;

namespace BrimstoneCore.Encoders
{
	/// <summary>
	/// Builds and reads interlock messages. Every instance is stamped with object key 12, which
	/// tells it apart from other encoders such as the lamp encoder (key 2).
	/// </summary>
	public class InterlockEncoder : BaseEncoder
	{
		/// <summary>
		/// The wire key for interlock messages. Changing it breaks compatibility with peers that
		/// expect 12.
		/// </summary>
		private static byte s_ObjectKey = 12;

		public InterlockEncoder()
            : base()
        {
            // This must be set before any attribute or command is written, so that the serialized
            // message carries the interlock key.
            base.ObjectKey = s_ObjectKey;
        }

		/// <summary>
		/// The message object key for an interlock message
		/// </summary>
        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
		}

		/// <summary>
		/// Lists the enums whose values can appear as attribute keys in this message: this class's
		/// own keys and the global keys from the base encoder.
		/// </summary>
		public static IList<System.Type> GetEnumAttributes()
		{
			System.Collections.Generic.IList<System.Type> attributeList = new System.Collections.Generic.List<System.Type>();
			attributeList.Add(typeof(AttributeName));
			attributeList.Add(typeof(BaseEncoder.GlobalAttributeName));
			return attributeList;
		}

		

		/// <summary>
		///  This object holds the data for a single brimstone interlock 
		/// </summary>
		public class BrimstoneInterlock
		{
			#region member fields
			private InterlockID m_Id;
			/// <summary>
			/// A newly created interlock reports OK until a state is assigned or decoded. An ID
			/// left unset is 0, which is ExtractorFanInterlock.
			/// </summary>
			private InterlockState m_State = InterlockState.OK; // default
			#endregion

			#region member properties

			/// <summary>
			/// The InterlockID for the particular interlock
			/// </summary>
			public InterlockID ID
			{
				get { return m_Id; }
				set { m_Id = value; }
			}

			/// <summary>
			/// The InterlockState for the particular interlock
			/// </summary>
			public InterlockState State
			{
				get { return m_State; }
				set { m_State = value; }
			}
			#endregion

			#region public methods
			/// <summary>
			/// Add this message to a cache
			/// </summary>
			/// <param name="inCache"></param>
			public void AddToCache(DataStore inCache)
			{
				// The cache key is the numeric interlock ID, so adding a second entry with the
				// same ID goes through the cache's own rules for duplicates. The value is the
				// fully serialized single-interlock message, not this object.
				inCache.Add((int)ID, this.ToMessage().ToBytes());
			}

			/// <summary>
			/// Converts this object into an InterlockMessage wrapped InterlockEncoder 
			/// </summary>
			/// <returns>an InterlockMessage wrapped InterlockEncoder</returns>
			public KlvMessage ToMessage()
			{
				// A fresh encoder, so the message carries only this interlock's ID and state, with
				// no command set.
				InterlockEncoder message = new InterlockEncoder();
				message.setInterlockId(this.ID);
				message.setInterlockState(this.State);
				return message;
			}
			#endregion

			#region constructors
			/// <summary>
			/// Constructor that builds an InterlockData object from an array of bytes (that presumably
			/// was serialized from another one of an InterlockMessage wrapped InterlockEncoder)
			/// </summary>
			/// <param name="inData">An array of bytes</param>
			public BrimstoneInterlock(byte[] inData)
			{
				// If the bytes do not parse into a message, nothing is decoded and the defaults
				// stay: ID 0 and state OK.
				KlvMessage message = KlvMessage.FromBytes(inData);
				if (message != null)
				{
					FromMessage(message);
				}
			}

			/// <summary>
			/// Plain vanilla constructor
			/// </summary>
			public BrimstoneInterlock()
			{
			}

			/// <summary>
			/// Construct an InterlockData object from an InterlockID and an InterlockState
			/// </summary>
			/// <param name="id">An InterlockID</param>
			/// <param name="state">An InterlockState</param>
			public BrimstoneInterlock(InterlockID id, InterlockState state)
			{
				ID = id;
				State = state;
			}
			#endregion
			#region overrides
			/// <summary>
			/// Overrides the ToString() for more readable output
			/// </summary>
			public override string ToString()
			{
				System.Text.StringBuilder message = new System.Text.StringBuilder();
				try
				{
					// The name lookup can throw for an ID it does not know. The catch below then
					// prints the raw enum values together with the exception text instead.
					string idStr = System.ComponentModel.TypeDescriptor.GetConverter(typeof(InterlockID)).ConvertToString(ID);
					string stateStr = State.ToString();
					message.Append(idStr);
					message.Append(": ");
					message.Append(stateStr);
				}
				catch (System.Exception e)
				{
					message.Append(" Interlock:" + ID.ToString() + " State:" + State.ToString() + " Exception: " + e.Message);
				}
				message.AppendLine();
				return message.ToString();
			}
			#endregion


			/// <summary>
			/// Sets the ID::State pair on a BrimstoneInterlock object from an InterlockMessage wrapped InterlockEncoder
			/// </summary>
			/// <param name="interlockMsg">An InterlockMessage wrapped InterlockEncoder object</param>
			public void FromMessage(KlvMessage interlockMsg)
			{
                
				// The casts do no range check, so a number outside the enum is kept as is, for
				// example ID 9 or state 7.
				ID = (InterlockID)interlockMsg.GetInt32(AttributeName.InterlockId);
				State = (InterlockState)interlockMsg.GetInt32(AttributeName.InterlockState);
			}
		}

		/// <summary>
		/// Attributes for this message
		/// </summary>
		[BackupRestoreCategory(BackupRestoreResetCategory.None)]
		public enum AttributeName
		{
			/// <summary>
			/// A list of interlocks and statuses
			/// </summary>
			InterlockList		= 0,
			/// <summary>
			/// The numeric values of these keys are what goes on the wire. Renumbering them breaks
			/// decoding by the other side.
			/// </summary>
			InterlockId			= 1,
			InterlockState		= 2
		}

		/// <summary>
		/// An enumeration of known interlocks
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
		public enum InterlockID
		{

			///<summary>
			///I2B1 a.k.a. I6A a.k.a. Interlock #0
			///</summary>
			ExtractorFanInterlock							= 0,

			/// <summary>
			/// I2A1 a.k.a. I7A Interlock #1
			/// </summary>
			ACBlowerInterlock								= 1,	
			
			/// <summary>
			/// I3A1 a.k.a. I6B Interlock #2
			/// </summary>
			LampDoorInterlock								= 2,

			/// <summary>
			/// FireAlarm Interlock #3
			/// </summary>
			FireAlarmInterlock								= 3,

			/// <summary>
			/// HSM-1507  Interlock #4
			/// </summary>
			LampDoorAndThermalInterlock						= 4,

			/// <summary>
			/// HSM - 2647 Interlock #5
			/// </summary>
			LampDoorAndThermalAndFireAlarmInterlock			= 5,

			/// <summary>
			/// This interlock is reserved and will only contain an OK state
			/// </summary>
			Reserved										= 15
		}

		/// <summary>
		/// An enumeration to indicate interlock state
		/// </summary>
		[System.ComponentModel.TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
		public enum InterlockState
		{
			/// <summary>
			/// The numbers are wire values. 0 is what a missing or unset state decodes to, so it is
			/// kept separate from OK (1) and Not_OK (2).
			/// </summary>
			UnknownState = 0,


			/// <summary>
			/// The interlock is enabled
			/// </summary>
			OK = 1,
			Not_OK = 2,

		}


	



		/// <summary>
		/// A List request. Key 0 (InterlockList) is sent with a zero placeholder, and the reply is
		/// expected to fill it in.
		/// </summary>
		public bool RequestInterlockList()
		{
			bool result = false;
			try
			{
				// CommandCheck gates whether a List command may be set on this encoder. If it
				// refuses, nothing is written and false is returned.
				if (CommandCheck(KlvMessageCommandId.List))
				{
					result = SetInt32(0, 0);
					Command = KlvMessageCommandId.List;
				}
			}
			catch (System.ArgumentException ex)
			{
				// An ArgumentException raised while writing the attribute turns into a false
				// return instead of reaching the caller.
				result = false;
			}
			return result;

		}
		/// <summary>
		/// Update a single interlock - the state of a single named interlock
		/// becomes the value of the given BrimstoneInterlock object
		/// </summary>
		/// <param name="bi">A BrimstoneInterlock object</param>
		/// <returns>A bool indication success/failure
		/// </returns>
		public bool UpdateInterlock(BrimstoneInterlock bi)
		{
            bool result = false;
            result = setInterlockId(bi.ID);
			// The call succeeds only if both attributes were written. The Update command is set
			// whatever the outcome.
			result &= setInterlockState(bi.State);
            Command = KlvMessageCommandId.Update;
			return result;
		}

		/// <summary>
		/// Update a list of interlock messages
		/// </summary>
		/// <param name="bil">A list of InterlockData objects</param>
		/// <returns>A bool indication success/failure</returns>
		public bool UpdateInterlockList(List<BrimstoneInterlock> bil)
		{
			// The result comes only from the last element's ID and state writes. An empty list
			// therefore returns false, even though an empty list message is still attached below.
			bool result = false;
			
			if (CommandCheck(KlvMessageCommandId.List))
			{
				InterlockEncoder messages = new InterlockEncoder();
				messages.Command = KlvMessageCommandId.List;
				
				// This InterlockEncoder object will hold
				// one InterlockEncoder object
				// for each BrimstoneInterlock object added
								
				InterlockEncoder interlocations;
				// Each interlock becomes its own nested message, stored in the container under
				// keys 0, 1, 2 and so on, in list order.
				var n = 0;
				foreach (BrimstoneInterlock b in bil)
				{
					interlocations = new InterlockEncoder();
					result = interlocations.setInterlockId(b.ID);
					result &= interlocations.setInterlockState(b.State);
                    
					messages.SetMessage(n, interlocations);
					
                    n++;
				}
				
				// complete the outer message by serializing the approproate items
                SetMessage(AttributeName.InterlockList, messages);
                // The outer message carries the container under InterlockList (key 0) and is
                // marked as a List command.
                Command = KlvMessageCommandId.List;
			}
			return result;
		}

		#region public methods
		public bool setInterlockId(InterlockID inInterlock)
		{
            // The enum values are written as their plain integers, matching the casts in
            // BrimstoneInterlock.FromMessage.
            return SetInt32((int)AttributeName.InterlockId, (int)inInterlock);
		}

		public bool setInterlockState(InterlockState inState)
		{
            return SetInt32((int)AttributeName.InterlockState, (int)inState);
		}

		#endregion


	}


}
