/*
 * Builds channel configuration messages: list and get requests, per-channel set messages and reset
 * messages, all on top of BaseEncoder. Each instance gets this encoder's object key in its
 * constructor. The caller then runs one request or setter method, which picks the Command (List,
 * Get or Set) and writes attributes into the encoder. Each per-channel setter builds a nested
 * KlvMessage holding one changed attribute and passes it to SetChannelNumber. That method checks
 * the channel, adds the channel number to the nested message and stores it under attribute id 0 to
 * 63. The AttributeName enum fixes the numeric ids these methods depend on and tags each id with
 * cache-type and backup-restore attributes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using static BrimstoneCore.ErrorCodes.MessageTable;
using BrimstoneCore.Messaging;
using Common;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Channel numbers double as attribute ids in this class: 0 to 63 name channels, 101 to 109 the
    /// preferred-channel slots, and 1001 upward the individual fields. The three ranges never
    /// overlap, so a cast or a small offset can turn a channel number into an id without colliding
    /// with a field id.
    /// </summary>
    public class ChannelEncoder : BaseEncoder
    {
        /// <summary>
        /// Number of channels supported by the encoder
        /// </summary>
        public const int NumberOfChannels = 64;

        /// <summary>
        /// Static, so the key can be read without creating an encoder. It returns the same value
        /// the constructor writes into every instance's base ObjectKey.
        /// </summary>
        public static byte ObjectKey
        {
            get { return ChannelEncoder.s_ObjectKey; }
        }

        /// <summary>
        /// Change to not be 0 to insure we catch bad messages
        /// </summary>
        private static byte s_ObjectKey = 10;

        /// <summary>
        /// create a channel encoder in a constructor to make sure the check on the object ID is done
        /// </summary>
        public ChannelEncoder() : base()
        {
            // The base qualifier is required because the static ObjectKey declared in this class
            // hides the inherited member of the same name. Without it the assignment would target
            // the get-only static property and would not compile. Doing this in the constructor
            // means encoders built by the static factories below carry the key too.
            base.ObjectKey = ChannelEncoder.s_ObjectKey;
        }

        /// <summary>
        /// Builds a listing request. Command becomes List and AllChannels (1001) is written with 1.
        /// Unlike the Set paths below, ErrorState is left untouched.
        /// </summary>
        public void RequestAllChannels()
        {
            Command = KlvMessageCommandId.List;
            SetInt32(AttributeName.AllChannels, 1); //Turns on for all NumberOfChannels
        }

        /// <summary>
        /// Same List pattern as RequestAllChannels, with AllSourceFiles (1003) as the attribute
        /// written with 1. RequestILSFiles and RequestLampFiles repeat it with ids 1034 and 1035.
        /// </summary>
        public void RequestSourceFiles()
        {
            Command = KlvMessageCommandId.List;
            SetInt32(AttributeName.AllSourceFiles, 1);
        }

        /// <summary>
        /// AllILSFiles has no CacheDataType attribute in the enum, unlike AllSourceFiles, but it is
        /// written the same way here with SetInt32 and the value 1.
        /// </summary>
        public void RequestILSFiles()
        {
            Command = KlvMessageCommandId.List;
            SetInt32(AttributeName.AllILSFiles, 1);
        }

        /// <summary>
        /// Last of the four List requests. AllLampFiles (1035) also has no CacheDataType attribute.
        /// </summary>
        public void RequestLampFiles()
        {
            Command = KlvMessageCommandId.List;
            SetInt32(AttributeName.AllLampFiles, 1);
        }

        /// <summary>
        /// Asks for all nine preferred-channel slots in one Get command by writing each id from 101
        /// to 109 with the value 1. SetPreferredChannel reaches the same ids by computing channel +
        /// 100.
        /// </summary>
        public void RequestPreferredChannels()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.PreferredChannel1, 1);
            SetInt32(AttributeName.PreferredChannel2, 1);
            SetInt32(AttributeName.PreferredChannel3, 1);
            SetInt32(AttributeName.PreferredChannel4, 1);
            SetInt32(AttributeName.PreferredChannel5, 1);
            SetInt32(AttributeName.PreferredChannel6, 1);
            SetInt32(AttributeName.PreferredChannel7, 1);
            SetInt32(AttributeName.PreferredChannel8, 1);
            SetInt32(AttributeName.PreferredChannel9, 1);
        }

        /// <summary>
        /// Unlike the per-channel setters, the channel goes straight into the top-level Number
        /// attribute with no range check. Any int, including negatives or values of 64 and above,
        /// is written as given.
        /// </summary>
        public void RequestChannelDetails(int channel)
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.Number, channel);
        }

        /// <summary>
        /// Get request that names NeedToWarnUserToCheckChannelInputs with the value false.
        /// SetNeedToWarnUserToCheckChannelInputs writes the same attribute under a Set command with
        /// the caller's value.
        /// </summary>
        public void RequestNeedToWarnUserToCheckChannelInputs()
        {
            Command = KlvMessageCommandId.Get;
            SetBool(AttributeName.NeedToWarnUserToCheckChannelInputs,false);
        }

        /// <summary>
        /// Get request that names AdjustedChannels (1042), a string attribute, with an empty string
        /// as its value.
        /// </summary>
        public void RequestAdjustedChannels()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.AdjustedChannels, string.Empty);
        }

        /// <summary>
        /// Factory that returns a ready Set message. ResetChannel (1036) carries the channel as a
        /// top-level attribute and SetChannelNumber is not used, so no 0 to 63 range check takes
        /// place.
        /// </summary>
        public static ChannelEncoder CreateResetChannelMessage(int channel)
        {
            ChannelEncoder encoder = new ChannelEncoder();
            encoder.Command = KlvMessageCommandId.Set;
            // ErrorState is set to Ok explicitly here, which matches what SetChannelNumber does
            // for per-channel changes.
            encoder.ErrorState = ErrorCode.Ok;
            encoder.SetInt32(ChannelEncoder.AttributeName.ResetChannel, channel);
            return encoder;
        }

        /// <summary>
        /// Same shape as CreateResetChannelMessage but writes ResetAllChannels (1037). The channel
        /// argument is still written as that attribute's value.
        /// </summary>
        public static ChannelEncoder CreateResetAllChannelsMessage(int channel)
        {
            ChannelEncoder encoder = new ChannelEncoder();
            encoder.Command = KlvMessageCommandId.Set;
            encoder.ErrorState = ErrorCode.Ok;
            encoder.SetInt32(ChannelEncoder.AttributeName.ResetAllChannels, channel);

            return encoder;
        }

        /// <summary>
        /// Every per-channel setter routes through here: the change travels as a nested message
        /// keyed by the channel's own attribute, and that nested message carries both the channel
        /// number and the one attribute being changed.
        /// </summary>
        private void SetChannelNumber(int channel, KlvMessage msg)
        {
            // Accepts 0 through 63, since NumberOfChannels is 64. For example, channel 5 passes
            // and is cast to AttributeName.Channel5, while -1 or 64 goes to the else branch. The
            // check runs before anything is written, so a rejected call leaves the encoder's
            // Command, attributes and ErrorState as they were.
            if ((0 <= channel) && (channel < NumberOfChannels))
            {
                // Command becomes Set on every accepted call, replacing any List or Get that a
                // request method wrote earlier on this encoder.
                Command = KlvMessageCommandId.Set;
                // The number goes into the nested message, not the encoder. The channel therefore
                // appears twice: as the outer attribute id and inside the payload.
                msg.SetInt32(AttributeName.Number, channel);
                // The cast works only because Channel0 to Channel63 have values equal to their
                // index. Renumbering those members would store changes under a different channel's
                // key.
                SetMessage((AttributeName)channel, msg);
                // ErrorState is set only after the nested message has been stored, so it is never
                // set to Ok on the rejected path.
                ErrorState = ErrorCode.Ok;
            }
            else
            {
                // The message is formatted with the invariant culture, so the number reads the
                // same under every locale. The parameter name reported is "channel" even when the
                // caller's own argument has another name, such as m_currentChannel in
                // SetChannelHDMIEDID.
                throw new ArgumentException(
                    String.Format(CultureInfo.InvariantCulture, "Invalid channel number: {0}", channel),
                    "channel");
            }
        }

        public void SetChannelName(int channel, string name)
        {
            // Every setter follows this pattern: a fresh nested KlvMessage, one attribute written
            // into it, then SetChannelNumber. The value is written before the channel check, but
            // only into the local message, which is dropped if the check throws.
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.Name, name);
            SetChannelNumber(channel, msg);
        }

        public void SetChannelIcon(int channel, string name)
        {
            // Icon (1006) is a string attribute. The value is not checked against the IconName
            // enum or the names GetIconNames returns.
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.Icon, name);
            SetChannelNumber(channel, msg);
        }

        /// <param name="channel">channel index</param>
        /// <param name="index">0 progrssive 1 interlaced</param>
        public void SetChannelScanType(int channel, byte index)
        {
            // The scan type is written as a single byte under ScanType (1039), an id that has no
            // CacheDataType attribute in the enum.
            KlvMessage msg = new KlvMessage();
            msg.SetByte(AttributeName.ScanType, index);
            SetChannelNumber(channel, msg);
        }

        public void SetChannelInput(int channel, byte inputID)
        {
            // Input (1007) is written as a byte, so the parameter type limits input ids to 0
            // through 255.
            KlvMessage msg = new KlvMessage();
            msg.SetByte(AttributeName.Input, inputID);
            SetChannelNumber(channel, msg);
        }

        /// <param name="channel"></param>
        /// <param name="index">0-RGB, 1-YUV</param>
        public void SetChannelFormat(int channel, int index)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetInt32(AttributeName.DataFormat, index);
            SetChannelNumber(channel, msg);
        }

        public void SetChannelSourceFile(int channel, string name)
        {
            // SourceFile (1009) and ScreenFile (1010) are separate string ids. Each setter sends
            // its own nested message, so setting both takes two calls.
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.SourceFile, name);
            SetChannelNumber(channel, msg);
        }

        public void SetChannelScreenFile(int channel, string name)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.ScreenFile, name);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// Paired with SetChannelPCFFile: this method writes the UsePCF flag (1011) and the other
        /// writes the PCFFile name (1012), each in its own nested message.
        /// </summary>
        public void SetChannelPCF(int channel, bool value)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetBool(AttributeName.UsePCF, value);
            SetChannelNumber(channel, msg);
        }

        public void SetChannelPCFFile(int channel, string name)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.PCFFile, name);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// UsePCT (1028) and PCTFile (1027) follow the same flag-and-file split as the PCF setters.
        /// </summary>
        public void SetChannelPCT(int channel, bool value)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetBool(AttributeName.UsePCT, value);
            SetChannelNumber(channel, msg);
        }

        public void SetChannelPCTFile(int channel, string name)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.PCTFile, name);
            SetChannelNumber(channel, msg);
        }

        public void SetChannelLampFile(int channel, string name)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.LampFile, name);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// ILSFile (1014) holds the file name. The separate UseILS flag is written by SetChannelILS
        /// below.
        /// </summary>
        public void SetChannelILSFile(int channel, string name)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.ILSFile, name);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// UseILS (1029) is the only flag whose CacheDataType lists true as its second argument.
        /// This setter still writes whatever bool it is given.
        /// </summary>
        public void SetChannelILS(int channel, bool value)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetBool(AttributeName.UseILS, value);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// AuxLens (1015) is a bool id; the parameter use is written unchanged.
        /// </summary>
        public void SetChannelUseAuxiliaryLens(int channel, bool use)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetBool(AttributeName.AuxLens, use);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// Writes the TestPattern flag (1047). The image itself is named separately by
        /// SetChannelImage, which writes the SelectedImage string (1048).
        /// </summary>
        public void SetChannelUseTestPattern(int channel, bool use)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetBool(AttributeName.TestPattern, use);
            SetChannelNumber(channel, msg);
        }

        public void SetChannelImage(int channel, string testpattern)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.SelectedImage, testpattern);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// EncryptedContent (1026) is a plain bool written in its own nested message, like the
        /// other flags.
        /// </summary>
        public void SetChannelEncryptedContent(int channel, bool use)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetBool(AttributeName.EncryptedContent, use);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// Writes only the AutomaticScanType flag (1040). The ScanType byte is not part of this
        /// nested message.
        /// </summary>
        public void SetChannelAutomaticScanType(int channel, bool use)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetBool(AttributeName.AutomaticScanType, use);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// MCGD (1016) and LEFTMCGD (1045) are separate string ids. SetChannelDualMcgdEnable writes
        /// the DualMcgdEnable flag (1046) that sits beside them.
        /// </summary>
        public void SetChannelMCGD(int channel, string name)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.MCGD, name);
            SetChannelNumber(channel, msg);
        }

        public void SetChannelLeftMCGD(int channel, string name)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.LEFTMCGD, name);
            SetChannelNumber(channel, msg);
        }

        public void SetChannelRightMCGD(int channel, string name)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.MCGD, name);
            SetChannelNumber(channel, msg);
        }


        /// <summary>
        /// TCGD (1017) is a string id written as given, with no lookup against a list of names.
        /// </summary>
        public void SetChannelTCGD(int channel, string name)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.TCGD, name);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// ColorSpace (1018) is written as a string. The ColorSpace enum in this class lists RGB as
        /// 0 and Unity_RGB as 1, and the setter does no conversion between the two.
        /// </summary>
        public void SetChannelColorSpace(int channel, string name)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.ColorSpace, name);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// Gamma (1019) is written as a string. The Gamma enum below has a single member, Gamma26 =
        /// 0.
        /// </summary>
        public void SetChannelGamma(int channel, string name)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.Gamma, name);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// Writes the string attribute LUTCUT (1020). The LUTCLUT enum below has a single member,
        /// Linear9X9X9 = 0.
        /// </summary>
        public void SetChannelLUTCLUT(int channel, string name)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetString(AttributeName.LUTCUT, name);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// PullDown (1021) takes an int. The PullDownSequence enum gives 0 for 2-2-2-2-2 and 1 for
        /// 3-2-3-2-2, but nothing here ties the value to that enum.
        /// </summary>
        public void SetChannelPullDown(int channel, int index)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetInt32(AttributeName.PullDown, index);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// The PullDownOffset enum runs from 0 to 4 for Field1 to Field5. The int is written
        /// without a range check.
        /// </summary>
        public void SetChannelPullDownOffset(int channel, int index)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetInt32(AttributeName.PullDownOffset, index);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// SMPTEFBit (1023) takes the SMPTEFieldBit values 0 (Normal) or 1 (Invert) as an int, with
        /// no range check.
        /// </summary>
        public void SetChannelSMPTEFieldBit(int channel, int index)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetInt32(AttributeName.SMPTEFBit, index);
            SetChannelNumber(channel, msg);
        }

        /// <summary>
        /// ReSync (1024) is a bool sent in its own nested message.
        /// </summary>
        public void SetChannelReSync(int channel, bool resync)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetBool(AttributeName.ReSync, resync);
            SetChannelNumber(channel, msg);
        }

        public void SetChannelHDMIEDID(int m_currentChannel, int inHDMIEDID)
        {
           // The parameter m_currentChannel plays the role of channel and goes through the same 0
           // to 63 check. EDID (1044) is written as a 32-bit int.
           KlvMessage msg = new KlvMessage();
           msg.SetInt32(AttributeName.EDID, inHDMIEDID);
           SetChannelNumber(m_currentChannel, msg);
        }

        /// <summary>
        /// DualMcgdEnable (1046) is a bool id. Its CacheDataType lists false as the second
        /// argument.
        /// </summary>
        public void SetChannelDualMcgdEnable(int channel, bool enable)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetBool(AttributeName.DualMcgdEnable, enable);
            SetChannelNumber(channel, msg);
        }

        public void SetChannel3DEnable(int channel, bool enable)
        {
            // The 3D setters put Config3DEncoder attribute ids inside this encoder's nested
            // message, so one per-channel payload can mix ids from both enums.
            KlvMessage msg = new KlvMessage();
            msg.SetBool(AttributeName.Enable3D, enable);
            // Disabling writes two attributes into the same nested message, Enable3D false and
            // InputReference 0, so both changes travel under one channel key. Enabling writes only
            // Enable3D and does not touch InputReference.
            if (enable == false)
            {
                // Reset 3D Enable will clear 3D Input
                msg.SetByte(Config3DEncoder.AttributeName.InputReference, 0);
            }
            SetChannelNumber(channel, msg);
        }

        public void SetChannel3DInputReference(int channel, int index)
        {
            KlvMessage msg = new KlvMessage();
            // The int index is cast to byte. In the default unchecked context 256 becomes 0 and -1
            // becomes 255, and SetChannelNumber does not look at this value.
            msg.SetByte(Config3DEncoder.AttributeName.InputReference, (byte)index);
            SetChannelNumber(channel, msg);
        }

        public void SetChannel3DInputDominance(int channel, int index)
        {
            KlvMessage msg = new KlvMessage();
            // Same byte cast as the input reference. Only the low eight bits of index are kept.
            msg.SetByte(Config3DEncoder.AttributeName.InputDominance, (byte)index);
            SetChannelNumber(channel, msg);
        }

        public void SetChannel3DLFDisplayReference(int channel, int index)
        {
            KlvMessage msg = new KlvMessage();
            // Display reference also goes through the byte cast, so values above 255 wrap.
            msg.SetByte(Config3DEncoder.AttributeName.DisplayReference, (byte)index);
            SetChannelNumber(channel, msg);
        }

        public void SetChannel3DFrameRate(int channel, int index)
        {
            KlvMessage msg = new KlvMessage();
            // Frame rate is written as a full int, unlike the byte-sized 3D indexes above.
            msg.SetInt32(Config3DEncoder.AttributeName.FrameRate, index);
            SetChannelNumber(channel, msg);
        }

        public void SetChannel3DReferencePolarity(int channel, int index)
        {
            KlvMessage msg = new KlvMessage();
            // Reference polarity is cast to byte like the other 3D indexes.
            msg.SetByte(Config3DEncoder.AttributeName.ReferencePolarity, (byte)index);
            SetChannelNumber(channel, msg);
        }

        public void SetChannel3DDarkTime(int channel, int value)
        {
            KlvMessage msg = new KlvMessage();
            // DarkTimeAdjust, DelayTime and DelayPhase take raw int values written as given.
            // Negative numbers are not rejected here.
            msg.SetInt32(Config3DEncoder.AttributeName.DarkTimeAdjust, value);
            SetChannelNumber(channel, msg);
        }

        public void SetChannel3DOutputDelayTime(int channel, int value)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetInt32(Config3DEncoder.AttributeName.DelayTime, value);
            SetChannelNumber(channel, msg);
        }

        public void SetChannel3DPhaseDelay(int channel, int value)
        {
            KlvMessage msg = new KlvMessage();
            msg.SetInt32(Config3DEncoder.AttributeName.DelayPhase, value);
            SetChannelNumber(channel, msg);
        }

        /// <summary>Sets the 3D binary file that is to be made active.</summary>
        /// <param name="channel">The channel number for which to set the file.</param>
        /// <param name="value">The binary 3D file.</param>
        public void SetChannel3DActiveFile(int channel, string value)
        {
            KlvMessage msg = new KlvMessage();
            // Active3DFile is a string id taken from Config3DEncoder and placed in this encoder's
            // nested channel message.
            msg.SetString(Config3DEncoder.AttributeName.Active3DFile, value);
            SetChannelNumber(channel, msg);
        }

        public static IList<string> GetIconNames()
        {
            // Enum.GetNames lists names in order of their values. The result starts with "Blank"
            // (0) and ends with "Three_D_glasses" (11), twelve names in all.
            List<string> iconNames = new List<string>();

            iconNames.AddRange(Enum.GetNames(typeof(IconName)));

            // The ReadOnlyCollection wrapper stops callers from adding or removing names through
            // the returned IList. A new list is built on every call.
            return new ReadOnlyCollection<string>(iconNames);
        }

        public void SetPreferredChannel(int channel, int preferredChannel)
        {
            // No range check runs here. The id is channel + 100, so channel 1 gives 101
            // (PreferredChannel1) and channel 9 gives 109 (PreferredChannel9). Channel 0 would
            // give 100, which no AttributeName member uses.
            Command = KlvMessageCommandId.Set;
            int preferredChaannelAttribute = channel + 100;
            // SetInt32 receives the computed int id rather than an AttributeName member.
            SetInt32(preferredChaannelAttribute, preferredChannel);
        }

        public void SetNeedToWarnUserToCheckChannelInputs(bool newValue)
        {
            // Same attribute that RequestNeedToWarnUserToCheckChannelInputs names, but sent under
            // Set with the caller's value.
            Command = KlvMessageCommandId.Set;
            SetBool(AttributeName.NeedToWarnUserToCheckChannelInputs, newValue);
        }

        /// <summary>
        /// Returns a list of all of the types that have CacheDataType attributes.
        /// </summary>
        /// <returns>A list of all of the attribute enum types.</returns>
        public static IList<Type> GetEnumAttributes()
        {
            // Builds a new, modifiable list on each call. It holds exactly two enum types, this
            // class's AttributeName and GlobalAttributeName.
            return new List<Type>()
            {
                typeof(AttributeName),
                typeof(GlobalAttributeName)
            };
        }

        /// <summary>
        /// Attribute names for the channel Encoder
        /// These names need to match the ids 
        /// used in the MessageRouter for this protocol
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1069:EnumsValuesShouldNotBeDuplicated")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
        [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
        [BackupRestoreCategory(BackupRestoreResetCategory.Channel)]
        public enum AttributeName
        {
            /// <summary>
            /// Channel0 to Channel63 each hold the nested KlvPayload for one channel. Their values
            /// must equal the channel index, because SetChannelNumber casts the index straight to
            /// this enum.
            /// </summary>
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel0 = 0,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel1 = 1,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel2 = 2,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel3 = 3,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel4 = 4,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel5 = 5,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel6 = 6,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel7 = 7,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel8 = 8,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel9 = 9,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel10 = 10,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel11 = 11,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel12 = 12,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel13 = 13,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel14 = 14,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel15 = 15,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel16 = 16,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel17 = 17,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel18 = 18,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel19 = 19,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel20 = 20,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel21 = 21,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel22 = 22,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel23 = 23,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel24 = 24,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel25 = 25,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel26 = 26,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel27 = 27,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel28 = 28,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel29 = 29,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel30 = 30,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel31 = 31,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel32 = 32,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel33 = 33,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel34 = 34,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel35 = 35,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel36 = 36,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel37 = 37,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel38 = 38,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel39 = 39,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel40 = 40,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel41 = 41,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel42 = 42,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel43 = 43,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel44 = 44,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel45 = 45,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel46 = 46,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel47 = 47,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel48 = 48,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel49 = 49,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel50 = 50,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel51 = 51,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel52 = 52,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel53 = 53,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel54 = 54,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel55 = 55,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel56 = 56,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel57 = 57,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel58 = 58,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel59 = 59,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel60 = 60,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel61 = 61,
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel62 = 62,
            /// <summary>
            /// Channel63 is the last id below NumberOfChannels. A channel member added past it
            /// could not be reached through SetChannelNumber, whose check stops at 63.
            /// </summary>
            [CacheDataType(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Channel63 = 63,

            /// <summary>
            /// Ids from 1001 upward are the field names used inside nested channel messages and the
            /// top-level request attributes. Every one of them carries the None category, while the
            /// channel ids have no category attribute of their own.
            /// </summary>
            [CacheDataType(typeof(int))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            AllChannels = 1001,
            /// <summary>
            /// ChannelDetails has no CacheDataType attribute, and no method in this class writes
            /// it.
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ChannelDetails = 1002,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int))]
            AllSourceFiles = 1003,
            [CacheDataType(typeof(int))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            Number = 1004,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(string))]
            Name = 1005,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(string))]
            Icon = 1006,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(byte))]
            Input = 1007,
            [CacheDataType(typeof(byte))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            DataFormat = 1008,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(string))]
            SourceFile = 1009,
            [CacheDataType(typeof(string))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ScreenFile = 1010,
            [CacheDataType(typeof(bool))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            UsePCF = 1011,
            [CacheDataType(typeof(string))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            PCFFile = 1012,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(string))]
            LampFile = 1013,
            [CacheDataType(typeof(string))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ILSFile = 1014,
            [CacheDataType(typeof(bool))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            AuxLens = 1015,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(string))]
            MCGD = 1016,
            [CacheDataType(typeof(string))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            TCGD = 1017,
            [CacheDataType(typeof(string))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ColorSpace = 1018,
            [CacheDataType(typeof(string))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            Gamma = 1019,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(string))]
            LUTCUT = 1020,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int))]
            PullDown = 1021,
            [CacheDataType(typeof(int))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            PullDownOffset = 1022,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int))]
            SMPTEFBit = 1023,
            [CacheDataType(typeof(bool))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ReSync = 1024,
            [CacheDataType(typeof(bool))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            Enable3D = 1025,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(bool))]
            EncryptedContent = 1026,
            [CacheDataType(typeof(string))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            PCTFile = 1027,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(bool))]
            UsePCT = 1028,
            [CacheDataType(typeof(bool), true)]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            UseILS = 1029,
            /// <summary>
            /// Ids jump from 1029 to 1034 here. AllILSFiles through ScanType have no CacheDataType
            /// attribute.
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            AllILSFiles = 1034,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            AllLampFiles = 1035,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ResetChannel = 1036,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ResetAllChannels = 1037,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ChannelIconNames = 1038,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ScanType = 1039,
            [CacheDataType(typeof(bool))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            AutomaticScanType = 1040,
            [CacheDataType(typeof(bool))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            NeedToWarnUserToCheckChannelInputs = 1041,
            [CacheDataType(typeof(string))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            AdjustedChannels = 1042,
            /// <summary>
            /// AutomaticScanTypeControl is not written by any method in this class.
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(bool))]
            AutomaticScanTypeControl = 1043,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int))]
            EDID = 1044,
            [CacheDataType(typeof(string))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            LEFTMCGD = 1045,
            [CacheDataType(typeof(bool), false)]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            DualMcgdEnable = 1046,

            [CacheDataType(typeof(bool))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            TestPattern = 1047,
            [CacheDataType(typeof(string))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            SelectedImage = 1048,

            /// <summary>
            /// Preferred slots 101 to 109 carry the Preferences category. Their CacheDataType
            /// second arguments run from 0 to 8, one less than the slot number.
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            PreferredChannel1 = 101, // Per Channel Preferences are after the "preferences" above an domulti by channel (0-max_channel)
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            [CacheDataType(typeof(int), 1)]
            PreferredChannel2 = 102,
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            [CacheDataType(typeof(int), 2)]
            PreferredChannel3 = 103,
            [CacheDataType(typeof(int), 3)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            PreferredChannel4 = 104,
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            [CacheDataType(typeof(int), 4)]
            PreferredChannel5 = 105,
            [CacheDataType(typeof(int), 5)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            PreferredChannel6 = 106,
            [CacheDataType(typeof(int), 6)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            PreferredChannel7 = 107,
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            [CacheDataType(typeof(int), 7)]
            PreferredChannel8 = 108,
            [CacheDataType(typeof(int), 8)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            PreferredChannel9 = 109, // Maximum amounts of pre-defined preferred channels
        }

        /// <summary>Colorspace Message Name</summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        [EnumResourcePrefix("ColorSpace_", "BrimstoneCore.Properties.Resources", "BrimstoneCore.dll")]
        public enum ColorSpace
        {
            /// <summary>Color Space RGB</summary>
            RGB = 0,
            /// <summary>Color Space Unity RGB</summary>
            Unity_RGB = 1,
        }

        /// <summary>
        /// GetIconNames returns these member names as strings in value order. Renaming or
        /// renumbering a member changes what callers receive, and the mixed casing and underscores
        /// are part of those strings.
        /// </summary>
        public enum IconName
        {
            Blank = 0,
            clapper = 1,
            clapper_A = 2,
            clapper_B = 3,
            computercontent = 4,
            diskcontent = 5,
            filmreel = 6,
            filmreel_A = 7,
            filmreel_B = 8,
            icon_3d = 9,
            satellitecontent = 10,
            Three_D_glasses = 11
        }

        /// <summary>Gamma Message Name</summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        [EnumResourcePrefix("Gamma_", "BrimstoneCore.Properties.Resources", "BrimstoneCore.dll")]
        public enum Gamma
        {
            /// <summary>Gamma of 2.6</summary>
            Gamma26 = 0,
        }

        /// <summary>LUT Message Name</summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        [EnumResourcePrefix("LUTCLUT_", "BrimstoneCore.Properties.Resources", "BrimstoneCore.dll")]
        public enum LUTCLUT
        {
            /// <summary>Linear 9x9x9 RGB</summary>
            Linear9X9X9 = 0,
        }

        /// <summary>
        /// PullDown sequence
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        [EnumResourcePrefix("PullDownSeq_", "BrimstoneCore.Properties.Resources", "BrimstoneCore.dll")]
        public enum PullDownSequence
        {
            /// <summary>2-2-2-2-2</summary>
            PullDown2_2 = 0,
            /// <summary>3-2-3-2-2</summary>
            PullDown3_2 = 1,
        }

        /// <summary>
        /// PullDown offset.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        [EnumResourcePrefix("PullDownOff_", "BrimstoneCore.Properties.Resources", "BrimstoneCore.dll")]
        public enum PullDownOffset
        {
            /// <summary>Field 1</summary>
            Field1 = 0,
            /// <summary>Field 2</summary>
            Field2 = 1,
            /// <summary>Field 3</summary>
            Field3 = 2,
            /// <summary>Field 4</summary>
            Field4 = 3,
            /// <summary>Field 5</summary>
            Field5 = 4,
        }

        /// <summary>
        /// SMPTE field bit.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        [EnumResourcePrefix("SMPTEBit_", "BrimstoneCore.Properties.Resources", "BrimstoneCore.dll")]
        public enum SMPTEFieldBit
        {
            /// <summary>Normal</summary>
            Normal = 0,
            /// <summary>Invert</summary>
            Invert = 1,
        }
    }
}
