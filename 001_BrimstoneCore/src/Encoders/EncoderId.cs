/*
 * Gives every encoder a one-byte identifier. The byte backing type means each value must fit in 0
 * to 255, and a member outside that range will not compile. The ids are grouped into numeric
 * blocks: projector, lamp and configuration ids sit below 90, router ids run from 90 to 94, a
 * block headed by Nios names runs from 100 to 199, and device and status ids start at 201. NACK
 * and BIT sit at 250 and 251.
 */
using System.Diagnostics.CodeAnalysis;

namespace BrimstoneCore.Encoders
{
    [SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]    //byte used by encoder
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]          //flags not used
    public enum EncoderId : byte
    {
        /// <summary>
        /// Zero is the default value of the enum, so an id that was never set reads as Unknown.
        /// Every other member has an explicit number, so the gaps (6, 8, 13 and others) stay open
        /// and adding a member never shifts existing values.
        /// </summary>
        Unknown = 0,
        Projector = 1,
        Lamp = 2,
        Environmental = 3,
        Security = 4,
        Network = 5,
        ConfigSource = 7,
        Alarm = 9,
        Channels = 10,
        SystemLogs = 11,
        Interlock = 12,
        Diagnostics = 14,
        ConfigScreen = 15,
        ConfigMCGD = 16,
        ConfigTCGD = 17,
        ConfigColorspace = 18,
        ConfigGamma = 19,
        ConfigLUTCLUT = 20,
        ConfigPCF = 21,
        ILS = 22,
        LampLoc = 23,
        TestPattern = 24,
        Config3D = 25,
        Enigma = 26,
        MediaBlock = 27,
        Lens=28,
        LampHistory=29,
        Upgrade=30,
        RemoteLog = 31,
        ConfigTFD=32,
        ConfigTFR=33,
        ConfigTIR=35,
        ConfigSnmp = 36,
        GpioUi = 37,
        AuxiliaryLens=38,
        HealthMonitor=39,
        HealingPatternController=40,
        ConfigPCT = 41,
        ConfigPST = 42,

        //2000-series Router and its menu names
        RouterNetwork = 90,
        /// <summary>
        /// The router block occupies 90 to 94.
        /// </summary>
        RouterVersionInfo = 91,
        RouterPing = 92,
        RouterUpgrade = 93,
        RouterRemoteLog = 94,

        //Nios portion
        NiosBallastSerial = 100,
        NiosRouterSerial = 101,
        Nios3DPortSerial = 102,
        NiosFaceplateSerial = 103,
        NiosTISerial = 104,
        NiosEVBSerial = 105,
        NiosRegisterControl = 110,
        NiosRegisterAndControl = 111,
        NiosRegisterOrControl = 112,
        NiosVersionsInfo = 119,
        NiosHardwareInfo = 120,
        NiosPowerControl = 121,
        NiosStatusControl = 122,
        NiosTIControl = 123,
        NiosSCCIControl = 124,
        NiosFaceplateLED = 125,
        NiosSkinLED = 126,
        NiosGPIOControl = 127,
        NiosProjectorImage = 128,
        NiosDiagnostic = 129,
        NiosDatastoreBackup = 130,
        NiosConfig = 131,
        NiosLVDSControl = 132,
        NiosMemControl = 133,
        NiosI2CControl = 134,
        NiosOptionCard = 135,
        NiosVIControl = 136,
        NiosEEPROM = 151,
        NiosFlash = 152,
        NiosUpgrade = 153,
        RouterUBootUpgrade = 154,
        NiosLogFile=155,
        NiosBallastControl=156,
        CPLDUpgrade=157,
        NiosPing = 199,
        TIStatus = 201,
        EnigmaDevice = 202, //mode (not config)
        /// <summary>
        /// SecurityDeviceManager and SourceDeviceManager both carry 203, so they compare equal, and
        /// converting 203 to a name yields only one of them.
        /// </summary>
        SecurityDeviceManager = 203,
        SourceDeviceManager = 203,
        IMBDevice = 204,
        DigitalConvergence = 205,
        Image = 206,
        SystemStats = 207,
        SST = 208,
        PCT = 209,
        Automation = 210,
        NACK = 250,
        BIT = 251,
    }
}
