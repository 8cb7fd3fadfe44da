using System;
using BrimstoneCore.Messaging;
using BrimstoneCore.ErrorCodes;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Nios Projector Image Encoder: Object Class 128
    /// </summary>
    public class NiosProjectorImageEncoder : BaseEncoder
    {
        /// <summary>
        /// The object class key to be used in all CMAP messages.
        /// </summary>
        static byte s_ObjectKey = 0x80;

        /// <summary>
        /// Nios Projector attributes
        /// </summary>
        public enum AttributeNames { 
            /// <summary>
            /// Source Port
            /// </summary>
            InputPort = 0,
            /// <summary>
            /// Input Data Format
            /// </summary>
            DataFormat = 1,
            /// <summary>
            /// SMPTE bit field
            /// </summary>
            SMPTEBitField = 2,
            /// <summary>
            /// Pull Down Enable
            /// </summary>
            PullDownEnable = 3,
            /// <summary>
            /// Pull Down Table Offset
            /// </summary>
            PullDownOffset = 4,
            /// <summary>
            /// Pull Down Table First Field
            /// </summary>
            PullDownReSynch = 5,
            /// <summary>
            /// algorithm: EVB to EVB Message Error Count
            /// </summary>
            SMPTEErrorCount = 6,
            /// <summary>
            /// Attributes 7 to 12 rely on their explicit numbers, which are the wire identifiers,
            /// so reordering the members must not change their values.
            /// </summary>
            InputResolution = 7,
            EncryptedContent = 8,
            LineInterleave3D = 9,
            VerticalFrequency = 10,
            Content3D = 11,
            AutoDetectedScanTypes = 12,
            /// <summary>
            /// algorithm: optionCard to evb SMPTE Message Error Count
            /// </summary>
            OptionCardSMPTEErrorCount = 13
        };
       
        /// <summary>
        /// Input Port attributes
        /// </summary>
        public enum InputPort { 
            /// <summary>
            /// high-definition serial digital interface (hdsdi port a)
            /// </summary>
            HDSDIA = 0, 
            /// <summary>
            /// high-definition serial digital interface (hdsdi port b)
            /// </summary>
            HDSDIB = 1,
            /// <summary>
            /// high-definition serial digital interface (hdsdi dual)
            /// </summary>
            HDSDIDUAL = 2,
            /// <summary>
            /// dvi port a
            /// </summary>
            DVIA = 3,
            /// <summary>
            /// dvi port b
            /// </summary>
            DVIB = 4,
            /// <summary>
            /// dvi dual port
            /// </summary>
            DVIDUAL = 5, 
            /// <summary>
            /// image magnification board
            /// </summary>
            IMB = 6,
            /// <summary>
            /// hdmi dual
            /// </summary>
            HDMITWIN = 7,
            /// <summary>
            /// hdsdi link a, link a
            /// </summary>
            HDSDIALA = 8,
            /// <summary>
            /// hdsdi link a, link b
            /// </summary>
            HDSDIALB = 9,
            /// <summary>
            /// The numeric values go out on the wire as the port selector, so existing members must
            /// keep their numbers.
            /// </summary>
            HDSDIBLA = 10,
            HDSDIBLB = 11,
            HDSDIQUAD = 12,
            HDSDI3DLR = 13
        }

        /// <summary>
        /// Supported Data Formats
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum DataFormat
        {
            /// <summary>
            /// Each value is sent as one byte by SetDataFormat, so new formats must stay within 0
            /// to 255.
            /// </summary>
            HDSDI_SINGLE_RGB_444_10Bit_Packed = 0,
            HDSDI_SINGLE_YCRCB_422_10Bit = 1,
            HDSDI_DUAL_RGB_444_10Bit = 2,
            HDSDI_DUAL_RGB_444_12Bit = 3,
            HDSDI_DUAL_YCRCB_422_12Bit = 4,
            HDSDI_DUAL_YCRCB_422_10Bit_X2 = 5,
            HDMI_SINGLE_RGB_444_8Bit = 6,
            HDMI_SINGLE_RGB_444_10Bit_Packed = 7,
            HDMI_SINGLE_RGB_444_12Bit_Packed = 8,
            DVI_TWIN_RGB_444_10Bit = 9,
            IMB_444 = 10,
            IMB_422 = 11,
            HDMI_DEEP_COLOR_RGB_444_10Bit = 12,
            HDMI_DEEP_COLOR_RGB_444_12Bit = 13,
            HDMI_TWIN_RGB_444_8Bit = 14,
            HDMI_TWIN_RGB_444_12Bit = 15,
            HDSDI_QUAD_YCRCB_422_10Bit = 16,
            HDSDI_QUAD_RGB_444_12Bit = 17,
            HDSDI_SINGLE_YCRCB_422_12Bit = 18,
            HDSDI_SINGLE_RGB_444_10Bit = 19,
            HDSDI_SINGLE_RGB_444_12Bit = 20,
            HDMI_SINGLE_YCbCr_422_8Bit = 21,
            HDMI_SINGLE_YCbCr_422_10Bit = 22,
            HDMI_SINGLE_YCbCr_422_12Bit = 23,
            HDMI_SINGLE_YCbCr_444_8Bit = 24,
            HDMI_SINGLE_YCbCr_444_10Bit = 25,
            HDMI_SINGLE_YCbCr_444_12Bit = 26,
            HDMI_3DLR_RGB_444_10Bit = 27,
            HDMI_3DLR_YCbCr_422_8Bit = 28,
            HDMI_3DLR_YCbCr_422_10Bit = 29,
            HDMI_3DLR_YCbCr_422_12Bit = 30,
            HDMI_3DLR_YCbCr_444_8Bit = 31,
            HDMI_3DLR_YCbCr_444_10Bit = 32,
            HDMI_3DLR_YCbCr_444_12Bit = 33,
            HDSDI_3DLR_RGB_444_12Bit = 34,
            HDSDI_3DLR_YCbCr_422_10Bit = 35,
            HDMI_TWIN_RGB_444_10Bit = 36,
            HDMI_SINGLE_FP3D_RGB_444_8Bit = 37,
            HDMI_SINGLE_FP3D_RGB_444_10Bit = 38,
            HDMI_SINGLE_FP3D_RGB_444_12Bit = 39,
            /// <summary>
            /// Not a data format, used to get/set the value of the attribute
            /// </summary>
            None = 100
        };

        /// <summary>
        /// Supported input resolutions
        /// </summary>
        public enum InputResolution
        {
            /// <summary>
            /// 720x480
            /// </summary>
            RES720_480 = 1,
            /// <summary>
            /// 1024x768
            /// </summary>
            RES1024_768 = 2,
            /// <summary>
            /// 1280x720
            /// </summary>
            RES1280_720 = 3,
            /// <summary>
            /// 1280x1024
            /// </summary>
            RES1280_1024 = 4,
            /// <summary>
            /// 1920x1080
            /// </summary>
            RES1920_1080 = 5,
            /// <summary>
            /// 2048x1024
            /// </summary>
            RES2048_1024 = 6,
            /// <summary>
            /// Not a resolution, used to get/set the value of the attribute
            /// </summary>
            None = 7
        }

        /// <summary>
        /// Support Pull Down Frames Offsets
        /// </summary>
        public enum PullDownOffsets
        {
            /// <summary>
            /// Start at the first field
            /// </summary>
            Field1 = 0x00,
            /// <summary>
            /// Start on the second field
            /// </summary>
            Field2 = 0x01,
            /// <summary>
            /// Start on the third field
            /// </summary>
            Field3 = 0x02,
            /// <summary>
            /// Start on the fourth field
            /// </summary>
            Field4 = 0x03,
            /// <summary>
            /// Start on the fifth field
            /// </summary>
            Field5 = 0x04
        }

        /// <summary>
        /// Initialize and set the base object key
        /// </summary>
        public NiosProjectorImageEncoder()
        {
            // The base class carries the key into every message built by this instance, so it must
            // be set before any request or set method runs.
            base.ObjectKey = s_ObjectKey;

            // Each instance starts in the Ok state; the Set and Get helpers below never reset it.
            ErrorState = ErrorCodes.MessageTable.ErrorCode.Ok;
        }

        /// <summary>
        /// This is the key to be used for object class NiosProjectorImageEncoder
        /// </summary>
        public static byte ObjectKey
        {
            // Static copy of the key, 0x80 (128 decimal), matching the object class named in the
            // class summary.
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// Get SMPTE Error Counts
        /// </summary>
        public void GetSMPTEErrorCounts()
        {
            Command = KlvMessageCommandId.Get;

            // The zero only fills the value field of the Get.
            SetInt32(NiosProjectorImageEncoder.AttributeNames.SMPTEErrorCount, 0x00);
        }

        /// <summary>
        /// Get SMPTE Error Counts of the Option Card
        /// </summary>
        public void GetOptionCardSMPTEErrorCounts()
        {
            Command = KlvMessageCommandId.Get;

            SetInt32(NiosProjectorImageEncoder.AttributeNames.OptionCardSMPTEErrorCount, 0x00);
        }

        /// <summary>
        /// Set SMPTE Error Counts to zero. A set 0x00 should only be sent from the legacy bridge
        /// </summary>
        public void ResetSMPTEErrorCounts()
        {
            Command = KlvMessageCommandId.Set;

            // The same zero is used here as the Set value that clears the counters. The command
            // type, not the payload, is what separates this from GetSMPTEErrorCounts.
            SetInt32(NiosProjectorImageEncoder.AttributeNames.SMPTEErrorCount, 0x00);
        }

        /// <summary>
        /// Set SMPTE Error Count for the Option Card. A set 0x00 should only be sent from the legacy bridge
        /// </summary>
        public void ResetOptionCardSMPTEErrorCounts()
        {
            Command = KlvMessageCommandId.Set;

            // As with the main counter, a Set of zero clears the option card's count, and a Get of
            // zero only reads it.
            SetInt32(NiosProjectorImageEncoder.AttributeNames.OptionCardSMPTEErrorCount, 0x00);
        }


        /// <summary>
        /// Set Input Port
        /// </summary>
        /// <param name="Port">Input Port</param>
        public void SetInputPort(NiosProjectorImageEncoder.InputPort Port)
        {
            Command = KlvMessageCommandId.Set;

            // The port goes out as a single byte, which every InputPort value (0 to 13) fits.
            SetByte(NiosProjectorImageEncoder.AttributeNames.InputPort, (byte)Port);
        }

        /// <summary>
        /// Request Auto Detected Scan Types
        /// </summary>
        /// <returns>NiosProjectorImageEncoder</returns>
        public static NiosProjectorImageEncoder CreateAutomaticScanTypeRequest()
        {
            // This factory returns a fresh instance, so the caller gets a ready-to-send message
            // with no shared state.
            NiosProjectorImageEncoder Result = new NiosProjectorImageEncoder();

            Result.RequestAutoDetectedScanTypes();

            return Result;
        }

        /// <summary>
        /// Request Auto Detected Scan Types
        /// </summary>
        public void RequestAutoDetectedScanTypes()
        {
            Command = KlvMessageCommandId.Get;

            SetInt32(NiosProjectorImageEncoder.AttributeNames.AutoDetectedScanTypes, 0);
        }

        /// <summary>
        /// Request Input Port
        /// </summary>
        public void RequestInputPort()
        {
            Command = KlvMessageCommandId.Get;

            // This Get uses a one-byte field with a filler of 1, where the int requests elsewhere
            // use 0. The width and value are kept as they are.
            SetByte(NiosProjectorImageEncoder.AttributeNames.InputPort, 1);
        }

        /// <summary>
        /// Request Vertical Frequency
        /// </summary>
        /// <returns>NiosProjectorImageEncoder</returns>
        public static NiosProjectorImageEncoder CreateVerticalFrequencyRequest()
        {
            NiosProjectorImageEncoder Result = new NiosProjectorImageEncoder();

			// This builds the same kind of message that an instance method would, but it is done
			// inline on a new instance.
			Result.Command = KlvMessageCommandId.Get;
            Result.SetInt32(NiosProjectorImageEncoder.AttributeNames.VerticalFrequency, 0);

            return Result;  
        }

        /// <summary>
        /// Set Input Resolution
        /// </summary>
        /// <param name="res">the resolution to set</param>
        public void SetInputResolution(NiosProjectorImageEncoder.InputResolution res)
        {
            Command = KlvMessageCommandId.Set;

            // InputResolution.None (7) is a value the caller can send like any real resolution;
            // this method does not filter it out.
            SetByte(NiosProjectorImageEncoder.AttributeNames.InputResolution, (byte)res);
        }

        /// <summary>
        /// Request Input Resolution
        /// </summary>
        public void RequestInputResolution()
        {
            Command = KlvMessageCommandId.Get;

            // The filler byte of 1 here and in RequestDataFormat matches the one RequestInputPort
            // uses.
            SetByte(NiosProjectorImageEncoder.AttributeNames.InputResolution, 1);
        }
  
		/// <summary>
		/// Set Data Format
		/// </summary>
		/// <param name="Format">the format to set</param>
		public void SetDataFormat(NiosProjectorImageEncoder.DataFormat Format)
		{
			Command = KlvMessageCommandId.Set;

			// DataFormat.None is 100, which still fits in a byte, so it is sent as-is.
			SetByte(NiosProjectorImageEncoder.AttributeNames.DataFormat, (byte)Format);
		}

		/// <summary>
		/// Request Data Format
		/// </summary>
		public void RequestDataFormat()
		{
			Command = KlvMessageCommandId.Get;

			SetByte(NiosProjectorImageEncoder.AttributeNames.DataFormat, 1);
		}

		/// <summary>
		/// Specifies if SMPTE field bit is to be monitored for Left/Right Detection.
		/// </summary>
		public void SMPTEFieldBit(bool value)
		{
			Command = KlvMessageCommandId.Set;

			// The field bit is one boolean flag. The Set turns monitoring on or off, and nothing
			// here reads it back.
			SetBool(NiosProjectorImageEncoder.AttributeNames.SMPTEBitField, value);
		}

		/// <summary>
		/// Specifies if pull-down regeneration is to be performed.
		/// </summary>
		public void PullDown(bool value)
		{
			Command = KlvMessageCommandId.Set;

			SetBool(NiosProjectorImageEncoder.AttributeNames.PullDownEnable, value);
		}

		/// <summary>
		/// Specifies if pull-down re-synch should be performed on the next frame, with SMPTE
		/// field bit check. When issued, left/right filtering will be disabled for 2.3 frame sequences.
		/// </summary>
		public void PullDownReSynch(bool value)
		{
			Command = KlvMessageCommandId.Set;

			// When this is sent with true, the re-synch applies on the next frame, according to
			// this method's summary.
			SetBool(NiosProjectorImageEncoder.AttributeNames.PullDownReSynch, value);
		}

		/// <summary>
		/// Specifies the pull-down regeneration offset within pull-down cycle of 5 fields.
		/// </summary>
		public void PullDownOffset(NiosProjectorImageEncoder.PullDownOffsets value)
		{
			Command = KlvMessageCommandId.Set;

			// The offset is a field index from 0 to 4 within the 5-field cycle, for example Field3
			// is sent as 2.
			SetByte(NiosProjectorImageEncoder.AttributeNames.PullDownOffset, (byte)value);
		}
		
		/// <summary>
		/// Notifys the downstream boards the internal video stream is encrypted
		/// </summary>
		/// <param name="value">true to encrypt, false to not</param>
		public void EncryptedContent(bool value)
		{
		    Command = KlvMessageCommandId.Set;
            
            SetBool(NiosProjectorImageEncoder.AttributeNames.EncryptedContent, value);
		}

		/// <summary>
		/// Notifys whether the content is Line Interleaved or not
		/// </summary>
		/// <param name="value">true if line interleaved, false otherwise</param>
		public void LineInterleave3D(bool value)
		{
			Command = KlvMessageCommandId.Set;

			SetBool(NiosProjectorImageEncoder.AttributeNames.LineInterleave3D, value);
		}

		/// <summary>
		/// Notifys if the content is 3D or not
		/// </summary>
		/// <param name="value">true if 3D content, flase otherwise</param>
		public void Content3D(bool value)
		{
			Command = KlvMessageCommandId.Set;

			SetBool(NiosProjectorImageEncoder.AttributeNames.Content3D, value);
		}
	}
}
