namespace BrimstoneCore.Handlers
{
   using System;
   using System.Collections.Generic;

   using Messaging;
   using Encoders;

   /// <summary>
   /// Handles the stored-file element: file records are cached under keys from 1025 (FirstFile) up
   /// to 1025 + MaxItems - 1, and the active file is kept as an index into that range.
   /// </summary>
   public class BaseFileHandler : BaseHandler
   {
      #region Fields
      /// <summary>
      /// Default capacity of 200 gives cache keys 1025 through 1224.
      /// </summary>
      private int m_MaxItems = 200;
      #endregion

      #region Properties
      protected Int32 MaxItems
      {
         get { return m_MaxItems; }
         set { m_MaxItems = value; }
      }
      #endregion

      #region Public Methods

      public override void Initialize()

      {
      }

      public override void Shutdown()
      {
      }

      #endregion

      #region Private Methods

      protected override IList<Type> GetEnumAttributes()
      {
         return null;
      }

      /// <summary>
      /// The KeyExists results are discarded, so a Get request changes no state here.
      /// </summary>
      protected override void Get(KlvMessage message)
      {
         message.KeyExists(BaseFileEncoder.FileHandlerAttributes.AllFileData);
         message.KeyExists(BaseFileEncoder.FileHandlerAttributes.FileData);
         message.KeyExists(BaseFileEncoder.FileHandlerAttributes.ActiveFileName);
      }

      /// <summary>
      /// File data is cached only when its file name is already found in the cache; the file
      /// record replaces the one stored under that index.
      /// </summary>
      protected override void Update(KlvMessage message)
      {
         if (message.KeyExists(BaseFileEncoder.FileHandlerAttributes.FileData)) {
         KlvMessage fileData = message.GetMessage(BaseFileEncoder.FileHandlerAttributes.FileData);
         Int32 index = GetFileIndex(fileData.GetString(BaseFileEncoder.FileAttributes.Filename));
         if (index != -1) {
            Cache.Add(index, fileData.ToBytes());
             }
         }

         // Runs after the file-data step, so a message carrying both keys can name a file it has
         // just stored.
         if (message.KeyExists(BaseFileEncoder.FileHandlerAttributes.ActiveFileName)) {
         String filename = message.GetString(BaseFileEncoder.FileHandlerAttributes.ActiveFileName);
         SetActiveFile(filename);
         }

      }

      /// <summary>
      /// Returns false and leaves the stored active index unchanged when the name is not found.
      /// </summary>
      private Boolean SetActiveFile(String filename)
      {
         Boolean result = false;
         Int32 index = GetFileIndex(filename);
         if (index != -1) {
            Cache.AddInt32(BaseFileEncoder.FileHandlerAttributes.ActiveFileIndex, index);
            result = true;
         }
      
         return result;
      }

      /// <summary>
      /// Scans every cache key in the file range and returns -1 when no entry matches.
      /// </summary>
      private Int32 GetFileIndex(String filename)
    {
      Int32 index = -1;
      // Files start at FirstFile, past the count and active index keys, so with MaxItems 200 the
      // loop visits keys 1025 to 1224.
      for (Int32 c = 1025; c < MaxItems + 1025; c++) {
         if (Cache.Exists(c)) {
            KlvMessage fileData = KlvMessage.FromBytes(Cache.Get(c));
            // Name comparison is ordinal and case-sensitive.
            if (fileData.GetString(BaseFileEncoder.FileAttributes.Filename).Equals(filename)) {
               index = c;
            }
         }
      }
      return index;
    }

      protected override void Set(KlvMessage message)

      {
      }

      protected override void Add(KlvMessage message)
      {
      }

      protected override void Delete(KlvMessage message)
      {
      }

      protected override void List(KlvMessage message)
      {
      }

      protected override void HandleError(KlvMessage message)
      {
      }

      #endregion

   }
}
