/*
 * Keeps a per-handler key/value cache in an ADO.NET DataSet and persists it as XML with an inline
 * schema. The DataSet holds two tables: one named after the handler, with int keys and byte[]
 * values, and an Info table of metadata rows. Keys arrive as ints, as enums converted to their
 * integer value, or as strings hashed with Hash.SimpleHash. Adds and removes start a one-shot
 * timer, and when it fires the whole DataSet is written to a main file and two backups, then
 * Updated is raised. Restore reads the first of those files that loads, and a SuspendCacheWrite
 * scope can hold back timed saves while a batch of changes is made.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.IO;
using System.Timers;
using System.Xml;
using Common.Crypto;
using BrimstoneCore.Properties;
using Common;
using Common.Logging;
using System.Threading;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Handlers
{
    /// <summary>
    /// Implements IDisposable so that a timed save still counting down is flushed on dispose, and
    /// ICloneable to produce a copy whose tables are detached from this instance.
    /// </summary>
    public class DataStore : IDisposable, ICloneable
    {
        /// <summary>
        /// Only the member names are used, through ToString(), as the string keys of Info rows; the
        /// numeric values are never stored.
        /// </summary>
        private enum InfoKey
        {     
            Type = 0,
            HandlerName = 1,
            HandlerVersion = 2,
            SchemaVersion = 3,
            ControllerVersion = 4,
        }

        /// <summary>
        /// Meant for a using block. Construction increments the store's suspend count. Dispose
        /// decrements it, then writes all three files at once and optionally raises Updated.
        /// </summary>
        public class SuspendCacheWrite : IDisposable
        {
            private Boolean m_RaiseEvent = false;
            private DataStore m_DataStore = null;

            /// <summary>
            /// This overload always raises Updated when the scope ends.
            /// </summary>
            public SuspendCacheWrite(DataStore dataStore)
            {
                m_DataStore = dataStore;
                m_RaiseEvent = true;
                dataStore.SuspendSavingCache = true;
            }
            public SuspendCacheWrite(DataStore dataStore, bool raiseOnUpdatedEvent)
            {
                m_DataStore = dataStore;
                m_RaiseEvent = raiseOnUpdatedEvent;
                dataStore.SuspendSavingCache = true;
            }
            #region IDisposable Members
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            /// <summary>
            /// Clearing m_DataStore at the end makes a second Dispose do nothing, so the counter is
            /// not decremented twice and no second save happens.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (m_DataStore != null)
                    {
                        m_DataStore.SuspendSavingCache = false;
                        // Save does not look at the suspend count, so an inner nested scope also
                        // writes the files when it ends, even while an outer scope is still open.
                        m_DataStore.Save(m_DataStore.handlerFileName, m_DataStore.handlerFileNameBackup, m_DataStore.handlerFileNameBackup2);
                        if (m_RaiseEvent)
                        {
                            m_DataStore.OnUpdated(EventArgs.Empty);
                        }
                        m_DataStore = null;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// The DataSet name is also recorded as the Info "Type" row. The version below is written
        /// as both HandlerVersion and SchemaVersion, and Restore treats anything lower as outdated.
        /// </summary>
        private const string dataSetName = "DataStore";
        private static readonly decimal dataSetVersion = 0.1M;

        /// <summary>
        /// Column ordinals; they match the order in which CreateTables adds the key and value
        /// columns.
        /// </summary>
        private const int keyColumn = 0;
        private const int valueColumn = 1;

        /// <summary>
        /// blocker guards access to dataTable and m_DataSet. m_FileWriteBlocker serializes whole
        /// saves so two saves never write the files at the same time.
        /// </summary>
        private object blocker = new object();
        private object m_FileWriteBlocker = new object();
        /// <summary>
        /// Milliseconds between the first unsaved change and the timed write.
        /// </summary>
        private const double DefaultSaveInterval = 3500;

        // FILE_FLAG_NO_BUFFERING, which has no named FileOptions member
        private const FileOptions FileFlagNoBuffering = (FileOptions)0x20000000;

        const string InfoTableName = "Info";

        /// <summary>
        /// A relative folder name; the constructor replaces it with an absolute path under the
        /// current directory.
        /// </summary>
        string basePathname = "DataStore";

        /// <summary>
        /// Static and shared by every instance. The first constructor fills it from the drive's
        /// sector size, and WriteDataStoreNoCache rounds file lengths up to a multiple of it.
        /// </summary>
        private static int m_BytesPerSector = 0;

        private EventHandler m_Updated;

        public event EventHandler Updated
        {
            // Synchronized on instance accessors locks on this instance, so concurrent subscribe
            // and unsubscribe calls do not lose each other's delegates.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_Updated += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_Updated -= value;
            }
        }

        /// <summary>
        /// Copies the delegate into a local first, so an unsubscribe racing between the null check
        /// and the call cannot leave a null to invoke. Handlers run on the caller's thread, which
        /// for timed saves is the timer's thread.
        /// </summary>
        protected virtual void OnUpdated(EventArgs args)
        {
            EventHandler handler = m_Updated;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private Boolean m_SaveToDisk = true;
        /// <summary>
        /// Exposes the same static lock that SaveDataToDisk takes while Interrogating is set, so
        /// outside code can keep saves out of a critical section.
        /// </summary>
        public static object DataStoreLock { get { return m_InterrogatorLock; } }

        public static string DataSetName { get { return dataSetName; } }
        private DataSet m_DataSet = null; 

        private List<int> m_ExclusionList = new List<int>();
        private DataTable dataTable = null;
        private DataTable m_InfoTable = null;

        private string handlerFileName;
        private string handlerFileNameBackup;
        private string handlerFileNameBackup2;

        private static object m_InterrogatorLock = new object();
        /// <summary>
        /// Shared by all instances and read by SaveDataToDisk each time it runs; the flag itself is
        /// not locked.
        /// </summary>
        private static bool m_InterrogationInProgress = false; 

        public static bool Interrogating
        {
            set { m_InterrogationInProgress = value; }
            get { return m_InterrogationInProgress; }
        }

        private System.Timers.Timer m_SaveTimer = null;

        /// <summary>
        /// Set to 0.1 at construction. RestoreFile overwrites it with the Info SchemaVersion, or
        /// with 0.0 when that row is missing or is not a decimal.
        /// </summary>
        public decimal Version { get; private set; }

        /// <summary>
        /// Interval in milliseconds. It reads NaN, and setting it does nothing, when the store was
        /// built with saveToDisk false, because no timer exists then.
        /// </summary>
        public double SaveInterval
        {
            get 
            {
                if (m_SaveTimer != null)
                {
                    return m_SaveTimer.Interval;
                }
                else
                    return double.NaN; 
            }
            set 
            {
                if (m_SaveTimer != null)
                {
                    m_SaveTimer.Interval = value; 
                }
            }
        }
        /// <summary>
        /// Returns a copy taken under the list lock, so changes to the result do not affect the
        /// store.
        /// </summary>
        public IList<int> ExclusionList
        {
            get
            {
                IList<int> exclusions;
                lock (m_ExclusionList)
                {
                    exclusions = new List<int>(m_ExclusionList);;
                }
            return exclusions;
            }
        } 
        public void ClearExclusionList()
        {
            lock (m_ExclusionList)
            {
                m_ExclusionList.Clear();
            }
        }

        /// <summary>
        /// Keys in this list are still stored and included in any later save; they only stop Add
        /// and Remove from starting the save timer. A null range is ignored and duplicates are
        /// kept.
        /// </summary>
        public void AddExclusionRange(IEnumerable<int> range)
        {
            if (range != null)
            {
                lock(m_ExclusionList)
                {
                    m_ExclusionList.AddRange(range);
                }
            }
        } 
       
        /// <summary>
        /// The string is reduced to an int by Hash.SimpleHash, so two strings that hash alike share
        /// one row.
        /// </summary>
        public bool Add(string key, byte[] value)
        {
            return Add(Hash.SimpleHash(key), value);
        }

        /// <summary>
        /// When the stored bytes already equal the new ones, this returns true without touching the
        /// row or the timer. Otherwise it updates an existing row or appends a new one. A null
        /// value stores nothing and returns false.
        /// </summary>
        public bool Add(int key, byte[] value)
        {
            bool result = false, unchanged = false;

            if (value != null)
            {
                // Exists and Get each take blocker on their own, so this comparison runs outside
                // the lock held for the write below.
                if (Exists(key))
                {
                    // added code to allow setting of key to same value 
                    byte[] compare = Get(key);
                    if (ByteBuilder.ArraysCompareEqual(value, compare))
                    {
                        result = true;
                        unchanged = true;
                    }
                }
            }

            if (value != null && !unchanged)
            {
                DataRow row;
                lock (blocker)
                {
                    // Set does no locking of its own and relies on blocker being held here. It
                    // returns false when no row has the key, and then a new row is appended; the
                    // primary key rejects a second row with the same key.
                    result = Set(key, value);

                    if (result == false)
                    {
                        row = dataTable.NewRow();
                        row[keyColumn] = key;
                        row[valueColumn] = value;
                        dataTable.Rows.Add(row);
                        result = true;
                    }
                }
            }

            // The timer has AutoReset off, so changes made within one interval share one write.
            // Example: Adds at 0 s, 1 s and 2 s; the first starts the timer, the others find it
            // enabled, and a single save runs at 3.5 s.
            if ((m_ExclusionList.Contains(key) == false) && (!unchanged) && (m_SaveTimer != null) && (m_SaveTimer.Enabled == false) && (SuspendSavingCache == false))
            {
                m_SaveTimer.Start();
            }
            return result;
        }
        /// <summary>
        /// Convert.ToInt32 yields the enum's underlying value, so members of different enum types
        /// with equal values address the same row.
        /// </summary>
        public bool Add(Enum key, byte[] value)
        {
            return Add(Convert.ToInt32(key, CultureInfo.InvariantCulture), value);
        }

        /// <summary>
        /// The typed adders encode with BitConverter in the machine's byte order. A bool becomes a
        /// single byte of 1 or 0, which GetBool reads back.
        /// </summary>
        public bool AddBool(Enum key, bool value)
        {
            return Add(key, BitConverter.GetBytes(value));
        }

        public bool AddByte(Enum key, byte value)
        {
            return Add(key, new byte[] { value });
        }

        public bool AddInt32(Enum key, int value)
        {
            return Add(key, BitConverter.GetBytes(value));
        }

        public bool AddInt64(Enum key, long value)
        {
            return Add(key, BitConverter.GetBytes(value));
        }

        public bool AddFloat(Enum key, float value)
        {
            return Add(key, BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Encoding.Unicode stores UTF-16 little-endian; a null string makes GetBytes throw
        /// ArgumentNullException.
        /// </summary>
        public bool AddString(Enum key, string value)
        {
            return Add(key, Encoding.Unicode.GetBytes(value));
        }

        /// <summary>
        /// Empties only the handler table; the Info rows remain. It does not start the save timer,
        /// takes no lock, and always returns true.
        /// </summary>
        public bool Clear()
        {
            bool removed = false;

            dataTable.Clear();
            removed = true;

            return removed;
        }

        public byte[] Get(string key)
        {
            return Get(Hash.SimpleHash(key)); 
        }

        /// <summary>
        /// The filter is a string literal compared against the int key column, for example
        /// "key='42'". A missing key throws InvalidOperationException with a resource message built
        /// from the key, the filter and the row count. A found row cannot hold DBNull because the
        /// value column forbids it.
        /// </summary>
        public byte[] Get(int key)
        {
            DataRow[] rows; 
            byte[] data = null;
            string select = string.Format(CultureInfo.InvariantCulture, "key='{0}'", key);

            lock (blocker) 
            {
                rows = dataTable.Select(select);

                if (rows.Length > 0)
                {
                    data = (Byte[])rows[0][valueColumn];
                }
            }

            if (data == null)
            {
                string message = string.Format(CultureInfo.InvariantCulture, Resources.DataStore_KeyNotFound, key, select, rows.Length, 1);
                throw new InvalidOperationException(message);
            }

            return data; 
        }

        public byte[] Get(Enum key)
        {
            return Get(Convert.ToInt32(key, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Deserializes the entire stored byte array, from offset 0, as the payload of a new
        /// KlvMessage; a missing key throws from Get before any message work.
        /// </summary>
        public KlvMessage GetMessage(Enum key) 
        {
            var message = new KlvMessage();
            
            var data = Get(key);
            message.DeserializePayload(data, 0, data.Length);
            
            return message;
        }

        /// <summary>
        /// Returns the first byte; an empty stored array throws InvalidOperationException with no
        /// message.
        /// </summary>
        public byte GetByte(int key)
        {
            byte[] bytes = Get(key);
            if (bytes.Length > 0)
            {
                return bytes[0];
            }
            else
                throw new InvalidOperationException();
        }

        public byte GetByte(Enum key)
        {
            return GetByte(Convert.ToInt32(key, CultureInfo.InvariantCulture));
        }

        public bool GetBool(Enum key)
        {
            return GetBool(Convert.ToInt32(key, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Any non-zero first byte reads as true, and an empty array throws.
        /// </summary>
        public bool GetBool(int key)
        {
            byte[] bytes = Get(key);

            if (bytes.Length > 0) 
            {
                if (bytes[0] == 0) 
                {
                    return false; 
                }
                else
                {
                    return true; 
                }
            }
            else
                throw new InvalidOperationException();
        }

        public string GetString(Enum key)
        {
            byte[] bytes = Get(key);
            return Encoding.Unicode.GetString(bytes);
        }

        /// <summary>
        /// Reads the first four bytes; a shorter array makes BitConverter throw ArgumentException.
        /// </summary>
        public int GetInt32(Enum key)
        {
            byte[] bytes = Get(key);

            return BitConverter.ToInt32(bytes, 0);
        }

        /// <summary>
        /// Caller must hold blocker. Only the first matching row is changed, and the primary key
        /// allows at most one.
        /// </summary>
        private bool Set(int key, byte[] value)
        {
            bool updated = false; 
            string select = string.Format(CultureInfo.InvariantCulture, "key='{0}'", key); ;
            DataRow[] rows = dataTable.Select(select);

            if (rows.Length > 0)
            {
                rows[0][valueColumn] = value; 
                updated = true;
            }

            return updated;
        }

        public bool Exists(string key)
        {
            return Exists(Hash.SimpleHash(key)); 
        }
        /// <summary>
        /// Only the Select runs under the lock, so the answer can be out of date by the time the
        /// caller acts on it.
        /// </summary>
        public bool Exists(int key)
        {
            bool found = false; 
            string select = string.Format(CultureInfo.InvariantCulture, "key='{0}'", key);
            DataRow[] rows;

            lock (blocker) 
            {
                rows = dataTable.Select(select);
            }

            if (rows != null && rows.Length > 0)
            {
                found = true;
            }

            return found;
        }

        public bool Exists(Enum key)
        {
            return Exists(Convert.ToInt32(key, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Builds a fresh list under the lock and wraps it read-only, so later adds and removes are
        /// not reflected in it. No sort is given to Select.
        /// </summary>
        public IList<int> Keys
        {
            get
            {
                DataRow[] rows;
                System.Collections.Generic.List<int> keys;
                IList<int> readOnlyKeys; 

                lock (blocker)
                {
                    rows = dataTable.Select();
                    keys = new List<int>(rows.Length);
                    for (int index = 0; index < rows.Length; index++)
                    {
                        keys.Add((int)rows[index][keyColumn]);
                    }

                    readOnlyKeys = keys.AsReadOnly();
                }
                return readOnlyKeys;
            }
        }

        public bool Remove(string key)
        {
            return Remove(Hash.SimpleHash(key)); 
        }

        public bool Remove(Enum key)
        {
            return Remove(Convert.ToInt32(key, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Returns false when no row had the key. Starting the timer does not depend on whether
        /// anything was removed.
        /// </summary>
        public bool Remove(int key)
        {
            bool removed = false;
            string select = string.Format(CultureInfo.InvariantCulture, "key='{0}'", key);
            DataRow[] rows;

            lock (blocker)
            {
                rows = dataTable.Select(select);
                foreach (DataRow row in rows)
                {
                    dataTable.Rows.Remove(row);
                    removed = true;
                }
            }

            if (( m_ExclusionList.Contains(key) == false) && (m_SaveTimer != null) && (m_SaveTimer.Enabled == false) && (SuspendSavingCache == false))
            {
                m_SaveTimer.Start();
            }
            return removed;
        }

        /// <summary>
        /// Checks only the main file, not the two backups.
        /// </summary>
        public Boolean PersistentStoreExists
        {
            get
            {
                FileInfo fileInfo = new FileInfo(handlerFileName);
                return fileInfo.Exists;
            }
            
        }

        public string HandlerName { get; private set; }

        /// <summary>
        /// Fixes the DataSet locale to the invariant culture, so comparisons and filter expressions
        /// do not vary with machine settings.
        /// </summary>
        private static DataSet CreateDataSet(string dataSetName)
        {
            return new DataSet(dataSetName) { Locale = CultureInfo.InvariantCulture };
        }

        /// <summary>
        /// Writes the document to a temporary file, loads it through RestoreFile into a new store,
        /// and deletes the file. The store saves to disk by default, so its folder and timer are
        /// created. If the load fails, the store keeps its empty tables.
        /// </summary>
        public static DataStore CreateDataStoreWithDoc(String handlerName, XmlDocument doc)
        {
            //Serialize xml to a local path
            String tempFilename = System.IO.Path.GetTempFileName();
            using (XmlWriter writter = XmlWriter.Create(tempFilename))
            {
                doc.WriteContentTo(writter);
            }

            DataStore newDataStore = new DataStore(handlerName);//new DataStore for each handler
            newDataStore.RestoreFile(tempFilename);
            System.IO.File.Delete(tempFilename);
            return newDataStore;
        }
        /// <summary>
        /// Reads into a new DataSet and swaps it in only if it has at least one table. It prefers
        /// the table named after the handler and otherwise takes the first table. A missing file is
        /// logged as an error. IO and XML errors are logged as warnings, and any other exception
        /// propagates. The finally block disposes a DataSet that was not adopted.
        /// </summary>
        private bool RestoreFile(String fileName)
        {
            bool restored = false; 
            DataSet ds = CreateDataSet(dataSetName);

            try
            {
                if (System.IO.File.Exists(fileName))
                {
                    lock (blocker)
                    {
                        ds.ReadXml(fileName, XmlReadMode.ReadSchema);
                        if (ds.Tables.Count > 0)
                        {
                            // The current DataSet is disposed before its replacement is installed.
                            // From here on, dataTable, m_InfoTable and m_DataSet all refer to the
                            // loaded data.
                            m_DataSet.Dispose();

                            if (ds.Tables.Contains(HandlerName))
                            {
                                dataTable = ds.Tables[HandlerName];
                            }
                            else
                            {
                                dataTable = ds.Tables[0];
                            }

                            // Reset first, so a file without an Info table or without a
                            // SchemaVersion row loads with version 0.0, which Restore then treats
                            // as outdated.
                            Version = 0.0M;
                            m_InfoTable = ds.Tables[InfoTableName];
                            if (m_InfoTable != null)
                            {
                                String select_dbVersion = "key='" + InfoKey.SchemaVersion.ToString() + "'";
                                DataRow[] foundData = m_InfoTable.Select(select_dbVersion);
                                if (foundData.Length > 0)
                                {
                                    try
                                    {
                                        // Only a boxed decimal unboxes; any other stored type
                                        // raises InvalidCastException and falls back to 0.0.
                                        decimal dbVersion = (decimal)foundData[0][1];
                                        Version = dbVersion;
                                    }
                                    catch (InvalidCastException)
                                    {
                                        Version = 0.0M;
                                    }

                                }
                            }

                            m_DataSet = ds;
                            restored = true;
                        }
                    }
                }
                else
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, "Unable to find data cache file [" + fileName + "]");
                }
            }
            catch (System.IO.IOException e)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Warning, "Unable to restore data cache file (" + fileName + ") [" + e.Message + "]");
            }
            catch (System.Xml.XmlException e)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Warning, "Unable to restore data cache file (" + fileName + ") [" + e.Message + "]");
            }
            finally
            {
                if (ds != null && !restored)
                {
                    ds.Dispose();
                    ds = null; 
                }
            }

            return restored; 
        }

        /// <summary>
        /// Tries the main file, then the first backup, then the second; the first one that loads
        /// wins. Data below version 0.1 is dropped: all three files are deleted, the tables are
        /// rebuilt empty with fresh Info rows, and false is returned. Example: a file with no
        /// SchemaVersion row loads as 0.0, which is below 0.1, so it is discarded.
        /// </summary>
        public bool Restore()
        {
            bool restored = false; 
            restored = RestoreFile(handlerFileName);

            if (!restored)
            {
                restored = RestoreFile(handlerFileNameBackup);
            }

            if (!restored)
            {
                restored = RestoreFile(handlerFileNameBackup2);
            }

            if (!restored)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, string.Format(CultureInfo.InvariantCulture, "Unable to restore data cache file ({0}) or backup [{1}] or backup [{2}]", handlerFileName, handlerFileNameBackup, handlerFileNameBackup2));
            }
            else if (Version < 0.1M)
            {
                //previous versions doesn't set the SchemaVersion tag
                EngineeringLog.LogEvent(LogManager.Severity.Info, "Data cache version is outdated, cache version: " + Version + ", expected version: " + dataSetVersion + " on " + handlerFileName);

                restored = false;
                File.Delete(handlerFileName);
                File.Delete(handlerFileNameBackup);
                File.Delete(handlerFileNameBackup2);

                // remove all the data from the datatable after deleting persistent store.
                if (dataTable != null)
                {
                    dataTable.Clear();
                }
                if (m_InfoTable != null)
                {
                    m_InfoTable.Clear();
                }

                // The tables must be removed before CreateTables runs, because adding a table
                // whose name already exists in the collection throws DuplicateNameException.
                while (m_DataSet.Tables.Count > 0)
                {
                    m_DataSet.Tables.RemoveAt(0);
                }

                CreateTables();
            }

            return restored; 
        }

        /// <summary>
        /// Pads the stream with zeros up to whole sectors, as unbuffered writes require. Example:
        /// 1000 bytes with 512-byte sectors gives remainder 488 and one sector, rounded up to two,
        /// so the length becomes 1024. The same bytes go to the three files in order, with a 100 ms
        /// pause between them. An IOException is logged with the failing path and returns false,
        /// leaving the later files unwritten.
        /// </summary>
        static private bool WriteDataStoreNoCache(MemoryStream memStream, string filename1, string filename2, string filename3)
        {
            bool result = true;
            string path = string.Empty; 
            try
            {
                long remainder = memStream.Length % m_BytesPerSector;
                long sectors = memStream.Length / m_BytesPerSector;
                if (remainder != 0)
                {
                    sectors += 1;
                }

                memStream.SetLength(sectors * m_BytesPerSector);
                memStream.Seek(0, SeekOrigin.Begin);
                path = filename1;
                // FileMode.Create truncates an existing file, so the previous copy is gone once
                // this file is opened.
                using (FileStream fileStream = new FileStream(filename1, FileMode.Create, FileAccess.Write, FileShare.None, 10240, FileOptions.WriteThrough | FileFlagNoBuffering))
                {
                    memStream.WriteTo(fileStream);
                }
                Thread.Sleep(100);
                memStream.Seek(0, SeekOrigin.Begin);
                path = filename2;
                using (FileStream fileStream = new FileStream(filename2, FileMode.Create, FileAccess.Write, FileShare.None, 10240, FileOptions.WriteThrough | FileFlagNoBuffering))
                {
                    memStream.WriteTo(fileStream);
                }
                Thread.Sleep(100);

                //Issue seek again to start at the beginning of the mem stream again. 
                memStream.Seek(0, SeekOrigin.Begin);
                path = filename3;
                using (FileStream fileStream = new FileStream(filename3, FileMode.Create, FileAccess.Write, FileShare.None, 10240, FileOptions.WriteThrough | FileFlagNoBuffering))
                {
                    memStream.WriteTo(fileStream);
                }
            }
            catch (IOException e)
            {
                result = false;
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to write data file [" + path + "]\n" + e.ToString() + " " + e.StackTrace);
            }

            return result;

        }

        /// <summary>
        /// When disk saving is off, returns true at once without counting a write. The DataSet is
        /// serialized to memory under blocker, so the table lock is not held during the slower file
        /// writes. The result tells only whether WriteDataStoreNoCache threw, since it catches and
        /// logs IOExceptions itself.
        /// </summary>
        private bool Save(string fileName, string backupFileName, string backupFileName2)
        {
            if (m_SaveToDisk == false) return true;
            PerformanceMonitor.IncrementTotalDataCacheWrites();

            lock (m_FileWriteBlocker)
            {
                MemoryStream ms = new MemoryStream();
                lock (blocker)
                {
                    m_DataSet.WriteXml(ms, XmlWriteMode.WriteSchema);
                }

                bool worked = false;
                int iterations = 0; 

                try
                {
                    WriteDataStoreNoCache(ms, fileName, backupFileName, backupFileName2);
                    worked = true;
                }
                catch (Exception e)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, e.ToString() + " " + e.StackTrace);
                }
                iterations++;
                return worked; 
            }

        }

        public DataStore CloneDataStore()
        {
            return (DataStore)this.Clone();
        }

        /// <summary>
        /// Serializes the store's DataSet with its schema into an XmlDocument, in the same form
        /// that CreateDataStoreWithDoc reads back.
        /// </summary>
        public static XmlDocument CreateXMLDoc(DataStore store)
        {
            XmlDocument doc = new XmlDocument();
            using (MemoryStream ms = new MemoryStream())
            {
                store.m_DataSet.WriteXml(ms, XmlWriteMode.WriteSchema);
                ms.Seek(0, SeekOrigin.Begin);
                doc.Load(ms);
            }
            return doc;
        }
        /// <summary>
        /// Saving to disk is on by default.
        /// </summary>
        public DataStore(String handlerName) : this(handlerName, true) { }
        /// <summary>
        /// The first instance caches the sector size of drive D: on XP Embedded and of drive C:
        /// otherwise. A rooted handler name with valid path characters is used as the file path,
        /// and HandlerName becomes its file name without extension. Any other name is cut at its
        /// first invalid file-name character, given ".xml", and placed under the DataStore folder.
        /// Example: "Pump:1" becomes "Pump.xml" while HandlerName stays "Pump:1". A name that
        /// starts with an invalid character becomes "handler.xml".
        /// </summary>
        public DataStore(String handlerName, Boolean saveToDisk)
        {
            if (m_BytesPerSector == 0)
            {
                //Cache the number on start up
                long totalSpace = 0;
                long bytesPerSector = 0;
                long totalFreeSpace = 0;
                long freeSpaceAvailable = 0;
                if (OSInfo.IsXPEmbedded() == true)
                {
                    OSInfo.GetHardDriveInfo("d:", out totalSpace, out bytesPerSector, out totalFreeSpace, out freeSpaceAvailable);
                }
                else
                {
                    OSInfo.GetHardDriveInfo("c:", out totalSpace, out bytesPerSector, out totalFreeSpace, out freeSpaceAvailable);
                }
                m_BytesPerSector = (int)bytesPerSector;
            }
            m_SaveToDisk = saveToDisk; 
            this.HandlerName = handlerName;
            basePathname = Path.Combine(Directory.GetCurrentDirectory(), basePathname);

            // The folder is created only when saving is enabled.
            if (m_SaveToDisk == true && Directory.Exists(basePathname) == false)
            {
                Directory.CreateDirectory(basePathname);
            }

            //If it started with a valid path then it's treated differently 
            if (handlerName.IndexOfAny(Path.GetInvalidPathChars()) < 0 && Path.IsPathRooted(handlerName) == true)
            {
                handlerFileName = handlerName; 

                HandlerName = Path.GetFileNameWithoutExtension(handlerFileName);
            }
            else
            {
                int badCharIndex = handlerName.IndexOfAny(Path.GetInvalidFileNameChars());

                if (badCharIndex < 0)
                {
                    handlerFileName = Path.ChangeExtension(handlerName, ".xml");
                }
                else if (badCharIndex > 0)
                {
                    handlerFileName = Path.ChangeExtension(handlerName.Substring(0, badCharIndex), ".xml");
                }
                else
                {
                    handlerFileName = "handler.xml";
                }

                handlerFileName = Path.Combine(basePathname, handlerFileName);
            }

            // Example: "...\Pump.xml" gives "...\Pump.backup.xml" and "...\Pump.backup2.xml".
            handlerFileNameBackup = Path.ChangeExtension(handlerFileName, ".backup.xml");
            handlerFileNameBackup2 = Path.ChangeExtension(handlerFileName, ".backup2.xml");
            Version = dataSetVersion; 

            m_DataSet = CreateDataSet(dataSetName);
            CreateTables();

            // The timer is created stopped and only starts on the first qualifying Add or Remove.
            if (m_SaveToDisk == true)
            {
                m_SaveTimer = new System.Timers.Timer();
                m_SaveTimer.Interval = DefaultSaveInterval;
                m_SaveTimer.AutoReset = false;
                m_SaveTimer.Elapsed += new ElapsedEventHandler(SaveTimer_Elapsed);
            }
        }

        /// <summary>
        /// Creates the handler table with an int key stored as an XML attribute and used as primary
        /// key, and a non-null byte[] value stored as a child element. It then adds the Info table.
        /// It is called from the constructor and when Restore rebuilds the tables.
        /// </summary>
        private void CreateTables()
        {
            this.dataTable = m_DataSet.Tables.Add(this.HandlerName);
            DataColumn column = this.dataTable.Columns.Add("key", typeof(int));
            DataColumn valueColumn = dataTable.Columns.Add("value", typeof(byte[]));
            column.ColumnMapping = MappingType.Attribute;
            valueColumn.ColumnMapping = MappingType.Element;
            valueColumn.AllowDBNull = false;
            dataTable.PrimaryKey = new DataColumn[] { column };

            BuildInfoTable(this.HandlerName);
        }


        /// <summary>
        /// Adds five rows keyed by InfoKey names. HandlerVersion and SchemaVersion are stored as
        /// the decimal 0.1, which is the type RestoreFile expects when reading SchemaVersion.
        /// ControllerVersion holds the executing assembly's version as a string.
        /// </summary>
        private void BuildInfoTable(String handlerName)
        {
            this.m_InfoTable = m_DataSet.Tables.Add(InfoTableName);
            DataColumn column = m_InfoTable.Columns.Add("key", typeof(string));
            DataColumn valueColumn = m_InfoTable.Columns.Add("value", typeof(object));
            column.ColumnMapping = MappingType.Attribute;
            valueColumn.ColumnMapping = MappingType.Element;
            valueColumn.AllowDBNull = false;
            m_InfoTable.PrimaryKey = new DataColumn[] { column };

            DataRow row = m_InfoTable.NewRow();
            row[0] = InfoKey.Type.ToString();
            row[1] = this.m_DataSet.DataSetName;
            m_InfoTable.Rows.Add(row);

            row = m_InfoTable.NewRow();
            row[0] = InfoKey.HandlerName.ToString();
            row[1] = handlerName;
            m_InfoTable.Rows.Add(row);

            row = m_InfoTable.NewRow();
            row[0] = InfoKey.HandlerVersion.ToString();
            row[1] = DataStore.dataSetVersion;
            m_InfoTable.Rows.Add(row);

            row = m_InfoTable.NewRow();
            row[0] = InfoKey.SchemaVersion.ToString();
            row[1] = DataStore.dataSetVersion;
            m_InfoTable.Rows.Add(row);

            AssemblyName controllerAssemblyName = Assembly.GetExecutingAssembly().GetName();

            row = m_InfoTable.NewRow();
            row[0] = InfoKey.ControllerVersion.ToString();
            row[1] = controllerAssemblyName.Version.ToString();
            m_InfoTable.Rows.Add(row);
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the save and the Updated
        /// handlers run there.
        /// </summary>
        void SaveTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            SaveDataToDisk();
        }

        /// <summary>
        /// While Interrogating is set, the save and the event run under the static interrogator
        /// lock, so they wait for any holder of DataStoreLock. Updated is raised even when disk
        /// saving is off and nothing was written.
        /// </summary>
        public void SaveDataToDisk() 
        {
            if (DataStore.Interrogating == true)
            {
                lock (DataStore.m_InterrogatorLock)
                {
                    Save(handlerFileName, handlerFileNameBackup, handlerFileNameBackup2);
                    OnUpdated(EventArgs.Empty);
                }
            }
            else
            {
                Save(handlerFileName, handlerFileNameBackup, handlerFileNameBackup2);
                OnUpdated(EventArgs.Empty);
            }
        }

        private int suspendCount = 0;
        /// <summary>
        /// A nesting counter. Setting it true increments the count; setting it false decrements it
        /// but never below zero. Example: two nested scopes bring it to 2, and after the inner one
        /// ends it is 1, so saving is still suspended. It only stops the timer from being started;
        /// a timer that is already running still fires.
        /// </summary>
        private bool SuspendSavingCache
        {
            get
            {
                return suspendCount > 0;
            }
            set
            {
                if (value == true)
                {
                    suspendCount++;
                }
                else
                {
                    if (suspendCount > 0)
                        suspendCount--;
                    else
                        suspendCount = 0; 
                }
            }
        }

        /// <summary>
        /// Removes the listed keys first, then copies every key from the other store through Add,
        /// which skips identical values and may start the timer. So a key that is both listed and
        /// present in the other store ends up with the other store's value. The returned flag stays
        /// false.
        /// </summary>
        public bool MergeFrom(DataStore other, IDictionary<Enum, int> keysToRemove)
        {
            bool updated = false; 
            RemoveCacheKeys(keysToRemove);

            IList<int> keys = other.Keys;
            foreach (int key in keys)
            {
                Add(key, other.Get(key));
            }

            return updated; 
        }

        /// <summary>
        /// Only the dictionary's int values are used as keys; the Enum keys are ignored.
        /// </summary>
        public void RemoveCacheKeys(IDictionary<Enum, int> enumsToRemove)
        {
            foreach (KeyValuePair<Enum, int> removeMe in enumsToRemove)
            {
                if (Exists(removeMe.Value) == true)
                {
                    Remove(removeMe.Value);
                }
            }
        }

        /// <summary>
        /// Disk saving is turned off first, so later timer or SuspendCacheWrite saves do nothing
        /// and cannot recreate the files. Any exception stops the remaining deletions and is
        /// logged.
        /// </summary>
        public void DeleteCacheFiles()
        {
            try
            {
                m_SaveToDisk = false;
                File.Delete(this.handlerFileName);
                File.Delete(this.handlerFileNameBackup);
                File.Delete(this.handlerFileNameBackup2);
            }
            catch (UnauthorizedAccessException ex)
            {
                LogDeleteCacheProblem(ex);
            }
            catch (ArgumentNullException ex)
            {
                LogDeleteCacheProblem(ex);
            }
            catch (ArgumentException ex)
            {
                LogDeleteCacheProblem(ex);
            }
            catch (PathTooLongException ex)
            {
                LogDeleteCacheProblem(ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                LogDeleteCacheProblem(ex);
            }
            catch (IOException ex)
            {
                LogDeleteCacheProblem(ex);
            }
            catch (NotSupportedException ex)
            {
                LogDeleteCacheProblem(ex);
            }
        }
        private static void LogDeleteCacheProblem(Exception ex)
        {
            LogCacheIOProblem(ex, "Failed in deleting cache file");
        }
        private static void LogCacheIOProblem(Exception ex, String error)
        {
            EngineeringLog.LogEvent(LogManager.Severity.Error, String.Format(CultureInfo.InvariantCulture, "{0} {1}:{2}", error, ex.ToString(), ex.Message));
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); 
        }

        /// <summary>
        /// dispose of managed resources
        /// </summary>
        /// <param name="disposing">true if we are disposing managed resources</param>
        protected virtual void Dispose(bool disposing)
        {
            // Records whether a save was pending before the timer is disposed, then performs that
            // save synchronously so changes made within the interval are kept. This must happen
            // before the DataSet is disposed, because Save serializes it.
            if (disposing)
            {
                if (m_SaveTimer != null)
                {
                    bool wasTimerRunning = m_SaveTimer.Enabled;
                    m_SaveTimer.Elapsed -= new ElapsedEventHandler(SaveTimer_Elapsed);
                    m_SaveTimer.Dispose();
                    m_SaveTimer = null;

                    // if the save timer was counting down, save on exit
                    if (wasTimerRunning == true)
                    {
                        SaveDataToDisk();
                    }
                }

                if (m_DataSet != null)
                {
                    m_DataSet.Dispose();
                    m_DataSet = null; 
                }
            }


        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Builds a new store through the constructor, then replaces its DataSet with copies of
        /// this store's tables. It shares this store's file paths, because it is given the same
        /// handler name. Its suspend count is left at one, so Add and Remove on the clone do not
        /// start its timer.
        /// </summary>
        public object Clone()
        {
            DataStore newStore = new DataStore(this.HandlerName, m_SaveToDisk);
            newStore.m_DataSet = CreateDataSet(m_DataSet.DataSetName);
            newStore.SuspendSavingCache = true;

            lock (blocker)
            {
                foreach (DataTable table in m_DataSet.Tables)
                {
                    newStore.m_DataSet.Tables.Add(table.Copy());
                }

                newStore.dataTable = newStore.m_DataSet.Tables[this.HandlerName];
                newStore.m_InfoTable = newStore.m_DataSet.Tables[InfoTableName];
                // The exclusion list is copied rather than shared, so later changes to either
                // store's list do not affect the other.
                newStore.m_ExclusionList = new List<int>(this.m_ExclusionList);
            }

            return newStore;
        }

        #endregion
    }
}
