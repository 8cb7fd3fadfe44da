using System.Diagnostics.CodeAnalysis;

namespace BrimstoneCore
{
    /// <summary>
    /// Enumeration of Projector types the NIOS GUI supports
    /// </summary>
    public enum ProjectorModel
    {
        /// <summary>
        /// Not a recognized projector type
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// 2K CP2210
        /// </summary>
        CP2210 = 0,
        /// <summary>
        /// 2K CP2220
        /// </summary>
        CP2220 = 1,
        /// <summary>
        /// 2K CP2230
        /// </summary>
        CP2230 = 2,
        /// <summary>
        /// 4K CP4210
        /// </summary>
        CP4210 = 3,
        /// <summary>
        /// 4K CP4220
        /// </summary>
        CP4220 = 4,
        /// <summary>
        /// 4K CP4230
        /// </summary>
        CP4230 = 5,
        /// <summary>
        /// 2K CP2208
        /// </summary>
        CP2208 = 6,
        /// <summary>
        /// 2K CP2209
        /// </summary>
        CP2209 = 7,
        /// <summary>
        /// 4K CP4260
        /// </summary>
        CP4260 = 8,
        /// <summary>
        /// 2K TM CP2220
        /// </summary>
        CP2220U = 9,
        /// <summary>
        /// 2K TM CP2230
        /// </summary>
        CP2230U = 10,
        /// <summary>
        /// 2K Core CP2215
        /// </summary>
        CP2215 = 11,
        /// <summary>
        /// 4K Core CP4215
        /// </summary>
        CP4215 = 12,
        /// <summary>
        /// 4K DHD 3.5K CP DHD 
        /// </summary>
        D4K35 = 20,
        /// <summary>
        /// 4K DHD 2.5K CP DHD
        /// </summary>
        D4K25 = 21,
    }

    /// <summary>
    /// Enumeration of Projector families the NIOS GUI supports
    /// </summary>
    public enum ProjectorFamily
    {
        /// <summary>
        /// Projector family was not available
        /// </summary>
        Unknown,
        /// <summary>
        /// 2K projector families
        /// </summary>
        CP2K,
        /// <summary>
        /// 4K projector families
        /// </summary>
        CP4K,
    }

    /// <summary>
    /// Enumeration of all possible projector ballast values
    /// </summary>
    public enum ProjectorBallast
    {
        /// <summary>
        /// Not provided
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Lamp setting of 1.0
        /// </summary>
        Model10 = 8,
        /// <summary>
        /// Lamp setting of 2.0
        /// </summary>
        Model20 = 7,
        /// <summary>
        /// Lamp setting of 3.0
        /// </summary>
        Model30 = 6,
        /// <summary>
        /// 2.3KW Ushio ballast XM2300
        /// </summary>
        Ushio2300 = 9,
        /// <summary>
        /// Lamp with ELTEC PFC ballast type
        /// </summary>
        Eltec = 50,  // ELTEC ballast type
    }
}
