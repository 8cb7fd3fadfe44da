using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using static BrimstoneCore.ErrorCodes.MessageTable;
using BrimstoneCore.Messaging;


namespace BrimstoneCore.Encoders
{
    #region BaseConfigEncoder

    /// <summary>
    /// Builds key-length-value messages for the configuration file commands. Each request method
    /// fills payload keys and sets Command, and returns false when one of those calls fails.
    /// </summary>
    public class BaseConfigEncoder : BaseEncoder
    {
        #region Public Consts / Enums

        /// <summary>
        /// file attribute value for a read only file
        /// </summary>
        public const byte ReadOnly = 5;

        /// <summary>
        /// file attribute value for a read write file
        /// </summary>
        public const byte ReadWrite = 32;

        /// <summary>
        /// file operation flag allowing an existing file to be overwritten
        /// </summary>
        public const byte Overwrite = 64;

        /// <summary>
        /// definitions of file attributes
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
        [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
        public enum BaseAttributeName
        {
            /// <summary>
            /// add, delete, update
            /// </summary>
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
            [CacheDataTypeAttribute(typeof(byte), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            FileOperationFlags = 300,
            /// <summary>
            /// simple string
            /// </summary>
            [CacheDataTypeAttribute(typeof(string), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
            ActiveFileName = 302,
            /// <summary>
            /// readonly or readwrite
            /// </summary>
            [CacheDataTypeAttribute(typeof(byte), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
            FileAttributes = 303,
            /// <summary>
            /// get using file name filled in
            /// set using file name filled and put file data 314 in payload
            /// </summary>
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
            [CacheDataTypeAttribute(typeof(string), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            SaveActiveDataToFile = 304,
            /// <summary>
            /// simple list of file names
            /// </summary>
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.Configuration)]
            [CacheDataTypeAttribute(typeof(KlvPayload), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            FileNameList = 306,
            /// <summary>
            /// unique id for originator
            /// </summary>
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
            [CacheDataTypeAttribute(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            OriginatorID = 308,
            /// <summary>
            /// fill active action to originator can see the file being updated
            /// </summary>
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
            [CacheDataTypeAttribute(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            OriginatorAction = 310,
            /// <summary>
            /// timestamp for file
            /// </summary>
            [CacheDataTypeAttribute(typeof(DateTime), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
            LastModifiedDate = 312,
            /// <summary>
            /// file name as key in file
            /// </summary>
            [CacheDataTypeAttribute(typeof(string), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
            FileName = 313,
            /// <summary>
            /// contains all file : 300 - 308, 312 - 314
            /// </summary>
            [CacheDataTypeAttribute(typeof(KlvMessage), CacheDataTypeAttribute.ReasonForNoDefault.SubItem)]
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
            FileData = 314,
            /// <summary>
            /// contains detailed file list: file name, read/write, modified date
            /// </summary>
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
            [CacheDataTypeAttribute(typeof(KlvMessage), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            DetailedFileList = 315,
            /// <summary>
            /// polling update flag
            /// </summary>
            [CacheDataTypeAttribute(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
            PollingUpdate = 316,
            /// <summary>
            /// physical path 
            /// </summary>
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
            [CacheDataTypeAttribute(typeof(string), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            PhysicalPath = 317,
        };

        #endregion

        #region Public interface

        /// <summary>
        /// The constructor registers the built-in factory, so FileFactory is never null unless a
        /// subclass replaces it. A null argument to RegisterFileDefinitionFactory leaves the
        /// current factory in place.
        /// </summary>
        public BaseConfigEncoder()
        {
            ErrorState = ErrorCode.Ok;
            RegisterFileDefinitionFactory(new BaseFileFactory(this));
        }

        /// <summary>
        /// request all file names in the cache
        /// </summary>
        public bool RequestFileNames()
        {
            var success = true;
            // The && chain stops at the first failure, so when CommandCheck rejects List, no
            // payload key gets written.
            success = success && CommandCheck(KlvMessageCommandId.List);
            // The byte value 0 carries no meaning here; only the presence of the FileNameList key
            // selects the list request.
            success = success && SetByte(BaseAttributeName.FileNameList, 0);
            // Command and ErrorState are assigned even when success is false, so a caller must
            // check the return value before sending.
            Command = KlvMessageCommandId.List;
            ErrorState = ErrorCode.Ok;
            return success;
        }

        /// <summary>
        /// get active filename, populated in messsage via GetString(BaseAttributeName.ActiveFileName)
        /// </summary>
        public bool RequestActiveFileDetails()
        {
            var success = true;
            success = success && CommandCheck(KlvMessageCommandId.Get);
            // Command is set before the key is written, so the Set helpers see the Get command,
            // and a failed CommandCheck does not stop Command from changing.
            Command = KlvMessageCommandId.Get;
            // An empty ActiveFileName under Get asks for the name; the reply fills the same key.
            success = success && SetString(BaseAttributeName.ActiveFileName, string.Empty);
            ErrorState = ErrorCode.Ok;
            return success;
        }

        /// <summary>
        /// request the active file data
        /// </summary>
        /// <returns>sucess or failure for starting the requestion</returns>
        public bool RequestActiveData()
        {
            var success = true;
            success = success && CommandCheck(KlvMessageCommandId.Get);
            Command = KlvMessageCommandId.Get;
            // A zero byte under FileData requests the data; it does not carry any file contents.
            success = success && SetByte(BaseAttributeName.FileData, 0);
            ErrorState = ErrorCode.Ok;
            return success;
        }

        /// <summary>
        /// set the active filename
        /// message ActiveFileName contains filename
        /// </summary>
        /// <param name="fileName"></param>
        public bool SetActiveFile(string fileName)
        {
            var success = true;
            success = success && CommandCheck(KlvMessageCommandId.Set);
            Command = KlvMessageCommandId.Set;
            success = success && SetString(BaseAttributeName.ActiveFileName, fileName);
            ErrorState = ErrorCode.Ok;
            return success;
        }

        /// <summary>
        /// SAve the active data to a file with the given filename, but no file dat (i.e. main params only)
        /// </summary>
        /// <param name="fileName"></param>
        public bool SaveActiveToFile(string fileName)
        {
            var success = true;
            // Unlike the other requests, no CommandCheck runs here before Set is applied.
            success = success && SetString(BaseAttributeName.SaveActiveDataToFile, fileName);
            Command = KlvMessageCommandId.Set;
            ErrorState = ErrorCode.Ok;
            return success;
        }

        /// <summary>
        /// SAve the active data to a file with the given filename and also set the file data, with the currently set active data
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="baseFile"></param>
        public bool SaveActiveToFile(string fileName, BaseFileDefinition baseFile)
        {
            var success = true;
            success = success && SetString(BaseAttributeName.SaveActiveDataToFile, fileName);
            // The definition message goes under FileData, as SaveTIActiveToFile also does.
            // Receivers must read the matching key.
            success = success && SetMessage(BaseAttributeName.FileData, baseFile.ToMessage());
            Command = KlvMessageCommandId.Set;
            ErrorState = ErrorCode.Ok;
            return success;
        }

        /// <summary>
        /// SAve the active data to a file with the given filename and also set the file data, with the currently set active data
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="baseFile"></param>
        public bool SaveTIActiveToFile(string fileName, BaseFileDefinition baseFile)
        {
            var success = true;
            success = success && SetString(BaseAttributeName.SaveActiveDataToFile, fileName);
            success = success && SetMessage(BaseAttributeName.FileData, baseFile.ToMessage());
            Command = KlvMessageCommandId.Set;
            ErrorState = ErrorCode.Ok;
            return success;
        }

        /// <summary>
        /// sets the file data for the active data 
        /// </summary>
        /// <param name="baseFile"></param>
        public bool SetFileData(BaseFileDefinition baseFile)
        {
            var success = true;
            success = success && SetMessage(BaseAttributeName.FileData, baseFile.ToMessage());
            Command = KlvMessageCommandId.Set;
            ErrorState = ErrorCode.Ok;
            return success;
        }

        /// <summary>
        /// sets the Active file data, from the current files data plus the originator details for the action
        /// </summary>
        /// <param name="baseFile"></param>
        /// <param name="originatorID"></param>
        public bool SetActiveData(BaseFileDefinition baseFile, int originatorID)
        {
            // The originator keys are written before the file data and their return values are
            // ignored; only the result of SetFileData is returned.
            this.SetInt32(BaseAttributeName.OriginatorID, originatorID);
            // FileActions.SetActiveData is 6, counted from NoAction = 0, so reordering FileActions
            // changes the value sent.
            this.SetInt32(BaseAttributeName.OriginatorAction, (int)FileActions.SetActiveData);
            return this.SetFileData(baseFile);
        }

        /// <summary>
        /// saves the file data to the projector file system with the given filename, after it has been added to the cache
        /// it will also set this file as active (original Filename is set as PhysicalPathString)
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileInfo"></param>
        public bool SaveAsActiveToFile(string fileName, BaseFileDefinition fileInfo)
        {
            var success = true;

            // The name is set on the file's own message, not on this encoder, so it overwrites the
            // FileName taken from fileInfo.
            var fileData = fileInfo.ToMessage();
            // If ToMessage returned null, this line throws instead of returning false.
            success = fileData.SetString(BaseAttributeName.FileName, fileName);
            if (success)
            {
                success = SetMessage(BaseAttributeName.FileData, fileData);
                // Add is used here, not Set, because the file is added and then becomes active.
                Command = KlvMessageCommandId.Add;
                ErrorState = ErrorCode.Ok;
            }

            return success;
        }

        /// <summary>
        /// starts the operation to copy a physcial file to the projector
        /// </summary>
        /// <param name="fileFullPath"></param>
        /// <param name="overwriteExistingFile"></param>
        public bool CopyFileToProjector(string fileFullPath, bool overwriteExistingFile)
        {
            var success = true;
            success = SetString(BaseAttributeName.FileName, fileFullPath);
            if (success)
            {
                // The flag is either Overwrite (64) or 0; no other bits are combined.
                success = SetByte(BaseAttributeName.FileOperationFlags, overwriteExistingFile ? Overwrite : (byte)0);
                if (success)
                {
                    Command = KlvMessageCommandId.Add;
                    ErrorState = ErrorCode.Ok;
                }
            }
            return success;
        }

        /// <summary>
        /// set a file as tp for TI style 
        /// </summary>
        /// <param name="fileFullPath"></param>
        /// <param name="Filename"></param>
        public bool CopyFileToTPC(string fileFullPath, string Filename)
        {
            var success = true;

            // The logical name goes under FileName and the source path under PhysicalPath, the
            // reverse of CopyFileToProjector, which puts the full path under FileName.
            success = SetString(BaseAttributeName.FileName, Filename);
            if (success)
            { 
                success = SetString(BaseAttributeName.PhysicalPath, fileFullPath);
                if (success)
                {
                    Command = KlvMessageCommandId.Add;
                    ErrorState = ErrorCode.Ok;
                }
            }
            return success;
        }

        /// <summary>
        /// remove a file from the cache
        /// </summary>
        /// <param name="fileName"></param>
        public bool DeleteFile(string fileName)
        {
            var success = true;
            
            success = SetString(BaseAttributeName.FileName, fileName);
            if (success)
            {
                Command = KlvMessageCommandId.Delete;
                ErrorState = ErrorCode.Ok;
            }

            return success;
        }

        /// <summary>
        /// clears the complete file list from the cache
        /// </summary>
        public bool DeleteFileList()
        {
            var success = true;
            // The presence of FileNameList under Delete selects the whole list rather than a
            // single named file.
            success = SetByte(BaseAttributeName.FileNameList, 0);
            if (success)
            {
                Command = KlvMessageCommandId.Delete;
                ErrorState = ErrorCode.Ok;
            }
            return success;
        }

        /// <summary>
        /// Sets the entire file list to cache
        /// </summary>
        /// <param name="fileList">List of all file headers to be inserted</param>
        public bool InsertFileList(BaseFileDefinition[] fileList)
        {
            // This method always returns true, whatever the individual SetMessage calls report.
            var success = true;
            ErrorState = ErrorCode.Ok;
            Command = KlvMessageCommandId.List;
            // Entries are keyed by array index 0..n-1, so the order of fileList is kept. An empty
            // array sends an empty nested message.
            var filesMsg = new KlvMessage {ErrorState = ErrorCode.Ok};
            // create the file messages
            for (var i = 0; i < fileList.Length; i++)
            {
                // A null entry in fileList throws here.
                filesMsg.SetMessage(i, fileList[i].ToMessage());
            }

            // set the file list
            SetMessage(BaseAttributeName.FileNameList, filesMsg);
            return success;
        }

        #region Base messages generation

        /// <summary>
        /// get the factory defined
        /// </summary>
        public IFileDefinitionFactory FileFactory { get { return m_FileDefineFactory; } }

        /// <summary>
        /// register a fily header factory class that will define the header structure
        /// </summary>
        /// <param name="fileDefineFactory">factory object to create fil eheaders</param>
        public void RegisterFileDefinitionFactory(IFileDefinitionFactory fileDefineFactory)
        {
            if (fileDefineFactory != null)
            {
                m_FileDefineFactory = fileDefineFactory;
            }
        }

        #endregion

        /// <summary>
        /// check for special file name used for built in images
        /// </summary>
        /// <param name="name">name to check</param>
        /// <returns>true if this is a built in name</returns>
        public static bool IsBuiltInName(string name)
        {
            // The comparison is exact and case-sensitive, so "direct" is not treated as built in.
            return name == "DIRECT" || name == "TESTPATTERN"; 
        }

        #endregion

        #region file header content

        /// <summary>
        /// base serializable class for file header details and access interface
        /// </summary>
        public class BaseFileDefinition
        {
            /// <summary>
            /// comparer ordering file definitions by ascending modified date
            /// </summary>
            /// <returns>data comparator object</returns>
            public static IComparer<BaseFileDefinition> DateAscendingComparer()
            {
                return new DateAscendingComparerHelper();
            }

            /// <summary>
            /// comparer helper class
            /// </summary>
            private class DateAscendingComparerHelper : IComparer<BaseFileDefinition>
            {
                /// <summary>
                /// compare the dates of the two inputs
                /// </summary>
                /// <param name="a">first object to compare</param>
                /// <param name="b">second object to compare</param>
                int IComparer<BaseFileDefinition>.Compare(BaseFileDefinition a, BaseFileDefinition b)
                {
                    var retVal = 0;
                    if (a.LastModified > b.LastModified)
                    {
                        retVal = 1;
                    }
                    else if (a.LastModified < b.LastModified)
                    {
                        retVal = -1;
                    }
                    return retVal;
                }
            }

            /// <summary>
            /// backing for timestamp
            /// </summary>
            private DateTime m_LastModified;

            /// <summary>
            /// default constructor for base header item
            /// </summary>
            /// <param name="inFileName">name of the file</param>
            /// <param name="readOnly">if header is read only</param>
            /// <param name="timeLastModified">universual timestamp</param>
            public BaseFileDefinition(string inFileName, bool readOnly, DateTime timeLastModified)
            {
                // DenullName throws on a null name. It also strips invalid characters, so the
                // stored name can differ from the one passed in; for example, "a:b\0xyz" becomes
                // "ab".
                FileName = DenullName(inFileName);
                ReadOnly = readOnly;
                LastModified = timeLastModified;
                // CacheKey 0 marks a header that has no unique cache key.
                CacheKey = 0; // no key
            }

            /// <summary>
            /// constructor to get this object from a message, caller must ensure the message is for a file definition
            /// or the results are undefined
            /// </summary>
            /// <param name="message">KlV message to reconstruct file definnition from</param>
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
            public BaseFileDefinition(KlvMessage message)
            {
                // This is a virtual call in a constructor, so a subclass override runs before the
                // subclass constructor body.
                FromMessage(message);
            }

            /// <summary>
            /// empty file definition
            /// </summary>
            public BaseFileDefinition()
            {
            }

            /// <summary>
            /// is this file and the object equal?
            /// </summary>
            /// <param name="fileToCompare"></param>
            public virtual bool IsSameContent(BaseFileDefinition fileToCompare)
            {
                var isSame = true;
                // Types must match exactly, so a subclass never matches its base, even with the
                // same name. A null argument throws.
                isSame = this.GetType() == fileToCompare.GetType();
                if (isSame)
                {
                    isSame = this.FileName == fileToCompare.FileName;
                }
                return isSame;
            }

            /// <summary>
            /// processs a message to create the file's header
            /// </summary>
            /// <param name="message">KLV message containing file headers</param>
            /// <returns>true if message could be parsed and all required elements found</returns>
            public virtual bool FromMessage(KlvMessage message)
            {
                var success = true;
                // FromMessage does not pass the name through DenullName, unlike the constructor.
                string fn = message.GetString(BaseAttributeName.FileName);
                FileName = fn;
                ReadOnly = false;
                if (message.KeyExists(BaseAttributeName.FileAttributes))
                {
                    var attr = message.GetByte(BaseAttributeName.FileAttributes);
                    // Only the exact value 5 means read only. Any other value, 32 included, means
                    // read/write.
                    if (attr == BaseConfigEncoder.ReadOnly)
                    {
                        ReadOnly = true;
                    }
                }
                if (message.KeyExists(BaseAttributeName.LastModifiedDate))
                {
                    LastModified = message.GetDateTime(BaseAttributeName.LastModifiedDate);
                }
                else
                {
                    // A message without a date gets the current UTC time, so two parses of the
                    // same message can differ.
                    LastModified = DateTime.UtcNow;
                }
                // The result is always true. Missing keys fall back to defaults instead of
                // failing.
                return success;
            }

            /// <summary>
            /// converts file headers to a message
            /// </summary>
            /// <returns>A KLV message containing all file headers</returns>
            public virtual KlvMessage ToMessage()
            {
                var message = new KlvMessage();
                if (!ToGivenMessage(message))
                {
                    message = null;
                }
                return message;
            }

            /// <summary>
            /// populates the given message with the file headers
            /// </summary>
            /// <param name="message">KLV msg to populate with headers</param>
            /// <returns>true if message could be populated with all headers</returns>
            public virtual bool ToGivenMessage(KlvMessage message)
            {
                var success = true;
                success = success && message.SetString(BaseAttributeName.FileName, FileName);

                byte fAttr = BaseConfigEncoder.ReadWrite;
                if (ReadOnly)
                {
                    fAttr = BaseConfigEncoder.ReadOnly;
                }

                success = success && message.SetByte(BaseAttributeName.FileAttributes, fAttr);
                success = success && message.SetDateTime(BaseAttributeName.LastModifiedDate, LastModified);
                // ErrorState is forced to Ok even when a Set call failed; the return value is the
                // only failure signal.
                message.ErrorState = ErrorCode.Ok;
                return success;
            }

            /// <summary>
            /// strips the end of a guaranteed NULL terminated string 
            /// to implement fixed length strings in C# using marshalling
            /// </summary>
            /// <param name="name">name to be cleaned</param>
            /// <returns>name cleaned for null and invalid file characters</returns>
            public static string DenullName(string name)
            {
                // Everything from the first NUL on is dropped, because fixed-length marshalled
                // strings pad with NULs.
                var index = name.IndexOf('\0');
                var filteredFilename = index >= 0 ? name.Substring(0, index) : name;
                var memo = new StringBuilder();
                // The invalid characters are those of the platform the code runs on, taken from
                // Path.GetInvalidFileNameChars.
                var badChars = new string(Path.GetInvalidFileNameChars());
                foreach (var c in filteredFilename)
                {
                    if (badChars.IndexOf(c) < 0)
                    {
                        memo.Append(c);
                    }
                }
                return memo.ToString();
            }

            /// <summary>
            /// name of the file
            /// </summary>
            public string FileName { get; set; }

            /// <summary>
            /// this file read only
            /// </summary>
            public bool ReadOnly { get; set; }

            /// <summary>
            /// last modified time stamp
            /// </summary>
            public DateTime LastModified { get { return m_LastModified; } set { m_LastModified = value; } }

            /// <summary>
            /// key to be used if this is a uniqe header in cache
            /// </summary>
            public int CacheKey { get; set; }
        };

        #endregion

        #region file factory

        /// <summary>
        /// factory class to create built in file types, provide defaults for files,
        /// map file ids to file types, create instance of the correct object etc
        /// </summary>
        private class BaseFileFactory : IFileDefinitionFactory
        {
            /// <summary>
            /// creat an object using the given parameters
            /// </summary>
            /// <param name="inFileName"></param>
            /// <param name="readOnly"></param>
            /// <param name="timeLastModified"></param>
            public virtual BaseConfigEncoder.BaseFileDefinition CreateFileDefinition(
                string inFileName, bool readOnly, DateTime timeLastModified)
            {
                return new BaseConfigEncoder.BaseFileDefinition(inFileName, readOnly, timeLastModified);
            }

            /// <summary>
            /// create an object from the given message
            /// </summary>
            /// <param name="message">message to build from</param>
            /// <returns>a file definition</returns>
            public virtual BaseConfigEncoder.BaseFileDefinition CreateFileDefinition(KlvMessage message)
            {
                return new BaseConfigEncoder.BaseFileDefinition(message);
            }

            /// <summary>
            /// create an empty file definition
            /// </summary>
            /// <returns>an empty file definition</returns>
            public virtual BaseConfigEncoder.BaseFileDefinition CreateFileDefinition()
            {
                return new BaseConfigEncoder.BaseFileDefinition();
            }

            /// <summary>
            /// create an array of file definitions of a given size
            /// </summary>
            /// <param name="arraySize">size of file definition array to return</param>
            /// <returns>an empty array of file definitions</returns>
            public BaseConfigEncoder.BaseFileDefinition[] CreateFileDefinitionArray(int arraySize)
            {
                // The array elements are null; callers must fill them.
                return new BaseConfigEncoder.BaseFileDefinition[arraySize];
            }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public BaseConfigEncoder Encoder { get; private set; }

            public BaseFileFactory(BaseConfigEncoder parent)
            {
                Encoder = parent;
            }
        };

        /// <summary>
        /// Lets a subclass make file definitions of its own derived type for parsing and list
        /// building.
        /// </summary>
        public interface IFileDefinitionFactory
        {
            /// <summary>
            /// create an object using the given parameters
            /// </summary>
            /// <param name="inFileName"></param>
            /// <param name="readOnly"></param>
            /// <param name="timeLastModified"></param>
            BaseConfigEncoder.BaseFileDefinition CreateFileDefinition( string inFileName, bool readOnly, DateTime timeLastModified);

            /// <summary>
            /// create an object from the given message
            /// </summary>
            /// <param name="message">message to build from</param>
            /// <returns>a file definition</returns>
            BaseConfigEncoder.BaseFileDefinition CreateFileDefinition(KlvMessage message);

            /// <summary>
            /// create an empty file definition
            /// </summary>
            /// <returns>an empty file definition</returns>
            BaseConfigEncoder.BaseFileDefinition CreateFileDefinition();

            /// <summary>
            /// create an array of file definitions of a given size
            /// </summary>
            /// <param name="arraySize">size of file definition array to return</param>
            /// <returns>an empty array of file definitions</returns>
            BaseConfigEncoder.BaseFileDefinition[] CreateFileDefinitionArray(int arraySize);
        }

        #endregion

        /// <summary>
        /// Action codes sent under OriginatorAction. The values are implicit and sequential from 0,
        /// so new entries belong at the end.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
        public enum FileActions
        {
            NoAction = 0,
            GetFileList,
            GetDetailedFileList,
            GetActiveFileAndData,
            SetActiveFile,
            SaveActiveDataToFile,
            SetActiveData,
            SaveAsActiveDataToFile,
            AddFile, 
            GetFile, 
            DeleteFile,
            CopyFile,
            RenameFile,
        };

        /// <summary>
        /// These keys reuse the numbers from BaseFileEncoder.FileHandlerAttributes, so the two
        /// enums must stay aligned.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
        [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.Configuration)]
        public enum FileCacheKeys
        {
            [CacheDataTypeAttribute(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            FileCount = (int)BaseFileEncoder.FileHandlerAttributes.FirstCount,
            [CacheDataTypeAttribute(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            ActiveFileIndex = (int)BaseFileEncoder.FileHandlerAttributes.ActiveFileIndex,
            [CacheDataTypeAttribute(typeof(KlvMessage), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            FirstFile = (int)BaseFileEncoder.FileHandlerAttributes.FirstFile,
        };        

        private IFileDefinitionFactory m_FileDefineFactory;
    };

    #endregion

    #region Payload Type
    public class KlvPayload
    {
    }
    #endregion

    #region StringType
    public class asciistring
    {
    }
    #endregion
}
