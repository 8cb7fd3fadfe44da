namespace BrimstoneCore.Decoders
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Text;
    using BrimstoneCore.Encoders;
    using BrimstoneCore.Messaging;
  
    /// <summary>
    /// 
    /// Decodes an object message that represents a channel
    /// </summary>
    public class ChannelDecoder : BaseDecoder
    {
        #region Constructors

        /// <summary>
        /// Wraps the given message; the property setters below write into it.
        /// </summary>
        public ChannelDecoder(KlvMessage message) : base(message)
        {
            // do nothing
        }

        /// <summary>
        /// Starts from an empty message, so getters without a KeyExists guard depend on how
        /// KlvMessage handles a missing key.
        /// </summary>
        public ChannelDecoder() : base(new KlvMessage())
        {
            // do nothing
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the object ID for channel
        /// </summary>
        /// <returns></returns>
        protected override byte GetObjectKey()
        {
            return ChannelEncoder.ObjectKey;
        }

        /// <summary>
        /// 
        /// Returns the message stored on the object which encapsulates the entire
        /// channel object.
        /// 
        /// </summary>
        /// <returns>channe object message</returns>
        public KlvMessage GetMessage()
        {
            // Returns the live message, not a copy, so changes made through the properties show up
            // in it.
            return this.Message;
        }

        public string ChannelName
        {
            get
            {
                return this.Message.GetString(ChannelEncoder.AttributeName.Name);
            }

            set
            {
                this.Message.SetString(ChannelEncoder.AttributeName.Name, value);
            }
        }

        /// <summary>
        /// 
        /// Gets the name of the channel
        /// 
        /// </summary>
        /// <returns>channel name</returns>
        public string GetName()
        {
            return this.Message.GetString(ChannelEncoder.AttributeName.Name);
        }

        /// <summary>
        /// 
        /// Gets the channel number
        /// 
        /// </summary>
        /// <returns>integer channel number</returns>
        public int ChannelNumber
        {
            get
            {
                return this.Message.GetInt32(ChannelEncoder.AttributeName.Number);
            }

            set
            {
                this.Message.SetInt32(ChannelEncoder.AttributeName.Number, value);
            }
        }

        /// <summary>
        /// Gets the file name for the channel icon
        /// </summary>
        public string Icon
        {
            get { return this.Message.GetString(ChannelEncoder.AttributeName.Icon); }
            set { this.Message.SetString(ChannelEncoder.AttributeName.Icon, value); }
        }

        /// <summary>
        /// 
        /// Gets the source file name related to the channel.
        /// 
        /// </summary>
        /// <returns>source file name</returns>
        public string SourceFile
        {
            get
            {
                return this.Message.GetString(ChannelEncoder.AttributeName.SourceFile);
            }

            set
            {
                this.Message.SetString(ChannelEncoder.AttributeName.SourceFile, value);
            }
        }

        /// <summary>
        /// 
        /// Gets the name of the source screen (image) file associated with
        /// this channel
        /// 
        /// </summary>
        /// <returns>source screen file name</returns>
        public string ScreenFile
        {
            get
            {
                return this.Message.GetString(ChannelEncoder.AttributeName.ScreenFile);
            }

            set
            {
                this.Message.SetString(ChannelEncoder.AttributeName.ScreenFile, value);
            }
        }

        /// <summary>
        /// 
        /// Gets a number that represents the type of input chanell
        /// (DVI, HD-SDI etc) to use for this channel
        /// 
        /// </summary>
        public byte Input
        {
            get
            {
                return this.Message.GetByte(ChannelEncoder.AttributeName.Input);
            }

            set
            {
                this.Message.SetByte(ChannelEncoder.AttributeName.Input, value);
            }
        }

        /// <summary>
        /// 
        /// Gets a number that represents the interlaced or progressive scan
        /// type (50, 59.94, 60Hz etc) to use for this channel
        /// 
        /// </summary>
        public byte ScanType
        {
            get
            {
                return this.Message.GetByte(ChannelEncoder.AttributeName.ScanType);
            }

            set
            {
                this.Message.SetByte(ChannelEncoder.AttributeName.ScanType, value);
            }
        }

        /// <summary>
        /// 
        /// Gets a number that represents the type of video data format
        /// (RGB, YUV, 4:2:2)to use for this channel
        /// 
        /// </summary>
        public byte DataFormat
        {
            get
            {
                return this.Message.GetByte(ChannelEncoder.AttributeName.DataFormat);
            }

            set
            {
                this.Message.SetByte(ChannelEncoder.AttributeName.DataFormat, value);
            }
        }

        /// <summary>
        /// 
        /// Gets the lamp source file which contains the light source
        /// setttings
        /// 
        /// </summary>
        public string LampFile
        {
            get
            {
                return this.Message.GetString(ChannelEncoder.AttributeName.LampFile);
            }

            set
            {
                this.Message.SetString(ChannelEncoder.AttributeName.LampFile, value);
            }
        }

        /// <summary>
        /// 
        /// Get the ILS source file which contains that settings of the
        /// shuttering, tiling, edge blending, intensity setting for this
        /// channel
        /// 
        /// </summary>
        public string ILSFile
        {
            get
            {
                return this.Message.GetString(ChannelEncoder.AttributeName.ILSFile);
            }

            set
            {
                this.Message.SetString(ChannelEncoder.AttributeName.ILSFile, value);
            }
        }

        /// <summary>
        /// 
        /// Gets a flag which indicates that this channel should use
        /// an ILS file 
        /// 
        /// </summary>
        public bool UseILS
        {
            get
            {
                return this.Message.GetBool(ChannelEncoder.AttributeName.UseILS);
            }

            set
            {
                this.Message.SetBool(ChannelEncoder.AttributeName.UseILS, value);
            }
        }        

        /// <summary>
        /// 
        /// Gets the name of the projector configuration file    
        /// 
        /// </summary>
        public string PCFFile
        {
            get
            {
                return this.Message.GetString(ChannelEncoder.AttributeName.PCFFile);
            }

            set
            {
                this.Message.SetString(ChannelEncoder.AttributeName.PCFFile, value);
            }
        }

        /// <summary>
        /// 
        /// Gets a flag which indicates that this channel should use
        /// an PCF file 
        /// 
        /// </summary>
        public bool UsePCF
        {
            get
            {
                return this.Message.GetBool(ChannelEncoder.AttributeName.UsePCF);
            }

            set
            {
                this.Message.SetBool(ChannelEncoder.AttributeName.UsePCF, value);
            }
        }

        /// <summary>
        /// 
        /// Gets the name of the projector configuration file    
        /// 
        /// </summary>
        public string PCTFile
        {
            get
            {
                return this.Message.GetString(ChannelEncoder.AttributeName.PCTFile);
            }

            set
            {
                this.Message.SetString(ChannelEncoder.AttributeName.PCTFile, value);
            }
        }

        /// <summary>
        /// 
        /// Gets a flag which indicates that this channel should use
        /// an PCT file 
        /// 
        /// </summary>
        public bool UsePCT
        {
            get
            {
                return this.Message.GetBool(ChannelEncoder.AttributeName.UsePCT);
            }

            set
            {
                this.Message.SetBool(ChannelEncoder.AttributeName.UsePCT, value);
            }
        }

        #region Screen Based Settings

        /// <summary>
        /// Gets or sets a value to indicate this channel is using AUX Lens to project
        /// </summary>
        public bool UseAuxLens
        {
            // A missing key reads as false instead of failing.
            get { return (this.Message.KeyExists(ChannelEncoder.AttributeName.AuxLens) && this.Message.GetBool(ChannelEncoder.AttributeName.AuxLens)); }
            set { this.Message.SetBool(ChannelEncoder.AttributeName.AuxLens, value); }
        }

        /// <summary>
        /// Gets or sets a value to indicate this channel uses the test pattern
        /// </summary>
        public bool UseTestPattern
        {
            get { return (this.Message.KeyExists(ChannelEncoder.AttributeName.TestPattern) && this.Message.GetBool(ChannelEncoder.AttributeName.TestPattern)); }
            set { this.Message.SetBool(ChannelEncoder.AttributeName.TestPattern, value); }
        }

        /// <summary>
        /// Gets or sets the file name of an image associated to the current channel
        /// </summary>
        public string Image
        {
            get {
                // A missing key reads as an empty string, so callers never see a missing-key
                // failure here.
                return (this.Message.KeyExists(ChannelEncoder.AttributeName.SelectedImage)) ? this.Message.GetString(ChannelEncoder.AttributeName.SelectedImage) : string.Empty;
                }
            set { this.Message.SetString(ChannelEncoder.AttributeName.SelectedImage, value); }
        }

        /// <summary>
        /// Gets or sets a value to indicate if the channel is set to automatically change the scan type
        /// </summary>
        public bool AutomaticScantype
        {
            get { return (this.Message.KeyExists(ChannelEncoder.AttributeName.AutomaticScanType) && this.Message.GetBool(ChannelEncoder.AttributeName.AutomaticScanType)); }
            set { this.Message.SetBool(ChannelEncoder.AttributeName.AutomaticScanType, value); }
        }

        /// <summary>
        /// Gets or sets a value to indicate if the scan type can be modified for this channel
        /// </summary>
        public bool AutomaticScanTypeControl
        {
            // Inverted default: a missing key reads as true, so scan type control is allowed
            // unless the message explicitly disables it.
            get { return (!this.Message.KeyExists(ChannelEncoder.AttributeName.AutomaticScanTypeControl) || this.Message.GetBool(ChannelEncoder.AttributeName.AutomaticScanTypeControl)); }
            set { this.Message.SetBool(ChannelEncoder.AttributeName.AutomaticScanTypeControl, value); }
        }

        /// <summary>
        /// Gets or sets a value to indicate if the content is encrypted
        /// </summary>
        public bool EncryptedContent
        {
            get { return (this.Message.GetBool(ChannelEncoder.AttributeName.EncryptedContent)); }
            set { this.Message.SetBool(ChannelEncoder.AttributeName.EncryptedContent, value); }
        }

        /// <summary>
        /// Gets or sets the left moterized color (MCGD) wheel file
        /// </summary>
        public string LeftMCGDFile
        {
            get { return this.Message.GetString(ChannelEncoder.AttributeName.LEFTMCGD); }
            set { this.Message.SetString(ChannelEncoder.AttributeName.LEFTMCGD, value); }
        }

        /// <summary>
        /// Gets or sets the MCGD file name for this channel
        /// </summary>
        public string MCGDFile
        {
            get { return this.Message.GetString(ChannelEncoder.AttributeName.MCGD); }
            set { this.Message.SetString(ChannelEncoder.AttributeName.MCGD, value); }
        }

        /// <summary>
        /// Gets or sets the RIGHT moterized color (MCGD) wheel file
        /// </summary>
        public string TCGDFile
        {
            get { return this.Message.GetString(ChannelEncoder.AttributeName.TCGD); }
            set { this.Message.SetString(ChannelEncoder.AttributeName.TCGD, value); }
        }

        /// <summary>
        /// Gets or sets the ColorSpace file name for this channel
        /// </summary>
        public string ColorSpaceFile
        {
            get { return this.Message.GetString(ChannelEncoder.AttributeName.ColorSpace); }
            set { this.Message.SetString(ChannelEncoder.AttributeName.ColorSpace, value); }
        }

        /// <summary>
        /// Gets or sets the Gamma file name for this channel
        /// </summary>
        public string GammaFile
        {
            get { return this.Message.GetString(ChannelEncoder.AttributeName.Gamma); }
            set { this.Message.SetString(ChannelEncoder.AttributeName.Gamma, value); }
        }

        /// <summary>
        /// Gets or sets the LUT file name for the channel
        /// </summary>
        public string LUTCLUTFile
        {
            get { return this.Message.GetString(ChannelEncoder.AttributeName.LUTCUT); }
            set { this.Message.SetString(ChannelEncoder.AttributeName.LUTCUT, value); }
        }

        /// <summary>
        /// Gets or sets the PullDown sequence value for 60i formats
        /// </summary>
        public int PullDownSequence
        {
            get { return this.Message.GetInt32(ChannelEncoder.AttributeName.PullDown); }
            set { this.Message.SetInt32(ChannelEncoder.AttributeName.PullDown, value); }
        }

        /// <summary>
        /// Gets or sets the PullDown sequence Offset value for 60i formats
        /// </summary>
        public int PullDownOffset
        {
            get { return this.Message.GetInt32(ChannelEncoder.AttributeName.PullDownOffset); }
            set { this.Message.SetInt32(ChannelEncoder.AttributeName.PullDownOffset, value); }
        }

        /// <summary>
        /// Gets or sets the SMPTE Field Bit value for SMPTE scantyped
        /// </summary>
        public int SMPTEFieldBit
        {
            get
            {
                int field = this.Message.GetInt32(ChannelEncoder.AttributeName.SMPTEFBit);
                return field; 
            }

            set { this.Message.SetInt32(ChannelEncoder.AttributeName.SMPTEFBit, value); }
        }

        /// <summary>
        /// Gets or sets the resync flag for this channel
        /// </summary>
        public bool ReSync
        {
            get {  return this.Message.GetBool(ChannelEncoder.AttributeName.ReSync); }
            set { this.Message.SetBool(ChannelEncoder.AttributeName.ReSync, value); }
        }

        /// <summary>
        /// Gets or sets the index of the active EDID
        /// </summary>
        public int HDMIEDID
        {
            get { return this.Message.GetInt32(ChannelEncoder.AttributeName.EDID); }
            set { this.Message.SetInt32(ChannelEncoder.AttributeName.EDID, value); }
        }

        /// <summary>
        /// Gets or sets a value to indicate that two MCGDs are available to project with
        /// </summary>
        public bool EnableDualMcgd
        {
            get { return this.Message.GetBool(ChannelEncoder.AttributeName.DualMcgdEnable); }
            set { this.Message.SetBool(ChannelEncoder.AttributeName.DualMcgdEnable, value); }
        }

        /// <summary>
        /// Gets or sets a value to indicate the system should project in 3D mode
        /// </summary>
        public bool Enable3D
        {
            get { return this.Message.GetBool(ChannelEncoder.AttributeName.Enable3D); }
            set { this.Message.SetBool(ChannelEncoder.AttributeName.Enable3D, value); }
        }

        /// <summary>
        /// Gets or sets the Left/Right input reference
        /// </summary>
        public byte InputReference
        {
            // Keys from Config3DEncoder share this message's key space with ChannelEncoder keys,
            // so the two sets must not overlap.
            get { return this.Message.GetByte(Config3DEncoder.AttributeName.InputReference); }
            set { this.Message.SetByte(Config3DEncoder.AttributeName.InputReference, value); }
        }

        /// <summary>
        /// Gets or sets the Input Dominance of the 3D content
        /// </summary>
        public byte InputDominace3D 
        {
            // A missing key reads as 0 instead of failing.
            get { return (this.Message.KeyExists(Config3DEncoder.AttributeName.InputDominance)) ? this.Message.GetByte(Config3DEncoder.AttributeName.InputDominance) : (byte)0; }
            set { this.Message.SetByte(Config3DEncoder.AttributeName.InputDominance, value); }
        }

        /// <summary>
        /// Gets or sets the Display Reference of the 3D content
        /// </summary>
        public byte LRDisplayReference
        {
            // A missing key reads as 0 instead of failing.
            get { return (this.Message.KeyExists(Config3DEncoder.AttributeName.DisplayReference)) ? this.Message.GetByte(Config3DEncoder.AttributeName.DisplayReference) : (byte)0; }
            set { this.Message.SetByte(Config3DEncoder.AttributeName.DisplayReference, value); }
        }

        /// <summary>
        /// Gets or sets the Framerate of the 3D content
        /// </summary>
        public int FrameRate3D
        {
            get { return this.Message.GetInt32(Config3DEncoder.AttributeName.FrameRate); }
            set { this.Message.SetInt32(Config3DEncoder.AttributeName.FrameRate, value); }
        }

        /// <summary>
        /// Gets or sets the reference frame polarity of the 3D content 
        /// </summary>
        public byte ReferencePolarity
        {
            get { return this.Message.GetByte(Config3DEncoder.AttributeName.ReferencePolarity); }
            set { this.Message.SetByte(Config3DEncoder.AttributeName.ReferencePolarity, value); }
        }

        /// <summary>
        /// Gets or sets the Dark Time of the 3D content 
        /// </summary>
        public int DarkTime
        {
            get { return this.Message.GetInt32(Config3DEncoder.AttributeName.DarkTimeAdjust); }
            set { this.Message.SetInt32(Config3DEncoder.AttributeName.DarkTimeAdjust, value); }
        }

        /// <summary>
        /// Gets or sets the Output Delay time of the 3D content
        /// </summary>
        public int OutputDelay
        {
            get { return this.Message.GetInt32(Config3DEncoder.AttributeName.DelayTime); }
            set { this.Message.SetInt32(Config3DEncoder.AttributeName.DelayTime, value); }
        }

        /// <summary>
        /// Gets or sets the Output Phase offset of the 3D content
        /// </summary>
        public int PhaseDelay
        {
            get { return this.Message.GetInt32(Config3DEncoder.AttributeName.DelayPhase); }
            set { this.Message.SetInt32(Config3DEncoder.AttributeName.DelayPhase, value); }
        }

        /// <summary>
        /// Gets or sets the Active 3D file to associate with this channel
        /// </summary>
        public string Active3DFile
        {
            get { return this.Message.GetString(Config3DEncoder.AttributeName.Active3DFile); }
            set { this.Message.SetString(Config3DEncoder.AttributeName.Active3DFile, value); }
        }

        #region CPL SPecifc Settings

        /// <summary>
        /// Gets the preferred channel in a playlist
        /// </summary>
        /// <param name="channel">Order in the playlist</param>
        /// <returns></returns>
        protected int GetPreferredChannel(int channel)
        {
            // Only positions 1 to 9 are valid. They map to keys 101 to 109; for example, position
            // 3 reads key 103.
            if (channel >= 1 && channel <= 9)
            {
                return this.Message.GetInt32(100 + channel);   
            }
            // Any position outside 1 to 9 is rejected.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Gets the preffered channel value for the first position in the playlist
        /// </summary>
        /// <returns>Preffered channel for first position in the playlist</returns>
        public int GetPreferredChannel1()
        {
            return this.GetPreferredChannel(1);
        }

        /// <summary>
        /// Gets the preffered channel value for the second position in the playlist
        /// </summary>
        /// <returns>Preffered channel for second position in the playlist</returns>
        public int GetPreferredChannel2()
        {
            return this.GetPreferredChannel(2);
        }

        /// <summary>
        /// Gets the preffered channel value for the third position in the playlist
        /// </summary>
        /// <returns>Preffered channel for third position in the playlist</returns>
        public int GetPreferredChannel3()
        {
            return this.GetPreferredChannel(3);
        }

        /// <summary>
        /// Gets the preffered channel value for the forth position in the playlist
        /// </summary>
        /// <returns>Preffered channel for forth position in the playlist</returns>
        public int GetPreferredChannel4()
        {
            return this.GetPreferredChannel(4);
        }

        /// <summary>
        /// Gets the preffered channel value for the fifth position in the playlist
        /// </summary>
        /// <returns>Preffered channel for fifth position in the playlist</returns>
        public int GetPreferredChannel5()
        {
            return this.GetPreferredChannel(5);
        }

        /// <summary>
        /// Gets the preffered channel value for the sixth position in the playlist
        /// </summary>
        /// <returns>Preffered channel for sixth position in the playlist</returns>
        public int GetPreferredChannel6()
        {
            return this.GetPreferredChannel(6);
        }

        /// <summary>
        /// Gets the preffered channel value for the seventh position in the playlist
        /// </summary>
        /// <returns>Preffered channel for seventh position in the playlist</returns>
        public int GetPreferredChannel7()
        {
            return this.GetPreferredChannel(7);
        }

        /// <summary>
        /// Gets the preffered channel value for the eighth position in the playlist
        /// </summary>
        /// <returns>Preffered channel for eighth position in the playlist</returns>
        public int GetPreferredChannel8()
        {
            return this.GetPreferredChannel(8);
        }

        /// <summary>
        /// Gets the preffered channel value for the nineth position in the playlist
        /// </summary>
        /// <returns>Preffered channel for nineth position in the playlist</returns>
        public int GetPreferredChannel9()
        {
            return this.GetPreferredChannel(9);
        }

        #endregion


        #endregion

        #endregion
    }
}
