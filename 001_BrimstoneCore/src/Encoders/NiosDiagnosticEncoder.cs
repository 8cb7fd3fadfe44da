/*
 * Builds Get and Set requests for a fixed table of numbered diagnostic attributes under one object
 * key. Each public method picks a single AttributeName and passes it to one of three private
 * helpers. RequestSimpleInt makes an Int32 Get, RequestSimpleString makes an ASCII-string Get, and
 * SetSimpleInt makes an Int32 Set carrying the caller's value or a fixed constant. Each helper
 * runs CommandCheck before writing the attribute and stops at the first false step. It then
 * records the command kind on the instance and returns the combined flag. SetEnigmaOn and
 * SetEnigmaBypass repeat the Set sequence inline instead of calling SetSimpleInt.
 */
namespace BrimstoneCore.Encoders
{
    using BrimstoneCore.Messaging;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The constructor stamps every instance with key 129. The public methods below differ only in
    /// the attribute ID they target and in whether they write an Int32 or a string entry.
    /// </summary>
    public class NiosDiagnosticEncoder : BaseEncoder
    {
        /// <summary>
        /// Static, so ObjectKey can be read without an instance. The constructor copies this byte
        /// into the inherited instance key, so a later change to this field affects only encoders
        /// constructed afterwards.
        /// </summary>
        private static byte s_ObjectKey = 129;

        /// <summary>
        /// This static property shares its name with the inherited instance member and hides it.
        /// That is why the constructor has to write through base.ObjectKey, while plain ObjectKey
        /// inside this class means this read-only static.
        /// </summary>
        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// The values are the attribute IDs the helpers write, so renumbering an entry changes what
        /// the matching method sends. A channel's IDs are not contiguous: 1–28 hold mask, golden
        /// checksum, reset and read-pass per channel, 37–50 add current checksum and read-fail,
        /// 59–66 add odd checksums, and 67–82 keep each option card's fields together.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            Att_PIB_Backplane = 0,
            HDMI1InputTestMask = 1,
            HDMI1InputTestGoldenChecksum = 2,
            HDMI1InputTestReset = 3,
            HDMI1InputTestReadPass = 4,
            HDMI2InputTestMask = 5,
            HDMI2InputTestGoldenChecksum = 6,
            HDMI2InputTestReset = 7,
            HDMI2InputTestReadPass = 8,
            SDI1InputTestMask = 9,
            SDI1InputTestGoldenChecksum = 10,
            SDI1InputTestReset = 11,
            SDI1InputTestReadPass = 12,
            SDI2InputTestMask = 13,
            SDI2InputTestGoldenChecksum = 14,
            SDI2InputTestReset = 15,
            SDI2InputTestReadPass = 16,
            /// <summary>
            /// Each LVDS output has four IDs in this block plus a current checksum (41–43) and a
            /// read-fail (48–50), but no odd-checksum IDs.
            /// </summary>
            LvdsOutput1TestMask = 17,
            LvdsOutput1TestGoldenChecksum = 18,
            LvdsOutput1TestReset = 19,
            LvdsOutput1TestReadPass = 20,
            LvdsOutput2TestMask = 21,
            LvdsOutput2TestGoldenChecksum = 22,
            LvdsOutput2TestReset = 23,
            LvdsOutput2TestReadPass = 24,
            LvdsOutput3TestMask = 25,
            LvdsOutput3TestGoldenChecksum = 26,
            LvdsOutput3TestReset = 27,
            LvdsOutput3TestReadPass = 28,
            OutputDataPathTest = 29,
            TestPIBRS232Interface = 30,
            TestBallastRS232Interface = 31,
            Test3DRS232Interface = 32,
            TestEVBRS422Interface = 33,
            /// <summary>
            /// Clearing and reading the button use separate IDs. SetClearButtonPress writes 1 to 34
            /// and RequestReadButtonPress reads 35.
            /// </summary>
            ClearButtonPress = 34,
            ReadButtonPress = 35,
            Test3DLoopbackInterface = 36,
            /// <summary>
            /// IDs 37–43 are current checksums for the seven channels in the same order as the
            /// first block: HDMI 1, HDMI 2, SDI 1, SDI 2, then LVDS 1–3. IDs 44–50 are the
            /// read-fail counters in that same order.
            /// </summary>
            HDMI1InputTestCurrentChecksum = 37,
            HDMI2InputTestCurrentChecksum = 38,
            SDI1InputTestCurrentChecksum = 39,
            SDI2InputTestCurrentChecksum = 40,
            LvdsOutput1TestCurrentChecksum = 41,
            LvdsOutput2TestCurrentChecksum = 42,
            LvdsOutput3TestCurrentChecksum = 43,
            HDMI1InputTestReadFail = 44,
            HDMI2InputTestReadFail = 45,
            SDI1InputTestReadFail = 46,
            SDI2InputTestReadFail = 47,
            LvdsOutput1TestReadFail = 48,
            LvdsOutput2TestReadFail = 49,
            LvdsOutput3TestReadFail = 50,
            /// <summary>
            /// IDs 51–58 are single-purpose controls and readouts, each reached through its own
            /// method further down.
            /// </summary>
            VideoDetect = 51,
            GPIO_Bypass = 52,
            GPI = 53,
            GPO = 54,
            Health37Pin = 55,
            Timestamp37Pin = 56,
            Bypass3D = 57,
            InternalTestPattern = 58,
            /// <summary>
            /// Odd checksums exist only for the four HDMI and SDI inputs (golden 59–62, current
            /// 63–66) and for the option cards.
            /// </summary>
            HDMI1InputTestGoldenOddChecksum = 59,
            HDMI2InputTestGoldenOddChecksum = 60,
            SDI1InputTestGoldenOddChecksum = 61,
            SDI2InputTestGoldenOddChecksum = 62,
            HDMI1InputTestCurrentOddChecksum = 63,
            HDMI2InputTestCurrentOddChecksum = 64,
            SDI1InputTestCurrentOddChecksum = 65,
            SDI2InputTestCurrentOddChecksum = 66,
            /// <summary>
            /// Option cards A and B each take eight consecutive IDs in the same field order, so a B
            /// ID equals the matching A ID plus 8. For example, OptionCardBInputTestMask is 67 + 8
            /// = 75, and OptionCardBInputTestResetCount is 69 + 8 = 77.
            /// </summary>
            OptionCardAInputTestMask = 67,
            OptionCardAInputTestGoldenChecksum = 68,
            OptionCardAInputTestResetCount = 69,
            OptionCardAInputTestReadPassCount = 70,
            OptionCardAInputCurrentChecksum = 71,
            OptionCardAInputTestReadFail = 72,
            OptionCardAInputTestGoldenOddChecksum = 73,
            OptionCardAInputCurrentOddChecksum = 74,
            OptionCardBInputTestMask = 75,
            OptionCardBInputTestGoldenChecksum = 76,
            OptionCardBInputTestResetCount = 77,
            OptionCardBInputTestReadPassCount = 78,
            OptionCardBInputCurrentChecksum = 79,
            OptionCardBInputTestReadFail = 80,
            OptionCardBInputTestGoldenOddChecksum = 81,
            OptionCardBInputCurrentOddChecksum = 82,
            /// <summary>
            /// Deep color checksums exist only for the two HDMI inputs.
            /// </summary>
            HDMI1DeepColorChecksum = 83,
            HDMI2DeepColorChecksum = 84,
            TestUnusedRS422Interface = 85,
            TestFaceplateLED = 86,
            /// <summary>
            /// Unknown sits at int.MaxValue, far above the 0–86 range the methods use.
            /// </summary>
            Unknown = int.MaxValue,
        }

        /// <summary>
        /// Only the key is assigned here. Unlike the faceplate, hardware-info and log-file
        /// encoders, this constructor does not set ErrorState.
        /// </summary>
        public NiosDiagnosticEncoder()
        {
            base.ObjectKey = s_ObjectKey;
        }

        /// <summary>
        /// Follows the same Get sequence as RequestSimpleInt, but writes the attribute with
        /// SetAsciiString. The RS-232, RS-422 and loopback test requests therefore carry a
        /// string-typed entry instead of an Int32.
        /// </summary>
        private bool RequestSimpleString(int attribute)
        {
            // Starting at true lets the && chain read as a sequence. If CommandCheck for Get
            // returns false, the attribute is never written and false is returned.
            bool success = true;
            success = success && this.CommandCheck(KlvMessageCommandId.Get);
            success = success && SetAsciiString(attribute, "");

            // Command is assigned after the chain whether or not it succeeded, so the instance is
            // marked Get even when the method returns false.
            this.Command = KlvMessageCommandId.Get;
            return success;
        }

        /// <summary>
        /// Writes an Int32 entry with value 0 for a Get. Every integer request in this class sends
        /// that same 0, so only the attribute ID tells one request from another.
        /// </summary>
        private bool RequestSimpleInt(int attribute)
        {
            bool success = true;
            success = success && this.CommandCheck(KlvMessageCommandId.Get);
            success = success && this.SetInt32(attribute, 0);

            this.Command = KlvMessageCommandId.Get;
            return success;
        }

        /// <summary>
        /// Mirror of RequestSimpleInt for Set: it checks Set, writes the caller's value unchanged
        /// with no range check, then marks the instance Set. The reset, clear, bypass and LED-test
        /// methods reach it with a fixed 0 or 1.
        /// </summary>
        private bool SetSimpleInt(int attribute, int value)
        {
            bool success = true;
            success = success && this.CommandCheck(KlvMessageCommandId.Set);
            success = success && this.SetInt32(attribute, value);

            this.Command = KlvMessageCommandId.Set;
            return success;
        }

        /// <summary>
        /// Builds a new list on each call, with this class's AttributeName first and
        /// GlobalAttributeName second. A caller can change the returned list without affecting
        /// other calls.
        /// </summary>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> result = new List<Type>();
            result.Add(typeof(AttributeName));
            result.Add(typeof(GlobalAttributeName));
            return result;
        }

        /// <summary>
        /// HDMI 1 family: mask and both golden checksums can be read and set, and reset is Set-only
        /// with value 0. Read-pass, read-fail and both current checksums are read-only. The HDMI 2,
        /// SDI 1 and SDI 2 families follow the same pattern.
        /// </summary>
        public bool RequestHDMI1InputTestMask()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI1InputTestMask);
        }

        public bool SetHDMI1InputTestMask(int value)
        {
            return this.SetSimpleInt((int)AttributeName.HDMI1InputTestMask, value);
        }

        public bool RequestHDMI1InputTestGoldenChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI1InputTestGoldenChecksum);
        }

        public bool SetHDMI1InputTestGoldenChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.HDMI1InputTestGoldenChecksum, value);
        }

        public bool RequestHDMI1InputTestGoldenOddChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI1InputTestGoldenOddChecksum);
        }

        public bool SetHDMI1InputTestGoldenOddChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.HDMI1InputTestGoldenOddChecksum, value);
        }

        /// <summary>
        /// Reset has no Request counterpart. It always sends Set with 0 to ID 3.
        /// </summary>
        public bool SetHDMI1InputTestReset()
        {
            return this.SetSimpleInt((int)AttributeName.HDMI1InputTestReset, 0);
        }

        /// <summary>
        /// The read-pass and read-fail counters sit in different ranges (4 and 44), not next to
        /// each other.
        /// </summary>
        public bool RequestHDMI1InputTestReadPass()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI1InputTestReadPass);
        }

        public bool RequestHDMI1InputTestReadFail()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI1InputTestReadFail);
        }

        public bool RequestHDMI1InputTestCurrentChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI1InputTestCurrentChecksum);
        }

        public bool RequestHDMI1InputTestCurrentOddChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI1InputTestCurrentOddChecksum);
        }

        /// <summary>
        /// The method order differs from HDMI 1, with both golden requests before both golden sets,
        /// but the mapping follows the same pattern. It is shifted by 4 in the first block: mask 5,
        /// golden 6, reset 7, read-pass 8, then 38, 45, 60 and 64 for the later fields.
        /// </summary>
        public bool RequestHDMI2InputTestMask()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI2InputTestMask);
        }

        public bool SetHDMI2InputTestMask(int value)
        {
            return this.SetSimpleInt((int)AttributeName.HDMI2InputTestMask, value);
        }

        public bool RequestHDMI2InputTestGoldenChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI2InputTestGoldenChecksum);
        }

        public bool RequestHDMI2InputTestGoldenOddChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI2InputTestGoldenOddChecksum);
        }

        public bool SetHDMI2InputTestGoldenChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.HDMI2InputTestGoldenChecksum, value);
        }

        public bool SetHDMI2InputTestGoldenOddChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.HDMI2InputTestGoldenOddChecksum, value);
        }

        public bool SetHDMI2InputTestReset()
        {
            return this.SetSimpleInt((int)AttributeName.HDMI2InputTestReset, 0);
        }

        public bool RequestHDMI2InputTestReadPass()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI2InputTestReadPass);
        }

        public bool RequestHDMI2InputTestReadFail()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI2InputTestReadFail);
        }

        public bool RequestHDMI2InputTestCurrentChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI2InputTestCurrentChecksum);
        }

        public bool RequestHDMI2InputTestCurrentOddChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI2InputTestCurrentOddChecksum);
        }

        /// <summary>
        /// SDI 1 uses 9–12 in the first block, 39 for the current checksum, 46 for read-fail, and
        /// 61 and 65 for the golden and current odd checksums.
        /// </summary>
        public bool RequestSDI1InputTestMask()
        {
            return this.RequestSimpleInt((int)AttributeName.SDI1InputTestMask);
        }

        public bool SetSDI1InputTestMask(int value)
        {
            return this.SetSimpleInt((int)AttributeName.SDI1InputTestMask, value);
        }

        public bool RequestSDI1InputTestGoldenChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.SDI1InputTestGoldenChecksum);
        }

        public bool RequestSDI1InputTestGoldenOddChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.SDI1InputTestGoldenOddChecksum);
        }

        public bool SetSDI1InputTestGoldenChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.SDI1InputTestGoldenChecksum, value);
        }

        public bool SetSDI1InputTestGoldenOddChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.SDI1InputTestGoldenOddChecksum, value);
        }

        public bool SetSDI1InputTestReset()
        {
            return this.SetSimpleInt((int)AttributeName.SDI1InputTestReset, 0);
        }

        public bool RequestSDI1InputTestReadPass()
        {
            return this.RequestSimpleInt((int)AttributeName.SDI1InputTestReadPass);
        }

        public bool RequestSDI1InputTestReadFail()
        {
            return this.RequestSimpleInt((int)AttributeName.SDI1InputTestReadFail);
        }

        public bool RequestSDI1InputTestCurrentChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.SDI1InputTestCurrentChecksum);
        }

        public bool RequestSDI1InputTestCurrentOddChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.SDI1InputTestCurrentOddChecksum);
        }

        /// <summary>
        /// SDI 2 uses 13–16, then 40, 47, 62 and 66 in the same roles as SDI 1.
        /// </summary>
        public bool RequestSDI2InputTestMask()
        {
            return this.RequestSimpleInt((int)AttributeName.SDI2InputTestMask);
        }

        public bool SetSDI2InputTestMask(int value)
        {
            return this.SetSimpleInt((int)AttributeName.SDI2InputTestMask, value);
        }

        public bool RequestSDI2InputTestGoldenChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.SDI2InputTestGoldenChecksum);
        }

        public bool RequestSDI2InputTestGoldenOddChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.SDI2InputTestGoldenOddChecksum);
        }

        public bool SetSDI2InputTestGoldenChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.SDI2InputTestGoldenChecksum, value);
        }

        public bool SetSDI2InputTestGoldenOddChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.SDI2InputTestGoldenOddChecksum, value);
        }

        public bool SetSDI2InputTestReset()
        {
            return this.SetSimpleInt((int)AttributeName.SDI2InputTestReset, 0);
        }

        public bool RequestSDI2InputTestReadPass()
        {
            return this.RequestSimpleInt((int)AttributeName.SDI2InputTestReadPass);
        }

        public bool RequestSDI2InputTestReadFail()
        {
            return this.RequestSimpleInt((int)AttributeName.SDI2InputTestReadFail);
        }

        public bool RequestSDI2InputTestCurrentChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.SDI2InputTestCurrentChecksum);
        }

        public bool RequestSDI2InputTestCurrentOddChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.SDI2InputTestCurrentOddChecksum);
        }

        /// <summary>
        /// These method names keep the word Test but drop Count, so they do not match the attribute
        /// names. RequestOptionCardAInputTestReadPass targets OptionCardAInputTestReadPassCount,
        /// and the current-checksum requests target OptionCardAInputCurrentChecksum and its odd
        /// variant, so search by attribute rather than by method name.
        /// </summary>
        public bool RequestOptionCardAInputTestMask()
        {
            return this.RequestSimpleInt((int)AttributeName.OptionCardAInputTestMask);
        }

        public bool SetOptionCardAInputTestMask(int value)
        {
            return this.SetSimpleInt((int)AttributeName.OptionCardAInputTestMask, value);
        }

        public bool RequestOptionCardAInputTestGoldenChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.OptionCardAInputTestGoldenChecksum);
        }

        public bool RequestOptionCardAInputTestGoldenOddChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.OptionCardAInputTestGoldenOddChecksum);
        }

        public bool SetOptionCardAInputTestGoldenChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.OptionCardAInputTestGoldenChecksum, value);
        }

        public bool SetOptionCardAInputTestGoldenOddChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.OptionCardAInputTestGoldenOddChecksum, value);
        }

        /// <summary>
        /// Targets OptionCardAInputTestResetCount (69) with 0.
        /// </summary>
        public bool SetOptionCardAInputTestReset()
        {
            return this.SetSimpleInt((int)AttributeName.OptionCardAInputTestResetCount, 0);
        }

        public bool RequestOptionCardAInputTestReadPass()
        {
            return RequestSimpleInt((int)AttributeName.OptionCardAInputTestReadPassCount);
        }

        public bool RequestOptionCardAInputTestReadFail()
        {
            return RequestSimpleInt((int)AttributeName.OptionCardAInputTestReadFail);
        }

        public bool RequestOptionCardAInputTestCurrentChecksum()
        {
            return RequestSimpleInt((int)AttributeName.OptionCardAInputCurrentChecksum);
        }

        public bool RequestOptionCardAInputTestCurrentOddChecksum()
        {
            return RequestSimpleInt((int)AttributeName.OptionCardAInputCurrentOddChecksum);
        }

        /// <summary>
        /// Card B mirrors card A method for method, using IDs 75–82.
        /// </summary>
        public bool RequestOptionCardBInputTestMask()
        {
            return this.RequestSimpleInt((int)AttributeName.OptionCardBInputTestMask);
        }

        public bool SetOptionCardBInputTestMask(int value)
        {
            return this.SetSimpleInt((int)AttributeName.OptionCardBInputTestMask, value);
        }

        public bool RequestOptionCardBInputTestGoldenChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.OptionCardBInputTestGoldenChecksum);
        }

        public bool RequestOptionCardBInputTestGoldenOddChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.OptionCardBInputTestGoldenOddChecksum);
        }

        public bool SetOptionCardBInputTestGoldenChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.OptionCardBInputTestGoldenChecksum, value);
        }

        public bool SetOptionCardBInputTestGoldenOddChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.OptionCardBInputTestGoldenOddChecksum, value);
        }

        public bool SetOptionCardBInputTestReset()
        {
            return this.SetSimpleInt((int)AttributeName.OptionCardBInputTestResetCount, 0);
        }

        public bool RequestOptionCardBInputTestReadPass()
        {
            return RequestSimpleInt((int)AttributeName.OptionCardBInputTestReadPassCount);
        }

        public bool RequestOptionCardBInputTestReadFail()
        {
            return RequestSimpleInt((int)AttributeName.OptionCardBInputTestReadFail);
        }

        public bool RequestOptionCardBInputTestCurrentChecksum()
        {
            return RequestSimpleInt((int)AttributeName.OptionCardBInputCurrentChecksum);
        }

        public bool RequestOptionCardBInputTestCurrentOddChecksum()
        {
            return RequestSimpleInt((int)AttributeName.OptionCardBInputCurrentOddChecksum);
        }

        /// <summary>
        /// LVDS method names drop the word Test that the attribute names use. Each output has mask,
        /// golden checksum, reset, read-pass, read-fail and one current checksum, with no
        /// odd-checksum methods.
        /// </summary>
        public bool RequestLvdsOutput1Mask()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput1TestMask);
        }

        public bool SetLvdsOutput1Mask(int value)
        {
            return this.SetSimpleInt((int)AttributeName.LvdsOutput1TestMask, value);
        }

        public bool RequestLvdsOutput1GoldenChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput1TestGoldenChecksum);
        }

        public bool SetLvdsOutput1GoldenChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.LvdsOutput1TestGoldenChecksum, value);
        }

        public bool SetLvdsOutput1Reset()
        {
            return this.SetSimpleInt((int)AttributeName.LvdsOutput1TestReset, 0);
        }

        public bool RequestLvdsOutput1ReadPass()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput1TestReadPass);
        }

        public bool RequestLvdsOutput1ReadFail()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput1TestReadFail);
        }

        public bool RequestLvdsOutput1CurrentChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput1TestCurrentChecksum);
        }

        /// <summary>
        /// LVDS 2 uses 21–24, then 42 for the current checksum and 49 for read-fail.
        /// </summary>
        public bool RequestLvdsOutput2Mask()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput2TestMask);
        }

        public bool SetLvdsOutput2Mask(int value)
        {
            return this.SetSimpleInt((int)AttributeName.LvdsOutput2TestMask, value);
        }

        public bool RequestLvdsOutput2GoldenChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput2TestGoldenChecksum);
        }

        public bool SetLvdsOutput2GoldenChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.LvdsOutput2TestGoldenChecksum, value);
        }

        public bool SetLvdsOutput2Reset()
        {
            return this.SetSimpleInt((int)AttributeName.LvdsOutput2TestReset, 0);
        }

        public bool RequestLvdsOutput2ReadPass()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput2TestReadPass);
        }

        public bool RequestLvdsOutput2ReadFail()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput2TestReadFail);
        }

        public bool RequestLvdsOutput2CurrentChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput2TestCurrentChecksum);
        }

        /// <summary>
        /// LVDS 3 uses 25–28, then 43 for the current checksum and 50 for read-fail.
        /// </summary>
        public bool RequestLvdsOutput3Mask()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput3TestMask);
        }

        public bool SetLvdsOutput3Mask(int value)
        {
            return this.SetSimpleInt((int)AttributeName.LvdsOutput3TestMask, value);
        }

        public bool RequestLvdsOutput3GoldenChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput3TestGoldenChecksum);
        }

        public bool SetLvdsOutput3GoldenChecksum(int value)
        {
            return this.SetSimpleInt((int)AttributeName.LvdsOutput3TestGoldenChecksum, value);
        }

        public bool SetLvdsOutput3Reset()
        {
            return this.SetSimpleInt((int)AttributeName.LvdsOutput3TestReset, 0);
        }

        public bool RequestLvdsOutput3ReadPass()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput3TestReadPass);
        }

        public bool RequestLvdsOutput3ReadFail()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput3TestReadFail);
        }

        public bool RequestLvdsOutput3CurrentChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.LvdsOutput3TestCurrentChecksum);
        }

        /// <summary>
        /// Reads ID 29, the same attribute that SetTestDatapath, SetEnigmaOn and SetEnigmaBypass
        /// write.
        /// </summary>
        public bool RequestTestDatapath()
        {
            return RequestSimpleInt((int)AttributeName.OutputDataPathTest);
        }

        /// <summary>
        /// The byte parameter is widened to int, so this method can only send 0–255. For example,
        /// 200 goes out as Int32 200.
        /// </summary>
        public bool SetTestDatapath(byte value)
        {
            return SetSimpleInt((int)AttributeName.OutputDataPathTest, value);
        }

        /// <summary>
        /// The RS-232 and RS-422 interface tests are Get-only and use the string helper, unlike the
        /// counters and checksums above.
        /// </summary>
        public bool RequestTestPIBRS232Interface()
        {
            return this.RequestSimpleString((int)AttributeName.TestPIBRS232Interface);
        }

        public bool RequestTestBallastRS232Interface()
        {
            return this.RequestSimpleString((int)AttributeName.TestBallastRS232Interface);
        }

        public bool RequestTest3DRS232Interface()
        {
            return this.RequestSimpleString((int)AttributeName.Test3DRS232Interface);
        }

        public bool RequestTestEVBRS422Interface()
        {
            return this.RequestSimpleString((int)AttributeName.TestEVBRS422Interface);
        }

        public bool RequestTestUnusedRS422Interface()
        {
            return this.RequestSimpleString((int)AttributeName.TestUnusedRS422Interface);
        }

        /// <summary>
        /// Always writes 1 to ID 34. The button state itself is read through RequestReadButtonPress
        /// at ID 35.
        /// </summary>
        public bool SetClearButtonPress()
        {
            return this.SetSimpleInt((int)AttributeName.ClearButtonPress, 1);
        }

        public bool RequestReadButtonPress()
        {
            return this.RequestSimpleInt((int)AttributeName.ReadButtonPress);
        }

        /// <summary>
        /// Writes the same attribute and value that SetTestDatapath(1) would, but inline and
        /// through the SetInt32 overload that takes the enum directly. The short-circuit chain and
        /// the late Command assignment behave as in SetSimpleInt.
        /// </summary>
        public bool SetEnigmaOn()
        {
            bool success = true;
            success = success && this.CommandCheck(KlvMessageCommandId.Set);
            success = success && this.SetInt32(AttributeName.OutputDataPathTest, 1);

            this.Command = KlvMessageCommandId.Set;
            return success;
        }

        /// <summary>
        /// Counterpart that writes 0, matching what SetTestDatapath(0) sends.
        /// </summary>
        public bool SetEnigmaBypass()
        {
            bool success = true;
            success = success && this.CommandCheck(KlvMessageCommandId.Set);
            success = success && this.SetInt32(AttributeName.OutputDataPathTest, 0);

            this.Command = KlvMessageCommandId.Set;
            return success;
        }

        /// <summary>
        /// The loopback test is Get-only and, like the serial interface tests, uses the string
        /// helper.
        /// </summary>
        public bool RequestTest3DLoopbackInterface()
        {
            return this.RequestSimpleString((int)AttributeName.Test3DLoopbackInterface);
        }

        /// <summary>
        /// Read-only: no method here sets ID 51.
        /// </summary>
        public bool RequestVideoDetect()
        {
            return this.RequestSimpleInt((int)AttributeName.VideoDetect);
        }

        /// <summary>
        /// GPIO bypass is toggled by two fixed-value methods, 1 for on and 0 for off, and has no
        /// request method.
        /// </summary>
        public bool SetGPIOBypassOn()
        {
            return this.SetSimpleInt((int)AttributeName.GPIO_Bypass, 1);
        }

        public bool SetGPIOBypassOff()
        {
            return this.SetSimpleInt((int)AttributeName.GPIO_Bypass, 0);
        }

        /// <summary>
        /// GPI (53) is read-only here, while GPO (54) can be read and can be written with any
        /// Int32.
        /// </summary>
        public bool RequestGPI()
        {
            return this.RequestSimpleInt((int)AttributeName.GPI);
        }

        public bool RequestGPO()
        {
            return this.RequestSimpleInt((int)AttributeName.GPO);
        }

        public bool SetGPO(int value)
        {
            return this.SetSimpleInt((int)AttributeName.GPO, value);
        }

        /// <summary>
        /// Timestamp37Pin is read-only, whereas Health37Pin below can be both read and set.
        /// </summary>
        public bool RequestTimestamp37Pin()
        {
            return this.RequestSimpleInt((int)AttributeName.Timestamp37Pin);
        }

        public bool RequestHealth37Pin()
        {
            return this.RequestSimpleInt((int)AttributeName.Health37Pin);
        }

        public bool SetHealth37Pin(int value)
        {
            return this.SetSimpleInt((int)AttributeName.Health37Pin, value);
        }

        /// <summary>
        /// 3D bypass uses the same 1/0 pair of methods as GPIO bypass and has no request method.
        /// </summary>
        public bool Set3DBypassOn()
        {
            return this.SetSimpleInt((int)AttributeName.Bypass3D, 1);
        }

        public bool Set3DBypassOff()
        {
            return this.SetSimpleInt((int)AttributeName.Bypass3D, 0);
        }

        /// <summary>
        /// Set-only: the value is passed through unchanged, and there is no request method for ID
        /// 58.
        /// </summary>
        public bool SetInternalTestPattern(int value)
        {
            return this.SetSimpleInt((int)AttributeName.InternalTestPattern, value);
        }

        /// <summary>
        /// Read-only: IDs 83 and 84 have no golden or setter counterparts.
        /// </summary>
        public bool RequestHDMI1DeepColorChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI1DeepColorChecksum);
        }

        public bool RequestHDMI2DeepColorChecksum()
        {
            return this.RequestSimpleInt((int)AttributeName.HDMI2DeepColorChecksum);
        }

        /// <summary>
        /// Sends Set with 1 to ID 86 and returns the helper's flag.
        /// </summary>
        public bool TriggerFacePlateLEDTest()
        {
            return this.SetSimpleInt((int)AttributeName.TestFaceplateLED, 1);
        }
    }
}
