using System;
using System.Collections.Generic;
using BrimstoneCore.Messaging;
using Common.Logging;
using Common.ComponentModel;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Message encoder for TIStatus Configuration message.
    /// </summary>
    public class TIStatusEncoder : BaseEncoder
    {
        #region Friend Classes
        /// <summary>
        /// Attribute Identifiers
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            PerformSelfTest = 0,                  // Trigger self test for SVM (SVM_Menu_SelfTest.cs)
            SelfTestResults,                      // Test results - self test for SVM (SVM_Menu_SelfTest.cs)
            SelfTestErrors,                       // Test results - free text from DTV6000_Test
            SelfTest_DataPathSigTestStatus,       // Test results - Data Path signature status
            SelfTest_DataPathSigTestResult,       // Test results - Data Path signature results
            SelfTest_FrameMemTestStatus,          // Test results - Frame Memory signature status
            SelfTest_FrameMemTestResult,          // Test results - Frame Memory signature results
            [BackupRestoreCategory(BackupRestoreResetCategory.ProjectorUnique)]
            [CacheDataType(typeof(bool), false)]
            PSTBypass,                            // Set/get bypass all PST checks option

            [CacheDataType(typeof(bool), true)]
            PSTBypassEnabled,                     // Get whether PST bypass is enabled

            InputSettings,                        // Get/set all InputSettings

            CSCBypass,                            // Set/get bypass all CSC checks option 

            /// <summary>
            /// Explicit numbers from here keep the wire ids fixed even though the members above end
            /// before 22.
            /// </summary>
            ICPErrors = 22,                       // ICPErrors              
            EnvironmentalData = 25,               // SUD ONLY

            Temperature_MAX6656 = 26,             // MAX6656
            Temperature_ICPFPGA = 27,             // ICP_FPGA
            Temperature_FMTFPGA = 28,             // FMT_FPGA
            Voltage_33 = 29,                      // 3.3
            Voltage_25 = 30,                      // 2.5
            Voltage_18 = 31,                      // 1.8
            Voltage_12 = 32,                      // 1.2

            [CacheDataType(typeof(byte))]
            BackupCertificateResultCode = 33,

            [CacheDataType(typeof(string))]
            BackupCertificateName = 34,

            ICPDataPathSignatures = 35,

            ICPDataPathSignatureGreen = 36,      // Green Data Path Signature IC OPA      
            ICPDataPathSignatureRed = 37,      // Red Data Path Signature IC OPA        
            ICPDataPathSignatureBlue = 38,      // Blue Data Path Signature IC OPA       
            ICPParityErrorCounts = 39,                // ICP specific feature                  
            ICPParityErrorCountPortA = 40,      // ICP Parity Error Count-port A         
            ICPParityErrorCountPortB = 41,      // ICP Parity Error Count-port B         
            RedSatImageDataPathParityCount = 42,      // Red Image Data Path Parity Count      
            RedSatRAMDataPathParityCount = 43,      // Red RAM Data Path Parity Count        
            RedSatRegDataPathParityCount = 44,      // Red Register Data Path Parity Count   
            GreenSatImageDataPathParityCount = 45,      // Green Image Data Path Parity Count    
            GreenSatRAMDataPathParityCount = 46,      // Green RAM Data Path Parity Count      
            GreenSatRegDataPathParityCount = 47,      // Green Register Data Path Parity Count 
            BlueSatImageDataPathParityCount = 48,      // Blue Image Data Path Parity Count     
            BlueSatRAMDataPathParityCount = 49,      // Blue RAM Data Path Parity Count       
            BlueSatRegDataPathParityCount = 50,      // Blue Register Data Path Parity Count  
            ErrorStatus = 51,                     // Error Status

            PerformExternalPathTest = 53, // Initiate external path signature tests
            ICPGeneralStatus = 55, // Get/set ICP general status items (timing, temperature, voltage monitor, amb light, tacho)
            //{56} is used by base encoder *** DO NOT USE ***
        };

        /// <summary>
        /// Back up response codes
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum BackupCertificateResultCode : byte
        {
            Success = 0,
            /// <summary>
            /// The values after Success follow on implicitly, from 1 to 4.
            /// </summary>
            NoUSBDrivesFound,
            BackupFailed,
            Aborted,
            AcquisitionFailed
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public TIStatusEncoder()
        {
            base.ObjectKey = s_ObjectKey;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Use this as the message object key to enable easier
        /// map filtering in BaseEncoder derived classes.
        /// </summary>
        public static byte ObjectKey { get { return s_ObjectKey; } }
        #endregion

        #region Methods
        /// <summary>
        /// Gets all of the TI Status attribute enums.
        /// </summary>
        /// <returns>TI Status attribute enums</returns>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> attributes = new List<Type>();
            attributes.Add(typeof(TIStatusEncoder.AttributeName));
            attributes.Add(typeof(BaseEncoder.GlobalAttributeName));
            return attributes;
        }

        /// <summary>
        /// Request error status.
        /// </summary>
        public void RequestErrorStatus()
        {
            this.Command = KlvMessageCommandId.Get;

            // The value 1 only marks the request; the reply carries the data.
            this.SetInt32((uint)TIStatusEncoder.AttributeName.ErrorStatus, 1);
        }

        /// <summary>
        /// Request ICP general status.
        /// </summary>
        public void RequestICPGeneralStatus()
        {
            this.Command = KlvMessageCommandId.Get;

            this.SetInt32((uint)TIStatusEncoder.AttributeName.ICPGeneralStatus, 1);
        }

        /// <summary>
        /// Request self test status.
        /// </summary>
        public void RequestSelfTest()
        {
            this.Command = KlvMessageCommandId.Get;

            this.SetInt32((uint)TIStatusEncoder.AttributeName.SelfTestResults, 1);
        }

        /// <summary>
        /// Request signature bypass and PST bypass enabled
        /// </summary>
        public void RequestSignatureBypass()
        {
            this.Command = KlvMessageCommandId.Get;

            // Both bypass flags are requested in one message so the option and whether it can be
            // changed arrive together.
            this.SetBool((uint)TIStatusEncoder.AttributeName.PSTBypass, false);
            this.SetBool((uint)TIStatusEncoder.AttributeName.PSTBypassEnabled, false);
        }

        public void RequestCSCBypass()
        {
            this.Command = KlvMessageCommandId.Get;

            this.SetBool((uint)TIStatusEncoder.AttributeName.CSCBypass, false);
        }

        /// <summary>
        /// Request input settings.
        /// </summary>
        public void RequestInputSettings()
        {
            this.Command = KlvMessageCommandId.Get;

            // Requested as a bool placeholder, but only the attribute id tells the receiver what
            // is wanted.
            this.SetBool((uint)TIStatusEncoder.AttributeName.InputSettings, false);
        }

        public void RequestSignaturePaths()
        {
            this.Command = KlvMessageCommandId.Get;

            this.SetInt32((uint)TIStatusEncoder.AttributeName.ICPDataPathSignatures, 1);
        }

        public void RequestParityErrorCounts()
        {
            this.Command = KlvMessageCommandId.Get;

            this.SetInt32((uint)TIStatusEncoder.AttributeName.ICPParityErrorCounts, 1);
        }

        public void RequestEnvironmental()
        {
            this.Command = KlvMessageCommandId.Get;

            this.SetInt32((uint)TIStatusEncoder.AttributeName.EnvironmentalData, 1);
        }

        /// <summary>
        /// Perform selftest.
        /// </summary>
        public void PerformSelfTest()
        {
            this.Command = KlvMessageCommandId.Set;

            this.SetInt32((uint)TIStatusEncoder.AttributeName.PerformSelfTest, 1);
        }

        /// <summary>
        /// Turn PST bypass on or off.
        /// </summary>
        /// <param name="bypass">True bypasses PST checks, false does not</param>
        public void SetSignatureBypass(bool bypass)
        {
            this.Command = KlvMessageCommandId.Set;

            this.SetBool((uint)TIStatusEncoder.AttributeName.PSTBypass, bypass);
        }

        public void SetCSCBypass(bool bypass)
        {
            this.Command = KlvMessageCommandId.Set;

            this.SetBool((uint)TIStatusEncoder.AttributeName.CSCBypass, bypass);
        }

        /// <summary>
        /// Perform PST bypass enabled update.
        /// </summary>
        /// <remarks>This updates the enabled state, it does not initiate an SVM self test.</remarks>
        /// <param name="enabled">True enables the button, false does not</param>
        public void UpdatePSTBypassEnabled(bool enabled)
        {
            // Update rather than Set, because this announces a state change and does not ask for
            // one.
            this.Command = KlvMessageCommandId.Update;

            this.SetBool((uint)TIStatusEncoder.AttributeName.PSTBypassEnabled, enabled);
        }

        /// <summary>
        /// Perform external path test 
        /// </summary>
        public void PerformExternalPathTest()
        {
            this.Command = KlvMessageCommandId.Set;

            this.SetInt32((uint)TIStatusEncoder.AttributeName.PerformExternalPathTest, 1);
        }

        public static TIStatusEncoder CreateICPCertificateBackupRequest()
        {
            TIStatusEncoder encoder = new TIStatusEncoder();
            // An empty name is the placeholder in the request; the response fills it in with the
            // backup path.
            encoder.SetString((UInt32)AttributeName.BackupCertificateName, String.Empty);
            encoder.Command = KlvMessageCommandId.Get;

            return encoder;
        }

        public static TIStatusEncoder CreateICPCertificateBackupResponse(KlvMessage request,
                                                                         BackupCertificateResultCode value,
                                                                         String path)
        {
            TIStatusEncoder encoder = new TIStatusEncoder();
            // The response keeps the Get command and copies the request's source id, so it is
            // routed back to whoever asked.
            encoder.Command = KlvMessageCommandId.Get;
            encoder.SetSourceId(request.GetSourceId());
            // Convert.ToByte turns the byte-based enum into the numeric result code.
            encoder.SetByte((UInt32)AttributeName.BackupCertificateResultCode, Convert.ToByte(value));
            encoder.SetString((UInt32)AttributeName.BackupCertificateName, path);

            return encoder;
        }

            #endregion

        #region Member Data
        /// <summary>
        /// Unique ID to identify the owner of the message.
        /// Used by BaseEncoder to simplify message validation.
        /// </summary>
        private static byte s_ObjectKey = 201;
        #endregion
    }
}
