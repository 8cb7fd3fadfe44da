/*
 * Reads an ILS configuration message. For each of focus, zoom, X and Y it reads absolute and
 * relative position, an approach byte, lower and upper range, lower and upper backlash,
 * calibration and drive torque, and a status value. It also reads installation, sensor-flag,
 * version, temperature and power fields. As a BaseConfigDecoder it also supplies a matching
 * ILSEncoder through CreateEncoder. Most getters read literal numeric keys and the later ones use
 * ILSEncoder.AttributeName. No getter catches exceptions, so an absent key is handled however
 * Message handles it.
 */
using System;
using System.Text;

using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;

namespace BrimstoneCore.Decoders
{
    public class ILSDecoder : BaseConfigDecoder
    {
        public ILSDecoder(KlvMessage msg)
            : base(msg)
        { }

        protected override byte GetObjectKey()
        {
            // Returns the ILSEncoder constant, so the decoder's object key always matches the
            // encoder that CreateEncoder builds.
            return ILSEncoder.ObjectKey;
        }

        public int Focus
        {
            get
            {
                // Focus keys are: position 1, relative 2, range 3 and 4, approach 5, backlash 36
                // and 37, torques 69 and 70, status 71. Zoom, X and Y repeat this layout with
                // their own keys.
                return Message.GetInt32(1);
            }
        }

        public int FocusRelative
        {
            get
            {
                return Message.GetInt32(2);
            }
        }

        public byte FocusApproach
        {
            get
            {
                // The approach is the only per-axis value read as a byte rather than an Int32.
                return Message.GetByte(5);
            }
        }

        public int FocusRangeLower
        {
            get
            {
                return Message.GetInt32(3);
            }
        }

        public int FocusRangeUpper
        {
            get
            {
                return Message.GetInt32(4);
            }
        }

        public int FocusBacklashLower
        {
            get
            {
                // Backlash keys form their own block, 36 to 43, with two per axis in the order
                // focus, zoom, X, Y. They are separate from the range keys.
                return Message.GetInt32(36);
            }
        }

        public int FocusBacklashUpper
        {
            get
            {
                return Message.GetInt32(37);
            }
        }

        public int FocusCalibrationTorque
        {
            get
            {
                // Torque and status keys form a third block, 66 to 77, with three per axis
                // (calibration torque, drive torque, status) in the order zoom, focus, X, Y.
                return Message.GetInt32(69);
            }
        }

        public int FocusDriveTorque
        {
            get
            {
                return Message.GetInt32(70);
            }
        }

        public int FocusStatus
        {
            get
            {
                return Message.GetInt32(71);
            }
        }

        public int Zoom
        {
            get
            {
                // Zoom keys are: position 6, relative 7, range 8 and 9, approach 10, backlash 38
                // and 39, torques 66 and 67, status 68.
                return Message.GetInt32(6);
            }
        }

        public int ZoomRelative
        {
            get
            {
                return Message.GetInt32(7);
            }
        }

        public byte ZoomApproach
        {
            get
            {
                return Message.GetByte(10);
            }
        }

        public int ZoomRangeLower
        {
            get
            {
                return Message.GetInt32(8);
            }
        }

        public int ZoomRangeUpper
        {
            get
            {
                return Message.GetInt32(9);
            }
        }

        public int ZoomBacklashLower
        {
            get
            {
                return Message.GetInt32(38);
            }
        }

        public int ZoomBacklashUpper
        {
            get
            {
                return Message.GetInt32(39);
            }
        }

        public int ZoomCalibrationTorque
        {
            get
            {
                return Message.GetInt32(66);
            }
        }

        public int ZoomDriveTorque
        {
            get
            {
                return Message.GetInt32(67);
            }
        }

        public int ZoomStatus
        {
            get
            {
                return Message.GetInt32(68);
            }
        }

        public int PositionX
        {
            get
            {
                // X keys are: position 11, relative 12, range 13 and 14, approach 15, backlash 40
                // and 41, torques 72 and 73, status 74.
                return Message.GetInt32(11);
            }
        }

        public int PositionXRelative
        {
            get
            {
                return Message.GetInt32(12);
            }
        }

        public byte PositionXApproach
        {
            get
            {
                return Message.GetByte(15);
            }
        }

        public int PositionXRangeLower
        {
            get
            {
                return Message.GetInt32(13);
            }
        }

        public int PositionXRangeUpper
        {
            get
            {
                return Message.GetInt32(14);
            }
        }

        public int PositionXBacklashLower
        {
            get
            {
                return Message.GetInt32(40);
            }
        }

        public int PositionXBacklashUpper
        {
            get
            {
                return Message.GetInt32(41);
            }
        }

        public int PositionXCalibrationTorque
        {
            get
            {
                return Message.GetInt32(72);
            }
        }

        public int PositionXDriveTorque
        {
            get
            {
                return Message.GetInt32(73);
            }
        }

        public int PositionXStatus
        {
            get
            {
                return Message.GetInt32(74);
            }
        }

        public int PositionY
        {
            get
            {
                // The Y getters are declared in a different order from the other axes, but their
                // keys follow the same pattern: 16 to 20, 42 and 43, and 75 to 77.
                return Message.GetInt32(16);
            }
        }

        public int PositionYCalibrationTorque
        {
            get
            {
                return Message.GetInt32(75);
            }
        }

        public int PositionYDriveTorque
        {
            get
            {
                return Message.GetInt32(76);
            }
        }

        public int PositionYStatus
        {
            get
            {
                return Message.GetInt32(77);
            }
        }

        public int PositionYRelative
        {
            get
            {
                return Message.GetInt32(17);
            }
        }

        public byte PositionYApproach
        {
            get
            {
                return Message.GetByte(20);
            }
        }

        public int PositionYRangeLower
        {
            get
            {
                return Message.GetInt32(18);
            }
        }

        public int PositionYRangeUpper
        {
            get
            {
                return Message.GetInt32(19);
            }
        }

        public int PositionYBacklashLower
        {
            get
            {
                return Message.GetInt32(42);
            }
        }

        public int PositionYBacklashUpper
        {
            get
            {
                return Message.GetInt32(43);
            }
        }

        public bool EnableAutomaticIntelligentLensSystem
        {
            get
            {
                // Both flags are plain GetBool reads of keys 21 and 47, with no default when the
                // key is absent.
                return Message.GetBool(21);
            }
        }

        public bool IsILSInstalled
        {
            get
            {
                return Message.GetBool(47);
            }
        }

        public Int32 Temperature
        {
            get
            {
                // Temperature and BoardTemperature read the same BoardTemperature attribute, so
                // they always return the same value.
                return Message.GetInt32(ILSEncoder.AttributeName.BoardTemperature);
            }
        }

        // Not returning more detailed error codes because we are only displaying the pass/fail of the sensor
        public Boolean XSensorStatus
        {
            get
            {
                // SensorFlags holds one bit per sensor: bit 0 for X, bit 1 for Y, bit 2 for zoom
                // and bit 3 for focus, and a set bit yields true. With flags 0x05, X and zoom
                // return true while Y and focus return false.
                byte sensorFlags = Message.GetByte(ILSEncoder.AttributeName.SensorFlags);
                return ((sensorFlags & (1 << 0)) != 0);
            }
        }

        public Boolean YSensorStatus
        {
            get
            {
                // Each sensor getter reads the flags byte again rather than sharing one read, so
                // two calls can see different messages only if Message changes between them.
                byte sensorFlags = Message.GetByte(ILSEncoder.AttributeName.SensorFlags);
                return ((sensorFlags & (1 << 1)) != 0);
            }
        }

        public Boolean ZoomSensorStatus
        {
            get
            {
                byte sensorFlags = Message.GetByte(ILSEncoder.AttributeName.SensorFlags);
                return ((sensorFlags & (1 << 2)) != 0);
            }
        }

        public Boolean FocusSensorStatus
        {
            get
            {
                byte sensorFlags = Message.GetByte(ILSEncoder.AttributeName.SensorFlags);
                return ((sensorFlags & (1 << 3)) != 0);
            }
        }

        public Boolean CRCCheck
        {
            get
            {
                // A plain boolean read, with no fallback when the attribute is absent.
                return Message.GetBool(ILSEncoder.AttributeName.CRCCheck);
            }
        }

        public string BootVersion
        {
            get
            {
                return Message.GetString(ILSEncoder.AttributeName.BootVersion);
            }
        }

        public string MainVersion
        {
            get
            {
                return Message.GetString(ILSEncoder.AttributeName.MainVersion);
            }
        }

        public string HardwareVersion
        {
            get
            {
                return Message.GetString(ILSEncoder.AttributeName.HardwareVersion);
            }
        }

        public string SerialNumber
        {
            get
            {
                return Message.GetString(ILSEncoder.AttributeName.SerialNumber);
            }
        }

        public Int32 BoardTemperature
        {
            get
            {
                return Message.GetInt32(ILSEncoder.AttributeName.BoardTemperature);
            }
        }

        public EnvironmentalEncoder.EVBIMCBPowerMode PowerState
        {
            get
            {
                byte state = Message.GetByte(ILSEncoder.AttributeName.PowerState);
                // The raw byte goes through EnvironmentalEncoder.TranslatePowerMode instead of a
                // direct cast, so the mapping to EVBIMCBPowerMode is defined in that one helper.
                return EnvironmentalEncoder.TranslatePowerMode(state);
            }
        }

        public byte CalibStatus
        {
            get
            {
                // The Calibrate and QuickReset attributes are returned as raw bytes, and
                // interpreting them is left to the caller.
                return Message.GetByte(ILSEncoder.AttributeName.Calibrate);
            }
        }

        public byte ResetStatus
        {
            get
            {
                return Message.GetByte(ILSEncoder.AttributeName.QuickReset);
            }
        }

        public override BaseConfigEncoder CreateEncoder()
        {
            // Builds a new ILSEncoder on every call, the encoder type that matches this decoder's
            // object key.
            return new ILSEncoder();
        }
    }
}
