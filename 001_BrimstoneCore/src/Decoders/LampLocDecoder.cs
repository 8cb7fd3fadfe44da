/*
 * Reads the fields of a LampLoc message. These are offsets, relative moves and min/max limits for
 * the X, Y, Z and F axes, the douser and Malm state, sensor flags, versions, power state, and
 * per-axis torque and status values. Some getters use LampLocEncoder.AttributeName while others
 * read literal keys. Temperature and BoardTemperature read the same attribute. No getter catches
 * exceptions or caches a value, so each call reads the message again.
 */
using System;
using System.Text;

using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    public class LampLocDecoder : BaseDecoder
    {
        protected override byte GetObjectKey()
        {
            // Uses the encoder's constant so that encoder and decoder agree on the LampLoc object
            // key.
            return LampLocEncoder.ObjectKey;
        }

        public LampLocDecoder(KlvMessage message)
            : base(message)
        { }

        public Int32 OffsetX
        {
            get
            {
                // The Offset getters return the Position attributes under a different name:
                // OffsetX is PositionX, and the same holds through F.
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionX);
            }
        }

        public Int32 OffsetY
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionY);
            }
        }

        public Int32 OffsetZ
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionZ);
            }
        }

        public Int32 OffsetF
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionF);
            }
        }

        public Int32 OffsetXRelative
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionXRelative);
            }
        }

        public Int32 OffsetYRelative
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionYRelative);
            }
        }

        public Int32 OffsetZRelative
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionZRelative);
            }
        }

        public Int32 OffsetFRelative
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionFRelative);
            }
        }

        public Int32 MinValueX
        {
            get
            {
                // MinValue and MaxValue read the named range attributes. The
                // PositionXRangeLower-style getters further down read literal keys 3 to 8, 26 and
                // 27 instead, so changing a range key touches both sets.
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionXRangeLower);
            }
        }

        public Int32 MinValueY
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionYRangeLower);
            }
        }

        public Int32 MinValueZ
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionZRangeLower);
            }
        }

        public Int32 MinValueF
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionFRangeLower);
            }
        }

        public Int32 MaxValueX
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionXRangeUpper);
            }
        }

        public Int32 MaxValueY
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionYRangeUpper);
            }
        }

        public Int32 MaxValueZ
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionZRangeUpper);
            }
        }

        public Int32 MaxValueF
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionFRangeUpper);
            }
        }

        public Boolean DoAuto
        {
            get
            {
                // DoAuto, Progress and DisplayFullScreenWhiteTestPattern read literal keys 9, 10
                // and 17.
                return Message.GetBool(9);
            }
        }

        public byte Progress
        {
            get
            {
                // Progress is read here as a single byte, unlike the Int32 progress in
                // DiagnosticDecoder.
                return Message.GetByte(10);
            }
        }

        public Boolean DisplayFullScreenWhiteTestPattern
        {
            get
            {
                return Message.GetBool(17);
            }
        }

        public Int32 LampIntensity
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.LampIntensity);
            }
        }

        public float LampLuminance
        {
            get
            {
                // Luminance comes from the CalibratedLampIntensity attribute as a float. It is
                // separate from the Int32 LampIntensity above.
                return Message.GetFloat(LampLocEncoder.AttributeName.CalibratedLampIntensity);
            }
        }

        public short DouserSteps
        {
            get
            {
                // Key 136 is read as an Int32 and narrowed to short. In the default unchecked
                // context only the low 16 bits survive, so 70000 becomes 4464 and 40000 becomes
                // -25536.
                return (short)Message.GetInt32(136);
            }
        }

        public Boolean IsDouserOpen()
        {
            Boolean isDouserOpen = false;

            byte status = Message.GetByte(18);
            // Only a status byte of 0 counts as open. Any other value, such as 1 or 255, gives
            // false.
            if (status == 0)
            {
                isDouserOpen = true;
            }

            return isDouserOpen;
        }

        public Boolean IsMalmInLightpath()
        {
            // The default is true, so any nonzero byte at key 32 means the Malm is in the light
            // path; only 0 means it is out.
            Boolean isMalmDetected = true;

            byte malmDetected = Message.GetByte(32);
            if (malmDetected == 0)
            {
                isMalmDetected = false;
            }

            return isMalmDetected;
        }

        public Int32 PositionMalmIn
        {
            get
            {
                // The Malm in and out positions are separate named attributes, read as plain Int32
                // values.
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionMalmIn);
            }
        }

        public Int32 PositionMalmOut
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.PositionMalmOut);
            }
        }

        public Int32 Temperature
        {
            get
            {
                // Returns the same attribute as BoardTemperature further down.
                return Message.GetInt32(LampLocEncoder.AttributeName.BoardTemperature);
            }
        }

        // Not returning more detailed error codes because we are only displaying the pass/fail of the sensor
        public Boolean XSensorStatus
        {
            get
            {
                // Sensor flag bits are bit 0 for X, bit 1 for Y, bit 2 for Z and bit 3 for F. With
                // flags 0x0A, Y and F return true while X and Z return false.
                byte sensorFlags = Message.GetByte(LampLocEncoder.AttributeName.SensorFlags);
                return ((sensorFlags & (1 << 0)) != 0);
            }
        }

        public Boolean YSensorStatus
        {
            get
            {
                byte sensorFlags = Message.GetByte(LampLocEncoder.AttributeName.SensorFlags);
                return ((sensorFlags & (1 << 1)) != 0);
            }
        }

        public Boolean ZSensorStatus
        {
            get
            {
                byte sensorFlags = Message.GetByte(LampLocEncoder.AttributeName.SensorFlags);
                // Each axis getter reads the flags byte again rather than sharing one read.
                return ((sensorFlags & (1 << 2)) != 0);
            }
        }

        public Boolean FSensorStatus
        {
            get
            {
                byte sensorFlags = Message.GetByte(LampLocEncoder.AttributeName.SensorFlags);
                return ((sensorFlags & (1 << 3)) != 0);
            }
        }

        public Boolean CRCCheck
        {
            get
            {
                // CRCCheck and the version strings below are plain attribute reads, with no
                // fallback when the attribute is absent.
                return Message.GetBool(LampLocEncoder.AttributeName.CRCCheck);
            }
        }

        public string BootVersion
        {
            get
            {
                return Message.GetString(LampLocEncoder.AttributeName.BootVersion);
            }
        }

        public string MainVersion
        {
            get
            {
                return Message.GetString(LampLocEncoder.AttributeName.MainVersion);
            }
        }

        public string HardwareVersion
        {
            get
            {
                return Message.GetString(LampLocEncoder.AttributeName.HardwareVersion);
            }
        }

        public string SerialNumber
        {
            get
            {
                return Message.GetString(LampLocEncoder.AttributeName.SerialNumber);
            }
        }

        public Int32 BoardTemperature
        {
            get
            {
                return Message.GetInt32(LampLocEncoder.AttributeName.BoardTemperature);
            }
        }

        public EnvironmentalEncoder.EVBIMCBPowerMode PowerState
        {
            get
            {
                byte state = Message.GetByte(LampLocEncoder.AttributeName.PowerState);
                // The power byte is mapped through EnvironmentalEncoder.TranslatePowerMode, the
                // same helper ILSDecoder uses.
                return EnvironmentalEncoder.TranslatePowerMode(state);
            }
        }

        public Int32 PositionXRangeLower
        {
            get
            {
                // The per-axis range keys are literal numbers: X uses 3 and 6, Y uses 4 and 7, Z
                // uses 5 and 8, and F uses 26 and 27.
                return Message.GetInt32(3);
            }
        }

        public Int32 PositionXRangeUpper
        {
            get
            {
                return Message.GetInt32(6);
            }
        }

        public Int32 PositionXCalibrationTorque
        {
            get
            {
                // Torque and status keys run from 137 to 148 in groups of three (calibration
                // torque, drive torque, status), ordered Z, F, X, Y. X therefore uses 143 to 145.
                return Message.GetInt32(143);
            }
        }

        public Int32 PositionXDriveTorque
        {
            get
            {
                return Message.GetInt32(144);
            }
        }

        public Int32 PositionXStatus
        {
            get
            {
                return Message.GetInt32(145);
            }
        }

        public Int32 PositionYRangeLower
        {
            get
            {
                return Message.GetInt32(4);
            }
        }

        public Int32 PositionYRangeUpper
        {
            get
            {
                return Message.GetInt32(7);
            }
        }

        public Int32 PositionYCalibrationTorque
        {
            get
            {
                // The Y group uses keys 146 to 148, the last of the torque/status block.
                return Message.GetInt32(146);
            }
        }

        public Int32 PositionYDriveTorque
        {
            get
            {
                return Message.GetInt32(147);
            }
        }

        public Int32 PositionYStatus
        {
            get
            {
                return Message.GetInt32(148);
            }
        }

        public Int32 PositionZRangeLower
        {
            get
            {
                return Message.GetInt32(5);
            }
        }

        public Int32 PositionZRangeUpper
        {
            get
            {
                return Message.GetInt32(8);
            }
        }

        public Int32 PositionZCalibrationTorque
        {
            get
            {
                // The Z group comes first in the block, with keys 137 to 139.
                return Message.GetInt32(137);
            }
        }

        public Int32 PositionZDriveTorque
        {
            get
            {
                return Message.GetInt32(138);
            }
        }

        public Int32 PositionZStatus
        {
            get
            {
                return Message.GetInt32(139);
            }
        }

        public Int32 PositionFRangeLower
        {
            get
            {
                // The F range keys, 26 and 27, sit outside the 3 to 8 block used by X, Y and Z.
                return Message.GetInt32(26);
            }
        }

        public Int32 PositionFRangeUpper
        {
            get
            {
                return Message.GetInt32(27);
            }
        }

        public Int32 PositionFCalibrationTorque
        {
            get
            {
                // The F torque and status keys are 140 to 142, between the Z and X groups.
                return Message.GetInt32(140);
            }
        }

        public Int32 PositionFDriveTorque
        {
            get
            {
                return Message.GetInt32(141);
            }
        }

        public Int32 PositionFStatus
        {
            get
            {
                return Message.GetInt32(142);
            }
        }
    }
}
