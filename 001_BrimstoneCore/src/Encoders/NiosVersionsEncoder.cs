/*
 * Builds messages that read or write version attributes under object key 119, which the
 * constructor hands to the base encoder. A Request method sets the command to Get and stores an
 * Int32 zero under one attribute. A Set method stores the caller's version text as an ASCII string
 * under one attribute, sets the command to Set and returns the storing call's result. The
 * attribute keys come from the nested AttributeNames enum, so its declaration order fixes the
 * integers the encoder sends.
 */
using BrimstoneCore.Messaging;


namespace BrimstoneCore.Encoders
{
	public class NiosVersionsEncoder : BaseEncoder
	{
		// constructors

		public NiosVersionsEncoder()
		{
			// Copies the static key into the base encoder, so an instance and the static ObjectKey
			// property report the same value.
			base.ObjectKey = NiosVersionsEncoder.s_ObjectKey;
			// Each new encoder starts in the Ok error state before any attribute is stored.
			this.ErrorState = BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.Ok;
		}


		// properties

		public static byte ObjectKey
		{
			// Lets callers read the key without creating an encoder.
			get { return s_ObjectKey; }
		}


		// methods

        public void RequestBootLoaderVersion() 
		{
			// Get marks a read; the Int32 zero on the next line is what is stored under the
			// attribute, and the later Request methods repeat this pair with another attribute.
			this.Command = KlvMessageCommandId.Get;
			this.SetInt32(AttributeNames.VersionBootLoader, 0);
		}

        public void RequestHWFactoryImageVersion()
        {
			this.Command = KlvMessageCommandId.Get;
			this.SetInt32(AttributeNames.VersionHWFactoryImage, 0);
		}

        public void RequestHWProductionImageVersion()
        {
			this.Command = KlvMessageCommandId.Get;
			this.SetInt32(AttributeNames.VersionHWProductionImage, 0);
		}

        public void RequestSWFactoryImageVersion()
        {
			this.Command = KlvMessageCommandId.Get;
			this.SetInt32(AttributeNames.VersionSWFactoryImage, 0);
		}

        public void RequestSWProductionImageVersion()
        {
			this.Command = KlvMessageCommandId.Get;
			this.SetInt32(AttributeNames.VersionSWProductionImage, 0);
		}

        public void RequestLVDSImageVersion()
        {
			this.Command = KlvMessageCommandId.Get;
			this.SetInt32(AttributeNames.VersionLVDSImage, 0);
		}

        public void RequestVIImageVersion()
        {
			this.Command = KlvMessageCommandId.Get;
			this.SetInt32(AttributeNames.VersionVIImage, 0);
		}

        public void RequestCPLDImageVersion()
        {
			this.Command = KlvMessageCommandId.Get;
			this.SetInt32(AttributeNames.VersionCPLDImage, 0);
		}

        public void RequestRouterKernelVersion()
        {
			this.Command = KlvMessageCommandId.Get;
			this.SetInt32(AttributeNames.VersionRouterKernel, 0);
		}

        public void RequestRouterBootLoaderVersion()
        {
			this.Command = KlvMessageCommandId.Get;
			this.SetInt32(AttributeNames.VersionRouterBootLoader, 0);	
		}

        public void RequestRouterSysfsVersion()
        {
			this.Command = KlvMessageCommandId.Get;
			this.SetInt32(AttributeNames.VersionRouterSysfs, 0);
		}

        public void RequestHwImageActiveVersion()
        {
			this.Command = KlvMessageCommandId.Get;
			this.SetInt32(AttributeNames.VersionHWImageActive, 0);
		}

        public void RequestSw3GicImageVersion()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeNames.Version3gicImage, 0);
        }

        public void RequestSwThicImageVersion()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeNames.VersionThicImage, 0);
        }
        
		public bool SetBootLoaderVersion(string version)
        {
			bool flag = false;
			// The bool from SetAsciiString is passed back unchanged. The command becomes Set on
			// the next line even when this call returns false. Here the order is the reverse of
			// the Request methods, which set the command first.
			flag = this.SetAsciiString(AttributeNames.VersionBootLoader, version);
            this.Command = KlvMessageCommandId.Set;
			return flag;
		}

        public bool SetHWFactoryImageVersion(string version)
        {
			bool flag = false;
            flag = this.SetAsciiString(AttributeNames.VersionHWFactoryImage, version);
            this.Command = KlvMessageCommandId.Set;
            return flag;
		}

        public bool SetHWProductionImageVersion(string version)
        {
			bool flag = false;
            flag = this.SetAsciiString(AttributeNames.VersionHWProductionImage, version);
            this.Command = KlvMessageCommandId.Set;
            return flag;
		}
  
		public bool SetRouterKernelVersion(string version)
        {
			bool flag = false;
			flag = this.SetAsciiString(AttributeNames.VersionRouterKernel, version);
            this.Command = KlvMessageCommandId.Set;
			return flag;
		}
        
		public bool SetRouterBootLoaderVersion(string version)
        {
			bool flag = false;
			flag = this.SetAsciiString(AttributeNames.VersionRouterBootLoader, version);
            this.Command = KlvMessageCommandId.Set;
            return flag;
		}
  
		public bool SetRouterSysfsVersion(string version)
        {
			bool flag = false;
			flag = this.SetAsciiString(AttributeNames.VersionRouterSysfs, version);
            this.Command = KlvMessageCommandId.Set;
            return flag;
		}

        public bool SetSw3GicImageVersion(string version)
        {
            bool flag = false;
            flag = this.SetAsciiString(AttributeNames.Version3gicImage, version);
            this.Command = KlvMessageCommandId.Set;
            return flag;
        }

        public bool SetSwThicImageVersion(string version)
        {
            bool flag = false;
            flag = this.SetAsciiString(AttributeNames.VersionThicImage, version);
            this.Command = KlvMessageCommandId.Set;
            return flag;
        }
        

		 // enumerations

		public enum AttributeNames : int
		{
			/// <summary>
			/// Members take implicit values from zero in declaration order. VersionBootLoader is 0,
			/// VersionHWImageActive is 10 and VersionVIImage is 11, although its Request method
			/// appears before the CPLD one. Inserting or reordering members changes every later
			/// value passed to SetInt32 and SetAsciiString.
			/// </summary>
			VersionBootLoader,
			VersionHWFactoryImage,
			VersionHWProductionImage,
			VersionSWFactoryImage,
			VersionSWProductionImage,
			VersionLVDSImage,
			VersionCPLDImage,
			VersionRouterKernel,
			VersionRouterBootLoader,
			VersionRouterSysfs,
			VersionHWImageActive,
			VersionVIImage,
            /// <summary>
            /// These two are appended last as 12 and 13, which leaves the values of the members
            /// above them unchanged.
            /// </summary>
            Version3gicImage,
            VersionThicImage
 		}


		// constants
		private static byte s_ObjectKey = 119;
	}

}
