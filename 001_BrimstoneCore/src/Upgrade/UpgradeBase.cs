/*
 * Defines the abstract contract for an upgrade run, where subclasses implement Start and Stop and
 * report each state change with a progress byte through SendUpgradeEvent, which forwards it to any
 * handlers attached to OnUpgradeEvent.
 */
using System;

namespace BrimstoneCore.Upgrade
{
    public abstract class UpgradeBase : IDisposable
    {
        #region Public Types
        public enum UpgradeState
        {
            Stopped,
            Error,
            Transferring,
            Programming,
            Done,
            Aborted,
            Loading,
            Installing,
            ReadingFile,
            Starting,
            Skipped,
            NeedToResetICP,
            Connecting			
        }

        /// <summary>
        /// The progress byte is passed through unchanged, and nothing here limits its range.
        /// </summary>
        public delegate void UpgradeEvent(object sender, UpgradeState state, byte progress);

        #endregion

        #region Public Events

        public event UpgradeEvent OnUpgradeEvent;

        #endregion

        #region Public Methods

        public abstract void Start(string fileName);

        public abstract void Stop();

        #endregion

        #region Public Events Engines

        public void SendUpgradeEvent(object sender, UpgradeState state, byte progress)
        {
            // Skips the call when no handler is attached, since invoking a null delegate would
            // throw a NullReferenceException.
            if (OnUpgradeEvent != null)
            {
                OnUpgradeEvent(sender, state, progress);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Stops any finalizer a subclass declares from running after explicit disposal.
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Does nothing by default, so subclasses override it to release their own resources;
        /// disposing is true when it is reached through Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        { } 
    }

    
}
