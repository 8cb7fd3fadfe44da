/*
 * Parses Motorola S-record text lines into SRecord values. Parse first checks the checksum through
 * ValidateChecksum, which relies on CalculateChecksum, and returns null on a mismatch. It then
 * reads the record type from the second character with ExtractType, and for S1, S2 and S3 records
 * reads the address and data bytes from the hex fields that follow. SRecord holds those results
 * along with the original line, which its ToString returns.
 */
using System;
using System.Globalization;

namespace BrimstoneCore.Upgrade
{
    public class SRecord
    {
        private SRecordType m_Type;
        private int m_Address;
        private byte[] m_Data;
        private bool m_Valid;
        private string m_SRecord;

        /// <summary>
        /// valid is stored as given. Parse only builds instances from lines that passed the
        /// checksum, so the records it returns always carry true.
        /// </summary>
        public SRecord(SRecordType type, int address, byte[] data, bool valid, string srecord)
        {
            m_Type = type;
            m_Address = address;
            m_Data = data;
            m_Valid = valid;
            m_SRecord = srecord;
        }

        public SRecordType Type
        {
            get { return m_Type; }
        }

        public int Address
        {
            get { return m_Address; }
        }

        /// <summary>
        /// Returns the stored array itself, so changes made by a caller show in the record. It is
        /// null for every type other than S1, S2 and S3, because Parse fills data only for those.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] Data
        {
            get { return m_Data; }
        }

        public bool Valid
        {
            get { return m_Valid; }
        }

        public override string ToString()
        {
            return m_SRecord;
        }

    }

    public sealed class SRecordLibrary
    {
        private SRecordLibrary() { }

        /// <summary>
        /// Expects an even-length string of hex digit pairs. Each byte is summed in a 32-bit
        /// accumulator, so overflow does not matter, and the result is the low byte of the ones'
        /// complement. Example: "030000" sums to 3, and ~3 truncated to a byte is 0xFC. An odd
        /// length or a non-hex pair throws.
        /// </summary>
        public static byte CalculateChecksum(string srecord)
        {
            // convert hex string into a sequence of bytes, sum the bytes
            UInt32 checksum = 0;
            for (int i = 0; i < srecord.Length; i += 2)
            {
                checksum += byte.Parse(srecord.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            checksum = ~checksum;
            return ((byte)checksum);
        }

        /// <summary>
        /// Skips the two-character "Sn" prefix and the last two checksum characters, so the sum
        /// covers the count, address and data bytes, then compares it with the checksum field. A
        /// line that is too short or holds non-hex pairs yields false rather than throwing;
        /// ArgumentOutOfRangeException from Substring is caught as ArgumentException.
        /// </summary>
        public static bool ValidateChecksum(string srecord)
        {
            try
            {
                // strip out type, and checksum for the calculation
                string checkpart = srecord.Substring(2, srecord.Length - 4);
                byte actual = CalculateChecksum(checkpart);
                byte recorded = byte.Parse(srecord.Substring(srecord.Length - 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                return (actual == recorded);
            }
            catch (ArgumentNullException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the digit after the leading 'S'. Digits 4 and 6, and any other number, map to
        /// SUnknown. A non-digit character makes Convert throw.
        /// </summary>
        public static SRecordType ExtractType(string srecord)
        {
            int type = Convert.ToInt16(srecord.Substring(1, 1), CultureInfo.InvariantCulture);
            SRecordType srecordtype = SRecordType.SUnknown;
            switch (type)
            {
                case 0:
                    srecordtype = SRecordType.S0;
                    break;
                case 1:
                    srecordtype = SRecordType.S1;
                    break;
                case 2:
                    srecordtype = SRecordType.S2;
                    break;
                case 3:
                    srecordtype = SRecordType.S3;
                    break;
                case 5:
                    srecordtype = SRecordType.S5;
                    break;
                case 7:
                    srecordtype = SRecordType.S7;
                    break;
                case 8:
                    srecordtype = SRecordType.S8;
                    break;
                case 9:
                    srecordtype = SRecordType.S9;
                    break;
            }
            return srecordtype;
        }

        /// <summary>
        /// Returns null when the checksum fails. For S1, S2 and S3 the address field is 4, 6 or 8
        /// hex characters starting at index 4, and the data runs from there to just before the
        /// checksum. Other types come back with address 0 and null data.
        /// </summary>
        public static SRecord Parse(string srecord)
        {
            SRecordType type = SRecordType.SUnknown;
            int address = 0;
            byte[] data = null;
            bool valid = false;

            // validate the checksum first
            valid = ValidateChecksum(srecord);
            if (!valid)
            {
                return null;
            }

            type = ExtractType(srecord);

            if (type == SRecordType.S0)
            {
                // S0 record, comment field, specified by Motorola
            }
            else
            {
                int datastart = 0;

                // validate that we have an address to parse
                // get the address
                switch (type)
                {
                    case SRecordType.S0:
                    case SRecordType.S1:    // 16-bit address (lowest resolution)
                        datastart = 4;
                        break;
                    case SRecordType.S2:    // 24-bit address
                        datastart = 6;
                        break;
                    case SRecordType.S3:    // 32-bit address (classical 4-byte)
                        datastart = 8;
                        break;
                    case SRecordType.S9:    // termination record, no address, no data
                        datastart = 0;
                        break;
                }

                // S5, S7, S8, S9 and unknown types leave datastart at 0 and skip address and data
                // parsing. The count field is never read; the data length comes from the line
                // length instead.
                if (datastart > 0)
                {
                    address = int.Parse(srecord.Substring(4, datastart), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                    // Halves the hex characters left after the 6 fixed ones (type, count,
                    // checksum) and the address. Example: an S1 line of 74 characters gives (74 -
                    // 6 - 4) / 2 = 32 data bytes.
                    data = new byte[(srecord.Length - 6 - datastart) / 2];

                    // start at the data offset (4 + address length), go to length-2 (remove check-sum)
                    int index = 0;
                    for (int i = 4 + datastart; i < srecord.Length - 2; i += 2)
                    {
                        data[index] = byte.Parse(srecord.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                        index += 1;
                    }
                }

            }

            return new SRecord(type, address, data, valid, srecord);
        }

    }
}
