namespace BrimstoneCore.Encoders
{
	using System.Collections.Generic;
	using BrimstoneCore.ErrorCodes;
	using BrimstoneCore.Messaging;
	using Common;
	using Common.Logging;

    /// <summary>
    /// LenEncoder message
    /// </summary>
    public class LensEncoder : BaseEncoder
    {
        /// <summary>
        /// Enumerations for LensEncoder attributes
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
        public enum AttributeName
        {
            /// <summary>
            /// Primary lens
            /// </summary>
            [CacheDataType(typeof(string), "Generic Zoom")]
            PrimaryLensType = 0,

            /// <summary>
            /// Primary lens serial number.
            /// </summary>
            [CacheDataType(typeof(string), "")]
            PrimaryLensSerial = 1,

            /// <summary>
            /// Aux lens type.
            /// </summary>
            [CacheDataType(typeof(string), "")]
            AuxLensType = 2,

            /// <summary>
            /// Aux lens serial number.
            /// </summary>
            [CacheDataType(typeof(string), "")]
            AuxLensSerial = 3,

            /// <summary>
            /// Primary list.
            /// </summary>
            AvailablePrimaryLensList = 4,

            /// <summary>
            /// Aux list.
            /// </summary>
            AvailableAuxLensList = 5,

            /// <summary>
            /// KeepOutPrismXRange.
            /// </summary>
            [CacheDataType(typeof(int))]
            KeepOutPrismXRange = 6,

            /// <summary>
            /// KeepOutPrism YRange.
            /// </summary>
            [CacheDataType(typeof(int))]
            KeepOutPrismYRange = 7,

            /// <summary>
            /// KeepOutPrism FocusRange.
            /// </summary>
            [CacheDataType(typeof(int))]
            KeepOutPrismFocusRange = 8,

            /// <summary>
            /// KeepOutSatellite XRange.
            /// </summary>
            [CacheDataType(typeof(int))]
            KeepOutSatelliteXRange = 9,

            /// <summary>
            /// KeepOutSatellite YRange.
            /// </summary>
            [CacheDataType(typeof(int))]
            KeepOutSatelliteYRange = 10,

            /// <summary>
            /// KeepOutSatellite FocusRange.
            /// </summary>
            [CacheDataType(typeof(int))]
            KeepOutSatelliteFocusRange = 11,

            /// <summary>
            /// KeepOutsSatellite CircularRange.
            /// </summary>
            [CacheDataType(typeof(int))]
            KeepOutCircularRange = 12,

            /// <summary>
            /// Lens Model Name.
            /// </summary>
            LensTypeName = 13,

            /// <summary>
            /// Parameter to enable/disable X keep-in/out functionality. 
            /// </summary>
            LensEnableX = 14,

            /// <summary>
            /// Parameter to enable/disable Y keep-in/out functionality. 
            /// </summary>
            LensEnableY = 15,

            /// <summary>
            /// Parameter to enable/disable focus keep-in/out functionality. 
            /// </summary>
            LensEnableFocus = 16,

            /// <summary>
            /// Parameter to enable/disable zoom keep-in/out functionality. 
            /// </summary>
            LensEnableZoom = 17,

            /// <summary>
            /// Lens X EVB Response Timeout.
            /// </summary>
            EVBResponseTimeOut = 18,
        }

        /// <summary>
        /// Gets/Sets SatelliteBoardXRange_X210 validation value
        /// </summary>
        public int SatelliteBoardXRange_X210 { get; set; } 

        /// <summary>
        /// Gets/Sets SatelliteBoardXRange_X220 validation value
        /// </summary>
        public int SatelliteBoardXRange_X220 { get; set; } 

        /// <summary>
        /// Gets/Sets SatelliteBoardYRange_X210 validation value
        /// </summary>
        public int SatelliteBoardYRange_X210 { get; set; } 

        /// <summary>
        /// Gets/Sets SatelliteBoardYRange_X220 validation value
        /// </summary>
        public int SatelliteBoardYRange_X220 { get; set; } 

        /// <summary>
        /// Gets/Sets SatelliteBoardFRange_X210 validation value
        /// </summary>
        public int SatelliteBoardFRange_X210 { get; set; } 

        /// <summary>
        /// Gets/Sets SatelliteBoardFRange_X220 validation value
        /// </summary>
        public int SatelliteBoardFRange_X220 { get; set; } 

        /// <summary>
        /// Gets/Sets PrismCoverXRange_X210 validation value
        /// </summary>
        public int PrismCoverXRange_X210 { get; set; } 

        /// <summary>
        /// Gets/Sets PrismCoverXRange_X220 validation value
        /// </summary>
        public int PrismCoverXRange_X220 { get; set; } 

        /// <summary>
        /// Gets/Sets PrimsCoverYRange_X210 validation value
        /// </summary>
        public int PrismCoverYRange_X210 { get; set; } 

        /// <summary>
        /// Gets/Sets PrismCoverYRange_X220 validation value
        /// </summary>
        public int PrismCoverYRange_X220 { get; set; } 

        /// <summary>
        /// Gets/Sets PrismCoverFRange_X210 validation value
        /// </summary>
        public int PrismCoverFRange_X210 { get; set; } 

        /// <summary>
        /// Gets/Sets PrismCoverFRange_X220 validation value
        /// </summary>
        public int PrismCoverFRange_X220 { get; set; } 

        /// <summary>
        /// Gets/Sets CircularRange_X210 validation value
        /// </summary>
        public int CircularRange_X210 { get; set; } 

        /// <summary>
        /// Gets/Sets CircularRange_X220 validation value
        /// </summary>
        public int CircularRange_X220 { get; set; }

        /// <summary>
        /// Data 28
        /// </summary>
        private static byte s_ObjectKey = 28;

        /// <summary>
        /// Gets the Object Key.
        /// </summary>
        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LensEncoder"/> class.
        /// </summary>
        public LensEncoder()
        {
            // Every message built by this encoder carries object key 28, so the receiver routes it
            // to the lens attribute table rather than another encoder's.
            base.ObjectKey = s_ObjectKey;

            // These defaults are the validation limits for the two models named by the suffixes;
            // callers read them from the properties and may overwrite them after construction.
            SatelliteBoardXRange_X210 = 1950;
            SatelliteBoardXRange_X220 = 100;
            SatelliteBoardYRange_X210 = 1950;
            SatelliteBoardYRange_X220 = 100;
            // A focus limit of zero for the satellite board on the X210 is an intended value, not
            // an unset one; the X220 uses 100.
            SatelliteBoardFRange_X210 = 0;
            SatelliteBoardFRange_X220 = 100;
            PrismCoverXRange_X210 = 1650;
            PrismCoverXRange_X220 = 2000;
            PrismCoverYRange_X210 = 1650;
            PrismCoverYRange_X220 = 2000;
            PrismCoverFRange_X210 = 0;
            PrismCoverFRange_X220 = 1900;
            // The X210 circular limit of 10000 is far larger than its other limits, while the X220
            // value of 1600 is in line with its prism-cover limits.
            CircularRange_X210 = 10000;
            CircularRange_X220 = 1600;
        }

        /// <summary>
        /// Gets the enum attribute names.
        /// </summary>
        /// <returns>The enum types.</returns>
        public static IList<System.Type> GetEnumAttributes()
        {
            // The global attributes are listed with the lens attributes so that shared attribute
            // ids resolve for this object key too.
            return new List<System.Type> { typeof(AttributeName), typeof(GlobalAttributeName) };
        }

        /// <summary>
        /// Gets/sets cached copy of the TH keep-out range in the X-axis
        /// </summary>
        public int KeepOutPrismXRange { get; set; }


        /// <summary>
        /// Gets/sets cached copy of the TH keep-out range in the Y-axis
        /// </summary>
        public int KeepOutPrismYRange { get; set; }


        /// <summary>
        /// Gets/sets cached copy of the TH keep-out range in the Focus
        /// </summary>
        public int KeepOutPrismFocusRange { get; set; }


        /// <summary>
        /// Gets/sets cached copy of the PH keep-out range in the X-axis
        /// </summary>
        public int KeepOutSatelliteXRange { get; set; }


        /// <summary>
        /// Gets/sets cached copy of the PH keep-out range in the Y-axis
        /// </summary>
        public int KeepOutSatelliteYRange { get; set; }


        /// <summary>
        /// Gets/sets cached copy of the PH keep-out range in the Focus
        /// </summary>
        public int KeepOutSatelliteFocusRange { get; set; }


        /// <summary>
        /// Gets/sets cached copy of the keep-out circular range
        /// </summary>
        public int KeepOutCircularRange { get; set; }

        /// <summary>
        /// Set the primary lens module.
        /// </summary>
        /// <param name="lensType">The lens type.</param>
        /// <returns>Resut of the operation.</returns>
        public bool SetPrimaryLensType(string lensType)
        {
            // The command is set before the payload; since Set is assigned unconditionally, the
            // result depends only on SetString.
            Command = KlvMessageCommandId.Set;
            return SetString((int)AttributeName.PrimaryLensType, lensType);
        }

        /// <summary>
        /// Set the primary lens serial number.
        /// </summary>
        /// <param name="serial">The serial number.</param>
        /// <returns>Resut of the operation.</returns>
        public bool SetPrimaryLensSerial(string serial)
        {
            Command = KlvMessageCommandId.Set;
            return SetString((int)AttributeName.PrimaryLensSerial, serial);
        }

        /// <summary>
        /// Set the aux lens module.
        /// </summary>
        /// <param name="lensType">The lens type.</param>
        /// <returns>Result of the operation.</returns>
        public bool SetAuxLensType(string lensType)
        {
            Command = KlvMessageCommandId.Set;
            return SetString((int)AttributeName.AuxLensType, lensType);
        }

        /// <summary>
        /// Set the aux lens serial number.
        /// </summary>
        /// <param name="serial">The serial number.</param>
        /// <returns>Result of the operation.</returns>
        public bool SetAuxLensSerial(string serial)
        {
            Command = KlvMessageCommandId.Set;
            return SetString((int)AttributeName.AuxLensSerial, serial);
        }

        /// <summary>
        /// Sets the TH keep-out range in the X-axis.
        /// </summary>
        /// <param name="value">Value of Keep out prism X range</param>
        /// <returns>Result of the operation</returns>
        public bool SetKeepOutPrismXRange(int value)
        {
            // The CommandCheck result is ignored, so the attribute is always written and the
            // command always ends as Set, whatever the check reports.
            CommandCheck(KlvMessageCommandId.Get);
            bool ret = SetInt32((int)AttributeName.KeepOutPrismXRange, value);
            Command = KlvMessageCommandId.Set;
            return ret;
        }

        /// <summary>
        /// Sets the TH keep-out range in the Y-axis
        /// </summary>
        /// <param name="value">Value of Keep out prism Y range</param>
        /// <returns>Result of the operation.</returns>
        public bool SetKeepOutPrismYRange(int value)
        {
            // The check result is discarded here as well; Set is assigned after the value is
            // written, so a failed SetInt32 still leaves the command at Set.
            CommandCheck(KlvMessageCommandId.Set);
            bool ret = SetInt32((int)AttributeName.KeepOutPrismYRange, value);
            Command = KlvMessageCommandId.Set;
            return ret;
        }

        /// <summary>
        /// Sets the TH keep-out range in the Focus.
        /// </summary>
        /// <param name="value">Value of Keep out prism focus range</param>
        /// <returns>Result of the operation</returns>
        public bool SetKeepOutPrismFocusRange(int value)
        {
            CommandCheck(KlvMessageCommandId.Set);
            bool ret = SetInt32((int)AttributeName.KeepOutPrismFocusRange, value);
            Command = KlvMessageCommandId.Set;
            return ret;
        }

        /// <summary>
        /// Sets the PH keep-out range in the X-axis.
        /// </summary>
        /// <param name="value">Value to be put into the attribute as the
        /// new X-axis keepout range.</param>
        /// <returns>Result of the operation.</returns>
        public bool SetKeepOutSatelliteXRange(int value)
        {
            CommandCheck(KlvMessageCommandId.Set);
            bool ret = SetInt32((int)AttributeName.KeepOutSatelliteXRange, value);
            Command = KlvMessageCommandId.Set;
            return ret;
        }

        /// <summary>
        /// Sets the PH keep-out range in the Y-axis.
        /// </summary>
        /// <param name="value">PH KeepOut Y range.</param>
        /// <returns>Result of the operation.</returns>
        public bool SetKeepOutSatelliteYRange(int value)
        {
            CommandCheck(KlvMessageCommandId.Set);
            bool ret = SetInt32((int)AttributeName.KeepOutSatelliteYRange, value);
            Command = KlvMessageCommandId.Set;
            return ret;
        }

        /// <summary>
        /// Sets the PH keep-out range in the Focus.
        /// </summary>
        /// <param name="value">PH Keep out satellite focus range</param>
        /// <returns>Result of the operation</returns>
        public bool SetKeepOutSatelliteFocusRange(int value)
        {
            CommandCheck(KlvMessageCommandId.Set);
            bool ret = SetInt32((int)AttributeName.KeepOutSatelliteFocusRange, value);
            Command = KlvMessageCommandId.Set;
            return ret;
        }

        /// <summary>
        /// Sets the keep-out circular range.
        /// </summary>
        /// <param name="value">value of circular range</param>
        /// <returns>Result of the operation</returns>
        public bool SetKeepOutCircularRange(int value)
        {
            CommandCheck(KlvMessageCommandId.Set);
            bool ret = SetInt32((int)AttributeName.KeepOutCircularRange, value);
            Command = KlvMessageCommandId.Set;
            return ret;
        }

        /// <summary>
        /// Creates the TH keep-out range in the X-axis.
        /// </summary>
        /// <param name="value">Value of Keep out prism X range</param>
        /// <returns>Result of the operation.</returns>
        public static LensEncoder CreateKeepOutPrismXRangeUpdate(int value)
        {            
            // Each factory returns a fresh encoder whose only payload is this attribute, sent as
            // Update rather than Set.
            LensEncoder ret = new LensEncoder();
            ret.Command = KlvMessageCommandId.Update;
            ret.SetInt32((int)AttributeName.KeepOutPrismXRange, value);
            return ret;
        }

        /// <summary>
        /// Creates the TH keep-out range in the Y-axis
        /// </summary>
        /// <param name="value">Value of Keep out prism Y range</param>
        /// <returns>Result of the operation.</returns>
        public static LensEncoder CreateKeepOutPrismYRangeUpdate(int value)
        {         
            LensEncoder ret = new LensEncoder();
            ret.Command = KlvMessageCommandId.Update;
            ret.SetInt32((int)AttributeName.KeepOutPrismYRange, value);
            return ret;
        }

        /// <summary>
        /// Create the TH keep-out range in the Focus.
        /// </summary>
        /// <param name="value">Value of Keep out prism Focus range</param>
        /// <returns>Result of the operation.</returns>
        public static LensEncoder CreateKeepOutPrismFocusRange(int value)
        {
            // This builds an Update message like the other factories, even though its name lacks
            // the Update suffix.
            LensEncoder ret = new LensEncoder();
            ret.Command = KlvMessageCommandId.Update;
            ret.SetInt32((int)AttributeName.KeepOutPrismFocusRange, value);
            return ret;
        }

        /// <summary>
        /// Create the PH keep-out range in the X-axis.
        /// </summary>
        /// <param name="value">Value to be put into the attribute as the
        /// new X-axis keepout range.</param>
        /// <returns>Result of the operation.</returns>
        public static LensEncoder CreateKeepOutSatelliteXRange(int value)
        {
            LensEncoder ret = new LensEncoder();
            ret.Command = KlvMessageCommandId.Update;
            ret.SetInt32((int)AttributeName.KeepOutSatelliteXRange, value);
            return ret;
        }

        /// <summary>
        /// Create the PH keep-out range in the Y-axis.
        /// </summary>
        /// <param name="value">PH KeepOut Y range.</param>
        /// <returns>Result of the operation.</returns>
        public static LensEncoder CreateKeepOutSatelliteYRange(int value)
        {
            LensEncoder ret = new LensEncoder();
            ret.Command = KlvMessageCommandId.Update;
            ret.SetInt32((int)AttributeName.KeepOutSatelliteYRange, value);
            return ret;
        }

        /// <summary>
        /// Create the PH keep-out range in the Focus.
        /// </summary>
        /// <param name="value">PH Keep out satellite focus range</param>
        /// <returns>Result of the operation.</returns>
        public static LensEncoder CreateKeepOutSatelliteFocusRange(int value)
        {
            LensEncoder ret = new LensEncoder();
            ret.Command = KlvMessageCommandId.Update;
            ret.SetInt32((int)AttributeName.KeepOutSatelliteFocusRange, value);
            return ret;
        }

        /// <summary>
        /// Creates the keep-out circular range.
        /// </summary>
        /// <param name="value">value of circular range</param>
        /// <returns>Result of the operation.</returns>
        public static LensEncoder CreateKeepOutCircularRange(int value)
        {
            LensEncoder ret = new LensEncoder();
            ret.Command = KlvMessageCommandId.Update;
            ret.SetInt32((int)AttributeName.KeepOutCircularRange, value);
            return ret;
        }

        /// <summary>
        /// Encodes the data into a request for primary lens type list
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestPrimaryLensList()
        {
            bool ret = false;
            // An empty string is sent as a placeholder value; the List command asks the projector
            // to return the available lens names for this attribute.
            ret = SetString((int)AttributeName.AvailablePrimaryLensList, "");
            Command = KlvMessageCommandId.List;
            return ret;
        }

        /// <summary>
        /// Encodes the data into a request for aux lens type list
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestAuxLensList()
        {
            bool ret = false;
            // The empty placeholder value and the List command work together as in the primary
            // list request.
            ret = SetString((int)AttributeName.AvailableAuxLensList, "");
            Command = KlvMessageCommandId.List;
            return ret;
        }

        /// <summary>
        /// Createa request to get the primary lens type.
        /// </summary>
        /// <returns>The encoder request for the operation.</returns>
        public static LensEncoder CreatePrimarylensTypeRequest()
        {
            var encoder = new LensEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            // The empty string only marks which attribute is asked for; the reply carries the
            // actual lens type.
            encoder.SetString(LensEncoder.AttributeName.PrimaryLensType, string.Empty);
            return encoder;
        }

        /// <summary>
        /// Encodes the data into a request for primary lens type
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestPrimaryLensType()
        {
            bool ret = false;
            // Unlike the keep-out requests, nothing is written and false is returned when
            // CommandCheck fails.
            if (CommandCheck(KlvMessageCommandId.Get))
            {
                ret = SetString((int)AttributeName.PrimaryLensType, "");
                Command = KlvMessageCommandId.Get;
            }
            return ret;
        }

        /// <summary>
        /// Encodes the data into a request for primary lens serial number
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestPrimaryLensSerial()
        {
            bool ret = false;
            if (CommandCheck(KlvMessageCommandId.Get))
            {
                ret = SetString((int)AttributeName.PrimaryLensSerial, "");
                Command = KlvMessageCommandId.Get;
            }
            return ret;
        }

        /// <summary>
        /// Encodes the data into a request for aux lens type
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestAuxLensType()
        {
            bool ret = false;
            if (CommandCheck(KlvMessageCommandId.Get))
            {
                ret = SetString((int)AttributeName.AuxLensType, "");
                Command = KlvMessageCommandId.Get;
            }
            return ret;
        }

        /// <summary>
        /// Createa request to get the aux lens type.
        /// </summary>
        /// <returns>The encoder request for the operation.</returns>
        public static LensEncoder CreateAuxlensTypeRequest()
        {
            var encoder = new LensEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.SetString(LensEncoder.AttributeName.AuxLensType, string.Empty);
            return encoder;
        }

        /// <summary>
        /// Encodes the data into a request for aux lens serial number
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestAuxLensSerial()
        {
            bool ret = false;
            if (CommandCheck(KlvMessageCommandId.Get))
            {
                ret = SetString((int)AttributeName.AuxLensSerial, "");
                Command = KlvMessageCommandId.Get;
            }
            return ret;
        }

        /// <summary>
        /// Sets an encoder RequestKeepOutPrismXRange.
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestKeepOutPrismXRange()
        {
            CommandCheck(KlvMessageCommandId.Get);
            // The value -1 is only a placeholder so the attribute is present in the Get; the check
            // result is ignored and Get is always set.
            bool ret = SetInt32((int)AttributeName.KeepOutPrismXRange, -1);
            Command = KlvMessageCommandId.Get;
            return ret;
        }

        /// <summary>
        /// Sets an encoder RequestKeepOutPrismYRange.
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestKeepOutPrismYRange()
        {
            CommandCheck(KlvMessageCommandId.Get);
            bool ret = SetInt32((int)AttributeName.KeepOutPrismYRange, -1);
            Command = KlvMessageCommandId.Get;
            return ret;
        }

        /// <summary>
        /// Sets an encoder RequestKeepOutPrismFocusRange.
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestKeepOutPrismFocusRange()
        {
            CommandCheck(KlvMessageCommandId.Get);
            bool ret = SetInt32((int)AttributeName.KeepOutPrismFocusRange, -1);
            Command = KlvMessageCommandId.Get;
            return ret;
        }

        /// <summary>
        /// Sets an encoder RequestKeepOutPHXRange.
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestKeepOutSatelliteXRange()
        {
            CommandCheck(KlvMessageCommandId.Get);
            bool ret = SetInt32((int)AttributeName.KeepOutSatelliteXRange, -1);
            Command = KlvMessageCommandId.Get;
            return ret;
        }

        /// <summary>
        /// Sets an encoder RequestKeepOutPHYRange.
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestKeepOutSatelliteYRange()
        {
            CommandCheck(KlvMessageCommandId.Get);
            bool ret = SetInt32((int)AttributeName.KeepOutSatelliteYRange, -1);
            Command = KlvMessageCommandId.Get;
            return ret;
        }

        /// <summary>
        /// Sets an encoder RequestKeepOutPHFocusRange.
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestKeepOutSatelliteFocusRange()
        {
            CommandCheck(KlvMessageCommandId.Get);
            bool ret = SetInt32((int)AttributeName.KeepOutSatelliteFocusRange, -1);
            Command = KlvMessageCommandId.Get;
            return ret;
        }

        /// <summary>
        /// Sets an encoder RequestKeepOutCircularRange.
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestKeepOutCircularRange()
        {
            CommandCheck(KlvMessageCommandId.Get);
            bool ret = SetInt32((int)AttributeName.KeepOutCircularRange, -1);
            Command = KlvMessageCommandId.Get;
            return ret;
        }

        /// <summary>
        /// Sets an encoder SettingEVBResponseTimeout.
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool EVBResponseTimeout(int timeout)
        {
            // No command is assigned here, so the message goes out with whatever command the
            // encoder already holds.
            return SetInt32((int)AttributeName.EVBResponseTimeOut, timeout);
        }
    }

    /// <summary>
    /// Provides the lens type parameters.
    /// </summary>
    public class LensType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LensType"/> class.
        /// </summary>
        public LensType()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LensType"/> class.
        /// </summary>
        /// <param name="lensName">The lens name.</param>
        /// <param name="enableX">if set to <c>true</c> the X-axis movement is supported by this lens.</param>
        /// <param name="enableY">if set to <c>true</c> the Y-axis movement is supported by this lens.</param>
        /// <param name="enableFocus">if set to <c>true</c> to enable the focus adjustment for selected lens.</param>
        /// <param name="enableZoom">if set to <c>true</c> the zoom feature is enabled for this lens.</param>
        public LensType(string lensName, bool enableX, bool enableY, bool enableFocus, bool enableZoom)
        {
            // The enable flags are stored as given; nothing here checks them against the lens
            // name.
            Name = lensName;
            EnableX = enableX;
            EnableY = enableY;
            EnableFocus = enableFocus;
            EnableZoom = enableZoom;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether X-axis movement is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is able enable X movement; otherwise, <c>false</c>.
        /// </value>
        public bool EnableX { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Y-axis movement is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is able enable Y movement; otherwise, <c>false</c>.
        /// </value>
        public bool EnableY { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether focus is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enable focus; otherwise, <c>false</c>.
        /// </value>
        public bool EnableFocus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether zoom is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enable zoom; otherwise, <c>false</c>.
        /// </value>
        public bool EnableZoom { get; set; }
    }    
}
