/*
 * Shared base for configuration-file decoders. It reads common file details (file names,
 * last-modified date, overwrite flag, physical path) from fixed keys of the wrapped message. It
 * also builds a read-only list of file definitions. Each subclass supplies CreateEncoder, whose
 * FileFactory turns one list entry into a BaseFileDefinition, so the same list code yields that
 * subclass's file type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;

using Common.Logging;

using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;
namespace BrimstoneCore.Decoders
{
    public abstract class BaseConfigDecoder : BaseDecoder
    {
        /// <summary>
        /// Returns a new encoder for the concrete config type. FileNameList calls it once per list
        /// entry to reach that encoder's FileFactory.
        /// </summary>
        public abstract BaseConfigEncoder CreateEncoder();

        protected BaseConfigDecoder(KlvMessage message) : base(message)
        {
        }

        public String FileName
		{
			get
			{
                return Message.GetString(313);
			}
		}
        public DateTime LastModifiedDate
        {
            get
            {
                return Message.GetDateTime(312);
            }
        }
        public String SaveFileName
        {
            get
            {
                return Message.GetString(304);
            }
        }
        public String ActiveFileName
        {
            get
            {
                return Message.GetString(302);
            }
        }
        public Boolean OverwriteExistingFile
        {
			get
			{
                Boolean overwrite = false;
                // A missing flags key gives false rather than an exception.
                if (Message.KeyExists(BaseConfigEncoder.BaseAttributeName.FileOperationFlags))
                {
                    byte flags = Message.GetByte(300);
                    // Only the 0x40 bit is tested: flags 0x41 gives true, and 0x01 gives false.
                    overwrite = (flags & 0x40) == 0x40;
                }

                return overwrite;
			}
        }

        public string Path
        {
            get
            {
                string path = string.Empty;

                // A missing path key gives an empty string.
                if (Message.KeyExists(BaseConfigEncoder.BaseAttributeName.PhysicalPath))
                {
                    path = Message.GetString(317);
                }
                return path;

            }
        }

        public ReadOnlyCollection<BaseConfigEncoder.BaseFileDefinition> FileNameList
        {
            get
            {
                List<BaseConfigEncoder.BaseFileDefinition> names = new List<BaseConfigEncoder.BaseFileDefinition>();

                // A missing list key skips the read entirely and gives an empty collection.
                if (Message.KeyExists(306))
                {
                    try
                    {
                        KlvMessage list = Message.GetMessage(306);
                        if (list != null)
                        {
                            KlvMessage item;
                            BaseConfigEncoder.BaseFileDefinition fileItem;
                            var keys = list.GetMessageKeys();
                            // Entries are read in the container's key order. Null entries are
                            // skipped, so the result can be shorter than the number of keys.
                            for (int i = 0; i < keys.Length; i++)
                            {
                                item = list.GetMessage(keys[i]);

                                if (item != null)
                                {
                                    fileItem = this.CreateEncoder().FileFactory.CreateFileDefinition(item);
                                    names.Add(fileItem);
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Logs at debug level and then rethrows, so the caller still receives the
                        // original exception.
                        EngineeringLog.LogEvent(LogManager.Severity.Debug, "Not a message" + ex.Message);
                        throw;
                    }

                }
                // Wraps the list so callers cannot add or remove definitions.
                ReadOnlyCollection<BaseConfigEncoder.BaseFileDefinition> strings = new ReadOnlyCollection<BaseConfigEncoder.BaseFileDefinition>((IList<BaseConfigEncoder.BaseFileDefinition>)names);

                return strings;
            }
        }
    }
}
