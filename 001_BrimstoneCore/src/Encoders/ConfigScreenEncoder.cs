using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using BrimstoneCore.Messaging;
using Common.Logging;
namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// provides access to ConfigScreenEncoder object on the Brimstone platform.
    /// This encapsulates the data and provides methods to access the data in the required ways. 
    /// The ConfigScreenEncoder knows how to convert the data into WIS message formats.
    /// </summary>
	public class ConfigScreenEncoder : BaseConfigEncoder
	{
        /// <summary>
        /// Bounds of this object's element types
        /// </summary>
        public const int PresentationLowerXLimit = 0, PresentationUpperXLimit = 2047;
        /// <summary>
        /// Presentation corners are whole pixels inside a 2048 x 1080 frame: X from 0 to 2047, Y
        /// from 0 to 1079.
        /// </summary>
        public const int PresentationLowerYLimit = 0, PresentationUpperYLimit = 1079;
        /// <summary>
        /// Step sizes and the decimal count are for editors of these values: 1 for fine moves, 10
        /// for coarse, and no fractional digits.
        /// </summary>
        public const int PresentationSmallStep = 1, PresentationBigStep = 10, PresentationDecimals = 0;
        /// <summary>
        /// Curve bulges are signed, so they may pull an edge either way, up to the full frame size
        /// in X (plus or minus 2047).
        /// </summary>
        public const int CroppingCurveXUpperLimit = 2047, CroppingCurveXLowerLimit = -2047;
        /// <summary>
        /// Y curve bulges likewise range from -1079 to +1079.
        /// </summary>
        public const int CroppingCurveYUpperLimit = 1079, CroppingCurveYLowerLimit = -1079;
        /// <summary>
        /// Crop corners, unlike the curves, are never negative and stay inside the 2048 x 1080
        /// frame.
        /// </summary>
        public const int CroppingCornerXUpperLimit = 2047, CroppingCornerXLowerLimit = 0;
        public const int CroppingCornerYUpperLimit = 1079, CroppingCornerYLowerLimit = 0;
        public const int CroppingSmallStep = 1, CroppingBigStep = 10, CroppingDecimals = 0;
        /// <summary>
        /// Lens factor runs from 0 to 8.0 with four decimals, so 1.2345 is the finest value shown.
        /// </summary>
        public const float LensFactorLowerLimit = 0f, LensFactorUpperLimit = 8.0f;
        public const int LensFactorDecimals = 4;


		/// <summary>
		/// Key 15 tags every message built by this encoder and by ScreenItem.ToGivenMessage as a
		/// screen configuration message, so it must stay in step with the receiving side.
		/// </summary>
		private static byte s_ObjectKey = 15;
	
        /// <summary>
        /// Provide access to the object key of this layer item
        /// </summary>
		public static byte ObjectKey
		{
			get
			{
				return s_ObjectKey;
			} // get
		}

		/// <summary>
		/// The base key is set before anything else so every message from this instance carries key
		/// 15.
		/// </summary>
		public ConfigScreenEncoder() : base()
        {
            base.ObjectKey = s_ObjectKey;
			// The state starts as a generic error and stays so until some later step changes it.
			ErrorState = ErrorCodes.MessageTable.ErrorCode.GenericError;
            // The factory lets the base class build ScreenItem objects, not plain file
            // definitions, whether it starts from nothing, from file attributes or from a message.
            RegisterFileDefinitionFactory(new ConfigScreenFileFactory());
        } // c'tor()

        /// <summary>
        /// Each overload hands back a ScreenItem, typed as the base class, so callers can cast the
        /// result back to ScreenItem.
        /// </summary>
        private class ConfigScreenFileFactory : IFileDefinitionFactory
        {
            /// <summary>
            /// Create a configuration file definition object (not from the Engine)
            /// </summary>
            /// <returns>the file definition item</returns>
            public BaseFileDefinition CreateFileDefinition()
            {
                return new ScreenItem();
            } // CreateFileDefinition()

            /// <summary>
            /// Create a file definition object with given parameters (e.g. from the Engine)
            /// </summary>
            /// <param name="inFileName">the new file definition name attribute</param>
            /// <param name="readOnly">the new file definition read only attribute</param>
            /// <param name="timeLastModified">the new timestamp attribute</param>
            /// <returns>the file definition item</returns>
            public BaseFileDefinition CreateFileDefinition(string inFileName, bool readOnly, DateTime timeLastModified)
            {
                return new ScreenItem(inFileName, readOnly, timeLastModified);
            } // CreateFileDefinition()

            /// <summary>
            /// Create a configuration file definition object from a given message
            /// </summary>
            /// <param name="message">the message set to use to fill in the file definition object values</param>
            /// <returns>the file definition item</returns>
            public BaseFileDefinition CreateFileDefinition(KlvMessage message)
            {
                return new ScreenItem(message);
            } // CreateFileDefinition()

            /// <summary>
            /// Create a file definition array of the desired length
            /// </summary>
            /// <param name="p">the length of the array</param>
            /// <returns>the new array of file definition objects</returns>
            public BaseFileDefinition[] CreateFileDefinitionArray(int p)
            {
                // The array elements are all null, and ScreenItem[] can be used where
                // BaseFileDefinition[] is expected because arrays are covariant.
                return new ScreenItem[p];
            } // CreateFileDefinitionArray()
        } // inner class ConfigScreenFileFactory


        /// <summary>
        /// This class encapsulates the screen settings items by .Net 
        /// sets and gets in the BrimstoneFrame application for the given layer. 
        /// </summary>
        public class ScreenSettings
        {
            /// <summary>
            /// First attribute in the supported data range for this object.
            /// </summary>
            public AttributeName StartingAttribute { get; private set; }

            /// <summary>
            /// Last attribute in the supported data range for this object.
            /// </summary>
            public AttributeName EndingAttribute { get; private set; }

            /// <summary>
            /// Dictionary to hold the data for the screen settings - get by ordinal, set by ordinal.
            /// </summary>
            private Dictionary<AttributeName, float> m_dict = new Dictionary<AttributeName, float>();

            /// <summary>
            /// Create a new ScreenSettings object with the given range.
            /// </summary>
            /// <param name="startingAttribute">the first attribute in the range to allow the client to set</param>
            /// <param name="endingAttribute">the last attribute in the range to allow the client to set</param>
            public ScreenSettings(AttributeName startingAttribute, AttributeName endingAttribute)
            {
                // The range is inclusive at both ends and relies on the enum values being numbered
                // in order. A range of one attribute, start equal to end, is allowed.
                if (startingAttribute > endingAttribute)
                {
                    throw new ArgumentOutOfRangeException(
                        string.Format(CultureInfo.InvariantCulture,
                        "Error creating ScreenSettings; {0} should be less than {1}",
                        startingAttribute.ToString(),
                        endingAttribute.ToString()));
                }
                this.StartingAttribute = startingAttribute;
                this.EndingAttribute = endingAttribute;
            }

            /// <summary>
            /// default c'tor not available
            /// </summary>
            private ScreenSettings()
            {
            }

            /// <summary>
            /// Access array elements by index
            /// </summary>
            /// <param name="key">the index at which data is to be stored </param>
            /// <returns>the value stored at the desired index, if it is in the supported range and has been set</returns>
            public float this[AttributeName key]
            {
                get
                {
                    // This initial value is never returned: an unset key and an out-of-range key
                    // both throw.
                    float val = 0f;
                    if ((key >= this.StartingAttribute) && (key <= this.EndingAttribute))
                    {
                        // error can be thrown if get before set
                        if (m_dict.ContainsKey(key))
                        {
                            val = m_dict[key];
                        }
                        else
                        {
                            String displayString = string.Format(CultureInfo.InvariantCulture, 
                                "Trying to get ScreenSettings[{0}] which is in range but is not in the collection", key);
                            EngineeringLog.LogEvent(LogManager.Severity.Error, displayString);
                            throw new KeyNotFoundException(displayString);
                        }
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture,
                            "Cannot get screen value for {0}, must be between {1} and {2}",
                            key.ToString(),
                            this.StartingAttribute.ToString(),
                            this.EndingAttribute.ToString()));
                    }
                    return val;
                } // get
                set
                {
                    // Any value in the range is accepted as it is; the Presentation and Cropping
                    // limits are not enforced here.
                    if ((key >= this.StartingAttribute) && (key <= this.EndingAttribute))
                    {
                        // Removing first and then assigning leaves a single entry, the same as a
                        // plain overwrite.
                        if (m_dict.ContainsKey(key))
                        {
                            m_dict.Remove(key);
                        }
                        m_dict[key] = value;
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture,
                            "Cannot set screen value for {0}, must be between {1} and {2}",
                            key.ToString(),
                            this.StartingAttribute.ToString(),
                            this.EndingAttribute.ToString()));
                    }
                } // set
            } // this[]

            /// <summary>
            /// Get a set of array indexes for values that have been set by a client. 
            /// </summary>
            public IList<AttributeName> Keys
            {
                get
                {
                    // Keys are copied into a new list, so later sets do not change a view already
                    // returned. Dictionary order is unspecified, so callers must not depend on it.
                    List<AttributeName> retval = new List<AttributeName>();
                    retval.AddRange(m_dict.Keys);
                    // The wrapper is read-only, so callers cannot add keys and get past the range
                    // check.
                    return new ReadOnlyCollection<AttributeName>(retval);
                } // Keys
            } // Keys
        } // inner class ScreenSettings




        /// <summary>
        /// A class to encapsulate the file definition part of the configuration management chunk interactions
        /// </summary>
        public class ScreenItem : BaseFileDefinition
        {
            /// <summary>
            /// OleTCDU Presentation picture frame dimension settings
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
            public ScreenSettings PresentationSettings = new ScreenSettings(AttributeName.PresentationTopLeftX, AttributeName.PresentationBottomRightY);

            /// <summary>
            /// OleTCDU Picture Cropping Point Settings
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
            public ScreenSettings CroppingSettings = new ScreenSettings(AttributeName.CroppingTopLeftX, AttributeName.CroppingBottomCurve);

            /// <summary>
            /// Create a ScreenItem object with given parameters
            /// </summary>
            /// <param name="name">a string containing the file name for this object</param>
            /// <param name="readOnly">a flag indicating whether the content of the object is immutable</param>
            /// <param name="lastModified">the datestamp for the last known time this file was modified</param>
            public ScreenItem(string name, bool readOnly, DateTime lastModified)
                : base(name, readOnly, lastModified)
            {
            }

            /// <summary>
            /// Create a ScreenItem object with a given file name attribute
            /// </summary>
            /// <param name="name">a string containing the file name for this object</param>
            public ScreenItem(string name)
                : base(name, false, DateTime.MinValue)
            {
            }

            /// <summary>
            /// Create a ScreenItem object with all default attribute values
            /// </summary>
            public ScreenItem()
            {
            }


            /// <summary>
            /// Create a ScreenItem object unpacked from a message
            /// </summary>
            /// <param name="message">an object containing attribute values</param>
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
            public ScreenItem(KlvMessage message)
            {
                // This calls the override from the constructor. Field initialisers run first, so
                // both settings ranges already exist when it runs.
                FromMessage(message);
            } // c'tor()
            

            /// <summary>
            /// Unpack this object from a message
            /// </summary>
            /// <param name="message">an object containing attribute values</param>
            /// <returns>true if unpacking is successful, false if the message 
            /// does not meet the requirements of the attributes this object is interested in</returns>
            public override bool FromMessage(KlvMessage message)
            {
                // The base result is kept, and a failure below can only turn it to false.
                bool retval = base.FromMessage(message);
                try
                {
                    // Each attribute is optional. One missing from the message keeps its current
                    // value, or stays unset in the case of range entries.
                    if (message.KeyExists(AttributeName.LetterBox))
                    {
                        LetterBox = message.GetBool((int)AttributeName.LetterBox);
                    }

                    if (message.KeyExists(AttributeName.LensFactor))
                    {
                        LensFactor = message.GetFloat((int)AttributeName.LensFactor);
                    }

                    // The loop walks the enum numbers from PresentationTopLeftX to
                    // PresentationBottomRightY, that is values 3 to 6, four corner coordinates.
                    // Adding an enum member between them would bring it into the loop.
                    for (AttributeName i = PresentationSettings.StartingAttribute; i <= PresentationSettings.EndingAttribute; i++)
                    {
                        if (message.KeyExists((int)i))
                        {
                            SetPresentationSetting(i, message.GetFloat((int)i));
                        }
                    }

                    // The cropping range covers values 7 to 18, twelve entries of corners and
                    // curves in enum order, not in corner number order.
                    for (AttributeName i = CroppingSettings.StartingAttribute; i <= CroppingSettings.EndingAttribute; i++)
                    {
                        if (message.KeyExists((int)i))
                        {
                            SetCroppingSetting(i, message.GetFloat((int)i));
                        }
                    }
                }
                catch (MissingFieldException)
                {
                    // A missing field makes the whole unpack report failure, but values read
                    // before it stay set.
                    retval = false;
                }
                return retval;
            } // FromMessage()

            /// <summary>
            /// Pack this object into a message
            /// </summary>
            /// <param name="message">an object to use to set attribute values</param>
            /// <returns>true if all attribute values are packed successfully</returns>
            public override bool ToGivenMessage(KlvMessage message)
            {
                bool retval = false;
                try
                {
                    // The base fields go first, then the object key is stamped, so this message is
                    // marked as a screen object whatever key the base set.
                    retval = base.ToGivenMessage(message);
                    message.ObjectKey = ConfigScreenEncoder.ObjectKey;
                    // Because of short-circuit evaluation, once a set fails no further attributes
                    // are written or read.
                    retval = retval 
                        && message.SetBool((int)AttributeName.LetterBox, LetterBox)
                        && message.SetFloat((int)AttributeName.LensFactor, LensFactor);
                    // Every presentation attribute is written, so all four must have been set
                    // first. An unset one throws KeyNotFoundException, which is logged below.
                    for (AttributeName i = PresentationSettings.StartingAttribute; 
                        i <= PresentationSettings.EndingAttribute; i++)
                    {
                        retval = retval && message.SetFloat((int)i, GetPresentationSetting(i));
                    }
                    // All twelve cropping attributes are written in enum order, under the same
                    // rule that each must be set first.
                    for (AttributeName i = CroppingSettings.StartingAttribute;
                        i <= CroppingSettings.EndingAttribute; i++)
                    {
                        retval = retval && message.SetFloat((int)i, GetCroppingSetting(i));
                    }
                }
                catch (KeyNotFoundException e)
                {
                    // Only KeyNotFoundException is handled here; any other exception goes on to
                    // the caller.
                    EngineeringLog.LogEvent(LogManager.Severity.Error, 
                        @"ConfigMCGDEncoder:ToGivenMessage(..) " + e.ToString());
                    retval = false;
                }
                return retval;
            } // ToGivenMessage()


            /// <summary>
            /// Access the value set for the supplied attribute
            /// </summary>
            public float LensFactor
            {
                get;
                set;
            }

            /// <summary>
            /// Access the value set for the supplied attribute
            /// </summary>
            public bool LetterBox
            {
                get;
                set;
            }

            /// <summary>
            /// This manages the attribute that hold the corners of the desired presentation frame
            /// </summary>
            /// <param name="index">the attribute whose value is of interest</param>
            /// <returns>the requested value</returns>
            public float GetPresentationSetting(AttributeName index)
            {
                return PresentationSettings[index];
            } // GetPresentationSetting()

            /// <summary>
            /// This manages the attribute that hold the corners of the desired presentation frame
            /// </summary>
            /// <param name="index">the attribute whose value is to be set</param>
            /// <param name="value">the value to be set to the desired attribute</param>
            public void SetPresentationSetting(AttributeName index, float value)
            {
                PresentationSettings[index] = value;
            } // SetPresentationSetting()
            

            /// <summary>
            /// This manages the attribute that hold the corners of the imager cropping region
            /// </summary>
            /// <param name="index">the attribute whose value is of interest</param>
            /// <returns>the requested value</returns>
            public float GetCroppingSetting(AttributeName index)
            {
                return CroppingSettings[index];
            } // GetCroppingSetting()

            /// <summary>
            /// This manages the attribute that hold the corners of the imager cropping region
            /// </summary>
            /// <param name="index">the attribute whose value is to be set</param>
            /// <param name="value">the value to be set to the desired attribute</param>
            public void SetCroppingSetting(AttributeName index, float value)
            {
                CroppingSettings[index] = value;
            } // SetCroppingSetting()

            /// <summary>
            /// Create an item without requiring the 
            /// client to work out all the details to set the attributes.
            /// </summary>
            /// <param name="name">the file name attribute</param>
            /// <param name="readOnly">the file read only attribute</param>
            /// <returns>an immutable ScreenItem instance with given name and empty attribute values</returns>
            public static ScreenItem CreateDummyItem(string name, bool readOnly)
            {
                // The timestamp is the local time at creation. The name and read-only flag come
                // from the caller.
                ScreenItem item = new ScreenItem(name, readOnly, DateTime.Now);

                // A lens factor of 1.0 and letterbox off are the neutral values.
                item.LensFactor = 1.0f;
	            item.LetterBox = false;
	            // Every entry in both ranges is set to zero, so the item can be packed with
	            // ToGivenMessage without raising KeyNotFoundException.
	            for (AttributeName i = item.PresentationSettings.StartingAttribute; 
                    i <= item.PresentationSettings.EndingAttribute; i++)
	            {
		            item.SetPresentationSetting(i, 0.0f);
	            }
                for (AttributeName i = item.CroppingSettings.StartingAttribute; 
                    i <= item.CroppingSettings.EndingAttribute; i++)
	            {
		            item.SetCroppingSetting(i, 0.0f);
	            }

                return item;
            } // CreateDummyItem()
        } // inner class ScreenItem

        /// <summary>
        /// Attributes of the screen configuration object
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            /// <summary>
            /// A place holder for unspecificed values 
            /// </summary>
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            None = 0,

            /// <summary>
            /// Letter box flag, if true the letter box is ON
            /// </summary>
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            LetterBox = 1,

            /// <summary>
            /// lens correction factor
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            LensFactor = 2,

            /// <summary>
            /// the presentation frame x coord of corner 1
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            PresentationTopLeftX,

            /// <summary>
            /// the presentation frame y coord of corner 1
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            PresentationTopLeftY,

            /// <summary>
            /// the presentation frame x coord of corner 2
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            PresentationBottomRightX,

            /// <summary>
            /// the presentation frame y coord of corner 2
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            PresentationBottomRightY,

            /// <summary>
            /// the imaging crop region x coord of corner 1
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            CroppingTopLeftX,

            /// <summary>
            /// the imaging crop region y coord of corner 1
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            CroppingTopLeftY,

            /// <summary>
            /// the imaging crop curve bulge for the left vertical edge segment
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            CroppingLeftCurve,

            /// <summary>
            /// the imaging crop region x coord of corner 4
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            CroppingBottomLeftX,

            /// <summary>
            /// the imaging crop region y coord of corner 4
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            CroppingBottomLeftY,

            /// <summary>
            /// the imaging crop region x coord of corner 2
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            CroppingTopRightX,

            /// <summary>
            /// the imaging crop region y coord of corner 2
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            CroppingTopRightY,

            /// <summary>
            /// the imaging crop curve bulge for the right vertical edge segment
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            CroppingRightCurve,

            /// <summary>
            /// the imaging crop region x coord of corner 3
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            CroppingBottomRightX,

            /// <summary>
            /// the imaging crop region y coord of corner 3
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            CroppingBottomRightY,

            /// <summary>
            /// the imaging crop curve bulge for the top horizontal edge segment
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            CroppingTopCurve,

            /// <summary>
            /// the imaging crop curve bulge for the bottom horizontal edge segment
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            CroppingBottomCurve,

        } // enum AttributeName

        /// <summary>
        /// Provide help enumerating the mapping of the 
        /// attribute names in this object to their associated field definitions at the WIS level.
        /// </summary>
        /// <returns>a list of types to use to help build a mapping of attribute field to WIS definition</returns>
        public static IList<Type> GetEnumAttributes()
        {
            // Base attributes are listed first, then screen attributes, then global ones, for
            // building the mapping to WIS definitions.
            return new List<Type> {
                    typeof(BaseAttributeName), typeof(AttributeName), typeof(GlobalAttributeName)
            };
        } // GetEnumAttributes()

        /// <summary>
        /// Determines if the class wants error messages to be shown.
        /// </summary>
        /// <remarks>This method is intended for debugging use during development.</remarks>
        /// <returns>True if the message should be shown.</returns>
        public static bool WantToShowDumpMessages()
        {
            // Always false, so dump messages are never shown for this class.
            return false;
        } // WantToShowDumpMessages()
	} // BrimstoneCore.Encoders.ConfigScreenEncoder{}
} // BrimstoneCore.Encoders
