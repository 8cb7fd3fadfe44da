/*
 * Uploads a router firmware file, or the first or second part of a kernel image, to the device as
 * raw bytes in packets of at most 1024 bytes. Start picks the flash base address and the expected
 * commit time from the file name, then hands off to FlashUpgradeBase, whose Run thread calls
 * Clear, EstimateFileSize, ProcessFile (once, then up to three more resend passes) and finally
 * Commit. The file type chosen at construction decides which byte range of the file is sent and
 * counted toward progress. Packet addresses are offsets within that range; the base address is
 * used only by the commit.
 */
using System;
using System.IO;
using Common.Logging;
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;

namespace BrimstoneCore.Upgrade
{
    public class BinaryUpgradeRouter : BinaryUpgradeBase
    {
		private const int cMaxPacketSize = 1024;
        /// <summary>
        /// The split point for kernel images: KERNEL_IMAGE1 sends the first 917504 bytes and
        /// KERNEL_IMAGE2 sends everything after them.
        /// </summary>
        private const int cKernelFirstHalfSize = 917504;
		
		public enum EFileType
        {
            UBOOT_SYSFS,
            KERNEL_IMAGE1,
            KERNEL_IMAGE2
        };

        private EFileType m_FileType;

		public BinaryUpgradeRouter(BaseDeviceCommunication device, EFileType fileType)
            : base(device)
        {
            m_FileType = fileType;
        }

        /// <summary>
        /// The total returned here is the divisor that UpgradeData uses for progress percentages.
        /// For example, a 1,500,000-byte mImage gives 917504 for KERNEL_IMAGE1 and 582496 for
        /// KERNEL_IMAGE2.
        /// </summary>
        protected override bool EstimateFileSize(string filename, out int filesize)
        {
            int fileLength = 0;

            bool returnvalue = true;

            if (base.EstimateFileSize(filename, out fileLength))
            {
                switch (m_FileType)
                {
                    case EFileType.UBOOT_SYSFS:
                    default:
                        {
                            filesize = fileLength;
                            break;
                        }
                    case EFileType.KERNEL_IMAGE1:
                        {
                            filesize = cKernelFirstHalfSize;
                            break;
                        }
                    case EFileType.KERNEL_IMAGE2:
                        {
                            filesize = fileLength - cKernelFirstHalfSize;
                            break;
                        }
                }
            }
            else
            {
                // The base call already logged the failure; Run reports Error and stops when this
                // returns false.
                filesize = fileLength;
                returnvalue = false;
            }

            return returnvalue;
        }

        /// <summary>
        /// File names are matched case-insensitively, in this order, so a name containing both
        /// "U-BOOT" and "MIMAGE" is treated as U-Boot. An unmatched name is logged and returns
        /// without starting the upgrade thread or sending any upgrade event.
        /// </summary>
        public override void Start(string filename)
        {
            if (filename.ToUpperInvariant().Contains("U-BOOT"))
            {
                m_baseaddress = 0;
                // FlashUpgradeBase sets the commit timeout to three times this interval, so 30
                // seconds here, 180 seconds for kernel images and 12 seconds for SYSCFG. A
                // non-zero value also makes progress show Transferring during the upload and run
                // the Programming percent timer afterwards.
                m_ExpectedCommitInterval = 10000; //10 seconds
            }
            else if (filename.ToUpperInvariant().Contains("MIMAGE"))
            {
                // The mImage address depends on the file type, so UBOOT_SYSFS and KERNEL_IMAGE2
                // both get 0x20000000 here.
                if (m_FileType == EFileType.KERNEL_IMAGE1)
                {
                    m_baseaddress = 0x10000000;
                    m_ExpectedCommitInterval = 1 * 1000 * 60; //60 seconds (1 minute)
                }
                else
                {
                    m_baseaddress = 0x20000000;
                    m_ExpectedCommitInterval = 1 * 1000 * 60; //60 seconds (1 minute)
                }
            }
            else if (filename.ToUpperInvariant().Contains("SYSCFG"))
            {
				m_baseaddress = 0x30000000;
                m_ExpectedCommitInterval = 4 * 1000; //4 seconds
            }
            else
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Unable to determine address for router upgrade file: " + filename);
                return;
            }

            // The base Start stores the file name, rejects a second upgrade while m_running is
            // set, and starts Run on a new thread.
            base.Start(filename);
        }
        
        /// <summary>
        /// Reads the file and sends it -- concurrently updates how many bytes have transferred.
        /// </summary>
        protected override void ProcessFile()
        {
            // read in the file and send packets till end of file
            try
            {
                // This method runs on every pass of Run, so each pass reopens the file and copies
                // the same byte range again.
                FileStream stream = new FileStream(m_filename, FileMode.Open, FileAccess.Read);
                MemoryStream memStream = null;
                int streamLength = 0;

                switch (m_FileType)
                {
                    //Whole file is send to same space.
                    case EFileType.UBOOT_SYSFS:
                    default:
                        {
                            streamLength = (int)stream.Length;
                            memStream = new MemoryStream(streamLength);
                            // The bytes are read straight into the internal buffer, which does not
                            // change the stream's Length; without SetLength, Length would stay 0
                            // and the packet loop would send nothing.
                            memStream.SetLength(streamLength);
                            stream.Read(memStream.GetBuffer(), 0, streamLength);
                            EngineeringLog.LogEvent(LogManager.Severity.Trace, "Upgrade processing " + m_filename + " Length:" + streamLength);
                            break;
                        }
                    case EFileType.KERNEL_IMAGE1:
                        {
                            streamLength = cKernelFirstHalfSize;       //This is the hard-coded length of the first kernel file part
                            memStream = new MemoryStream(streamLength);
                            memStream.SetLength(streamLength);
                            stream.Read(memStream.GetBuffer(), 0, streamLength);
                            EngineeringLog.LogEvent(LogManager.Severity.Trace, "Upgrade processing " + m_filename + " Length:" + streamLength);
                            break;
                        }
                    case EFileType.KERNEL_IMAGE2:
                        {
                            // A file no longer than the first part gives a length of zero or less;
                            // the else branch then uses an empty stream, so the loop below sends
                            // no packets.
                            streamLength = (int)stream.Length - cKernelFirstHalfSize;     //This is the file length - the length of the first kenrel part
                            EngineeringLog.LogEvent(LogManager.Severity.Trace, "Upgrade processing " + m_filename + " Length:" + streamLength);
                            if (streamLength > 0)
                            {
                                memStream = new MemoryStream(streamLength);
                                memStream.SetLength(streamLength);
                                // Skips past the bytes that KERNEL_IMAGE1 sends, so the second
                                // part starts at offset 0 of its own range.
                                stream.Seek(cKernelFirstHalfSize, System.IO.SeekOrigin.Begin);
                                stream.Read(memStream.GetBuffer(), 0, streamLength);
                            }
                            else
                            {
                                memStream = new MemoryStream(0);
                                memStream.SetLength(0);
                            }
                            break;
                        }
                }

                // The packet loop takes each block from the current Position, so reading has to
                // begin at the start of the copied range.
                memStream.Seek(0, System.IO.SeekOrigin.Begin);

                bool done = false;
                // Addresses are offsets into the segment being sent, and they are the keys that
                // Send uses to record and resend packets.
                int address = 0;

                do
                {
                    // determine number or bytes to send and number of bytes remaining to send
                    int bytecount = (int)(memStream.Length - memStream.Position);
                    // Full 1024-byte packets are sent until 1024 or fewer bytes remain; that last
                    // block ends the loop. For example, 2500 bytes go out as 1024 at 0, 1024 at
                    // 1024 and 452 at 2048, while 2048 bytes go out as two packets, the second
                    // ending the loop.
                    if (bytecount > cMaxPacketSize)
                    {
                        bytecount = cMaxPacketSize;
                    }
                    else
                    {
                        done = true;
                    }

                    // construct and send a packet
                    if (bytecount > 0)
                    {
                        byte[] block = new byte[bytecount];
                        memStream.Read(block, 0, bytecount);
                        Send(address, block);
                        address += bytecount;
                    }
                    // until file transferred or user cancels the upgrade

                    if (m_running == false)
                    {
                        // the user has chosen to cancel the upgrade
                        SendUpgradeEvent(this, UpgradeState.Stopped, m_old_percent);
                        // Run sees the cleared m_running, stops retrying and reports Aborted.
                        done = true;
                        break;
                    }

                } while (done == false);

                // close the file
                stream.Close();
            }
            catch (FileNotFoundException)
            {
                // Only these two exception types are handled here; any other exception leaves this
                // method and reaches Run.
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Unable to open router upgrade file " + m_filename);
                SendUpgradeEvent(this, UpgradeState.Error, m_old_percent);
            }
            catch (System.ArgumentException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failure writing router upgrade " + ex.Message.ToString());
                SendUpgradeEvent(this, UpgradeState.Error, m_old_percent);
            }

            return;
        }

        protected override void Clear()
        {
            // construct an empty packet to send to the target NIOS device
            KlvMessage empty = new KlvMessage();
            // A Delete with value 0 tells the device a new upload is starting; Run sends it before
            // sizing the file and before any data.
            empty.ObjectKey = (int)EncoderId.RouterUpgrade;
            empty.Command = KlvMessageCommandId.Delete;
            empty.SetInt32(0, 0);
            // send the packet
            m_DeviceComms.SendMsg(empty);
        }

        /// <summary>
        /// This method sends a packet to the device.
        /// </summary>
        /// <param name="address"> address of the data within the upgrade file </param>
        /// <param name="data"> bytes to be sent to the device </param>
        protected override void Send(int address, byte[] data)               //Send Set to the device
        {
            // construct and send the data packet to the device
            KlvMessage packet = new KlvMessage();
            packet.ObjectKey = (int)EncoderId.RouterUpgrade;
            packet.Command = KlvMessageCommandId.Set;
            packet.SetProperty(address, data);
            // On the first pass every packet is recorded with its size, so UpgradeData can add
            // that size to m_processedbytes when the device acknowledges the key. Later passes
            // resend a packet only if an entry for its address is still in the list, so
            // acknowledged packets are not sent again.
            if (m_initialsend)
            {
                lock (m_sendlist)
                {
                    m_sendlist.Add(packet.GetMessageKeys()[0], data.Length);
                }
                m_DeviceComms.SendMsg(packet);
            }
            else
            {
                lock (m_sendlist)
                {
                    if (m_sendlist.ContainsKey(address) == true)
                    {
                        m_DeviceComms.SendMsg(packet);
                    }
                }
            }
        }

        protected override void Commit()
        {
            // construct a packet with total count of bytes transferred
            KlvMessage commandpacket = new KlvMessage();
            commandpacket = new KlvMessage();
            commandpacket.ObjectKey = (int)EncoderId.RouterUpgrade;
            commandpacket.Command = KlvMessageCommandId.Add;
            // The Add carries the commit base address as its key and the count of acknowledged
            // bytes as its value. The device's Add reply is what UpgradeData treats as the commit
            // result, and it stops the timeout that Run started just before this call.
            commandpacket.SetInt32(GetBaseCommitAddress(), m_processedbytes);

            // send the packet
            EngineeringLog.LogEvent(LogManager.Severity.Trace, "Upgrade sending router commit");

            m_DeviceComms.SendMsg(commandpacket);
        }
    }
}
