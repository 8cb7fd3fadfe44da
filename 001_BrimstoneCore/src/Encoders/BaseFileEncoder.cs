using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Base class for handling files
    /// filenames are represented as asciiz strings(null teminated)
    /// </summary>
    public abstract class BaseFileEncoder : BaseEncoder
    {
        #region Public Consts / Enums

        /// <summary>
        /// File handler specific file attributes
        /// </summary>
        public enum FileAttributes
        {
            /// <summary>
            /// filename (asciiz string)
            /// </summary>
            Filename = 0,
            /// <summary>
            /// last modified filename (asciiz string)
            /// </summary>
            LastModified = 1,
        };
        /// <summary>
        /// Attributes defined by the file handler
        /// </summary>
        public enum FileHandlerAttributes
        {
            /// <summary>
            /// file transfer payload as new file name (asciiz string). Also used to request the file data
            /// </summary>
            FileData = 1019,
            /// <summary>
            /// request for all file data in one message
            /// </summary>
            AllFileData = 1020,
            /// <summary>
            /// send current message contents to the named file, create outbound message for the request
            /// </summary>
            SaveActiveToFile = 1021,
            /// <summary>
            /// filename (asciiz string) or index of file to make the current active one
            /// </summary>
            ActiveFileName = 1022,
            /// <summary>
            /// number of file attributes in use
            /// </summary>
            FirstCount = 1023,
            /// <summary>
            /// active file index in cache
            /// </summary>
            ActiveFileIndex = 1024,
            /// <summary>
            /// first file definition in cache
            /// </summary>
            FirstFile = 1025,
        };
        #endregion

        #region Public interface

        /// <summary>
        /// filename of this files
        /// </summary>
        public string FileName
        {
            // These keys, 0 and 1, are separate from the 1019+ handler keys, but they could clash
            // with keys a subclass defines.
            get { return this.GetString(FileAttributes.Filename); }
            set { this.SetString(FileAttributes.Filename, value); }
        }

        /// <summary>
        /// modified timestamp in ISO format
        /// </summary>
        public string LastModifiedDate
        {
            get { return this.GetString(FileAttributes.LastModified); }
            set { this.SetString(FileAttributes.LastModified, value); }
        }

        /// <summary>
        /// default constructor
        /// </summary>
        protected BaseFileEncoder()
        {

        }

        /// <summary>
        /// create a message conveying the current file
        /// </summary>
        public KlvMessage GetActiveFile()
        {
            var result = new KlvMessage();
            result.Command = KlvMessageCommandId.Get;
            // add filename string
            result.SetString(FileHandlerAttributes.ActiveFileName, "");
            result.ObjectKey = this.ObjectKey;
            return result;
        }

        /// <summary>
        /// create a message for setting a new active file
        /// </summary>
        /// <param name="filename">file to become current</param>
        public KlvMessage SetActiveFile(string filename)
        {
            var result = new KlvMessage();
            result.Command = KlvMessageCommandId.Set;
            result.SetString(FileHandlerAttributes.ActiveFileName, filename);
            result.ObjectKey = this.ObjectKey;
            return result;
        }

        /// <summary>
        /// create a message for setting the file data for the current file
        /// </summary>
        /// <param name="file">file data to send</param>
        public KlvMessage SetFileData(BaseFileEncoder file)
        {
            var result = new KlvMessage();
            result.Command = KlvMessageCommandId.Set;
            // The whole encoder is nested as a message under FileData.
            result.SetMessage(FileHandlerAttributes.FileData, file);
            result.ObjectKey = this.ObjectKey;
            return result;
        }

        /// <summary>
        /// create a message for requesting the file data of the named file
        /// </summary>
        /// <param name="name">name of the file to request</param>
        public KlvMessage GetFileData(string name)
        {
            var result = new KlvMessage();
            result.Command = KlvMessageCommandId.Get;
            // Under Get, FileData holds the name of the file to fetch rather than its contents.
            result.SetString(FileHandlerAttributes.FileData, name);
            result.ObjectKey = this.ObjectKey;
            return result;
        }

        /// <summary>
        /// create a message for requesting all file data
        /// </summary>
        public KlvMessage GetAllFiles()
        {
            var result = new KlvMessage();
            result.Command = KlvMessageCommandId.Get;
            // The empty string is only a marker; the presence of AllFileData asks for every file.
            result.SetString(FileHandlerAttributes.AllFileData, "");
            result.ObjectKey = this.ObjectKey;
            return result;
        }
        #endregion
    };
}
