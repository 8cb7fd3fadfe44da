#region Imports
using System;
using System.Linq;
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;
#endregion
namespace BrimstoneCore.Decoders
{
    /// <summary>
    /// 
    /// NiosRegisterDecoder reads an encapsulated NIOS register object from
    /// the communications stream.
    /// 
    /// </summary>
    public class NiosRegisterDecoder : BaseDecoder
    {
        #region Properties

        /// <summary>
        /// 
        /// Identifies the object to the Message Processor
        /// 
        /// </summary>
        /// <returns>Object Id</returns>
        protected override byte GetObjectKey()
        {
            return NiosRegisterEncoder.ObjectKey;
        }

        #endregion

        #region Public Methods


        /// <summary>
        /// 
        /// Constructs a NiosRegistryDecoder object that parses the following message:
        /// 
        /// msg
        /// {
        ///     nios_msg
        ///     {
        ///         register_value 
        ///     }
        /// }
        /// </summary>
        /// <param name="message"></param>
        public NiosRegisterDecoder(KlvMessage message)
            : base(message)
        {
           
        }

        public int GetRegistryKey()
        {
            int iValue = 0;
            // The register message is expected to hold one entry; only the first key is used.
            int[] keys = this.Message.GetMessageKeys();
            if(keys.Length > 0)
            {
                // An empty message yields 0, which cannot be told apart from a real register key
                // of 0.
                iValue = keys[0];
            }

            return iValue;
        }

        public int GetRegistryValue()
        {
            int iValue = 0;
            int[] keys = this.Message.GetMessageKeys();
            if (keys.Length > 0)
            {
                // Returns 0 when the message is empty, the same as a register holding 0.
                iValue = this.Message.GetInt32(keys[0]);
            }
            return iValue;
        }
        
        #endregion
    }
}
