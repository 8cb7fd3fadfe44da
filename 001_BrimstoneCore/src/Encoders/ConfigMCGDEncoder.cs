using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using Common.Logging;
using static BrimstoneCore.ErrorCodes.MessageTable;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders 
{
    /// <summary>
    /// A class to capture the Configuration MCGD group.
    /// 
    /// Allows you to get the file names list and the active file details, and to transfer MCGD data.
    /// To transfer MCGD data, populate an instance of the MCGDItem class with the measurements
    /// and call SetFileData with it.
    /// </summary>
    public class ConfigMCGDEncoder : BaseConfigEncoder
    {
        /// <summary>
        /// Default value for the measurements.
        /// </summary>
        public const int ContrastDefaultValue = 0;

        /// <summary>
        /// Bottom value for MCGD.
        /// </summary>
        public const float MCGDLowerLimit = 0.0f;

        /// <summary>
        /// Upper value for MCGD.
        /// </summary>
        public const float MCGDUpperLimit = 1.0f;

        /// <summary>
        /// Decimal precision for MCGD.
        /// </summary>
        public const int MCGDNumberOfDecimals = 5;

        /// <summary>
        /// The MCGD Configuration group has an Object Key of 16 (XML hex 0x10).
        /// </summary>
        private static byte s_ObjectKey = 0x10;

        /// <summary>
        /// Gets the key for the encoder object.
        /// </summary>
        public new static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// Initializes a new instance of the ConfigMCGDEncoder class.
        /// </summary>
        public ConfigMCGDEncoder()
        {
            // This tags all messages from this encoder with group 0x10.
            base.ObjectKey = s_ObjectKey;
            // The encoder starts in GenericError. The request helpers below set Ok once they have
            // added their attributes.
            ErrorState = ErrorCode.GenericError;
            // Registering the factory lets the base class create MCGDItem objects when it decodes
            // file lists and file data.
            RegisterFileDefinitionFactory(new ConfigMCGDFileFactory());
        }

        /// <summary>
        /// MCGD File factory class.
        /// </summary>
        private class ConfigMCGDFileFactory : IFileDefinitionFactory
        {
            #region IFileDefinitionFactory implementation
            /// <summary>
            /// Creates an instance of BaseFileDefinition
            /// </summary>
            /// <returns>New instance</returns>
            public BaseFileDefinition CreateFileDefinition()
            {
                return new ConfigMCGDEncoder.MCGDItem();
            }

            /// <summary>
            /// Creates an instance of BaseFileDefinition
            /// </summary>
            /// <param name="inFileName">Base file name</param>
            /// <param name="readOnly">True if file is read only.</param>
            /// <param name="timeLastModified">File last mod time</param>
            /// <returns>New instance</returns>
            public BaseFileDefinition CreateFileDefinition(string inFileName, bool readOnly, DateTime timeLastModified)
            {
                return new ConfigMCGDEncoder.MCGDItem(inFileName, readOnly, timeLastModified);
            }

            /// <summary>
            /// Creates an instance of BaseFileDefinition
            /// </summary>
            /// <param name="message">Message block to populate from</param>
            /// <returns>New instance</returns>
            public BaseFileDefinition CreateFileDefinition(KlvMessage message)
            {
                return new ConfigMCGDEncoder.MCGDItem(message);
            }

            /// <summary>
            /// Creates an instance of a BaseFileDefinition array
            /// </summary>
            /// <param name="p">array item count</param>
            /// <returns>new instance</returns>
            public BaseFileDefinition[] CreateFileDefinitionArray(int p)
            {
                return new ConfigMCGDEncoder.MCGDItem[p];
            }
            #endregion
        }

        /// <summary>
        /// Configuration MCGD attribute keys.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "parameters typed as int")]
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            None = 0,
            /// <summary>
            /// RedX through BlackY take the implicit values 1 to 10 in order. The item loops rely
            /// on this order and on there being no gaps.
            /// </summary>
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            RedX,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            RedY,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            GreenX,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            GreenY,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            BlueX,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            BlueY,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            WhiteX,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            WhiteY,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            BlackX,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            BlackY,
            /// <summary>
            /// ActivePattern is pinned to 12, leaving 11 unused, so it falls outside the
            /// measurement loop range.
            /// </summary>
            [CacheDataType(typeof(byte), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            ActivePattern = 12,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            FileIndex = 13
        }

        /// <summary>
        /// Gets a list of enums that have Klv attributes for this encoder.
        /// </summary>
        /// <returns>A list of enum types that have attributes.</returns>
        public static IList<Type> GetEnumAttributes()
        {
            return new List<Type>() {
                typeof(BaseAttributeName), 
                typeof(AttributeName), 
                typeof(BaseEncoder.GlobalAttributeName) 
            };
        }

        /// <summary>
        /// allow inheriting classes to inform the message sender if the message should be displayed in the dump log file.
        /// </summary>
        /// <returns>the boolean value associated with allowing the message to be displayed in the dump file.</returns>
        public static bool WantToShowDumpMessages()
        {
            // This is always false, so MCGD messages are kept out of the dump log.
            return false;
        }

        /// <summary>
        /// Generate a MCGD request with just the pattern selection data.
        /// This should be called after obtaining the user selection of 
        /// which pattern to select and display.
        /// </summary>
        /// <returns>A request for the selection of the string type cloned item with just the selected item.</returns>
        public static ConfigMCGDEncoder RequestActivePatternSelection()
        {
            ConfigMCGDEncoder encoder = new ConfigMCGDEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            // The state is set to Ok here so the single-attribute request can be sent.
            encoder.ErrorState = ErrorCode.Ok;

            // The value 0 is only a placeholder that names the attribute being asked for.
            encoder.SetInt32(AttributeName.ActivePattern, 0);

            return encoder;
        }

        #region Encoder Requests

        /// <summary>
        /// Create the set of requests to initialize the encoder.
        /// First create requests for the file names..
        /// then it returns an object encoder which will hold responses for stuff like file names.
        /// </summary>
        /// <returns>A new message that has just the file names request..</returns>
        public static ConfigMCGDEncoder CreateInitialRequests()
        {
            ConfigMCGDEncoder encoder = new ConfigMCGDEncoder();
            // If either request fails, null is returned instead of a half-built encoder, so
            // callers must check for null.
            if (!encoder.RequestFileNames() ||
                !encoder.RequestActiveFileDetails())
            {
                encoder = null;
            }

            return encoder;
        }

        /// <summary>
        /// Request to select a given MCGD filename.
        /// </summary>
        /// <param name="fileName">MCGD filename to select.</param>
        /// <param name="fileindex">The index value for the given filename</param>
        /// <returns>whether adding the attributes was successful.</returns>
        public bool SetActiveFile(string fileName, int fileindex)
        {
            bool success = true;
            // The command check runs before Command is overwritten, so a mixed Get and Set encoder
            // fails here.
            success = success && CommandCheck(KlvMessageCommandId.Set);
            Command = KlvMessageCommandId.Set;
            success = success && SetString(BaseAttributeName.ActiveFileName, fileName);
            success = success && SetInt32(AttributeName.FileIndex, fileindex);
            // The state is forced to Ok even when success is false; the return value is the only
            // failure signal.
            ErrorState = ErrorCode.Ok; // override the to allow a group message.
            return success;
        }

        #endregion
        /// <summary>
        /// Implementation requires additional info for the filename and to be used for set notifications.
        /// </summary>
        /// <param name="baseFile">The file whose data is set.</param>
        /// <param name="originatorID">The originator of the change.</param>
        /// <param name="fileIndex">The index of the file.</param>
        /// <returns>True if succeeded; If not False.</returns>
        public bool SetActiveData(BaseFileDefinition baseFile, int originatorID, int fileIndex)
        {
            SetInt32(BaseAttributeName.OriginatorID, originatorID);
            SetInt32(BaseAttributeName.OriginatorAction, 6);
            // Unlike the 3D encoder, the file index is sent with the set notification here.
            SetInt32(AttributeName.FileIndex, fileIndex);

            return SetFileData(baseFile);
        }

        /// <summary>
        /// Request the details of the active file.
        /// </summary>
        /// <param name="fileIndex">The index of the item we want.</param>
        /// <returns>whether adding the attributes was successful.</returns>
        public bool RequestActiveFileDetails(int fileIndex)
        {
            bool success = true;
            success = success && CommandCheck(KlvMessageCommandId.Get);
            Command = KlvMessageCommandId.Get;
            // An empty file name works as the request for the active file name.
            success = success && SetString((int)BaseConfigEncoder.BaseAttributeName.ActiveFileName, string.Empty);
            success = success && SetInt32(AttributeName.FileIndex, fileIndex);
            ErrorState = ErrorCode.Ok; // override the to allow a group message.
            return success;
        }

        /// <summary>
        /// MCGD Item class
        /// </summary>
        public class MCGDItem : BaseFileDefinition
        {
            /// <summary>
            /// A dictionary of measurements
            /// </summary>
            private Dictionary<AttributeName, float> measurements = new Dictionary<AttributeName, float>();

            /// <summary>
            /// the starting value for all Valid attributes.
            /// </summary>
            public const AttributeName StartingAttribute = AttributeName.RedX;

            /// <summary>
            /// the ending value for all Valid attributes.
            /// </summary>
            public const AttributeName EndingAttribute = AttributeName.BlackY;

            /// <summary>
            /// Initializes a new instance of the MCGDItem class.
            /// Does not set up Measurements.
            /// </summary>
            /// <param name="name">The item name.</param>
            /// <param name="readOnly">True if the file cannot be changed.</param>
            /// <param name="lastModified">The last modified date.</param>
            public MCGDItem(string name, bool readOnly, DateTime lastModified)
                : base(name, readOnly, lastModified)
            {
            }

            /// <summary>
            /// Initializes a new instance of the MCGDItem class.
            /// Does not set up Measurements.
            /// </summary>
            /// <param name="name">The item name.</param>
            public MCGDItem(string name)
                : base(name, false, DateTime.MinValue)
            {
            }

            /// <summary>
            /// Initializes a new instance of the MCGDItem class
            /// Does not set up Measurements.
            /// </summary>
            public MCGDItem()
            {
            }

            /// <summary>
            /// Initializes a new instance of the MCGDItem class.
            /// </summary>
            /// <param name="message">The message to use to populate the item.</param>
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "FromMessage is sealed.")]
            public MCGDItem(KlvMessage message)
            {
                FromMessage(message);
            }

            /// <summary>
            /// Gets or sets the measurement at the specified index.
            /// </summary>
            /// <param name="index">The index of the MCGD value.</param>
            /// <returns>The MCGD value.</returns>
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Used in CreateDummyItem.")]
            float this[AttributeName index]
            {
                get
                {
                    return GetMeasurement(index);
                }

                set
                {
                    SetMeasurement(index, value);
                }
            }

            /// <summary>
            /// Converts a KlvMessage to a MCGD item.
            /// </summary>
            /// <param name="message">The KLV message to use for the file definition.</param>
            /// <returns>True if the conversion was successful; otherwise, false.</returns>
            public override bool FromMessage(KlvMessage message)
            {
                bool good = base.FromMessage(message);
                try
                {
                    // Only the keys present are stored, so a partial message leaves the other
                    // measurements missing and GetMeasurement returns 0 for them.
                    for (AttributeName nextAttribute = StartingAttribute; nextAttribute <= EndingAttribute; nextAttribute++)
                    {
                        if (message.KeyExists(nextAttribute))
                        {
                            // Values from the message bypass SetMeasurement, so no range check
                            // from 0 to 1 is applied here.
                            this.measurements[nextAttribute] = (float)message.GetFloat((int)nextAttribute);
                        }
                    }
                }
                catch (MissingFieldException)
                {
                    good = false;
                }

                return good;
            }

            /// <summary>
            /// Convert the file definition with the specified attributes to a Klv message group object.
            /// </summary>
            /// <param name="message">The KLV message object to be populated.</param>
            /// <returns>Whether getting the message was successful.</returns>
            public override bool ToGivenMessage(KlvMessage message)
            {
                bool good = false;
                try
                {
                    good = base.ToGivenMessage(message);
                    message.ObjectKey = ConfigMCGDEncoder.ObjectKey;
                    // loop through the measurments.
                    for (AttributeName nextAttribute = StartingAttribute; nextAttribute <= EndingAttribute; nextAttribute++)
                    {
                        // A measurement that was never set throws KeyNotFoundException. That is
                        // logged and false is returned, so an item needs all ten values before it
                        // can be sent.
                        good = good && message.SetFloat((int)nextAttribute, this.measurements[nextAttribute]);
                    }
                }
                catch (KeyNotFoundException e)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Debug, "ConfigMCGDEncoder:ToGivenMessage(..) " + e.ToString());
                    good = false;
                }

                return good;
            }

            /// <summary>
            /// Gets the measurement at the specified index.
            /// </summary>
            /// <param name="index">The 1 based measurement index.</param>
            /// <returns>The measurement at the index.</returns>
            public float GetMeasurement(AttributeName index)
            {
                if ((index >= StartingAttribute) && (index <= EndingAttribute))
                {
                    if (this.measurements.ContainsKey(index))
                    {
                        return this.measurements[index];
                    }

                    // A measurement in range that was never set reads as 0, which matches
                    // ContrastDefaultValue.
                    return 0.0f;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture,
                                    "Cannot get MCGD value for {0}, must be between {1} and {2}",
                                    index.ToString(),
                                    StartingAttribute.ToString(),
                                    EndingAttribute.ToString()));
                }
            }

            /// <summary>
            /// Sets the measurement to the specified index.
            /// </summary>
            /// <param name="index">The 1 based measurement index.</param>
            /// <param name="value">The value of the measurement.</param>
            public void SetMeasurement(AttributeName index, float value)
            {
                if ((index >= StartingAttribute) && (index <= EndingAttribute))
                {
                    // The range is inclusive at both ends, from 0.0 to 1.0. NaN fails both
                    // comparisons and is rejected.
                    if (value >= MCGDLowerLimit && value <= MCGDUpperLimit)
                    {
                        this.measurements[index] = value;
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture,
                                                              "Cannot get MCGD value for {0}, must be between {1} and {2}",
                                                              index.ToString(),
                                                              MCGDLowerLimit.ToString(CultureInfo.CurrentUICulture),
                                                              MCGDUpperLimit.ToString(CultureInfo.CurrentUICulture)));
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture,
                                                "Cannot set MCGD value for {0}, must be between {1} and {2}",
                                                index.ToString(),
                                                StartingAttribute.ToString(),
                                                EndingAttribute.ToString()));
                }
            }

            /// <summary>
            /// Creates a dummy item.
            /// </summary>
            /// <param name="name">The name of the file.</param>
            /// <param name="readOnly">The read only ability of the file.</param>
            /// <returns>A MCGD item instance populated with fake data.</returns>
            public static MCGDItem CreateDummyItem(string name, bool readOnly)
            {
                MCGDItem mcgdItem = new MCGDItem(name, readOnly, DateTime.Now);

                for (AttributeName nextAttribute = StartingAttribute; nextAttribute <= EndingAttribute; nextAttribute++)
                {
                    // All ten measurements are filled in, so the dummy item can go through
                    // ToGivenMessage without a missing-key failure.
                    mcgdItem[nextAttribute] = ContrastDefaultValue;
                }

                return mcgdItem;
            }

            /// <summary>
            /// Checks to see if the two items are same based on the values of the attribute.
            /// </summary>
            /// <param name="fileToCompare">A file definition to compare this one to.</param>
            /// <returns>Whether the file definitions are the same.</returns>
            public override bool IsSameContent(BaseFileDefinition fileToCompare)
            {
                bool result = base.IsSameContent(fileToCompare);
                if (result)
                {
                    // This relies on the base comparison returning true only for an MCGDItem;
                    // otherwise item is null and the loop throws.
                    MCGDItem item = fileToCompare as MCGDItem;

                    // Only this item's keys are checked, so extra measurements on the other item
                    // do not make the two differ.
                    foreach (KeyValuePair<AttributeName, float> kvpair in this.measurements)
                    {
                        result = item.measurements.ContainsKey(kvpair.Key);
                        if (!result)
                        {
                            break;
                        }

                        // The values must be exactly equal as floats; no tolerance is applied.
                        result = (kvpair.Value == item.measurements[kvpair.Key]);
                        if (!result)
                        {
                            break;
                        }
                    }
                }

                return result;
            }
        }
    }
}
