using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Handlers
{
    /// <summary>
    /// Holds constants that are used when setting or checking message settings for each message
    /// </summary>
    public abstract class BaseHandler
    {
        #region Message handlers

        /// <summary>
        /// Add message to the cache
        /// </summary>
        /// <param name="Message">The message to add</param>
        protected abstract void Add(KlvMessage message);

        /// <summary>
        /// Remove message to the cache
        /// </summary>
        /// <param name="Message">The message to remove</param>
        protected abstract void Delete(KlvMessage message);

        /// <summary>
        /// Retrieve value from table
        /// </summary>
        /// <param name="Message">The message to get the value(s) from</param>
        protected abstract void Get(KlvMessage message);

        /// <summary>
        /// Retrieve list of values from table
        /// </summary>
        /// <param name="Message">The message to get the value(s) from</param>
        protected abstract void List(KlvMessage message);

        /// <summary>
        /// Set value into table
        /// </summary>
        /// <param name="Message">The message to setthe value(s) in</param>
        protected abstract void Set(KlvMessage message);

        /// <summary>
        /// Update message to table
        /// </summary>
        /// <param name="Message">The message to update the value(s) in</param>
        protected abstract void Update(KlvMessage message);

        /// <summary>
        /// Handle a message when it has an error code set
        /// </summary>
        /// <param name="Message">The message to act on</param>
        protected abstract void HandleError(KlvMessage message);
        #endregion

        #region Constructors and destructors
        /// <summary>
        /// Start up
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// Shut down
        /// </summary>
        public abstract void Shutdown();

        /// <summary>
        /// Get a list of enumerations that this handler uses
        /// </summary>
        /// <returns>a list of enumerations</returns>
        protected abstract IList<Type> GetEnumAttributes();
        #endregion

        #region Constructors and destructors
        /// <summary>
        /// Cache to store client data in
        /// </summary>
        private DataStore m_cache;

        /// <summary>
        /// Cache to store client data in
        /// </summary>
        protected DataStore Cache
        {
            // Set by the constructors; subclasses may replace it, so SaveDataToDisk would fail if
            // it were left null.
            get { return m_cache; }
            set { m_cache = value; }
        }

        /// <summary>
        /// Client ID that this handler is serving
        /// </summary>
        public int ClientID { get; set; }
        #endregion
        #region Constructors and destructors

        /// <summary>
        /// Delete the data cache file for this handler
        /// </summary>
        public void DeleteDataCacheFile()
        {
            if (m_cache != null)
            {
                m_cache.DeleteCacheFiles();
            }
        }
        public void SaveDataToDisk()
        {
            // Unlike DeleteDataCacheFile, this has no null check and throws when the cache is
            // null.
            m_cache.SaveDataToDisk();
        }

        protected BaseHandler()
        {
            // Name is the runtime type name, so each handler class gets its own cache store; two
            // instances of the same class share that name.
            Cache = new DataStore(Name);
        }

        protected BaseHandler(bool saveCacheToDisk)
        {
            Cache = new DataStore(Name, saveCacheToDisk);
        }
        #endregion
        #region Constructors and destructors

        /// <summary>
        /// The name (client number + handler) that is associated with this handler
        /// </summary>
        public string Name
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// each handler can implement this method if it wants to be notified when the PIB connection is established
        /// </summary>
        public virtual void PIBConnectionEstablished() { }
        /// <summary>
        /// each handler can implement this method if it wants to be notified when the PIB connection is lost
        /// </summary>
        public virtual void PIBConnectionLost() { }

        /// <summary>
        /// each handler can implement this method if it wants to be notified when the Router connection is established
        /// </summary>
        public virtual void RouterConnectionEstablished() { }
        /// <summary>
        /// each handler can implement this method if it wants to be notified when the Router connection is lost
        /// </summary>
        public virtual void RouterConnectionLost() { }

        /// <summary>
        /// each handler can implement this method if it wants to be notified when the ICP connection is established
        /// </summary>
        public virtual void ICPConnectionEstablished() { }

        /// <summary>
        /// Each handler can implement this method if it wants to be notified when the Enigma connection is established
        /// </summary>
        public virtual void EnigmaConnectionEstablished() { }

        /// <summary>
        /// Process the given message
        /// </summary>
        /// <param name="message"></param>
        public virtual void Process(KlvMessage message)
        {
            // Routes by command; any command not listed gets GenericError set before HandleError,
            // so handlers can read the error state.
            switch (message.Command)
            {
                case KlvMessageCommandId.Add:
                    Add(message);
                    break;
                case KlvMessageCommandId.Delete:
                    Delete(message);
                    break;
                case KlvMessageCommandId.Get:
                    Get(message);
                    break;
                case KlvMessageCommandId.List:
                    List(message);
                    break;
                case KlvMessageCommandId.Set:
                    Set(message);
                    break;
                case KlvMessageCommandId.Update:
                    Update(message);
                    break;
                default:
                    {
                        message.ErrorState = BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.GenericError;
                        // handle error
                        HandleError(message);
                    }
                    break;
            }
        }
        #endregion

        #region Debug
        /// <summary>
        /// only call debug method if condition of WantToShowDumpMessages is not implemented or returns true
        /// </summary>
        private static Dictionary<Type, bool>               RememberWantToShowDumpMessages = new Dictionary<Type,bool> ();

        /// <summary>
        /// override to control the output (to the debug window)
        /// </summary>
        /// <param name="message">The message being dumped</param>
        /// <param name="title">The title to print as an identifier</param>
        [Conditional("DEBUG")]
        protected void DumpMessage(KlvMessage message, string title)
        {
            // Debug builds only: the whole method and its calls are removed unless DEBUG is
            // defined.
            bool              bWantToShowDumpMessages = true;
            if (RememberWantToShowDumpMessages.ContainsKey (GetType ()))
            {
                bWantToShowDumpMessages = RememberWantToShowDumpMessages[GetType ()];
            }
            else
            {
                bWantToShowDumpMessages = WantToShowDumpMessages ();
                RememberWantToShowDumpMessages.Add(GetType (), bWantToShowDumpMessages);
            }
            if (bWantToShowDumpMessages)
            {
                IList<Type>     enumList = GetEnumAttributes ();
                StringBuilder   dumpMsg = new StringBuilder ();
                // Each key is written as "Name/number," when an enum value matches it, otherwise
                // as "number,". The first enum in GetEnumAttributes order wins, so a key shared by
                // two enums takes the name from the first.
                foreach (int key in message.GetMessageKeys ())
                {
                    bool        bFoundEnum = false;
                    string      keyName = string.Empty;

                    if (enumList != null)
                    {
                        foreach (Type t in enumList)
                        {
                            if (t.IsEnum)
                            {
                                foreach (Enum e in Enum.GetValues(t))
                                {
                                    // Enum values are compared through Int32, so byte-backed enums
                                    // match keys as well.
                                    int result = Convert.ToInt32(e, CultureInfo.InvariantCulture);
                                    if (result == key)
                                    {
                                        keyName = e.ToString ();
                                        dumpMsg.Append (keyName + "/");
                                        bFoundEnum = true;
                                        break;
                                    }
                                }

                                if (bFoundEnum)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    dumpMsg.Append (key.ToString (CultureInfo.InvariantCulture) + ",");
                }
            }
        }

        /// <summary>
        /// optionally implemented routine per handler to control the print of Message Dumps to the output debug window
        /// </summary>
        /// <returns></returns>
        protected virtual bool WantToShowDumpMessages()
        {
            return false;
        }
        #endregion

        #region SuspendCacheWrite
        /// <summary>
        /// Shortcut that suspends writes to this handler's own cache, taking it from the handler
        /// instead of needing the DataStore itself.
        /// </summary>
        protected class SuspendCacheWrite : DataStore.SuspendCacheWrite
        {
            public SuspendCacheWrite(BaseHandler handler)
                : base(handler.Cache)
            {
            }

            public SuspendCacheWrite(BaseHandler handler, bool raiseOnUpdatedEvent)
                : base(handler.Cache, raiseOnUpdatedEvent)
            {
            }
        }
        #endregion
    }
}
