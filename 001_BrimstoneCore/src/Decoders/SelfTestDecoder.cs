/*
 * Reports the ICP data-path signature and frame-memory self-test flags from a status message keyed
 * by TIStatusEncoder.AttributeName. Each property is true only when its key exists and holds true.
 * The && short-circuits, so GetBool is never called for a missing key.
 */
namespace BrimstoneCore.Decoders
{
    public class SelfTestDecoder : BaseDecoder
    {
        public SelfTestDecoder(BrimstoneCore.Messaging.KlvMessage msg)
            : base(msg)
        {
        }

        protected override byte GetObjectKey()
        {
            return BrimstoneCore.Encoders.TIStatusEncoder.ObjectKey;
        }

        public bool ICPDataPathSignatureTestComplete
        {
            get
            {
                return this.Message.KeyExists(BrimstoneCore.Encoders.TIStatusEncoder.AttributeName.SelfTest_DataPathSigTestStatus) && this.Message.GetBool(BrimstoneCore.Encoders.TIStatusEncoder.AttributeName.SelfTest_DataPathSigTestStatus);
            }
        }

        /// <summary>
        /// A false result is also returned when the result key is missing, so pair it with
        /// ICPDataPathSignatureTestComplete to tell a failed test from no result.
        /// </summary>
        public bool ICPDataPathSignatureTestResult
        {
            get
            {
                return this.Message.KeyExists(BrimstoneCore.Encoders.TIStatusEncoder.AttributeName.SelfTest_DataPathSigTestResult) && this.Message.GetBool(BrimstoneCore.Encoders.TIStatusEncoder.AttributeName.SelfTest_DataPathSigTestResult);
            }
        }

        /// <summary>
        /// Same rule as the signature pair: combine it with ICPFrameMemoryTestComplete, since a
        /// missing key also gives false.
        /// </summary>
        public bool ICPFrameMemoryTestPass
        {
            get
            {
                return this.Message.KeyExists(BrimstoneCore.Encoders.TIStatusEncoder.AttributeName.SelfTest_FrameMemTestResult) && this.Message.GetBool(BrimstoneCore.Encoders.TIStatusEncoder.AttributeName.SelfTest_FrameMemTestResult);
            }
        }

        public bool ICPFrameMemoryTestComplete
        {
            get
            {
                return this.Message.KeyExists(BrimstoneCore.Encoders.TIStatusEncoder.AttributeName.SelfTest_FrameMemTestStatus) && this.Message.GetBool(BrimstoneCore.Encoders.TIStatusEncoder.AttributeName.SelfTest_FrameMemTestStatus);
            }
        }
    }
}
