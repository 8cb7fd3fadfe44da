using BrimstoneCore.Messaging;
using System.Diagnostics.CodeAnalysis;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Defines the categories of data that can be backed up and restored
    /// </summary>
    public enum BackupRestoreResetCategory
    {
        /// <summary>
        /// Default value when no category is chosen.
        /// </summary>
        None,
        /// <summary>
        /// Projector preferences that are persisted on the projector
        /// </summary>
        Preferences,
        /// <summary>
        /// Projector configuration settings
        /// </summary>
        Configuration,
        /// <summary>
        /// Channel configuration settings
        /// </summary>
        Channel,
        /// <summary>
        /// User preferences for the tool interface. This should be merely a null operation in the projector context
        /// </summary>
        User,
        /// <summary>
        /// ICP Luminance & Chromaticity files. This should be merely a null operation in the projector context
        /// </summary>
        ICPFiles,
        /// <summary>
        /// Projector unique information like S/N or runtime counters and such. Only relevant when backing up
        /// </summary>
        ProjectorUnique
    }
}
