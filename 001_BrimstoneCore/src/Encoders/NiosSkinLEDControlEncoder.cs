using System;
using BrimstoneCore.Messaging;
using BrimstoneCore.ErrorCodes;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Nios Skin LED Control Encoder: Object Class 126
    /// </summary>
    public class NiosSkinLEDControlEncoder : BaseEncoder
    {

        /// <summary>
        /// Static key 0x7E, which is 126 decimal, the object class named in the class summary.
        /// </summary>
        static byte s_ObjectKey = 0x7E;


        /// <summary>
        /// Nios Skin LED Control Attributes
        /// </summary>
        public enum AttributeNames {
            /// <summary>
            /// green LED
            /// </summary>
            GreenLED = 0,  
            /// <summary>
            /// yellow LED
            /// </summary>
            YellowLED = 1,
            /// <summary>
            /// red LED
            /// </summary>
            RedLED = 2
        };

        /// <summary>
        /// LED settings
        /// </summary>
        public enum LEDMode
        {
            /// <summary>
            /// turn the led off
            /// </summary>
            OFF = 0,
            /// <summary>
            /// turn the led on
            /// </summary>
            ON = 1,
            /// <summary>
            /// blink the led at 25% on/75% off
            /// </summary>
            DutyCycle25 = 2,
            /// <summary>
            /// blink the led at 50% on/50% off
            /// </summary>
            DutyCycle50 = 3
        };


        /// <summary>
        /// This is the key to be used for object class NiosSkinLEDControlEncoder
        /// </summary>
        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// Construct an object of this type, and sets the object key
        /// </summary>
        public NiosSkinLEDControlEncoder()
        {
            // The base class carries the key into every message built by this instance, so it must
            // be set before any request or set method runs.
            base.ObjectKey = s_ObjectKey;

            // Each instance starts in the Ok state; the Set and Get helpers below never reset it.
            ErrorState = ErrorCodes.MessageTable.ErrorCode.Ok;
        }

		/// <summary>
		/// Request Green LED
		/// </summary>
		public void RequestGreenLED()
		{
			Command = KlvMessageCommandId.Get;

			// Each LED is its own attribute (green 0, yellow 1, red 2), and the zero only fills
			// the Get's value field.
			SetInt32(NiosSkinLEDControlEncoder.AttributeNames.GreenLED, 0);
		}

		/// <summary>
		/// Set Green LED
		/// </summary>
		/// <param name="mode">the set to set</param>
		public void SetGreenLED(NiosSkinLEDControlEncoder.LEDMode mode)
		{
			Command = KlvMessageCommandId.Set;

			// The mode goes out as a 32-bit int from 0 to 3, for example DutyCycle50 is sent as 3.
			SetInt32(NiosSkinLEDControlEncoder.AttributeNames.GreenLED, (int)mode);
		}

		/// <summary>
		/// Request Yellow LED
		/// </summary>
		public void RequestYellowLED()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosSkinLEDControlEncoder.AttributeNames.YellowLED, 0);
		}

		/// <summary>
		/// Set Yellow LED
		/// </summary>
		/// <param name="mode">the set to set</param>
		public void SetYellowLED(NiosSkinLEDControlEncoder.LEDMode mode)
		{
			Command = KlvMessageCommandId.Set;

			SetInt32(NiosSkinLEDControlEncoder.AttributeNames.YellowLED, (int)mode);
		}

		/// <summary>
		/// Request Red LED
		/// </summary>
		public void RequestRedLED()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosSkinLEDControlEncoder.AttributeNames.RedLED, 0);
		}

		/// <summary>
		/// Set Red LED
		/// </summary>
		/// <param name="mode">the set to set</param>
		public void SetRedLED(NiosSkinLEDControlEncoder.LEDMode mode)
		{
			Command = KlvMessageCommandId.Set;

			SetInt32(NiosSkinLEDControlEncoder.AttributeNames.RedLED, (int)mode);
		}
	}
}
