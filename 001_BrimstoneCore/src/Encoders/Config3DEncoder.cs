using BrimstoneCore.Messaging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// A class to capture the 3D Configuration group.
    /// </summary>
    public class Config3DEncoder : BaseConfigEncoder
    {
        /// <summary>
        /// The 3D Configuration group has an Object Key of 25 (XML hex 0x19).
        /// </summary>
        private static byte s_ObjectKey = 0x19;

        /// <summary>
        /// Initializes a new instance of the Config3DEncoder class.
        /// </summary>
        public Config3DEncoder()
        {
            // Storing the key on the base instance is what makes messages built by this encoder
            // carry group 0x19.
            base.ObjectKey = s_ObjectKey;
            ErrorState = ErrorCodes.MessageTable.ErrorCode.Ok;
            // Registering the factory lets the base class build Config3DItem instances when it
            // reads file lists and file data for this group.
            RegisterFileDefinitionFactory(new Config3DFileFactory());
        }

        /// <summary>
        /// Gets the key for the encoder object.
        /// </summary>
        public new static byte ObjectKey
        {
            // This hides the base instance property so callers can read the group key without an
            // encoder, as ToGivenMessage does.
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// Implementation requires the following attributes:
        /// 3D Configuration 3D Control = 201
        /// 3D Configuration 3D Frame Rate = 202
        /// 3D Configuration 3D Frame Rate List = 203
        /// 3D Configuration 3D Input Reference = 204
        /// 3D Configuration 3D Input Reference List = 205
        /// 3D Configuration 3D Output Reference = 206
        /// 3D Configuration 3D Output Reference List = 207
        /// 3D Configuration 3D Frame Dominance = 208
        /// 3D Configuration 3D Frame Dominance List = 209
        /// 3D Configuration 3D Vertical Polarity = 210
        /// 3D Configuration 3D Vertical Polarity List = 211
        /// 3D Configuration 3D Delay =212
        /// 3D Configuration 3D Embedded Dark Time Adjust=213
        /// 3D Configuration 3D Delay Time =214
        /// 3D Configuration 3D Delay Phase =215
        /// 3D Configuration 3D HFR Data=216
        /// 3D Configuration 3D Active 3D File=217
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            /// <summary>
            /// Values start at 201 rather than 1, so an attribute key here never overlaps a
            /// low-numbered key from the base attribute enums.
            /// </summary>
            None = 200,
            [CacheDataType(typeof(BrimstoneCore.Messaging.KlvMessage))]       Control3D = 201,
            [CacheDataType(typeof(int))]                                      FrameRate = 202,
            [CacheDataType(typeof(BrimstoneCore.Messaging.KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
                                                                              FrameRateList = 203,
            [CacheDataType(typeof(int))]                                      InputReference = 204,
            [CacheDataType(typeof(BrimstoneCore.Messaging.KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
                                                                              InputReferenceList = 205,
            [CacheDataType(typeof(byte))]                                     DisplayReference = 206,
            [CacheDataType(typeof(BrimstoneCore.Messaging.KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
                                                                              DisplayReferenceList = 207,
            [CacheDataType(typeof(byte))]                                     InputDominance = 208,
            [CacheDataType(typeof(BrimstoneCore.Messaging.KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
                                                                              InputDominanceList = 209,
            [CacheDataType(typeof(byte))]                                     ReferencePolarity = 210,
            [CacheDataType(typeof(BrimstoneCore.Messaging.KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
                                                                              ReferencePolarityList = 211,
            /// <summary>
            /// Delay is the only entry given an explicit default of 0 in its cache attribute.
            /// </summary>
            [CacheDataType(typeof(int), 0)]                                   Delay = 212,
            [CacheDataType(typeof(int))]                                      DarkTimeAdjust = 213,
            [CacheDataType(typeof(int))]                                      DelayTime = 214,
            [CacheDataType(typeof(int))]                                      DelayPhase = 215,
            /// <summary>
            /// HighFrameRateData and Active3DFile carry no cache attribute; HighFrameRateData holds
            /// the raw 10-byte Control3D block.
            /// </summary>
            HighFrameRateData = 216,
            Active3DFile = 217,
        }

        /// <summary>
        /// Controls 3D reference and dark time adjustments.
        /// </summary>
        public sealed class Control3D
        {
            #region Constructor, Fields and Properties

            /// <summary>
            /// The control byte.
            /// </summary>
            private int m_Control;

            /// <summary>
            /// The dark time.
            /// </summary>
            private int m_DarkTime;

            /// <summary>
            /// The output reference timing delay.
            /// </summary>
            private int m_OutputReferenceTimeDelay;

            /// <summary>
            /// The raw phase delay.
            /// </summary>
            private int m_PhaseDelay;

            /// <summary>
            /// The raw frame rate multiplication value.
            /// </summary>
            private int m_FrameRate;

            /// <summary>
            /// Initializes a new instance of the Control3D class with the latest version. This allows for construction with valid default data.
            /// </summary>
            public Control3D()
            {
                Version = 1;
            }

            /// <summary>
            /// Initializes a new instance of the Control3D class.
            /// </summary>
            /// <param name="buffer">The byte buffer containing one or more Control3D items.</param>
            /// <param name="startIndex">The index to start with in the buffer.</param>
            public Control3D(byte[] buffer, int startIndex)
            {
                // The wire layout is 10 little-endian bytes: version (2), frame rate (1), control
                // (1), dark time (2), time delay (2), phase delay (2).
                Version = BitConverter.ToInt16(buffer, startIndex);
                // The frame rate field is written straight to the backing field so the numerator
                // and denominator nibbles are kept as received.
                m_FrameRate = buffer[startIndex + 2];
                Control = buffer[startIndex + 3];
                // The dark time is read as unsigned, so 0xFFFF becomes 65535 and never a negative
                // number.
                DarkTime = BitConverter.ToUInt16(buffer, startIndex + 4);
                OutputReferenceTimeDelay = BitConverter.ToInt16(buffer, startIndex + 6);
                // The phase is read signed, so values at or above 0x8000 arrive negative and the
                // getter's branch for values above 32767 is never taken for data read here.
                m_PhaseDelay = BitConverter.ToInt16(buffer, startIndex + 8);

                // SVI will not allow output frame dominance to be 1 if the input format is 2D.  Fix here for display.
                if (InputReference == 10)
                {
                    // Input reference 10 is treated as 2D, so bit 7 of the control byte is cleared
                    // when the block is read.
                    FrameDominance = 0;
                }

                // The setters above mark the object dirty, so the flag is reset here; a freshly
                // decoded block starts out unchanged.
                Dirty = false;
            }

            /// <summary>
            /// Gets the item version.
            /// </summary>
            public int Version { get; private set; }

            /// <summary>
            /// Gets a value indicating whether the data members of this object have been changed.
            /// </summary>
            public bool Dirty { get; private set; }

            /// <summary>
            /// Gets or sets the index from the configuration Control attributes.
            /// </summary>
            public int Control
            {
                get { return m_Control; }
                set
                {
                    if (value != m_Control)
                    {
                        Dirty = true;
                    }

                    m_Control = value;
                }
            }

            /// <summary>
            /// Gets or sets the Dark Time.
            /// </summary>
            public int DarkTime
            {
                get { return m_DarkTime; }
                set
                {
                    if (value != m_DarkTime)
                    {
                        Dirty = true;
                    }

                    m_DarkTime = value;
                }
            }

            /// <summary>
            /// Gets or sets the Output Reference Timing Delay.
            /// </summary>
            public int OutputReferenceTimeDelay
            {
                get { return m_OutputReferenceTimeDelay; }
                set
                {
                    if (value != m_OutputReferenceTimeDelay)
                    {
                        Dirty = true;
                    }

                    m_OutputReferenceTimeDelay = value;
                }
            }

            /// <summary>
            /// Gets or sets the Output Reference Phase Delay.
            /// The Phase Delay is defined by a percentage using full int16 scale.
            /// When converting between the values and percentage, round to the nearest value.
            /// </summary>
            public int OutputReferencePhaseDelay
            {
                get
                {
                    double value;
                    // Raw values above 32767 are mapped to the negative range, so the result can
                    // go below zero.
                    if (m_PhaseDelay > 32767)
                    {
                        // Worked example: raw 49152 gives 49152*360/65536 = 270, and 270 - 360 =
                        // -90 degrees.
                        value = (((double)(m_PhaseDelay) * 360.0f) + 0.05f) / 65536 - 360.0f;
                    }
                    else
                    {
                        // Worked example: raw 16384 gives 16384*360/65536 = 90 degrees; raw 182
                        // gives about 1.0, which rounds to 1.
                        value = (((double)(m_PhaseDelay) * 360.0f) + 0.05f) / 65536;
                    }

                    value = Math.Round(value);
                    return (int) value;
                }

                set
                {
                    // This converts degrees to the full int16 scale and rounds half up. For
                    // example, 90 degrees gives 16384.5, which truncates to 16384.
                    int newValue = (int)((value * 65536.0) / 360.0 + 0.5);
                    // Only the upper end is clamped, so 180 degrees or more is stored as 32767. A
                    // negative angle stays negative.
                    if (newValue > 32767)
                    {
                        newValue = 32767;
                    }

                    if (newValue != m_PhaseDelay)
                    {
                        Dirty = true;
                    }

                    m_PhaseDelay = newValue;
                }
            }
            #endregion

            /// <summary>
            /// Convert the Control3D to a buffer.
            /// </summary>
            /// <returns>An array of bytes representing a Control3D</returns>
            public byte[] ToArray()
            {
                // The buffer is always exactly 10 bytes and matches the order read by the
                // byte-array constructor.
                byte[] buffer = new byte[10];
                buffer[0] = (byte)Version;
                buffer[1] = (byte)(Version >> 8);
                buffer[2] = (byte)m_FrameRate;

                // Clear the frame dominance bit of byte 3 for 2D.
                if (InputReference == 10)
                {
                    // For 2D, the dominance bit is masked off here without changing Control, so
                    // the stored value keeps bit 7.
                    buffer[3] = (byte)((Control) & 0x7F);
                }
                else
                {
                    buffer[3] = (byte)Control;
                }

                buffer[4] = (byte)DarkTime;
                buffer[5] = (byte)(DarkTime >> 8);
                buffer[6] = (byte)OutputReferenceTimeDelay;
                buffer[7] = (byte)(OutputReferenceTimeDelay >> 8);
                // Masking with 0xFF00 keeps only the low 16 bits, so a negative phase is written
                // as its two's-complement word.
                buffer[8] = (byte)(m_PhaseDelay & 0xFF);
                buffer[9] = (byte)((m_PhaseDelay & 0xFF00) >> 8);
                return buffer;
            }

            /// <summary>
            /// Gets or sets the frame rate multiplication value converted to string format "X:Y."
            /// </summary>
            public string FrameRateMultiplication
            {
                get
                {
                    // The high nibble is the numerator and the low nibble the denominator. For
                    // example, 0x21 shows as "2:1".
                    return string.Format("{0}:{1}", m_FrameRate >> 4, m_FrameRate & 15);                
                }
                set
                {
                    // Input that cannot be parsed leaves the value unchanged and does not mark it
                    // dirty. Extra ":" parts after the second are ignored.
                    string[] words = value.Trim().Split(':');
                    int den;
                    int num;
                    if (words.Length >= 2 && int.TryParse(words[0], out num) && int.TryParse(words[1], out den))
                    {
                        // There is no range check, so a denominator above 15 or a numerator above
                        // 15 spills into other bits or beyond one byte, and ToArray then keeps
                        // only the low 8 bits.
                        int temp = (num << 4) + den;
                        if (temp != m_FrameRate)
                        {
                            Dirty = true;
                        }

                        m_FrameRate = temp;
                    }
                }
            }

            #region Individual 3D Control Settings

            /// <summary>
            /// Gets or sets the 3D reference and whether it is active, 2D, or frame packed.
            /// Converts to and from the configuration "3D Input Reference" settings.
            /// </summary>
            public int InputReference
            {
                get
                {
                    // The input reference is the low nibble (bits 0-3) of the control byte.
                    return Control & 15;
                }

                set
                {
                    // The value is not masked, so anything above 15 overwrites the upper control
                    // bits.
                    Control = (Control & 240) | value;
                }
            }

            /// <summary>
            /// Gets or sets the bits which indicate whether the reference is active left first or right first.
            /// Converts to and from the configuration "3D Input Reference Dominance" settings.
            /// This is a single byte of buffer, but the values are shown as a type int.
            /// </summary>
            public int FrameDominance
            {
                get
                {
                    // The frame dominance is bit 7 of the control byte.
                    return (Control & 128) >> 7;
                }

                set
                {
                    Control = (Control & 127) | ((value & 1) << 7);
                }
            }

            /// <summary>
            /// Gets or sets the bits which indicate the 3D output reference eye settings.
            /// Converts to and from the configuration "3D Reference Output" settings.
            /// </summary>
            public int DisplayReference
            {
                get
                {
                    // The display reference is bits 4-5 of the control byte, giving 0 to 3.
                    return (Control & 48) >> 4;
                }

                set
                {
                    Control = (Control & 207) | ((value & 3) << 4);
                }
            }

            /// <summary>
            /// Gets or sets the bits which indicate whether the reference polarity is normal or inverted.
            /// Converts to and from the configuration "3D Reference Output Polarity" settings.
            /// This is a single byte of buffer, but the values are shown as a type int. 
            /// </summary>
            public int OutputReferencePolarity
            {
                get
                {
                    // The output polarity is bit 6 of the control byte.
                    return (Control & 64) >> 6;
                }

                set
                {
                    Control = (Control & 191) | ((value & 1) << 6);
                }
            }
            #endregion

            /// <summary>
            /// Clone this value.
            /// </summary>
            /// <returns>A clone of this Control3D.</returns>
            public Control3D Clone()
            {
                // A memberwise copy is enough because every field is a value type. The clone
                // starts out not dirty.
                Control3D value = (Control3D)MemberwiseClone();
                value.Dirty = false;
                return value;
            }
        }

        /// <summary>
        /// Represents the 3D configuration which describes the control settings.
        /// </summary>
        public class Config3DItem : BaseConfigEncoder.BaseFileDefinition
        {
            /// <summary>
            /// Initializes a new instance of the Config3DItem class.
            /// </summary>
            /// <param name="name">The item name.</param>
            /// <param name="readOnly">True if the file cannot be changed.</param>
            /// <param name="lastModified">The last modified date.</param>
            public Config3DItem(string name, bool readOnly, DateTime lastModified)
                : base(name, readOnly, lastModified)
            {
            }

            /// <summary>
            /// Initializes a new instance of the Config3DItem class.
            /// </summary>
            /// <param name="name">The item name.</param>
            public Config3DItem(string name)
                : base(name, false, DateTime.MinValue)
            {
            }

            /// <summary>
            /// Initializes a new instance of the Config3DItem class.
            /// </summary>
            public Config3DItem()
            {
            }

            /// <summary>
            /// Initializes a new instance of the Config3DItem class.
            /// </summary>
            /// <param name="message">The message to use to populate the item.</param>
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "FromMessage is sealed.")]
            public Config3DItem(KlvMessage message)
            {
                FromMessage(message);
            }

            /// <summary>
            /// Gets or sets the 3D Control item.
            /// </summary>
            public Control3D Data { get; set; }

            /// <summary>
            /// Converts a KlvMessage to a 3D Configuration item.
            /// </summary>
            /// <param name="message">The KLV message to use for the file definition.</param>
            /// <returns>True if the conversion was successful; otherwise, false.</returns>
            public override bool FromMessage(KlvMessage message)
            {
                // The base result is kept, and the 3D block decoding below can only turn it false.
                bool success = base.FromMessage(message);
                try
                {
                    if (message.KeyExists(AttributeName.HighFrameRateData))
                    {
                        // The block is decoded from offset 0. A payload shorter than 10 bytes
                        // raises the index error that is caught below.
                        Data = new Control3D(message.GetProperty(AttributeName.HighFrameRateData), 0);
                    }
                    else
                    {
                        // With no block in the message, a version 1 default with all settings zero
                        // is used.
                        Data = new Control3D();
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    success = false;
                }

                return success;
            }

            /// <summary>
            /// Convert the file definition with the specified attributes to a Klv message group object.
            /// </summary>
            /// <param name="message">The KLV message object to be populated.</param>
            /// <returns>Whether getting the message was successful.</returns>
            public override bool ToGivenMessage(KlvMessage message)
            {
                bool success = false;
                success = base.ToGivenMessage(message);
                message.ObjectKey = Config3DEncoder.ObjectKey;
                // Data must be set first; ToArray is called on it without a null check.
                success = success && message.SetProperty(AttributeName.HighFrameRateData, Data.ToArray());
                return success;
            }
        }

        /// <summary>
        /// Class to create an instance of Config3DItem
        /// </summary>
        private class Config3DFileFactory : BaseConfigEncoder.IFileDefinitionFactory
        {
            #region IFileDefinitionFactory implementation
            /// <summary>
            /// Creates an instance of BaseFileDefinition
            /// </summary>
            /// <returns>New instance</returns>
            public BaseConfigEncoder.BaseFileDefinition CreateFileDefinition()
            {
                return new Config3DEncoder.Config3DItem();
            }

            /// <summary>
            /// Creates an instance of BaseFileDefinition
            /// </summary>
            /// <param name="inFileName">Base file name</param>
            /// <param name="readOnly">True if file is read only.</param>
            /// <param name="timeLastModified">File last mod time</param>
            /// <returns>New instance</returns>
            public BaseConfigEncoder.BaseFileDefinition CreateFileDefinition(string inFileName, bool readOnly, DateTime timeLastModified)
            {
                return new Config3DEncoder.Config3DItem(inFileName, readOnly, timeLastModified);
            }

            /// <summary>
            /// Creates an instance of BaseFileDefinition
            /// </summary>
            /// <param name="message">Message block to populate from</param>
            /// <returns>New instance</returns>
            public BaseConfigEncoder.BaseFileDefinition CreateFileDefinition(KlvMessage message)
            {
                return new Config3DEncoder.Config3DItem(message);
            }

            /// <summary>
            /// Creates an instance of a BaseFileDefinition array
            /// </summary>
            /// <param name="p">array item count</param>
            /// <returns>new instance</returns>
            public BaseConfigEncoder.BaseFileDefinition[] CreateFileDefinitionArray(int p)
            {
                return new Config3DEncoder.Config3DItem[p];
            }
            #endregion
        }

        /// <summary>
        /// Requests the 3D control data.
        /// </summary>
        public void Request3DData()
        {
            Command = KlvMessageCommandId.Get;
            // An empty nested message under Control3D asks the device to return the whole 3D
            // control group.
            SetMessage(AttributeName.Control3D, new KlvMessage());
        }

        /// <summary>
        /// Sets all the 3D data parameters in one call.
        /// </summary>
        /// <param name="inputRef">3D Ref A or B.</param>
        /// <param name="displayRef">Output eye.</param>
        /// <param name="polarity">3D polarity.</param>
        /// <param name="dominance">3D reference eye.</param>
        public void Set3dData(byte inputRef, byte displayRef, byte polarity, byte dominance)
        {
            KlvMessage o = new KlvMessage();
            // The four settings go into one nested message, so they are applied together as one
            // Control3D set.
            o.SetByte((int)AttributeName.InputReference, inputRef);
            o.SetByte((int)AttributeName.DisplayReference, displayRef);
            o.SetByte((int)AttributeName.ReferencePolarity, polarity);
            o.SetByte((int)AttributeName.InputDominance, dominance);

            // The command is set after the payload here, unlike the other setters; the order
            // within one message does not change the result.
            SetMessage((int)AttributeName.Control3D, o);
            Command = KlvMessageCommandId.Set;
        }

        /// <summary>
        /// Gets the current Dark Time adjustment.
        /// </summary>
        public void RequestDarkTime()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.DarkTimeAdjust, 0);
        }

        /// <summary>
        /// Sets the Dark Time adjustment.
        /// </summary>
        /// <param name="time">Number of horizontal lines.</param>
        public void SetDarkTime(int time)
        {
            Command = KlvMessageCommandId.Set;
            SetInt32(AttributeName.DarkTimeAdjust, time);
        }

        /// <summary>
        /// Gets the current Reference delay including time and fine phase.
        /// </summary>
        public void RequestDelay()
        {
            Command = KlvMessageCommandId.Get;
            // The value 0 is only a placeholder that names the attribute being requested.
            SetInt32(AttributeName.Delay, 0);
        }

        /// <summary>
        /// Sets the Reference delay including time and fine phase.
        /// </summary>
        /// <param name="time">Time delay to add.</param>
        /// <param name="phase">Phase delay to add.</param>
        public void SetDelay(int time, int phase)
        {
            Command = KlvMessageCommandId.Set;
            KlvMessage o = new KlvMessage();
            o.SetInt32((int)AttributeName.DelayTime, time);
            o.SetInt32((int)AttributeName.DelayPhase, phase);
            // The time and phase are sent together as a nested message under Delay.
            SetMessage((int)AttributeName.Delay, o);
        }

        /// <summary>
        /// Gets the current Frame rate.
        /// </summary>
        public void RequestFrameRate()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.FrameRate, 0);
        }

        /// <summary>
        /// Sets the Frame rate.
        /// </summary>
        /// <param name="index">The selection item.</param>
        public void SetFrameRate(int index)
        {
            Command = KlvMessageCommandId.Set;
            SetInt32(AttributeName.FrameRate, index);
        }

        /// <summary>
        /// Gets the Frame Rate list.
        /// </summary>
        public void RequestFrameRate3DList()
        {
            Command = KlvMessageCommandId.Get;
            // For list requests the value 1 is only a placeholder that names the attribute.
            SetInt32(AttributeName.FrameRateList, 1);
        }

        /// <summary>
        /// Gets the Input Reference list.
        /// </summary>
        public void RequestInputFormat3DList()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.InputReferenceList, 1);
        }

        /// <summary>
        /// Gets the Input Reference.
        /// </summary>
        public void RequestInputFormat3D()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.InputReference, 1);
        }

        /// <summary>
        /// Sets the Input Format 3D.
        /// </summary>
        /// <param name="index">The selection item.</param>
        public void SetInputFormat3D(int index)
        {
            Command = KlvMessageCommandId.Set;
            // This sends a byte while the request above uses Int32; the cache type for
            // InputReference is int.
            SetByte(AttributeName.InputReference, (byte)index);
        }

        /// <summary>
        /// Gets the Input Frame Dominance list attributes.
        /// </summary>
        public void RequestInputFrameDominance3DList()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.InputDominanceList, 1);
        }

        /// <summary>
        /// Gets the Input Frame Dominance.
        /// </summary>
        public void RequestInputFrameDominance()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.InputDominance, 1);
        }

        /// <summary>
        /// Sets the input Dominance.
        /// </summary>
        /// <param name="index">The selection item.</param>
        public void SetInputFrameDominance(int index)
        {
            Command = KlvMessageCommandId.Set;
            SetInt32(AttributeName.InputDominance, index);
        }

        /// <summary>
        /// Gets the OutputReference list attributes.
        /// </summary>
        public void RequestDisplayReference3DList()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.DisplayReferenceList, 1);
        }

        /// <summary>
        /// Gets the Output Reference.
        /// </summary>
        public void RequestDisplayReference3D()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.DisplayReference, 1);
        }

        /// <summary>
        /// Sets the Output Format 3D.
        /// </summary>
        /// <param name="index">The selection item.</param>
        public void SetDisplayReference3D(int index)
        {
            Command = KlvMessageCommandId.Set;
            SetInt32(AttributeName.DisplayReference, index);
        }

        /// <summary>
        /// Gets the Output Interface Dominance list attributes.
        /// </summary>
        public void RequestReferencePolarity3DList()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.ReferencePolarityList, 1);
        }

        /// <summary>
        /// Gets the Output Interface Dominance.
        /// </summary>
        public void RequestReferencePolarity3D()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.ReferencePolarity, 1);
        }

        /// <summary>
        /// Sets the Output Interface Dominance.
        /// </summary>
        /// <param name="index">The selection item.</param>
        public void SetPolarity3D(int index)
        {
            Command = KlvMessageCommandId.Set;
            SetInt32(AttributeName.ReferencePolarity, index);
        }

        /// <summary>
        /// Sets the originator and the file data of the given file for a set notification.
        /// </summary>
        /// <param name="baseFile">The file whose data is set.</param>
        /// <param name="originatorID">The originator of the change.</param>
        /// <param name="fileIndex">The index of the file.</param>
        /// <returns>True if the values are set; If not False.</returns>
        public bool SetActiveData(BaseConfigEncoder.BaseFileDefinition baseFile, int originatorID, int fileIndex)
        {
            SetInt32(BaseAttributeName.OriginatorID, originatorID);
            // This marks the originator action as 6 for the set notification. fileIndex is not
            // sent by this encoder.
            SetInt32(BaseAttributeName.OriginatorAction, 6);
            return SetFileData(baseFile);
        }

        /// <summary>
        /// Gets a list of enums that have Klv attributes for this encoder.
        /// </summary>
        /// <returns>A list of enum types that have attributes.</returns>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> list = new List<Type>();
            list.Add(typeof(AttributeName));
            list.Add(typeof(BaseConfigEncoder.BaseAttributeName));
            // The caller uses this list to find every enum whose keys belong to this group,
            // including the shared base and global keys.
            list.Add(typeof(BaseEncoder.GlobalAttributeName));

            return list;
        }
    }
}
