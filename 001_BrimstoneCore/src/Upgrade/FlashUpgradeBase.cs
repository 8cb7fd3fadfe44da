using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Collections.Generic;
using Common;
using Common.Logging;
using System.Timers;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Upgrade
{
    /// <summary>
    /// Drives a chunked upgrade: derived classes send the file, acknowledged chunks are removed
    /// from m_sendlist, then Commit asks the device to write to flash and a timer fails the upgrade
    /// if no answer arrives.
    /// </summary>
    public abstract class FlashUpgradeBase : UpgradeBase
    {
        static FlashUpgradeBase()
        {}
        private System.Timers.Timer m_PercentTimer = null;

        //The timeout is set to the expected commit interval times 3,
        // or 8 minutes if no commit interval is set
        private System.Timers.Timer m_CommitTimeout = null;
        private DateTime m_ProgrammingStartTime;
        /// <summary>
        /// Milliseconds; zero means no programming estimate and an 8 minute commit timeout.
        /// </summary>
        protected int m_ExpectedCommitInterval = 0;
        //A derived class is allowed to set a commit interval expected time, which
        //if set will allow for startup programming percentages to be calculated until
        //file transfer catches up and overtakes that calculation
        public int ExpectedCommitInterval
        {
            get { return m_ExpectedCommitInterval; }
            set { m_ExpectedCommitInterval = value; }
        }

        /// <summary>
        /// Static, so a run in any instance blocks Start on every other instance until that run
        /// finishes.
        /// </summary>
        protected static bool m_running;

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        protected Thread UpgradeThread;
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        protected Dictionary<int, int> m_sendlist;      //Packets sent and not yet acknowledged, with their sizes

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        protected int m_filesize;
    
        protected BrimstoneCore.Messaging.BaseDeviceCommunication m_DeviceComms { get; set; }

        protected string m_filename { get; set; }
        protected byte m_old_percent { get; set; }
        protected int m_processedbytes { get; set; }    //File has been processed
        protected bool m_initialsend { get; set; }      //Run loop checks if this was the first iteration

        /// <summary>
        /// The timers are stopped whether or not disposing is true, so no timer callback fires on a
        /// disposed object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_CommitTimeout != null)
            {
                m_CommitTimeout.Stop();
                m_CommitTimeout.Elapsed -= this.m_CommitTimeout_Elapsed;
                m_CommitTimeout = null;
            }
            if (m_PercentTimer != null)
            {
                m_PercentTimer.Stop();
                m_PercentTimer.Elapsed -= this.m_PercentTimer_Elapsed;
                m_PercentTimer = null;
            }
            if (disposing)
            {
                m_DeviceComms.UpgradeData -= UpgradeData;
            }
            base.Dispose(disposing);
        }

        protected FlashUpgradeBase(BaseDeviceCommunication nios)
        {
            m_DeviceComms = nios;
            m_DeviceComms.UpgradeData += UpgradeData;

            m_sendlist = new Dictionary<int, int>();
            m_initialsend = false;

            m_old_percent = 0;
            m_processedbytes = 0;
        }

        protected abstract void Clear();                                    //Send Delete to the device
        protected abstract void Send(int address, byte[] data);             //Send Set to the device

        protected abstract void Commit();                                   //Send Add command to the device
        protected abstract void ProcessFile();                              //Opens the file and sends data out

        protected abstract bool EstimateFileSize(string filename, out int filesize);

        /// <summary>
        /// Called on the communication thread, concurrently with Run on the upgrade thread.
        /// </summary>
        public void UpgradeData(object sender, KlvMessage msg)
        {
            // handle message -- most of them will be 'Set' messages in response to
            // device acknowldgements of the download
            if (msg.ErrorState == BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.Ok)
            {
                // status received from device
                if (msg.Command == KlvMessageCommandId.Set)
                {
                    // The key echoed by the device must match the key recorded in Send for the
                    // chunk to be counted.
                    int key = msg.GetMessageKeys()[0];
                    if (key >= 0)
                    {
                        lock (m_sendlist)
                        {
                            // remove transferred fragment from the lookup list            
                            if (m_sendlist.ContainsKey(key))
                            {
                                // Only keys still in the list are counted, so a duplicate
                                // acknowledgement of a resent chunk is not added twice.
                                m_processedbytes += m_sendlist[key];

                                // For example 4096 of 917504 bytes gives 0, and 9175 bytes gives
                                // 1; m_filesize must be non-zero here.
                                byte percent = (byte)Math.Min(100, (m_processedbytes * 100) / m_filesize);
                                if (m_old_percent != percent)                                   //We have processed all packets before we fully transmit, just send if our number is higher.
                                {

                                    m_old_percent = percent;
                                    //If there is an expected commit time known then we display "transferring" until we have sent all
                                    //data, and expect that processing this data will take the ExpectedCommitInterval.
                                    //If there is no expected committime, we display "programming" during the transmit.

                                    if (m_ExpectedCommitInterval != 0)
                                        SendUpgradeEvent(this, BrimstoneCore.Upgrade.UpgradeBase.UpgradeState.Transferring, percent);
                                    else
                                        SendUpgradeEvent(this, BrimstoneCore.Upgrade.UpgradeBase.UpgradeState.Programming, percent);
                                }


                                m_sendlist.Remove(key);
                            }
                        }
                    }
                }
            }
            else
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Upgrade response from device reported an error: " + msg.ErrorState);
            }
            // Checked apart from the error branch above so a failed commit reply still stops the
            // timers and reports Error.
            if (msg.Command == KlvMessageCommandId.Add)
            {
                if (msg.ErrorState == BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.Ok)
                {
                    //Commit has taken place, kill timers
                    if (m_CommitTimeout != null)
                    {
                        m_CommitTimeout.Stop();
                        m_CommitTimeout.Elapsed -= this.m_CommitTimeout_Elapsed;
                        m_CommitTimeout = null;
                    }
                    if (m_PercentTimer != null)
                    {
                        m_PercentTimer.Stop();
                        m_PercentTimer.Elapsed -= this.m_PercentTimer_Elapsed;
                        m_PercentTimer = null;
                    }
                    SendUpgradeEvent(this, BrimstoneCore.Upgrade.UpgradeBase.UpgradeState.Done, 100);
                }
                else
                {
                    if (m_CommitTimeout != null)
                    {
                        m_CommitTimeout.Stop();
                        m_CommitTimeout.Elapsed -= this.m_CommitTimeout_Elapsed;
                        m_CommitTimeout = null;
                    }
                    if (m_PercentTimer != null)
                    {
                        m_PercentTimer.Stop();
                        m_PercentTimer.Elapsed -= this.m_PercentTimer_Elapsed;
                        m_PercentTimer = null;
                    }
                    EngineeringLog.LogEvent(LogManager.Severity.Error, "Unable to commit upgrade.  Data not written from RAM to Flash: " + msg.ErrorState);
                    SendUpgradeEvent(this, BrimstoneCore.Upgrade.UpgradeBase.UpgradeState.Error, 100);
                }
            }
        }

        /// <summary>
        /// The running check happens here, and m_running is set before the thread starts, so a
        /// second quick call is rejected.
        /// </summary>
        public override void Start(string filename)
        {
            m_filename = filename;

            if (m_running)
            {
                throw new InvalidOperationException("Another instance of the Flash Upgrade is already running");
            }
            m_running = true;
            UpgradeThread = BrimstoneThread.CreateThread("FlashUpgradeThread", Run);
            UpgradeThread.Start();
        }

        public override void Stop()
        {
            m_running = false;
        }

        protected virtual void EraseFlash(int address, int length)
        {
        }

        protected abstract int GetBaseCommitAddress();

        //Allows the upgrades to do different stuff after the run init is called.
        protected abstract void CustomRunInit();

        /// <summary>
        /// Sends the whole file once, then resends the chunks still unacknowledged up to three more
        /// times before giving up.
        /// </summary>
        public void Run()
        {
            DateTime starttime = DateTime.Now;
            m_running = true;

            m_old_percent = 0;
            m_processedbytes = 0;
            m_filesize = 0;
            // Run state is reset so a second upgrade on the same instance starts from zero
            // progress.
            m_sendlist.Clear();

            CustomRunInit();

            //Let device know we're about to send a firmware file
            Clear();
            //Get expected file size
            if (EstimateFileSize(m_filename, out m_filesize) == false)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Unable to determine size of the incoming file.  Upgrade failed.");
                SendUpgradeEvent(this, UpgradeState.Error, m_old_percent);
                m_running = false;
                return;
            }

            int processcount = 0;
            do
            {
                // processcount reaches 4 after the fourth pass, so at most one full send and three
                // resends happen.
                if (processcount > 3)
                    break;

                if (processcount == 0)
                {
                    m_initialsend = true;
                    ProcessFile();
                }
                else
                {
                    // these packets may not have been read from device within timeout 
                    // so go ahead and resend those
                    m_initialsend = false;
                    ProcessFile();
                }
                processcount++;
                //Hopefully all packets have been received after e amoung of time elapses. If not we'll try again
                int lastvalue = m_sendlist.Count;
                // Waits while acknowledgements are still arriving; two seconds with no change in
                // the count ends the wait.
                while (lastvalue != 0)
                {
                    System.Threading.Thread.Sleep(2000);
                    if (lastvalue == m_sendlist.Count)
                        break;
                    else
                    {
                        System.Console.WriteLine("Lines Left -> " + m_sendlist.Count);
                        lastvalue = m_sendlist.Count;
                    }
                }
                EngineeringLog.LogEvent(LogManager.Severity.Trace, "FlashUpgrade, ProcessFile times: " + processcount + ", Lines Left: " + m_sendlist.Count);
                Console.WriteLine("ProcessFile times: " + processcount + ", Lines Left: " + m_sendlist.Count);
            } while (m_running && m_sendlist.Count != 0);

            //All packet have been accounted for.
            if (m_running == true)
            {
                if (m_sendlist.Count == 0)
                {

                    // The percent timer fills the commit wait with an estimate that reaches 100 at
                    // ExpectedCommitInterval.
                    if (m_ExpectedCommitInterval != 0)
                    {
                        m_PercentTimer = new System.Timers.Timer();
                        m_ProgrammingStartTime = DateTime.Now;
                        m_PercentTimer.Interval = 1000;
                        m_PercentTimer.AutoReset = true;
                        m_PercentTimer.Elapsed += this.m_PercentTimer_Elapsed;
                        m_PercentTimer.Start();
                    }
                    //We expect that commit takes place in nios and we will get a message within the timeout.
                    m_CommitTimeout = new System.Timers.Timer();
                    // Three times the expected interval, for example 60000 ms gives a 180000 ms
                    // timeout.
                    if (m_ExpectedCommitInterval != 0)
                        m_CommitTimeout.Interval = m_ExpectedCommitInterval * 3;
                    else
                        m_CommitTimeout.Interval = 30 * 1000 * 16;  //8 mins
                    // Fires once; the handler drops the timer after reporting the timeout.
                    m_CommitTimeout.AutoReset = false;
                    m_CommitTimeout.Elapsed += this.m_CommitTimeout_Elapsed;
                    m_CommitTimeout.Start();

                    //And we're done we commit
                    Commit();	//write from ram to flash
                }
                else
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, "Unable to confirm that all S-Records were written to RAM.  Commit will not occur.  Upgrade failed.");
                    SendUpgradeEvent(this, UpgradeState.Error, m_old_percent);
                }
            }
            else
            {
                EngineeringLog.LogEvent(LogManager.Severity.Info, "Upgrade process cancelled.");
                SendUpgradeEvent(this, UpgradeState.Aborted, m_old_percent);
            }

            m_running = false;
            DateTime stoptime = DateTime.Now;
            TimeSpan timedif = stoptime - starttime;
            Console.WriteLine("Upgrade time: " + timedif.TotalSeconds);
        }

        private void m_CommitTimeout_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            m_CommitTimeout.Stop();
            m_CommitTimeout.Elapsed -= this.m_CommitTimeout_Elapsed;
            m_CommitTimeout = null;

            EngineeringLog.LogEvent(LogManager.Severity.Error, "Timeout occurred commiting upgrade to flash. No response received.");
            SendUpgradeEvent(this, UpgradeState.Error, 100);
        }

        /// <summary>
        /// Reports elapsed time as a share of ExpectedCommitInterval, for example 15 s of 60 s
        /// gives 25 percent.
        /// </summary>
        private void m_PercentTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            TimeSpan programmingTime = DateTime.Now - m_ProgrammingStartTime;
            if (programmingTime.TotalMilliseconds < m_ExpectedCommitInterval)
            {
                //Calculate percentage:
                double newPercent = (((double)programmingTime.TotalMilliseconds / (double)m_ExpectedCommitInterval) * 100);
                byte percent = (byte)newPercent;
                if (percent >= 100)
                {
                    percent = 100;
                    //We're done, stop the timer
                    m_PercentTimer.Stop();
                    m_PercentTimer.Elapsed -= this.m_PercentTimer_Elapsed;
                    m_PercentTimer = null;
                }
                else
                    SendUpgradeEvent(this, UpgradeBase.UpgradeState.Programming, (byte)percent);
            }
            else
            {
                m_PercentTimer.Stop();
                m_PercentTimer.Elapsed -= this.m_PercentTimer_Elapsed;
                m_PercentTimer = null;
                SendUpgradeEvent(this, UpgradeBase.UpgradeState.Programming, 100);
            }
        }

    }
}
