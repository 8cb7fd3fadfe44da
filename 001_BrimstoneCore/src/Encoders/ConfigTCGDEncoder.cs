/*
 * Describes TCGD configuration records for object key 17 and converts them to and from KlvMessage
 * objects. The constructor registers a private factory so the base encoder builds TCGDItem
 * objects. Each TCGDItem holds two flags plus two TCGDSettings tables: ColorSettings covers
 * attribute keys 3 to 26 (X, Y and gain for eight colour groups), and WhiteSettings covers keys 27
 * to 34 (the corner coordinates of the white clip). TCGDSettings limits each table to its
 * inclusive key range and returns 0 for keys never set, so FromMessage can fill a table sparsely
 * while ToGivenMessage always writes the full ranges.
 */
namespace BrimstoneCore.Encoders
{
#region "using"
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Messaging;
#endregion // "using"
    public class ConfigTCGDEncoder : BaseConfigEncoder
    {
        private static byte s_ObjectKey = 17;
        public static byte ObjectKey { get { return s_ObjectKey; } }

        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName : int
        {
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)] None = 0,
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteTolerance = 1,
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteClip = 2,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] GreenColorDataX = 3,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] GreenColorDataY = 4,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] GreenColorDataGain = 5,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] RedColorDataX = 6,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] RedColorDataY = 7,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] RedColorDataGain = 8,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] BlueColorDataX = 9,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] BlueColorDataY = 10,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] BlueColorDataGain = 11,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] MagentaColorDataX = 12,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] MagentaColorDataY = 13,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] MagentaColorDataGain = 14,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] CyanColorDataX = 15,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] CyanColorDataY = 16,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] CyanColorDataGain = 17,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] YellowColorDataX = 18,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] YellowColorDataY = 19,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] YellowColorDataGain = 20,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteColorDataX = 21,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteColorDataY = 22,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteColorDataGain = 23,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteClipColorDataX = 24,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteClipColorDataY = 25,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteClipColorDataGain = 26,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteClipTopLeftX = 27,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteClipTopLeftY = 28,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteClipTopRightX = 29,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteClipTopRightY = 30,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteClipBottomLeftX = 31,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteClipBottomLeftY = 32,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteClipBottomRightX = 33,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhiteClipBottomRightY = 34,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhitePointToleranceX = 35,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] WhitePointToleranceY = 36,
        };

        public static IList<Type> GetEnumAttributes()
        {
            // Lists the base configuration attributes as well as this encoder's own and the global
            // ones.
            return new List<Type> { typeof(BaseConfigEncoder.BaseAttributeName), typeof(ConfigTCGDEncoder.AttributeName), typeof(GlobalAttributeName) };
        }

        public static bool WantToShowDumpMessages()
        {
            // Always true here, whereas ConfigSourceEncoder returns false.
            return true;
        }

        public ConfigTCGDEncoder()
        {
            base.ObjectKey = s_ObjectKey;
            this.ErrorState = MessageTable.ErrorCode.GenericError;
            // The registered factory gives the base encoder TCGDItem objects for every creation
            // path.
            RegisterFileDefinitionFactory(new TCGDFileFactory());
        }

        /// <summary>
        /// Each overload maps to the matching TCGDItem constructor. The array variant returns a
        /// TCGDItem array typed as the base array, so storing any other BaseFileDefinition in it
        /// throws ArrayTypeMismatchException.
        /// </summary>
        private class TCGDFileFactory : IFileDefinitionFactory
        {
            public BaseFileDefinition CreateFileDefinition()
            {
                return new TCGDItem();
            }

            public BaseFileDefinition CreateFileDefinition(string inFileName, bool readOnly, DateTime timeLastModified)
            {
                return new TCGDItem(inFileName, readOnly, timeLastModified);
            }

            public BaseFileDefinition CreateFileDefinition(KlvMessage message)
            {
                return new TCGDItem(message);
            }

            public BaseFileDefinition[] CreateFileDefinitionArray(int p)
            {
                return new TCGDItem[p];
            }
        }

        /// <summary>
        /// A sparse float table restricted to the inclusive key range from StartingAttribute to
        /// EndingAttribute. Only keys that have been assigned are stored. Reading an in-range key
        /// that was never set yields 0, and any key outside the range throws
        /// ArgumentOutOfRangeException on both get and set.
        /// </summary>
        public class TCGDSettings
        {
            public AttributeName StartingAttribute { get; private set; }
            public AttributeName EndingAttribute { get; private set; }

            /// <summary>
            /// Holds only assigned keys, which is what Keys reports.
            /// </summary>
            private Dictionary<AttributeName, float> m_dict = new Dictionary<AttributeName, float>();

            public TCGDSettings(AttributeName startingAttribute, AttributeName endingAttribute)
            {
                // Equal bounds are allowed and give a one-key table; a reversed pair such as
                // WhiteClipColorDataGain (26) to GreenColorDataX (3) throws.
                if (startingAttribute > endingAttribute)
                {
                    throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture, "Error creating TCGD Settings; {0} should be less than {1}", startingAttribute.ToString(), endingAttribute.ToString()));
                }

                StartingAttribute = startingAttribute;
                EndingAttribute = endingAttribute;
            }

            /// <summary>
            /// Private so that every table is built with explicit bounds.
            /// </summary>
            private TCGDSettings()
            {
                // Don't allow a default constructor, startingAttribute and endingAttribute needed
            }

            public float this[AttributeName key]
            {
                get
                {
                    float retVal = 0.0f;
                    // The range check uses the enum's integer order. For ColorSettings (3 to 26),
                    // a key of 27 throws, while an unset 26 returns 0.
                    if (key >= StartingAttribute && key <= EndingAttribute)
                    {
                        if (m_dict.ContainsKey(key))
                        {
                            retVal = m_dict[key];
                        }
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture, "Cannot get TCGD value for {0}, must be between {1} and {2}", key.ToString(), StartingAttribute.ToString(), EndingAttribute.ToString()));
                    }
                    return retVal;
                }
                set
                {
                    if (key >= StartingAttribute && key <= EndingAttribute)
                    {
                        if (m_dict.ContainsKey(key))
                        {
                            m_dict.Remove(key);
                        }
                        m_dict[key] = value;
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException( string.Format( CultureInfo.InvariantCulture, "Cannot set TCGD value for {0}, must be between {1} and {2}", key.ToString(), StartingAttribute.ToString(), EndingAttribute.ToString()));
                    }
                }
            }

            /// <summary>
            /// Returns a read-only snapshot of the keys assigned so far, not the whole range; later
            /// sets do not change a list already returned.
            /// </summary>
            public IList<AttributeName> Keys
            {
                get
                {
                    List<AttributeName> retval = new List<AttributeName>();
                    retval.AddRange(m_dict.Keys);
                    return new ReadOnlyCollection<AttributeName>(retval);
                }
            }
        }

        public class TCGDItem : BaseFileDefinition
        {
            /// <summary>
            /// Field initializers run before the base constructor and every constructor body, so
            /// both tables exist when the message constructor calls FromMessage. ColorSettings
            /// spans keys 3 to 26, which is 24 values.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
            public TCGDSettings ColorSettings = new TCGDSettings( AttributeName.GreenColorDataX, AttributeName.WhiteClipColorDataGain );

            /// <summary>
            /// Spans keys 27 to 34: X and Y for four white clip corners, 8 values.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
            public TCGDSettings WhiteSettings = new TCGDSettings(AttributeName.WhiteClipTopLeftX, AttributeName.WhiteClipBottomRightY);

            /// <summary>
            /// Initialize with name, readOnly, lastModified
            /// </summary>
            public TCGDItem(string name, bool readOnly, DateTime lastModified)
                : base(name, readOnly, lastModified)
            {}

            /// <summary>
            /// Initialize with only name
            /// </summary>
            public TCGDItem(string name)
                : base(name, false, DateTime.MinValue)
            {}

            /// <summary>
            /// Initialize with no parameters
            /// </summary>
            public TCGDItem()
            {}

            /// <summary>
            /// Initialize from message
            /// </summary>
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
            public TCGDItem(KlvMessage message)
            {
                // A virtual call from a constructor. Its result is discarded, so a message that
                // fails to decode still produces an item holding whatever was read before the
                // failure.
                FromMessage(message);
            }

            /// <summary>
            /// turns message into class data
            /// </summary>
            /// <returns>True if successful, false if message is
            /// not the appropriate message type or type values are not in appropriate range</returns>
            public override bool FromMessage(KlvMessage message)
            {
                // The values are still read when the base step fails; the method then returns
                // false.
                bool success = base.FromMessage(message);

                try
                {
                    // Each key is read only if present; an absent key leaves the current value,
                    // which is false or 0 for a new item.
                    if (message.KeyExists(AttributeName.WhiteTolerance))
                    {
                        WhiteTolerance = message.GetBool((int)AttributeName.WhiteTolerance);
                    }

                    if (message.KeyExists(AttributeName.WhiteClip))
                    {
                        WhiteClip = message.GetBool((int)AttributeName.WhiteClip);
                    }

                    // Color Settings
                    for (AttributeName index = ColorSettings.StartingAttribute; index <= ColorSettings.EndingAttribute; ++index)
                    {
                        // The enum is stepped one integer at a time from the table's start to its
                        // end, 3, 4 and on to 26 for ColorSettings. Each present key is stored,
                        // and because the index never leaves the table's own range, the setter
                        // cannot throw here.
                        if (message.KeyExists((int)index))
                        {
                            SetColorSetting(index, message.GetFloat((int)index));
                        }
                    }

                    // White Settings
                    for (AttributeName index = WhiteSettings.StartingAttribute; index <= WhiteSettings.EndingAttribute; ++index)
                    {
                        if (message.KeyExists((int)index))
                        {
                            // The same walk over keys 27 to 34 for the white clip corners.
                            SetWhiteSetting(index, message.GetFloat((int)index));
                        }
                    }
                }
                catch (System.MissingFieldException)
                {
                    // A MissingFieldException from a getter makes the result false; values stored
                    // before it remain.
                    success = false;
                }

                return success;
            }

            /// <summary>
            /// Create a message from the contents of the class
            /// </summary>
            /// <returns>True if successful, false otherwise</returns>
            public override bool ToGivenMessage(KlvMessage message)
            {
                bool success = false;

                // Load up the name, read-only, and last mod date
                success = base.ToGivenMessage(message);

                // Set after the base call, so key 17 is applied even when the base step failed.
                message.ObjectKey = ConfigTCGDEncoder.ObjectKey;

                // then add values
                success = success &&
                    message.SetBool((int)AttributeName.WhiteClip, this.WhiteClip);
                // Chained with && so the first failed write skips every later one.
                success = success &&
                    message.SetBool((int)AttributeName.WhiteTolerance, this.WhiteTolerance);

                // Color Settings
                for (AttributeName index = ColorSettings.StartingAttribute; index <= ColorSettings.EndingAttribute; ++index)
                {
                    // Writes all 24 colour keys, with unset ones written as 0 through the indexer.
                    // A complete message therefore carries 2 flags plus 24 and 8 floats, 34 values
                    // beyond the base fields.
                    success = success && message.SetFloat( (int)index, GetColorSetting(index) );
                }
                // White Settings
                for (AttributeName index = WhiteSettings.StartingAttribute; index <= WhiteSettings.EndingAttribute; ++index)
                {
                    // Writes all 8 corner keys the same way.
                    success = success && message.SetFloat( (int)index, GetWhiteSetting(index) );
                }

                return success;
            }

            public bool WhiteClip { get; set; }

            public bool WhiteTolerance { get; set; }

            /// <summary>
            /// Passes through to the table indexer; a key outside 3 to 26, such as
            /// WhiteClipTopLeftX (27), throws ArgumentOutOfRangeException.
            /// </summary>
            public float GetColorSetting(AttributeName index)
            {
                return ColorSettings[index];
            }

            public void SetColorSetting(AttributeName index, float value)
            {
                ColorSettings[index] = value;
            }

            /// <summary>
            /// Accepts only keys 27 to 34; a colour key such as GreenColorDataX throws.
            /// </summary>
            public float GetWhiteSetting(AttributeName index)
            {
                return WhiteSettings[index];
            }

            public void SetWhiteSetting(AttributeName index, float value)
            {
                WhiteSettings[index] = value;
            }

            public static TCGDItem CreateDummyItem(string name, bool readOnly)
            {
                // Stamped with the current local time.
                TCGDItem retVal = new TCGDItem( name, readOnly, DateTime.Now );

                retVal.WhiteClip = false;
                retVal.WhiteTolerance = false;

                // Storing 0 explicitly, rather than relying on the indexer's default, makes Keys
                // list all 24 colour entries and all 8 corner entries.
                for (AttributeName index = retVal.ColorSettings.StartingAttribute; index <= retVal.ColorSettings.EndingAttribute; ++index)
                {
                    retVal.SetColorSetting(index, 0.0f);
                }

                for (AttributeName index = retVal.WhiteSettings.StartingAttribute; index <= retVal.WhiteSettings.EndingAttribute; ++index)
                {
                    retVal.SetWhiteSetting(index, 0.0f);
                }

                return retVal;
            }
        }
    }
}
