/*
 * Reports which projector boards are present and their serial numbers, read from a projector-keyed
 * message. An availability flag is true only when the board's key exists and holds true. A serial
 * property returns an empty string when its key is missing, so no getter here needs its key to be
 * present.
 */
using System;

using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;

namespace BrimstoneCore.Decoders
{
	/// <summary>
	/// Brimstone Board Selection Decoder
	/// </summary>
	public class BoardSelectionDecoder : BaseDecoder
	{
		public BoardSelectionDecoder(KlvMessage msg)
			: base(msg)
		{

		}

		#region "DerivedClass Methods"

		protected override byte GetObjectKey()
		{
			// Uses the projector object key, so board-selection data is checked as a projector
			// message.
			return ProjectorEncoder.ObjectKey;
		}

		#endregion

		public Boolean EVBAvailable
		{
			get
			{
				// Checks the key first, so a missing key gives false instead of reading an absent
				// value.
				return Message.KeyExists(ProjectorEncoder.BoardSelection.EVB) && Message.GetBool(ProjectorEncoder.BoardSelection.EVB);
			}
		}

		public Boolean BackplaneAvailable
		{
			get
			{
				return Message.KeyExists(ProjectorEncoder.BoardSelection.Backplane) && Message.GetBool(ProjectorEncoder.BoardSelection.Backplane);
			}
		}

		public string BackplaneSerial
		{
			get
			{
				if (Message.KeyExists(ProjectorEncoder.AttributeName.BackplaneSerialNumber))
				{
					// The serial getters share this pattern: they read the string if the key
					// exists, and otherwise return an empty string.
					return Message.GetString(ProjectorEncoder.AttributeName.BackplaneSerialNumber);
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public Boolean PIBAvailable
		{
			get
			{
				return Message.KeyExists(ProjectorEncoder.BoardSelection.PIB) && Message.GetBool(ProjectorEncoder.BoardSelection.PIB);
			}
		}

		public string PIBSerial
		{
			get
			{
				if (Message.KeyExists(ProjectorEncoder.AttributeName.PIBSerialNumber))
				{
					return Message.GetString(ProjectorEncoder.AttributeName.PIBSerialNumber);
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public string TPCSerial
		{
			get
			{
				if (Message.KeyExists(ProjectorEncoder.AttributeName.TPCSerialNumber))
				{
					return Message.GetString(ProjectorEncoder.AttributeName.TPCSerialNumber);
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public string EVBSerial
		{
			get
			{
				if (Message.KeyExists(ProjectorEncoder.AttributeName.EVBSerialNumber))
				{
					return Message.GetString(ProjectorEncoder.AttributeName.EVBSerialNumber);
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public Boolean ControllerAvailable
		{
			get
			{
				return Message.KeyExists(ProjectorEncoder.BoardSelection.Controller) && Message.GetBool(ProjectorEncoder.BoardSelection.Controller);
			}
		}
	}
}
