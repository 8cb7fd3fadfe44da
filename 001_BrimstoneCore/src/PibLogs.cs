/*
 * Fetches a log file from the PIB over a NiosCommunication link by request and reply: it first
 * asks for the file size, then requests the data in chunks and assembles them into one buffer.
 * GetPIBLogs drives a loop on the caller's thread, while NiosLogFileData runs as the link's event
 * handler. The handler updates the shared state, error flag, byte counts and buffer, then signals
 * an AutoResetEvent to wake the loop. After each wake or 5-second timeout, the loop sends the next
 * request based on the state and finally returns the buffer or null.
 */
using System;
using System.Threading;
using System.Globalization;
using Common.Logging;
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;


namespace BrimstoneCore
{
    /// <summary>
    /// This class will handle pulling the logs for the PIB, which is managed by the NiosMan.
    /// </summary>
    public sealed class PibLogs : IDisposable
    {
        /// <summary>
        /// The request methods set the Pending states and the reply handler sets the Completed
        /// states, so a state still Pending after a wait means no usable reply arrived.
        /// </summary>
        private enum PIBLOG_STATE
        {
            Idle,
            LogSizeMsgPending,
            LogSizeMsgCompleted,
            LogDataMsgPending,
            LogDataMsgCompleted,
            LogProcessCompleted
        }
        /// <summary>
        /// The received count is the sum of the chunk lengths copied so far; the transfer counts as
        /// finished only when it equals the reported size.
        /// </summary>
        private int m_NiosLogFileSizeBytes;
        private int m_NiosLogFileRcvBytes;
        PIBLOG_STATE m_state;
        Boolean m_msgerror;
        NiosCommunication m_NiosComms;

        /// <summary>
        /// Each Set releases one WaitOne and then resets itself, so one reply wakes the loop once.
        /// </summary>
        AutoResetEvent m_NiosLogFileSignal = new AutoResetEvent(false);
        private int m_timeout = 5000; //5 second timeout per request
        /// <summary>
        /// Example with a 5000-byte file: requests go out for offset 0 length 2048, offset 2048
        /// length 2048, then offset 4096 length 904.
        /// </summary>
        private int m_NiosLogFileRcvChunkSize = 2048;
        /// <summary>
        /// Bounds the number of times the same pending request is resent in a row before giving up.
        /// </summary>
        private int m_MaxRetries = 3;

        byte[] m_NiosLogBuffer;

        public PibLogs(NiosCommunication nios)
        {
            m_NiosComms = nios;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            if (m_NiosLogFileSignal != null)
            {
                m_NiosLogFileSignal.Close();
                m_NiosLogFileSignal = null;
            }
        }

        public byte[] GetPIBLogs()
        {
            if (m_NiosComms.IsConnected)
            {
                m_state = PIBLOG_STATE.Idle;
                m_NiosLogFileRcvBytes = 0;
                m_NiosLogBuffer = null;
                int attempts = 0;
                // The handler is subscribed before the first request so its reply cannot be
                // missed, and it is removed before returning.
                m_NiosComms.OnNiosLogFile += new NiosCommunication.NiosLogFile(NiosLogFileData);

                RequestPibLogSize();
                while ((m_state != PIBLOG_STATE.LogProcessCompleted) && (attempts < m_MaxRetries))
                {
                    if (m_NiosLogFileSignal.WaitOne(m_timeout, false))
                    {
                        if (!m_msgerror)
                        {
                            EngineeringLog.logt("PibLogs: " + m_NiosLogFileRcvBytes.ToString(CultureInfo.CurrentCulture) +
                                 " of " + m_NiosLogFileSizeBytes.ToString(CultureInfo.CurrentCulture) + " bytes received.");


                            if (m_NiosLogFileRcvBytes == m_NiosLogFileSizeBytes)
                            {
                                EngineeringLog.logi("PibLogs: PIB Log file received successfully");
                                m_state = PIBLOG_STATE.LogProcessCompleted;
                            }                           
                        }
                        else
                        {
                            EngineeringLog.logw("PibLogs: An error was received from the NiosLogFile message, retrying.");
                        }
                    }
                    else
                    {
                        EngineeringLog.logw("PibLogs: A timeout occurred waiting for PIB Log File response.");
                    }

                    // An error reply leaves the state Pending because the handler changes no state
                    // on error. Pending therefore counts an attempt and resends the same request,
                    // while Completed resets the count and asks for the next chunk. For example,
                    // three timeouts on the size request bring attempts to 3 and end the loop.
                    switch (m_state)
                    {
                        case PIBLOG_STATE.Idle:
                                attempts = 0;
                                RequestPibLogSize();
                                break;
                        case PIBLOG_STATE.LogSizeMsgPending:
                                attempts++;
                                RequestPibLogSize();
                                break;
                        case PIBLOG_STATE.LogDataMsgPending:
                                attempts++;
                                RequestPigLogData();
                                break;
                        case PIBLOG_STATE.LogSizeMsgCompleted:
                                attempts = 0;
                                RequestPigLogData();
                                break;
                        case PIBLOG_STATE.LogDataMsgCompleted:
                                attempts = 0;
                                RequestPigLogData();
                                break;
                        case PIBLOG_STATE.LogProcessCompleted:
                                break;
                        default:
                                EngineeringLog.loge("PibLogs: Unhandled PibLogs state");
                                break;      
                    }
                }

                // When retries are exhausted, the partly filled buffer is discarded so the caller
                // receives null.
                if (attempts == m_MaxRetries)
                {
                    EngineeringLog.loge("PibLogs: Failed to retrieve PIB logs, exceeded maximum possible retries");   
                    m_NiosLogBuffer = null;
                }

                m_NiosComms.OnNiosLogFile -= NiosLogFileData;
            }
            else
            {
                EngineeringLog.loge("PibLogs: Failed to retrieve PIB logs, no connection to PIB.");  
            }


            // Null is returned when there was no connection or when retrieval failed.
            return m_NiosLogBuffer;
        }

        /// <summary>
        /// On an Ok reply, a message holding the size key stores the size. Any other message's
        /// first key is taken as the byte offset, and the property stored under that key is the
        /// chunk.
        /// </summary>
        public void NiosLogFileData(object sender, BrimstoneCore.Decoders.NiosLogFileDecoder msg)
        {
            if (msg.ErrorState == BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.Ok)
            {
                m_msgerror = false;

                if (msg.KeyExists(NiosLogFileEncoder.AttributeName.NiosLogFileSize))
                {
                    m_NiosLogFileSizeBytes = msg.LogFileSize;
                    m_state = PIBLOG_STATE.LogSizeMsgCompleted;
                }
                else
                {
                    int[] msgkeys = msg.MessageKeys();
                    int offset = msgkeys[0];

                    // An offset at or beyond the file size is not copied. The state still becomes
                    // Completed, so the next request repeats from the unchanged received count.
                    if (offset < m_NiosLogFileSizeBytes)
                    {
                        byte[] chunk = msg.GetProperty(offset);
                        if (m_NiosLogBuffer == null)
                        {
                            // The buffer is allocated on the first chunk, sized to the whole file,
                            // so each chunk can be copied at its own offset.
                            m_NiosLogBuffer = new byte[m_NiosLogFileSizeBytes];
                        }
                        chunk.CopyTo(m_NiosLogBuffer, offset);
                        m_NiosLogFileRcvBytes += chunk.Length;
                    }
                    else
                    {
                        Console.Write("OnNiosLogFile received an invalid offset: {0} ", offset.ToString(CultureInfo.CurrentCulture));
                    }

                    m_state = PIBLOG_STATE.LogDataMsgCompleted;
                }
                
            }
            else
            {
                m_msgerror = true;
            }

            // The signal is set on every reply, including errors, so the loop wakes and retries at
            // once instead of waiting out the timeout.
            m_NiosLogFileSignal.Set();
        }

        private void RequestPibLogSize()
        {
            m_state = PIBLOG_STATE.LogSizeMsgPending;

            NiosLogFileEncoder msg = new NiosLogFileEncoder();
            msg.Command = KlvMessageCommandId.Get;
            msg.RequestLogFileSize();
            m_NiosComms.SendMsg(msg, false);
        }

        private void RequestPigLogData()
        {
            m_state = PIBLOG_STATE.LogDataMsgPending;

            NiosLogFileEncoder msg = new NiosLogFileEncoder();
            msg.Command = KlvMessageCommandId.Get;

            // The last request is trimmed so it never reads past the reported size.
            if ((m_NiosLogFileRcvBytes + m_NiosLogFileRcvChunkSize) <= m_NiosLogFileSizeBytes)
            {
                msg.RequestLogFileData(m_NiosLogFileRcvBytes, m_NiosLogFileRcvChunkSize);
            }
            else
            {
                msg.RequestLogFileData(m_NiosLogFileRcvBytes, m_NiosLogFileSizeBytes - m_NiosLogFileRcvBytes);
            }

            m_NiosComms.SendMsg(msg, false);

        }
    }
}
