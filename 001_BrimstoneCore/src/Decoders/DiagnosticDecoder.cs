/*
 * Reads diagnostic fields out of a KlvMessage whose object key is DiagnosticEncoder.ObjectKey and
 * returns them as typed values from the message held by BaseDecoder. The older getters look up
 * literal keys and turn an ArgumentException into a default of 0, false or null, so callers cannot
 * tell an absent field from a real default. Three pairs of methods split one 64-bit field into a
 * high 32-bit register number and a low 32-bit data value. The backup/restore getters read named
 * attributes with no exception handling, except two that test KeyExists first and fall back to
 * false or Unknown. Nothing is cached, and every getter reads the message again.
 */
using System;
using System.Text;

using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    public class DiagnosticDecoder : BaseDecoder
    {
        /// <summary>
        /// Returns the encoder's own constant, so encoder and decoder always agree on the object
        /// key for diagnostic messages.
        /// </summary>
        protected override byte GetObjectKey()
        {
            return DiagnosticEncoder.ObjectKey;
        }

        public DiagnosticDecoder(KlvMessage message)
            : base(message)
        { }

        /// <summary>
        /// Decodes the nested message at key 0 into a new BrimstoneAlarm. If either the lookup or
        /// FromMessage throws ArgumentException, the result is null, so a partly filled alarm is
        /// discarded rather than returned. Exceptions of any other type reach the caller.
        /// </summary>
        public AlarmEncoder.BrimstoneAlarm GetAlarm()
        {
            AlarmEncoder.BrimstoneAlarm alarm = null;
            try
            {
                KlvMessage alarmMsg = Message.GetMessage(0);
                alarm = new AlarmEncoder.BrimstoneAlarm();
                alarm.FromMessage(alarmMsg);
            }
            catch (ArgumentException)
            {
                // Message doesn't contain the alarm key
                alarm = null;
            }

            return alarm;
        }

        public int Progress
        {
            get
            {
                int prog = 0;
                try
                {
                    // If the lookup throws ArgumentException, the result falls back to 0, which
                    // looks the same as a reported progress of 0.
                    prog = Message.GetInt32(9);
                }
                catch (ArgumentException)
                {             
                    // Message doesn't contain the property key
                    prog = 0;
                }
                return prog;
            }
        }

        public int CurrentState
        {
            get
            {
                int state = 0;
                try
                {
                    // The same fallback to 0 applies here, so state 0 can also mean that the key
                    // was absent.
                    state = Message.GetInt32(8);
                }
                catch (ArgumentException)
                {
                    // Message doesn't contain the property key
                    state = 0;
                }
                return state;
            }
        }

        public String InterrogateFile
        {
            get
            {
                String file = null;
                try
                {
                    // Returns null when the key is absent, so callers must check for null before
                    // using the file name.
                    file = Message.GetString(4);
                }
                catch (ArgumentException)
                {
                    // Message doesn't contain the property key
                    file = null;
                }
                return file;
            }
        }

        public bool UsbReady
        {
            get
            {
                bool usbReady = false;
                try
                {
                    // An absent key reads as false, the same as a reported not-ready.
                    usbReady = Message.GetBool(5);
                }
                catch (ArgumentException)
                {
                    // Message doesn't contain the property key
                    usbReady = false;
                }
                return usbReady;
            }
        }

        // VI register and value
        public int GetVIRegisterValue()
        {
            int data = 0;
            try
            {
                // Keeps only the low 32 bits of the key-25 field, so 0x0000000500000010 gives 16.
                // In the default unchecked context a low word of 0x80000000 or above comes out
                // negative after the int cast; for example, 0xFFFFFFFF gives -1.
                long value = Message.GetInt64(25);
                data = (int)(value & 0xFFFFFFFF);  // Get the low 32 bits to get the Data Value
            }
            catch (ArgumentException)
            {
                // Message doesn't contain the property key
                data = 0;
            }
            return data;
        }
        public int GetVIRegister()
        {
            int vireg = 0;
            try
            {
                // Reads the same key-25 field as GetVIRegisterValue and keeps the upper word, so
                // 0x0000000500000010 gives 5. The mask after the shift removes the sign bits that
                // >> copies in for a negative long. Each getter does its own lookup, and a failed
                // lookup gives 0, the same as a real register 0.
                long value = Message.GetInt64(25);
                vireg = (int)((value >> 32) & 0xFFFFFFFF);  // Get the high 32 bits to get the VI Register
            }
            catch (ArgumentException)
            {
                // Message doesn't contain the property key
                vireg = 0;
            }
            return vireg;
        }
        // LVDS register and value
        public int GetLVDSRegisterValue()
        {
            int data = 0;
            try
            {
                // Splits the field the same way as the VI pair, but reads key 22. The value and
                // the register come from two separate reads of that field.
                long value = Message.GetInt64(22);
                data = (int)(value & 0xFFFFFFFF);  // Get the low 32 bits to get the Data Value
            }
            catch (ArgumentException)
            {
                // Message doesn't contain the property key
                data = 0;
            }
            return data;
        }
        public int GetLVDSRegister()
        {
            int vireg = 0;
            try
            {
                // Returns the upper word of key 22, with the same sign handling and the same 0
                // fallback as GetVIRegister.
                long value = Message.GetInt64(22);
                vireg = (int)((value >> 32) & 0xFFFFFFFF);  // Get the high 32 bits to get the LVDS Mux Register
            }
            catch (ArgumentException)
            {
                // Message doesn't contain the property key
                vireg = 0;
            }
            return vireg;
        }
        // NIOS2 register and value
        public int GetNIOSRegisterValue()
        {
            int data = 0;
            try
            {
                // Splits the field the same way, reading key 23. 0x0000000300000007 gives 7 here
                // and 3 from GetNIOSRegister.
                long value = Message.GetInt64(23);
                data = (int)(value & 0xFFFFFFFF);  // Get the low 32 bits to get the Data Value
            }
            catch (ArgumentException)
            {
                // Message doesn't contain the property key
                data = 0;
            }
            return data;
        }
        public int GetNIOSRegister()
        {
            int vireg = 0;
            try
            {
                // Returns the upper word of key 23. A failed lookup gives 0.
                long value = Message.GetInt64(23);
                vireg = (int)((value >> 32) & 0xFFFFFFFF);  // Get the high 32 bits to get the NIOS Register
            }
            catch (ArgumentException)
            {
                // Message doesn't contain the property key
                vireg = 0;
            }
            return vireg;
        }

        public String BackupRestoreFilename
        {
            get
            {
                // Unlike the getters above, this one has no try/catch. What happens on an absent
                // attribute is left entirely to Message.GetString.
                return Message.GetString(DiagnosticEncoder.AttributeName.BackupRestoreFilename);
            }
        }

        public DiagnosticEncoder.BackupRestoreResetCommand BackupRestoreResetCommand
        {
            get
            {
                // Casts the byte straight to the enum. C# does not check that the value names a
                // defined member, so an unknown code passes through as a raw number.
                byte cmd = Message.GetByte(DiagnosticEncoder.AttributeName.BackupRestoreResetCommand);
                return (DiagnosticEncoder.BackupRestoreResetCommand)cmd;
            }
        }

        public DiagnosticEncoder.BackupRestoreResetCategory BackupRestoreResetCategory
        {
            get
            {
                // The Int32 is cast to the category enum with the same lack of range checking as
                // the command.
                int cat = Message.GetInt32(DiagnosticEncoder.AttributeName.BackupRestoreResetCategory);
                return (DiagnosticEncoder.BackupRestoreResetCategory)cat;
            }
        }

        public String BackupRestoreResetLocalFile
        {
            get
            {
                return Message.GetString(DiagnosticEncoder.AttributeName.BackupRestoreResetLocalFile);
            }
        }

        public bool NoUSBDrivesFound
        {
            get
            {
                // The && short-circuits, so GetBool runs only when the key exists, and an absent
                // key yields false instead of an exception.
                return Message.KeyExists(DiagnosticEncoder.AttributeName.NoUSBDrivesFound) && Message.GetBool(DiagnosticEncoder.AttributeName.NoUSBDrivesFound);
            }
        }

        public DiagnosticEncoder.BackupRestoreResetOutcome BackupRestoreResetOutcome
        {
            get
            {
                // An absent result flag maps to Unknown. A present byte is cast to the outcome
                // enum without checking that it names a defined member.
                if (Message.KeyExists(DiagnosticEncoder.AttributeName.BackupRestoreResetResultFlag))
                {
                    byte flag = Message.GetByte(DiagnosticEncoder.AttributeName.BackupRestoreResetResultFlag);
                    return (DiagnosticEncoder.BackupRestoreResetOutcome)flag;
                }
                else
                {
                    return DiagnosticEncoder.BackupRestoreResetOutcome.Unknown;
                }
            }
        }
    }
}
