/*
 * Builds test-pattern messages tagged with object key 24. Instance methods add attributes to this
 * encoder. Static Create methods return a fresh encoder, or null when an attribute cannot be
 * added. Most instance methods chain CommandCheck and the Set call with &&, so a failed check
 * skips the attribute, yet Command and ErrorState are still assigned. The active pattern travels
 * under attribute id 302, outside the AttributeName enum, and the user's pattern list travels as
 * one string joined with '|'.
 */
using System;
using System.Collections.Generic;
using static BrimstoneCore.ErrorCodes.MessageTable;
using BrimstoneCore.Messaging;
using System.Globalization;
using System.Text;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using Common.ComponentModel;
using System.Resources;
using System.Diagnostics.CodeAnalysis;

namespace BrimstoneCore.Encoders
{
    public class TestPatternEncoder : BaseConfigEncoder
    {
        #region Friend Classes
        /// <summary>
        /// Ids are explicit or follow the previous member. UserSelectedList to
        /// ShowUncorrectedPattern are 1 to 4, and KeepTestPatternBetweenChannelChanges to
        /// AbortDouserClosedWait are 10 to 16. Ids 5 to 9 are not declared here.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            None = 0,

            [CacheDataType(typeof(string), "")]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            UserSelectedList = 1,      // 1 Active list

            [CacheDataType(typeof(Boolean), false)]
            FullScreen,             // 2

            ShowAllPatterns,          // 3

            /// <summary>
            /// The cached value is a byte array whose second argument holds the single byte for
            /// UncorrectedPattern.None.
            /// </summary>
            [CacheDataType(typeof(Byte[]), new Byte[] { (Byte)UncorrectedPattern.None })]
            ShowUncorrectedPattern,   // 4

            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            [CacheDataType(typeof(Boolean), false)]
            KeepTestPatternBetweenChannelChanges = 10,

            Frequency,                // 11

            [CacheDataType(typeof(Int32), 100)]
            Progress,        // 12

            [CacheDataType(typeof(Int32), (Int32)OperationType.None)]
            CurrentOperation,

            //Used to indicate if the healing pattern is up on TCCM
            [CacheDataType(typeof(bool), false)]
            HealingPatternIsUp,

            /// <summary>
            /// These two attributes declare an int type with NotRequired as the reason for having
            /// no default. Their Create methods send the value 0.
            /// </summary>
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            TurnOffHealingTestPattern,

            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            AbortDouserClosedWait
        };

        /// <summary>
        /// Operation currently performed on the test patterns.
        /// </summary>
        public enum OperationType
        {
            None = 0,
            TestPattern2K = 1,
            TestPattern4K = 2
        }

        /// <summary>
        /// In order to avoid messing up the test patterns which the uncorrected pattern uses even if they are the same in appearance,
        /// organize the patterns by their type.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
        public enum UncorrectedPattern : byte
        {
            /// <summary>
            /// Plain colours use 1 to 5 and their 3D counterparts 6 to 10. SetUncorrectedPattern
            /// sends the underlying byte, so Red3D is sent as 8.
            /// </summary>
            None = (byte)0x00,

            White = (byte)0x01,
            Black = (byte)0x02,
            Red = (byte)0x03,
            Blue = (byte)0x04,
            Green = (byte)0x05,

            White3D = (byte)0x6,
            Black3D = (byte)0x7,
            Red3D = (byte)0x8,
            Blue3D = (byte)0x9,
            Green3D = (byte)0xA
        }

        public class TestPatternItem : BaseConfigEncoder.BaseFileDefinition
        {
            #region Methods

            public TestPatternItem(
                string name,
                bool readOnly,
                DateTime lastModified) : base(name, readOnly, lastModified)
            {
            }

            #endregion
            #region Properties
            /// <summary>
            /// Name of the test pattern file
            /// </summary>
            public static string GetDisplayName(
                string fileName)
            {
                // A full path such as "C:\p\Color Bars.tif" gives "Color Bars".
                return Path.GetFileNameWithoutExtension(fileName);
            }

            /// <summary>
            /// Name of thumbnail test pattern file
            /// </summary>
            public static string GetResourceName(
                string fileName)
            {
                // Spaces, hyphens and dots all become underscores, so "Color Bars-2K.tif" gives
                // "Color_Bars_2K_tif". A null name throws NullReferenceException.
                return fileName.Replace(' ', '_').Replace('-', '_').Replace('.', '_');
            }

            /// <summary>
            /// Name of the test pattern file
            /// </summary>
            public string DisplayName
            {
                get
                {
                    return GetDisplayName(FileName);
                }
            }

            /// <summary>
            /// Resource name of the test pattern file
            /// </summary>
            public string ResourceName
            {
                get
                {
                    return GetResourceName(FileName);
                }
            }

            /// <summary>
            /// Holds the Thumbnail Image of this Test Pattern
            /// </summary>
            public Image PatternThumbnail
            {
                get; set;
            }
            #endregion
        }
        #endregion

        #region Constants
        /// <summary>
        /// Separator placed between the file names of the user selected list.
        /// </summary>
        public const char FileListSeparator = '|';

        /// <summary>
        /// Attribute holding the active test pattern file.
        /// </summary>
        private const UInt32 ActiveFileAttributeId = 302;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public TestPatternEncoder()
        {
            base.ObjectKey = s_ObjectKey;
            // A new encoder starts with ErrorState Ok, and each instance method below resets it to
            // Ok as well.
            this.ErrorState = ErrorCode.Ok;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Use this as the message object key to enable easier
        /// map filtering in BaseEncoder derived classes.
        /// </summary>
        public static byte ObjectKey { get { return s_ObjectKey; } }
        #endregion

        #region Methods
        /// <summary>
        /// Gets all of the test pattern attribute enums.
        /// </summary>
        /// <returns>Test pattern attribute enums</returns>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> attributes = new List<Type>();
            attributes.Add(typeof(TestPatternEncoder.AttributeName));
            attributes.Add(typeof(BaseEncoder.GlobalAttributeName));
            return attributes;
        }

        public bool RequestUserSelectedTestPatternNames()
        {
            bool added = true;
            // If CommandCheck fails, the && short-circuits and SetString is skipped. The lines
            // after it still set Command to Get and ErrorState to Ok.
            added = added && CommandCheck(KlvMessageCommandId.Get);
            added = added && SetString((UInt32)TestPatternEncoder.AttributeName.UserSelectedList, String.Empty);
            this.Command = KlvMessageCommandId.Get;
            this.ErrorState = ErrorCode.Ok;
            return added;
        }

        public bool SaveSelectedTestPatternNames(IList<string> selectedFileNames)
        {
            bool added = CommandCheck(KlvMessageCommandId.Set);
            // The names are joined even when CommandCheck has already failed. A null list throws
            // from the foreach inside CombinePatternNames.
            string names = CombinePatternNames(selectedFileNames);
            added = added && SetString((UInt32)TestPatternEncoder.AttributeName.UserSelectedList, names);
            this.Command = KlvMessageCommandId.Set;
            this.ErrorState = ErrorCode.Ok;
            return added;
        }

        /// <summary>
        /// Joins the file names into a single separated list.
        /// </summary>
        public static string CombinePatternNames(IList<string> selectedFileNames)
        {
            // Puts the separator only between names: ["a.tif", "b.tif"] gives "a.tif|b.tif", and
            // an empty list gives "". A name that itself contains '|' cannot be told apart from
            // two names in the result.
            StringBuilder builder = new StringBuilder();
            bool first = true;
            foreach (string fileName in selectedFileNames)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    builder.Append(FileListSeparator);
                }
                builder.Append(fileName);
            }
            return builder.ToString();
        }

        public bool RequestActiveTestPattern()
        {
            bool added = true;
            added = added && CommandCheck(KlvMessageCommandId.Get);
            this.Command = KlvMessageCommandId.Get;
            // The active pattern uses the raw id 302, not an AttributeName member.
            added = added && SetString(ActiveFileAttributeId, String.Empty);
            this.ErrorState = ErrorCode.Ok;
            return added;
        }

        public bool SetActiveTestPattern(string fileName)
        {
            bool added = true;
            added = added && CommandCheck(KlvMessageCommandId.Set);
            this.Command = KlvMessageCommandId.Set;
            added = added && SetString(ActiveFileAttributeId, fileName);
            this.ErrorState = ErrorCode.Ok;
            return added;
        }

        public static TestPatternEncoder CreateSetActiveTestPatternMessage(string fileName)
        {
            TestPatternEncoder encoder = new TestPatternEncoder();
            encoder.Command = KlvMessageCommandId.Set;
            // Returns null instead of a partly built encoder when the file name cannot be added.
            if (!encoder.SetString(ActiveFileAttributeId, fileName))
            {
                encoder = null;
            }
            return encoder;
        }

        public static TestPatternEncoder CreateTurnOffPatternMessage()
        {
            // An empty file name is used as the active pattern to turn the pattern off.
            return CreateSetActiveTestPatternMessage(String.Empty);
        }

        public static TestPatternEncoder CreateTurnOffHealingTestPatternMessage()
        {
            TestPatternEncoder encoder = new TestPatternEncoder();
            encoder.Command = KlvMessageCommandId.Set;
            if (!encoder.SetInt32((UInt32)TestPatternEncoder.AttributeName.TurnOffHealingTestPattern, 0))
            {
                encoder = null;
            }
            return encoder;
        }

        public static TestPatternEncoder CreateAbortDouserClosedWaitMessage()
        {
            TestPatternEncoder encoder = new TestPatternEncoder();
            encoder.Command = KlvMessageCommandId.Set;
            if (!encoder.SetInt32((UInt32)TestPatternEncoder.AttributeName.AbortDouserClosedWait, 0))
            {
                encoder = null;
            }
            return encoder;
        }

        public bool TurnOffTestPattern()
        {
            // Routes through the inherited SetActiveFile with an empty name rather than
            // SetActiveTestPattern, and returns its result.
            return SetActiveFile(String.Empty);
        }

        public bool RequestFullScreen()
        {
            bool added = true;
            added = added && CommandCheck(KlvMessageCommandId.Get);
            this.Command = KlvMessageCommandId.Get;
            added = added && SetBool((UInt32)TestPatternEncoder.AttributeName.FullScreen, false);
            this.ErrorState = ErrorCode.Ok;
            return added;
        }

        public bool SetFullScreen(bool fullScreen)
        {
            bool added = true;
            added = added && CommandCheck(KlvMessageCommandId.Set);
            this.Command = KlvMessageCommandId.Set;
            added = added && SetBool((UInt32)TestPatternEncoder.AttributeName.FullScreen, fullScreen);
            this.ErrorState = ErrorCode.Ok;
            return added;
        }

        /// <summary>
        /// Returns the encoder typed as KlvMessage. The SetBool result is ignored, so this never
        /// returns null.
        /// </summary>
        public static KlvMessage CreateSetFullScreenMessage(bool fullScreen)
        {
            TestPatternEncoder encoder = new TestPatternEncoder();
            encoder.Command = KlvMessageCommandId.Set;
            encoder.SetBool((UInt32)TestPatternEncoder.AttributeName.FullScreen, fullScreen);
            return encoder;
        }

        public bool RequestAllPatterns()
        {
            bool added = true;
            added = added && CommandCheck(KlvMessageCommandId.Get);
            this.Command = KlvMessageCommandId.Get;
            added = added && SetBool((UInt32)TestPatternEncoder.AttributeName.ShowAllPatterns, false);
            this.ErrorState = ErrorCode.Ok;
            return added;
        }

        public static KlvMessage CreateSetAllPatternsMessage(bool allPatterns)
        {
            // Builds a bare KlvMessage with this class's key through KlvMessage.CreateSetMessage,
            // not through an encoder. Returns null if the attribute cannot be added.
            KlvMessage message = KlvMessage.CreateSetMessage(ObjectKey);
            if (!message.SetBool((UInt32)TestPatternEncoder.AttributeName.ShowAllPatterns, allPatterns))
            {
                message = null;
            }
            return message;
        }

        public bool SetUncorrectedPattern(UncorrectedPattern pattern)
        {
            bool added = true;
            added = added && CommandCheck(KlvMessageCommandId.Set);
            this.Command = KlvMessageCommandId.Set;
            // Convert.ToByte reads the enum's underlying byte, so Blue becomes 4.
            added = added && SetByte((UInt32)TestPatternEncoder.AttributeName.ShowUncorrectedPattern,
                                     Convert.ToByte(pattern, CultureInfo.InvariantCulture));
            this.ErrorState = ErrorCode.Ok;
            return added;
        }

        public static TestPatternEncoder CreateSetUncorrectedPatternMessage(UncorrectedPattern pattern)
        {
            TestPatternEncoder encoder = new TestPatternEncoder();
            encoder.SetByte((UInt32)TestPatternEncoder.AttributeName.ShowUncorrectedPattern,
                            Convert.ToByte(pattern, CultureInfo.InvariantCulture));
            encoder.Command = KlvMessageCommandId.Set;
            return encoder;
        }

        /// <summary>
        /// Despite its name, this adds a Get request carrying byte 0; it does not read a value.
        /// </summary>
        public bool GetUncorrectedPattern()
        {
            bool added = true;
            added = added && CommandCheck(KlvMessageCommandId.Get);
            this.Command = KlvMessageCommandId.Get;
            added = added && SetByte((UInt32)TestPatternEncoder.AttributeName.ShowUncorrectedPattern, (Byte)0);
            this.ErrorState = ErrorCode.Ok;
            return added;
        }

        public static TestPatternEncoder CreateGetUncorrectedPatternMessage()
        {
            TestPatternEncoder encoder = new TestPatternEncoder();
            encoder.SetByte((UInt32)TestPatternEncoder.AttributeName.ShowUncorrectedPattern, (Byte)0);
            encoder.Command = KlvMessageCommandId.Get;
            return encoder;
        }

        public bool SetKeepTestpattern(bool keep)
        {
            bool added = true;
            added = added && CommandCheck(KlvMessageCommandId.Set);
            this.Command = KlvMessageCommandId.Set;
            added = added && SetBool((UInt32)TestPatternEncoder.AttributeName.KeepTestPatternBetweenChannelChanges, keep);
            this.ErrorState = ErrorCode.Ok;
            return added;
        }

        public bool RequestKeepTestpattern()
        {
            bool added = true;
            added = added && CommandCheck(KlvMessageCommandId.Get);
            this.Command = KlvMessageCommandId.Get;
            added = added && SetBool((UInt32)TestPatternEncoder.AttributeName.KeepTestPatternBetweenChannelChanges, false);
            this.ErrorState = ErrorCode.Ok;
            return added;
        }

        public static TestPatternEncoder CreateKeepTestPatternBetweenChannelChangesMessage(bool keep)
        {
            TestPatternEncoder encoder = new TestPatternEncoder();
            encoder.SetBool((UInt32)TestPatternEncoder.AttributeName.KeepTestPatternBetweenChannelChanges, keep);
            encoder.Command = KlvMessageCommandId.Set;
            return encoder;
        }

        public static TestPatternEncoder CreateKeepTestPatternBetweenChannelChangesRequest()
        {
            TestPatternEncoder encoder = new TestPatternEncoder();
            encoder.SetBool((UInt32)TestPatternEncoder.AttributeName.KeepTestPatternBetweenChannelChanges, false);
            encoder.Command = KlvMessageCommandId.Get;
            return encoder;
        }

        public static TestPatternEncoder CreateInitialRequests()
        {
            TestPatternEncoder encoder = new TestPatternEncoder();
            // Adds four Get attributes to one message, in this order: FullScreen,
            // UserSelectedList, ShowAllPatterns, then active file 302. The || chain stops at the
            // first failure, and the whole encoder is discarded as null.
            if (!encoder.RequestFullScreen() ||
                !encoder.RequestUserSelectedTestPatternNames() ||
                !encoder.RequestAllPatterns() ||
                !encoder.RequestActiveTestPattern())
            {
                encoder = null;
            }
            return encoder;
        }

        /// <summary>
        /// Writes the value without touching Command or ErrorState. UpdateCurrentOperation below
        /// does the same with the OperationType value cast to Int32.
        /// </summary>
        public bool UpdateProgress(int progress)
        {
            return SetInt32((UInt32)TestPatternEncoder.AttributeName.Progress, progress);
        }

        public bool UpdateCurrentOperation(OperationType currentOperation)
        {
            return SetInt32((UInt32)TestPatternEncoder.AttributeName.CurrentOperation, (Int32)currentOperation);
        }
        #endregion

        #region Member Data
        /// <summary>
        /// Unique ID to identify the owner of the message.
        /// Used by BaseEncoder to simplify message validation.
        /// </summary>
        private static byte s_ObjectKey = 24;
        #endregion
    }
}
