using System;
using BrimstoneCore.Messaging;
using BrimstoneCore.ErrorCodes;
using System.Diagnostics.CodeAnalysis;

namespace BrimstoneCore.Encoders
{

    /// <summary>
    /// Nios Power Control Encoder Class: Object Class 121
    /// </summary>
    public class NiosPowerControlEncoder : BaseEncoder
    {
        /// <summary>
        /// The object class key to be used in all CMAP messages
        /// </summary>
        static byte s_ObjectKey = 0x79;

        /// <summary>
        /// Nios Power Control Attributes
        /// </summary>
        public enum AttributeName
        {
            /// <summary>
            /// low voltage power supply enable
            /// </summary>
            LVPSEnable = 0,
            /// <summary>
            /// ballast enable
            /// </summary>
            BallastEnable = 1,
            /// <summary>
            /// power status
            /// </summary>
            PowerStatus = 2,
            /// <summary>
            /// controls Resets
            /// </summary>
            ResetControl = 3,
            /// <summary>
            /// emergency stop pressed
            /// </summary>
            EmergencyButton = 4,
            /// <summary>
            /// input voltage
            /// </summary>
            EVBCritical = 5
        };

        /// <summary>
        /// The ResetControl options
        /// </summary>
        [Flags]
        [SuppressMessage("Microsoft.Usage", "CA2217:DoNotMarkEnumsWithFlags")]
        public enum ResetOptions : uint
        {
            /// <summary>
            /// resets ethernet switches
            /// </summary>
            EthernetSwitch = 0x01,
            /// <summary>
            /// reset flash
            /// </summary>
            Flash = 0x02,
            /// <summary>
            /// resets router
            /// </summary>
            Router = 0x04,
            /// <summary>
            /// Resets router flash
            /// </summary>
            RouterFlash = 0x08,
            /// <summary>
            /// resets hdsdi
            /// </summary>
            HDSDI = 0x10,
            /// <summary>
            /// resets hdmi2
            /// </summary>
            HDMI2 = 0x20,
            /// <summary>
            /// resets hdmi1
            /// </summary>
            HDMI1 = 0x40,
            /// <summary>
            /// resets nios
            /// </summary>
            NIOS = 0x80,
            /// <summary>
            /// resets evb
            /// </summary>
            EVB = 0x100,
            /// <summary>
            /// resets icp
            /// </summary>
            ICP = 0x200,
            /// <summary>
            /// resets enigma
            /// </summary>
            Enigma = 0x400,
            /// <summary>
            /// resets imb
            /// </summary>
            IMB = 0x800,
            /// <summary>
            /// resets faceplate led
            /// </summary>
            FaceplateLED = 0x1000,
            /// <summary>
            /// resets all
            /// </summary>
            ALL = 0xFFFFFFFF
        };

        /// <summary>
        /// Construct a NiosPowerControlEncoder
        /// </summary>
        public NiosPowerControlEncoder()
        {
            // The base class carries the key into every message built by this instance, so it must
            // be set before any request or set method runs.
            base.ObjectKey = s_ObjectKey;

            // Each instance starts in the Ok state; the Set and Get helpers below never reset it.
            ErrorState = ErrorCodes.MessageTable.ErrorCode.Ok;
        }

        /// <summary>
        /// This is the key to be used for object class NiosPowerControlEncoder
        /// </summary>
        public static byte ObjectKey
        {
            // Static copy of the key, 0x79 (121 decimal), matching the object class named in the
            // class summary.
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// Request Low Voltage Power Status
        /// </summary>
        public void RequestLVPSState()
        {
            Command = KlvMessageCommandId.Get;

            // A Get still carries a value; the zero only fills the field, and the controller is
            // expected to answer with the current state.
            SetInt32(NiosPowerControlEncoder.AttributeName.LVPSEnable, 0);
        }

        /// <summary>
        /// Set the Low Voltage Power Status
        /// </summary>
        /// <param name="value">the state to set</param>
        public void SetLVPSState(int value)
        {
            Command = KlvMessageCommandId.Set;

            // The value is passed through unchecked, so any integer, not just 0 or 1, reaches the
            // controller.
            SetInt32(NiosPowerControlEncoder.AttributeName.LVPSEnable, value);
        }

        /// <summary>
        /// Set the Ballast Status
        /// </summary>
        /// <param name="value">the state to set</param>
        public void SetBallastState(bool value)
        {
            Command = KlvMessageCommandId.Set;

            // The bool is sent as a 32-bit integer, true as 1 and false as 0, matching the width
            // used for the Get.
            if (value)
            {
                SetInt32(NiosPowerControlEncoder.AttributeName.BallastEnable, 1);
            }
            else
            {
                SetInt32(NiosPowerControlEncoder.AttributeName.BallastEnable, 0);
            }
            
        }

        /// <summary>
        /// Request the Ballast Status
        /// </summary>
        public void RequestBallastState()
        {
            Command = KlvMessageCommandId.Get;

            // The zero is only a filler for the Get; it does not switch the ballast off.
            SetInt32(NiosPowerControlEncoder.AttributeName.BallastEnable, 0);
        }

        /// <summary>
        /// Set the Ballast Status
        /// </summary>
        /// <param name="value">the state to set</param>
        public void RequestBallastState(int value)
        {
            // Despite the Request name, this overload issues a Set with the caller's raw value,
            // unlike the parameterless overload, which issues a Get.
            Command = KlvMessageCommandId.Set;

            SetInt32(NiosPowerControlEncoder.AttributeName.BallastEnable, value);
        }

        /// <summary>
        /// Request Power Status
        /// </summary>
        public void RequestPowerStatus()
        {
            Command = KlvMessageCommandId.Get;

            // Power status is only ever read here; no method in this class sets it.
            SetInt32(NiosPowerControlEncoder.AttributeName.PowerStatus, 0);
        }

        /// <summary>
        /// Reset Control
        /// </summary>
        /// <param name="set">ResetControl options</param>
        public void ResetControl(NiosPowerControlEncoder.ResetOptions set)
        {
            Command = KlvMessageCommandId.Set;

            // Several flags can be combined into one reset, for example Router | RouterFlash gives
            // 0x0C. ALL is 0xFFFFFFFF, which the cast to int turns into -1, so every bit is still
            // sent.
            SetInt32(NiosPowerControlEncoder.AttributeName.ResetControl, (int)set);
        }
    }
}
