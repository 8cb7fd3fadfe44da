using System.Diagnostics;

namespace BrimstoneCore
{
    /// <summary>
    /// Provides counters that are available to watch in system monitor.
    /// </summary>
    public static class PerformanceMonitor
    {
        #region PERFORMANCE COUNTER VALUES
        /// <summary>
        /// The category for the RSTP (Brimstone) performance counters
        /// </summary>
        const string PERF_CNT_CATEGORY = "Brimstone";
        /// <summary>
        /// The category description for the RSTP (Brimstone) performance counters
        /// </summary>
        const string PERF_CNT_CATEGORY_DESC = "Brimstone performance counters";

        /// <summary>
        /// The number of total data cache writes to disk performance counter name
        /// </summary>
        const string PERF_CNT_TOTAL_DATACACHE_WRITES = "Total Data Cache Disk Writes";
        /// <summary>
        /// The number of total data cache writes to disk performance counter description
        /// </summary>
        const string PERF_CNT_TOTAL_DATACACHE_WRITES_DESC = "Total number of data cache writes to disk";

        /// <summary>
        /// The number of data cache writes to disk performance counter name
        /// </summary>
        const string PERF_CNT_DATACACHE_WRITES_PERSEC = "Data Cache Disk Writes / Second";
        /// <summary>
        /// The number of data cache writes to disk performance counter description
        /// </summary>
        const string PERF_CNT_DATACACHE_WRITES_PERSEC_DESC = "Number of data cache writes to disk per second";

        /// <summary>
        /// The number of total client messages received performance counter name
        /// </summary>
        const string PERF_CNT_TOTAL_CLIENT_MSGS_RECEIVED = "Total KLV Client Msg packets received";
        /// <summary>
        /// The number of total client messages received performance counter description
        /// </summary>
        const string PERF_CNT_TOTAL_CLIENT_MSGS_RECEIVED_DESC = "Total number of client messages received from clients using KLV messages";

        /// <summary>
        /// The number of client messages received per second performance counter name
        /// </summary>
        const string PERF_CNT_CLIENT_MSGS_RECEIVED_PERSEC = "KLV Client Messages Received / Second";
        /// <summary>
        /// The number of client messages received per second performance counter description
        /// </summary>
        const string PERF_CNT_CLIENT_MSGS_RECEIVED_PERSEC_DESC = "Number of messages received per second from a client using KLV messages";

    

        /// <summary>
        /// The number of total updates transmitted performance counter name
        /// </summary>
        const string PERF_CNT_TOTAL_UPDATES_TRANSMITTED = "Total KLV Updates to Clients Transmitted";
        /// <summary>
        /// The number of total updates transmitted performance counter description
        /// </summary>
        const string PERF_CNT_TOTAL_UPDATES_TRANSMITTED_DESC = "Total number of Updates Transmitted to clients";

        /// <summary>
        /// The number of updates transmitted performance counter name
        /// </summary>
        const string PERF_CNT_UPDATES_TRANSMITTED_PERSEC = "KLV Updates to Clients Transmitted / Second";
        /// <summary>
        /// The number of updates transmitted performance counter description
        /// </summary>
        const string PERF_CNT_UPDATES_TRANSMITTED_PERSEC_DESC = "Number of Updates Transmitted to clients per second";

        /// <summary>
        /// The number of pib data bytes transmitted performance counter name
        /// </summary>
        const string PERF_CNT_PIB_DATA_BYTES_TRANSMIT_PERSEC = "PIB Data Bytes Transmitted / Second";
        /// <summary>
        /// The number of pib data bytes transmitted performance counter description
        /// </summary>
        const string PERF_CNT_PIB_DATA_BYTES_TRANSMIT_PERSEC_DESC = "Number of data bytes Transmitted / Second to the PIB";

        /// <summary>
        /// The number of pib data bytes received performance counter name
        /// </summary>
        const string PERF_CNT_PIB_DATA_BYTES_RECEIVE_PERSEC = "PIB Data Bytes Received / Second";
        /// <summary>
        /// The number of pib data bytes received performance counter description
        /// </summary>
        const string PERF_CNT_PIB_DATA_BYTES_RECEIVE_PERSEC_DESC = "Number of data bytes Received / Second from the PIB";

        /// <summary>
        /// The number of pib messages retried performance counter name
        /// </summary>
        const string PERF_CNT_TOTAL_PIB_MSG_RETRIES = "Total PIB Msg Retries.";
        /// <summary>
        /// The number of pib messages retried performance counter description
        /// </summary>
        const string PERF_CNT_TOTAL_PIB_MSG_RETRIES_DESC = "Number of messages retried down to the PIB";
        /// <summary>
        /// The number of pib messages dropped performance counter name
        /// </summary>
        const string PERF_CNT_TOTAL_PIB_MSG_DROPPED = "Total PIB Msg's Dropped.";
        /// <summary>
        /// The number of pib messages dropped performance counter description
        /// </summary>
        const string PERF_CNT_TOTAL_PIB_MSG_DROPPED_DESC = "Number of messages to the PIB dropped after 3 attempts";

        /// <summary>
        /// The number of niso's cache writes performance counter name
        /// </summary>
        const string PERF_CNT_TOTAL_NIOSCACHE_WRITES = "Total NiOS Cache Writes";
        /// <summary>
        /// The number of niso's cache writes performance counter description
        /// </summary>
        const string PERF_CNT_TOTAL_NIOSCACHE_WRITES_DESC = "Total number of NiOS cache Writes";

        /// <summary>
        /// The number of niso's cache reads performance counter name
        /// </summary>
        const string PERF_CNT_TOTAL_NIOSCACHE_READS = "Total NiOS Cache Reads";
        /// <summary>
        /// The number of niso's cache reads performance counter description
        /// </summary>
        const string PERF_CNT_TOTAL_NIOSCACHE_READS_DESC = "Total number of NiOS cache Reads";

        /// <summary>
        /// The number of niso's cache writes per second performance counter name
        /// </summary>
        const string PERF_CNT_NIOSCACHE_WRITES_PERSEC = "NiOS Cache R/W bytes per Second";
        /// <summary>
        /// The number of niso's cache writes per second performance counter description
        /// </summary>
        const string PERF_CNT_NIOSCACHE_WRITES_PERSEC_DESC = "NiOS cache bytes per second. The rate of bytes written to and read from cache.";

        /// <summary>
        /// The number of UI handler updates performance counter name
        /// </summary>
        const string PERF_CNT_TOTAL_UIHANDLER_UPDATES = "Total UI Handler updates";
        /// <summary>
        /// The number of UI handler updates performance counter description
        /// </summary>
        const string PERF_CNT_TOTAL_UIHANDLER_UPDATES_DESC = "Total number of UI Handler updates.";

        /// <summary>
        /// The UI handler updates per second performance counter name
        /// </summary>
        const string PERF_CNT_UIHANDLER_UPDATES_PERSEC = "UI Handler Updates per second";
        /// <summary>
        /// The UI handler updates per second performance counter description
        /// </summary>
        const string PERF_CNT_UIHANDLER_UPDATES_PERSEC_DESC = "The number of UI Handler Updates per second.";

        #endregion

        #region PERFORMANCE COUNTERS
        /// <summary>
        /// All counters stay null until SetupPerformanceCounters runs. The Increment methods check
        /// for null, so they do nothing before setup.
        /// </summary>
        static PerformanceCounter s_TotalDataCacheWrites = null;
        static PerformanceCounter s_DataCacheWritesPerSec = null;

        static PerformanceCounter s_TotalClientMsgsReceived = null;
        static PerformanceCounter s_ClientMsgsReceivedPerSec = null;

        static PerformanceCounter s_TotalUpdatesTransmitted = null;
        static PerformanceCounter s_UpdatesTransmittedPerSec = null;

        static PerformanceCounter s_PIBDataBytesTransmittedPerSec = null;
        static PerformanceCounter s_PIBDataBytesReceivedPerSec = null;
        static PerformanceCounter s_TotalPIBMsgRetries = null;
        static PerformanceCounter s_TotalPIBMsgDropped = null;

        static PerformanceCounter s_TotalNiosCacheWrites = null;
        static PerformanceCounter s_TotalNiosCacheReads = null;
        static PerformanceCounter s_NiosCacheWritesPerSec = null;

        static PerformanceCounter s_TotalUIHandlerUpdates = null;
        static PerformanceCounter s_UIHandlerUpdatesPerSec = null;
        #endregion

        /// <summary>
        /// Creates the performance counters for Brimstone
        /// </summary>
        public static void SetupPerformanceCounters(string instanceName)
        {
            CounterCreationDataCollection counters = new CounterCreationDataCollection();
            // NumberOfItems32 shows the raw value as it is, so this and the other totals are plain
            // 32-bit running counts since setup.
            CounterCreationData totalDataCacheWrites = new CounterCreationData(PERF_CNT_TOTAL_DATACACHE_WRITES, PERF_CNT_TOTAL_DATACACHE_WRITES_DESC,
                                                PerformanceCounterType.NumberOfItems32);
            counters.Add(totalDataCacheWrites);

            CounterCreationData totalUpdatesTransmitted = new CounterCreationData(PERF_CNT_TOTAL_UPDATES_TRANSMITTED, PERF_CNT_TOTAL_UPDATES_TRANSMITTED_DESC,
                                    PerformanceCounterType.NumberOfItems32);
            counters.Add(totalUpdatesTransmitted);

            CounterCreationData totalClientMessages = new CounterCreationData(PERF_CNT_TOTAL_CLIENT_MSGS_RECEIVED, PERF_CNT_TOTAL_CLIENT_MSGS_RECEIVED_DESC,
                                    PerformanceCounterType.NumberOfItems32);
            counters.Add(totalClientMessages);

            CounterCreationData totalNiosCacheReads = new CounterCreationData(PERF_CNT_TOTAL_NIOSCACHE_READS, PERF_CNT_TOTAL_NIOSCACHE_READS_DESC,
                                    PerformanceCounterType.NumberOfItems32);
            counters.Add(totalNiosCacheReads);

            CounterCreationData totalNiosCacheWrites = new CounterCreationData(PERF_CNT_TOTAL_NIOSCACHE_WRITES, PERF_CNT_TOTAL_NIOSCACHE_WRITES_DESC,
                                    PerformanceCounterType.NumberOfItems32);
            counters.Add(totalNiosCacheWrites);

            CounterCreationData totalUiHandlerUpdates = new CounterCreationData(PERF_CNT_TOTAL_UIHANDLER_UPDATES, PERF_CNT_TOTAL_UIHANDLER_UPDATES_DESC,
                                    PerformanceCounterType.NumberOfItems32);
            counters.Add(totalUiHandlerUpdates);

            // RateOfCountsPerSecond32 shows the difference between two samples divided by the
            // elapsed time. For example, a raw value of 100 followed by 300 one second later shows
            // as 200/s. Callers only ever add to it and never reset it after setup.
            CounterCreationData dataCacheWritesPerSec = new CounterCreationData(PERF_CNT_DATACACHE_WRITES_PERSEC, PERF_CNT_DATACACHE_WRITES_PERSEC_DESC,
                PerformanceCounterType.RateOfCountsPerSecond32);
            counters.Add(dataCacheWritesPerSec);

            CounterCreationData updatesTransmittedPerSec = new CounterCreationData(PERF_CNT_UPDATES_TRANSMITTED_PERSEC, PERF_CNT_UPDATES_TRANSMITTED_PERSEC_DESC,
                PerformanceCounterType.RateOfCountsPerSecond32);
            counters.Add(updatesTransmittedPerSec);

            // Raised by byte counts through IncrementBy rather than by one per message, so it
            // shows bytes per second.
            CounterCreationData pibDataBytes = new CounterCreationData(PERF_CNT_PIB_DATA_BYTES_TRANSMIT_PERSEC, PERF_CNT_PIB_DATA_BYTES_TRANSMIT_PERSEC_DESC,
                                    PerformanceCounterType.RateOfCountsPerSecond32);
            counters.Add(pibDataBytes);

            CounterCreationData pibDataBytesReceived = new CounterCreationData(PERF_CNT_PIB_DATA_BYTES_RECEIVE_PERSEC, PERF_CNT_PIB_DATA_BYTES_RECEIVE_PERSEC_DESC,
                                    PerformanceCounterType.RateOfCountsPerSecond32);
            counters.Add(pibDataBytesReceived);

            CounterCreationData pibMsgRetries = new CounterCreationData(PERF_CNT_TOTAL_PIB_MSG_RETRIES, PERF_CNT_TOTAL_PIB_MSG_RETRIES_DESC,
                                    PerformanceCounterType.NumberOfItems32);
            counters.Add(pibMsgRetries);

            CounterCreationData pibMsgDropped = new CounterCreationData(PERF_CNT_TOTAL_PIB_MSG_DROPPED, PERF_CNT_TOTAL_PIB_MSG_DROPPED_DESC,
                                    PerformanceCounterType.NumberOfItems32);
            counters.Add(pibMsgDropped);

            CounterCreationData clientMessages = new CounterCreationData(PERF_CNT_CLIENT_MSGS_RECEIVED_PERSEC, PERF_CNT_CLIENT_MSGS_RECEIVED_PERSEC_DESC,
                                    PerformanceCounterType.RateOfCountsPerSecond32);
            counters.Add(clientMessages);

            CounterCreationData niosCacheWritesPerSec = new CounterCreationData(PERF_CNT_NIOSCACHE_WRITES_PERSEC, PERF_CNT_NIOSCACHE_WRITES_PERSEC_DESC,
                                    PerformanceCounterType.RateOfCountsPerSecond32);
            counters.Add(niosCacheWritesPerSec);

            CounterCreationData uihandlerUpdatesPerSec = new CounterCreationData(PERF_CNT_UIHANDLER_UPDATES_PERSEC, PERF_CNT_UIHANDLER_UPDATES_PERSEC_DESC,
                                    PerformanceCounterType.RateOfCountsPerSecond32);
            counters.Add(uihandlerUpdatesPerSec);

            // This counter is registered in the category, but no PerformanceCounter is ever opened
            // for it. Removing it changes the category's counter set.
            CounterCreationData workaround = new CounterCreationData("workaround", "workaround",
                                                PerformanceCounterType.NumberOfItems32);

            counters.Add(workaround);

            // MultiInstance lets each counter below be opened under instanceName, so several
            // processes can publish side by side as long as they use different instance names.
            // An existing category is kept when it already holds every counter in the list, so
            // other processes' instances stay intact. Otherwise it is deleted and rebuilt so its
            // counter set matches the list, which drops it for every instance and process using
            // it. Creating or deleting a category normally needs administrative rights.
            bool categoryMatches = PerformanceCounterCategory.Exists(PERF_CNT_CATEGORY);
            foreach (CounterCreationData data in counters)
            {
                categoryMatches = categoryMatches && PerformanceCounterCategory.CounterExists(data.CounterName, PERF_CNT_CATEGORY);
            }
            if (!categoryMatches)
            {
                if (PerformanceCounterCategory.Exists(PERF_CNT_CATEGORY))
                {
                    PerformanceCounterCategory.Delete(PERF_CNT_CATEGORY);
                }
                PerformanceCounterCategory.Create(PERF_CNT_CATEGORY, PERF_CNT_CATEGORY_DESC,
                    PerformanceCounterCategoryType.MultiInstance,
                    counters);
            }

            // Opened writable (readOnly false) so it can be incremented. RawValue is set to 0
            // because a named instance starts from a clean value here.
            s_TotalDataCacheWrites = new PerformanceCounter(PERF_CNT_CATEGORY, PERF_CNT_TOTAL_DATACACHE_WRITES, instanceName, false);
            s_TotalDataCacheWrites.RawValue = 0;

            s_TotalUpdatesTransmitted = new PerformanceCounter(PERF_CNT_CATEGORY, PERF_CNT_TOTAL_UPDATES_TRANSMITTED, instanceName, false);
            s_TotalUpdatesTransmitted.RawValue = 0;

            s_DataCacheWritesPerSec = new PerformanceCounter(PERF_CNT_CATEGORY, PERF_CNT_DATACACHE_WRITES_PERSEC, instanceName, false);
            s_DataCacheWritesPerSec.RawValue = 0;

            s_UpdatesTransmittedPerSec = new PerformanceCounter(PERF_CNT_CATEGORY, PERF_CNT_UPDATES_TRANSMITTED_PERSEC, instanceName, false);
            s_UpdatesTransmittedPerSec.RawValue = 0;

            s_PIBDataBytesTransmittedPerSec = new PerformanceCounter(PERF_CNT_CATEGORY,
                PERF_CNT_PIB_DATA_BYTES_TRANSMIT_PERSEC, instanceName, false);
            s_PIBDataBytesTransmittedPerSec.RawValue = 0;

            s_PIBDataBytesReceivedPerSec = new PerformanceCounter(PERF_CNT_CATEGORY,
                PERF_CNT_PIB_DATA_BYTES_RECEIVE_PERSEC, instanceName, false);
            s_PIBDataBytesReceivedPerSec.RawValue = 0;

            s_TotalPIBMsgRetries = new PerformanceCounter(PERF_CNT_CATEGORY, PERF_CNT_TOTAL_PIB_MSG_RETRIES, instanceName, false);
            s_TotalPIBMsgRetries.RawValue = 0;

            s_TotalPIBMsgDropped = new PerformanceCounter(PERF_CNT_CATEGORY, PERF_CNT_TOTAL_PIB_MSG_DROPPED, instanceName, false);
            s_TotalPIBMsgDropped.RawValue = 0;

            s_ClientMsgsReceivedPerSec = new PerformanceCounter(PERF_CNT_CATEGORY, PERF_CNT_CLIENT_MSGS_RECEIVED_PERSEC, instanceName, false);
            s_ClientMsgsReceivedPerSec.RawValue = 0;

            s_TotalClientMsgsReceived = new PerformanceCounter(PERF_CNT_CATEGORY, PERF_CNT_TOTAL_CLIENT_MSGS_RECEIVED, instanceName, false);
            s_TotalClientMsgsReceived.RawValue = 0;

            s_TotalNiosCacheWrites = new PerformanceCounter(PERF_CNT_CATEGORY, PERF_CNT_TOTAL_NIOSCACHE_WRITES, instanceName, false);
            s_TotalNiosCacheWrites.RawValue = 0;

            s_TotalNiosCacheReads = new PerformanceCounter(PERF_CNT_CATEGORY, PERF_CNT_TOTAL_NIOSCACHE_READS, instanceName, false);
            s_TotalNiosCacheReads.RawValue = 0;

            s_NiosCacheWritesPerSec = new PerformanceCounter(PERF_CNT_CATEGORY, PERF_CNT_NIOSCACHE_WRITES_PERSEC, instanceName, false);
            s_NiosCacheWritesPerSec.RawValue = 0;

            s_TotalUIHandlerUpdates = new PerformanceCounter(PERF_CNT_CATEGORY, PERF_CNT_TOTAL_UIHANDLER_UPDATES, instanceName, false);
            s_TotalUIHandlerUpdates.RawValue = 0;

            s_UIHandlerUpdatesPerSec = new PerformanceCounter(PERF_CNT_CATEGORY, PERF_CNT_UIHANDLER_UPDATES_PERSEC, instanceName, false);
            s_UIHandlerUpdatesPerSec.RawValue = 0;
        }

        /// <summary>
        /// Removes the performance counters from instances
        /// </summary>
        public static void RemovePerformanceCounters()
        {
            // Call this only after SetupPerformanceCounters. Each field is dereferenced without a
            // null check, so calling it earlier throws NullReferenceException. It removes this
            // process's instance, not the category.
            s_TotalDataCacheWrites.RemoveInstance();
            s_DataCacheWritesPerSec.RemoveInstance();

            s_TotalUpdatesTransmitted.RemoveInstance();
            s_UpdatesTransmittedPerSec.RemoveInstance();
            s_PIBDataBytesTransmittedPerSec.RemoveInstance();
            s_PIBDataBytesReceivedPerSec.RemoveInstance();
            s_TotalPIBMsgRetries.RemoveInstance();
            s_TotalPIBMsgDropped.RemoveInstance();
            s_ClientMsgsReceivedPerSec.RemoveInstance();
            s_TotalClientMsgsReceived.RemoveInstance();

            s_TotalNiosCacheWrites.RemoveInstance();
            s_TotalNiosCacheReads.RemoveInstance();
            s_NiosCacheWritesPerSec.RemoveInstance();

            s_TotalUIHandlerUpdates.RemoveInstance();
            s_UIHandlerUpdatesPerSec.RemoveInstance();
        }

        /// <summary>
        /// The total and the per-second counter are updated together, so both track the same
        /// events. It does nothing unless both exist.
        /// </summary>
        public static void IncrementClientMsgReceived()
        {
            if (null != s_TotalClientMsgsReceived && null != s_ClientMsgsReceivedPerSec)
            {
                s_TotalClientMsgsReceived.Increment();
                s_ClientMsgsReceivedPerSec.Increment();
            }
        }

        /// <summary>
        /// value is a byte count added to the rate counter. A negative value would lower the raw
        /// count.
        /// </summary>
        public static void IncrementPibDataBytesTransmitted(long value)
        {
            if (null != s_PIBDataBytesTransmittedPerSec)
            {
                s_PIBDataBytesTransmittedPerSec.IncrementBy(value);
            }
        }

        public static void IncrementPibDataBytesReceived(long value)
        {
            if (null != s_PIBDataBytesReceivedPerSec)
            {
                s_PIBDataBytesReceivedPerSec.IncrementBy(value);
            }
        }

        public static void IncrementTotalDataCacheWrites()
        {
            if (null != s_TotalDataCacheWrites && null != s_DataCacheWritesPerSec)
            {
                s_TotalDataCacheWrites.Increment();
                s_DataCacheWritesPerSec.Increment();
            }
        }

        public static void IncrementUpdatesTransmitted()
        {
            if (null != s_TotalUpdatesTransmitted && null != s_UpdatesTransmittedPerSec)
            {
                s_TotalUpdatesTransmitted.Increment();
                s_UpdatesTransmittedPerSec.Increment();
            }
        }

        /// <summary>
        /// Reads and writes share s_NiosCacheWritesPerSec, so its rate is combined traffic. For
        /// example, a 512-byte write and a 1024-byte read in one second show as 1536 bytes/s.
        /// </summary>
        public static void IncrementTotalNiosCacheWrites(long bytes)
        {
            if (null != s_TotalNiosCacheWrites && null != s_NiosCacheWritesPerSec)
            {
                s_TotalNiosCacheWrites.Increment();
                s_NiosCacheWritesPerSec.IncrementBy(bytes);
            }
        }

        /// <summary>
        /// Counts a read in its own total, but adds the bytes to the same rate counter that writes
        /// use.
        /// </summary>
        public static void IncrementTotalNiosCacheReads(long bytes)
        {
            if (null != s_TotalNiosCacheReads && null != s_NiosCacheWritesPerSec)
            {
                s_TotalNiosCacheReads.Increment();
                s_NiosCacheWritesPerSec.IncrementBy(bytes);
            }
        }

        public static void IncrementTotalUIHandlerUpdates()
        {
            if (null != s_TotalUIHandlerUpdates && null != s_UIHandlerUpdatesPerSec)
            {
                s_TotalUIHandlerUpdates.Increment();
                s_UIHandlerUpdatesPerSec.Increment();
            }
        }

        /// <summary>
        /// Retries and drops have only totals, with no per-second counter.
        /// </summary>
        public static void IncrementTotalPIBMsgRetries()
        {
            if (null != s_TotalPIBMsgRetries)
            {
                s_TotalPIBMsgRetries.Increment();
            }
        }

        public static void IncrementTotalPIBMsgDropped()
        {
            if (null != s_TotalPIBMsgDropped)
            {
                s_TotalPIBMsgDropped.Increment();
            }
        }
    }
}
