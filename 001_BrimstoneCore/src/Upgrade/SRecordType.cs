using System;

namespace BrimstoneCore.Upgrade
{
    /// <summary>
    /// Defines the type of data contained within an S-Record.  Most records are data records containing 
    /// client/projector code.  Four record types identify the beginning and end of file transfers.
    /// </summary>
    public enum SRecordType
    {
        /// <summary>
        /// S Record Type is unknown.
        /// </summary>
        SUnknown = 0,

        /// <summary>
        /// Beginning of File Record.  This is the first record that should be sent and it appears at the beginning of the S-Record file.
        /// This record is typically all 0's and can be used to set flags/registers for indicating the start of a file upgrade
        /// </summary>
        S0 = 1,

        /// <summary>
        /// Data Record containing 2-byte addresses.  This is by far the most common record containing code to be downloaded to the projector.  
        /// </summary>
        S1 = 2,

        /// <summary>
        /// Data Record containing 3-byte addresses.  
        /// </summary>
        S2 = 3,

        /// <summary>
        /// Data Record containing 4-byte addresses.  Not commonly used.
        /// </summary>
        S3 = 4,

        /// <summary>
        /// Reserved.  No data is transmitted to the projector for this record type.
        /// </summary>
        S5 = 5,

        /// <summary>
        /// End of file S Record containing 4-byte addresses.  This is the last record in an S-Record file.
        /// When received, the program should exit from programming to run the newly programmed code.
        /// </summary>
        S7 = 6,

        /// <summary>
        /// End of file S Record containing 3-byte addresses.  This is the last record in an S-Record file.
        /// When received, the program should exit from programming to run the newly programmed code.
        /// </summary>
        S8 = 7,

        /// <summary>
        /// End of file S Record containing 2-byte addresses.  This is the last record in an S-Record file.
        /// When received, the program should exit from programming to run the newly programmed code.
        /// </summary>
        S9 = 8
    }
}
