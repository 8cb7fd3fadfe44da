/*
 * Describes source configuration records for object key 7 and converts them to and from KlvMessage
 * objects. The constructor registers a private factory, so the base encoder builds SourceItem
 * objects whenever it needs a file definition, whether empty, named or decoded from a message.
 * Each SourceItem adds two integer resolutions and three floats (X offset, Y offset and aspect
 * ratio) to the name, read-only flag and modification time kept by BaseFileDefinition. FromMessage
 * and ToGivenMessage map those five properties onto attribute keys 1 to 5 of AttributeName.
 */
namespace BrimstoneCore.Encoders
{
#region "using"
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Messaging;
#endregion // "using"
    public class ConfigSourceEncoder : BaseConfigEncoder
    {
        private static byte s_ObjectKey = 7;
        public static byte ObjectKey { get { return s_ObjectKey; } }

        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName : int
        {
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)] None = 0,
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] XResolution = 1,
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] YResolution = 2,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] XOffset = 3,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] YOffset = 4,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)] AspectRatio = 5,
        };

        #region constants
        /// <summary>
        /// Bounds published for callers; inside this class only CreateDummyItem uses them, as
        /// sample values.
        /// </summary>
        public const int ResolutionXLowerLimit = 0;
        public const int ResolutionXUpperLimit = 4096;
        public const int ResolutionYLowerLimit = 0;
        public const int ResolutionYUpperLimit = 2160;

        public const float OffsetXLowerLimit = -4096.000f;
        public const float OffsetXUpperLimit = +4095.900f;
        public const float OffsetYLowerLimit = -2160.000f;
        public const float OffsetYUpperLimit = +2160.000f;
        public const int OffsetNumberOfDecimals = 3;

        public const float AspectRatioLowerLimit = 0.0f;
        public const float AspectRatioUpperLimit = 7.9998f;
        public const int AspectRatioNumberOfDecimals = 4;
        #endregion // constants

        public static IList<Type> GetEnumAttributes()
        {
            // Lists the base configuration attributes as well as this encoder's own and the global
            // ones.
            return new List<Type> { typeof(BaseConfigEncoder.BaseAttributeName), typeof(ConfigSourceEncoder.AttributeName), typeof(GlobalAttributeName) };
        }


        /// <summary>
        /// Always false here, whereas ConfigTCGDEncoder returns true.
        /// </summary>
        public static bool WantToShowDumpMessages()
        {
            return false;
        }

        public ConfigSourceEncoder()
        {
            base.ObjectKey = s_ObjectKey;
            this.ErrorState = MessageTable.ErrorCode.GenericError;
            // The registered factory hands the base encoder SourceItem objects, or a SourceItem
            // array, from every one of its methods.
            RegisterFileDefinitionFactory(new ConfigSourceFileFactory());
        }

        /// <summary>
        /// Each source has pan, tilt, resolution, and aspect ratio
        /// </summary>
        public class SourceItem : BaseFileDefinition
        {
            /// <summary>
            /// Initialize with name, readOnly, lastModified
            /// </summary>
            public SourceItem(string name, bool readOnly, DateTime lastModified)
                : base(name, readOnly, lastModified)
            {}

            /// <summary>
            /// Initialize with only name
            /// </summary>
            public SourceItem(string name)
                : base(name, false, DateTime.MinValue)
            {}

            /// <summary>
            /// Initialize with no parameters
            /// </summary>
            public SourceItem()
            {}

            /// <summary>
            /// Initialize from message
            /// </summary>
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
            public SourceItem(KlvMessage message)
            {
                // FromMessage is virtual, so a subclass override runs here before that subclass's
                // own constructor body. Its result is discarded, so a failed decode still yields
                // an object holding only what was read before the failure.
                FromMessage(message);
            }

            /// <summary>
            /// These properties stay 0 until FromMessage, an initializer or a caller sets them.
            /// </summary>
            public int XResolution { get; set; }
            public int YResolution { get; set; }
            public float XOffset { get; set; }
            public float YOffset { get; set; }
            public float AspectRatio { get; set; }

            /// <summary>
            /// turns message into class data
            /// </summary>
            /// <returns>True if successful, false if message is
            /// not the appropriate message type or type values are not in appropriate range</returns>
            public override bool FromMessage(KlvMessage message)
            {
                // The base result is kept. The five values are still read when it is false, and
                // the method then returns false.
                bool success = base.FromMessage(message);

                try
                {
                    // Each key is read only if present, so a missing key leaves the property at
                    // its current value, which is 0 for a newly built item.
                    if (message.KeyExists(AttributeName.XResolution))
                    {
                        XResolution = message.GetInt32((int)AttributeName.XResolution);
                    }

                    if (message.KeyExists(AttributeName.YResolution))
                    {
                        YResolution = message.GetInt32((int)AttributeName.YResolution);
                    }

                    if (message.KeyExists(AttributeName.XOffset))
                    {
                        XOffset = message.GetFloat((int)AttributeName.XOffset);
                    }

                    if (message.KeyExists(AttributeName.YOffset))
                    {
                        YOffset = message.GetFloat((int)AttributeName.YOffset);
                    }

                    if (message.KeyExists(AttributeName.AspectRatio))
                    {
                        AspectRatio = message.GetFloat((int)AttributeName.AspectRatio);
                    }
                }
                catch (System.MissingFieldException)
                {
                    // A getter throwing MissingFieldException turns the result into false;
                    // properties assigned before the throw keep their new values.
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
                // Load up the name, read-only, and last mod date
                bool success = base.ToGivenMessage(message);

                // Set after the base call, so the message carries key 7 even when the base step
                // failed.
                message.ObjectKey = ConfigSourceEncoder.ObjectKey;

                // then add values
                success = success &&
                    message.SetInt32((int)AttributeName.XResolution, this.XResolution);
                // The && chain short-circuits: once a write fails, every later write is skipped.
                // If the YResolution write fails, for example, XOffset, YOffset and AspectRatio
                // are never written.
                success = success &&
                    message.SetInt32((int)AttributeName.YResolution, this.YResolution);
                success = success &&
                    message.SetFloat((int)AttributeName.XOffset, this.XOffset);
                success = success &&
                    message.SetFloat((int)AttributeName.YOffset, this.YOffset);
                success = success &&
                    message.SetFloat((int)AttributeName.AspectRatio, this.AspectRatio);
                return success;
            }

            public static SourceItem CreateDummyItem(string name, bool readOnly)
            {
                // Builds a sample item stamped with the current local time. Aspect ratio is 1.0; X
                // resolution 0 and X offset -4096 come from the lower limits, and Y resolution and
                // Y offset 2160 come from the upper limits.
                return new SourceItem(name, readOnly, DateTime.Now)
                {
                    AspectRatio = 1.0f,
                    XOffset = ConfigSourceEncoder.OffsetXLowerLimit,
                    XResolution = ConfigSourceEncoder.ResolutionXLowerLimit,
                    YOffset = ConfigSourceEncoder.OffsetYUpperLimit,
                    YResolution = ConfigSourceEncoder.ResolutionYUpperLimit
                };
            }
        }

        /// <summary>
        /// Lets the base encoder create SourceItem objects without knowing the type; each overload
        /// maps to the matching SourceItem constructor.
        /// </summary>
        private class ConfigSourceFileFactory : IFileDefinitionFactory
        {
            public BaseFileDefinition CreateFileDefinition()
            {
                return new SourceItem();
            }

            public BaseFileDefinition CreateFileDefinition(string inFileName, bool readOnly, DateTime timeLastModified)
            {
                return new SourceItem(inFileName, readOnly, timeLastModified);
            }

            public BaseFileDefinition CreateFileDefinition(KlvMessage message)
            {
                return new SourceItem(message);
            }

            public BaseFileDefinition[] CreateFileDefinitionArray(int p)
            {
                // Returns a SourceItem array typed as the base array. Through array covariance,
                // storing a non-SourceItem element in it throws ArrayTypeMismatchException.
                return new SourceItem[p];
            }
        }
    }
}
