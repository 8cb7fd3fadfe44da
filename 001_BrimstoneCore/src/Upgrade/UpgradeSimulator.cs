/*
 * Stands in for a real upgrade by producing timed progress only. Start resets progress to zero,
 * reports Programming, and starts a repeating 100 ms timer. Each tick adds 10 percent, so after
 * ten ticks, about one second, it reports Done at 100. The timer raises Elapsed on a thread pool
 * thread, so the events after Start arrive off the caller's thread. Stop reports Stopped and halts
 * the timer, and Dispose unhooks the handler and releases the timer.
 */
using System;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

namespace BrimstoneCore.Upgrade
{
    public class UpgradeSimulator : UpgradeBase
    {
        private System.Timers.Timer m_PercentTimer;
        private byte m_Percent;

        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges")]
        public override void Start(string fileName)
        {
            m_Percent = 0;

            m_PercentTimer = new System.Timers.Timer();
            m_PercentTimer.Interval = 100; // ten times per second
            m_PercentTimer.AutoReset = true;
            m_PercentTimer.Elapsed += new System.Timers.ElapsedEventHandler(m_PercentTimer_Elapsed);
            m_PercentTimer.Start();
            this.SendUpgradeEvent(this, UpgradeState.Programming, m_Percent);
        }

        private void m_PercentTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            m_Percent += 10; // ten percent each iteration

            // Ticks one to nine report 10 through 90 as Programming, and the tenth reaches 100,
            // stops the timer and reports Done.
            if (m_Percent >= 100)
            {
                m_Percent = 100;
                m_PercentTimer.Stop();
                this.SendUpgradeEvent(this, UpgradeState.Done, m_Percent);
            }
            else
            {
                this.SendUpgradeEvent(this, UpgradeState.Programming, m_Percent);
            }
        }

        public override void Stop()
        {
            this.SendUpgradeEvent(this, UpgradeState.Stopped, 0);  //Progress is not applicable here
            m_PercentTimer.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_PercentTimer != null)
            {
                m_PercentTimer.Elapsed -= m_PercentTimer_Elapsed;
                m_PercentTimer.Dispose();
                m_PercentTimer = null;
            }
            base.Dispose(disposing); // Dispose the base object.  
        }
    }
}
