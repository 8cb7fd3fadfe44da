/*
 * Decodes 3D configuration messages. Each list property fetches a sub-message by its
 * Config3DEncoder attribute and flattens it into strings with BaseDecoder.GetList. FileData wraps
 * the file-data sub-message in a Config3DItem. File details and the file list come from
 * BaseConfigDecoder, using the Config3DEncoder this class creates.
 */
using System.Collections.Generic;

using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public class Config3DDecoder : BaseConfigDecoder
	{
		#region "DerivedClass Methods"

		protected override byte GetObjectKey()
		{
			return Config3DEncoder.ObjectKey;
		}

		#endregion // "DerivedClass Methods"

		public Config3DDecoder(KlvMessage message)
			: base(message)
		{
		}

        public IList<string> FrameRate3DList
		{
			get
			{
                // All five list properties share this shape: the values of the sub-message become
                // strings in key order.
                KlvMessage list = this.Message.GetMessage(Config3DEncoder.AttributeName.FrameRateList);
                return GetList(list);
			}
		}

        public IList<string> InputReference3DList
        {
            get
            {
                KlvMessage list = this.Message.GetMessage(Config3DEncoder.AttributeName.InputReferenceList);
                return GetList(list);
            }
        }

        public IList<string> InputDominance3DList
        {
            get
            {
                KlvMessage list = this.Message.GetMessage(Config3DEncoder.AttributeName.InputDominanceList);
                return GetList(list);
            }
        }

        public IList<string> DisplayReference3DList
        {
            get
            {
                KlvMessage list = this.Message.GetMessage(Config3DEncoder.AttributeName.DisplayReferenceList);
                return GetList(list);
            }
        }

        public IList<string> ReferencePolarity3DList
        {
            get
            {
                KlvMessage list = this.Message.GetMessage(Config3DEncoder.AttributeName.ReferencePolarityList);
                return GetList(list);
            }
        }

        public Config3DEncoder.Config3DItem FileData
        {
            get
            {
                KlvMessage msg = this.Message.GetMessage(BaseConfigEncoder.BaseAttributeName.FileData);
                // A null file-data sub-message gives null rather than an empty item.
                if (msg == null)
                    return null;
                else
                {
                    return new Config3DEncoder.Config3DItem(msg);
                }
            }
        }

        #region "BaseConfigDecoder Methods"
        /// <summary>
        /// Supplies the encoder whose FileFactory BaseConfigDecoder.FileNameList uses for 3D file
        /// entries.
        /// </summary>
        public override BaseConfigEncoder CreateEncoder()
        {
            return new Config3DEncoder();
        }
        #endregion
	}
}
