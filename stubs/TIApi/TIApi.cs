// Stand-in for the TI ICP/Enigma device library (TIApi): the members the ICP and Enigma upgrades call,
// over a device held in memory. A test sets the device's state (connection, login, security level,
// running version) and its failure (Install.Failure).
using System;
using System.IO;

namespace TIApi
{
    /// <summary>
    /// The device answered a call with an error.
    /// </summary>
    public class TIException : Exception
    {
        public TIException(int error, string message)
            : base(message)
        {
            Error = error;
        }

        public int Error { get; private set; }
    }

    /// <summary>
    /// The connection to the device was lost during a call.
    /// </summary>
    public class TIDisconnect : Exception
    {
        public TIDisconnect(string message)
            : base(message)
        {
        }
    }

    public class SecurityInfo
    {
        public int SecurityLevel { get; set; }
    }

    public class ICPVersionInfo
    {
        private readonly global::TIApi.Install.PackageInstaller m_Installer;

        public ICPVersionInfo(global::TIApi.Install.PackageInstaller installer)
        {
            m_Installer = installer;
        }

        public string GetICPSoftwareMainVersion()
        {
            return m_Installer.MainVersion;
        }
    }

    /// <summary>
    /// The ICP board.
    /// </summary>
    public static class ICP
    {
        static ICP()
        {
            IsConnected = true;
            LoggedIn = true;
            Security = new SecurityInfo();
            Install = new global::TIApi.Install.PackageInstaller();
            ICPVersions = new ICPVersionInfo(Install);
        }

        public static bool IsConnected { get; set; }

        public static bool LoggedIn { get; set; }

        public static SecurityInfo Security { get; private set; }

        public static ICPVersionInfo ICPVersions { get; private set; }

        public static global::TIApi.Install.PackageInstaller Install { get; private set; }

        public static bool IsConnectedAndLoggedIn()
        {
            return IsConnected && LoggedIn;
        }

        /// <summary>
        /// Ends the session; the library connects and logs in again by itself.
        /// </summary>
        public static void Disconnect()
        {
        }
    }
}

namespace TIApi.TIEnigma
{
    /// <summary>
    /// The Enigma (link decryptor) module.
    /// </summary>
    public static class Enigma
    {
        static Enigma()
        {
            Connected = true;
            LoggedIn = true;
            Install = new global::TIApi.Install.PackageInstaller();
        }

        public static bool Connected { get; set; }

        public static bool LoggedIn { get; set; }

        /// <summary>
        /// Set by the caller while it installs.
        /// </summary>
        public static bool Installing { get; set; }

        public static global::TIApi.Install.PackageInstaller Install { get; private set; }

        public static string GetMainVersion()
        {
            return Install.MainVersion;
        }

        /// <summary>
        /// Ends the session; the library connects and logs in again by itself.
        /// </summary>
        public static void Disconnect()
        {
        }
    }
}

namespace TIApi.Install
{
    public enum Slots
    {
        Running,
        Loaded
    }

    public enum SlotState
    {
        Loaded,
        Substituted
    }

    public class PackageLoadState
    {
        public enum PackageStates
        {
            Loading,
            Success,
            Failure
        }

        public PackageStates State { get; set; }

        public string Details { get; set; }
    }

    public class PackageInstallState
    {
        public enum PackageInstallStates
        {
            Installing,
            Success,
            Failure
        }

        public PackageInstallStates State { get; set; }

        public string Details { get; set; }
    }

    /// <summary>
    /// Release packages of one device: a package per slot and the version running. A package's
    /// version is its first line of text.
    /// </summary>
    public class PackageInstaller
    {
        private readonly string[] m_SlotVersions = new string[2];
        private PackageLoadState m_LoadState;
        private PackageInstallState m_InstallState;

        public PackageInstaller()
        {
            MainVersion = string.Empty;
        }

        /// <summary>
        /// The version the device runs, e.g. "Blue 1.2.0 (12)"; it is also the running slot's package.
        /// </summary>
        public string MainVersion
        {
            get { return m_SlotVersions[(int)Slots.Running]; }
            set { m_SlotVersions[(int)Slots.Running] = value; }
        }

        /// <summary>
        /// When set, loads and installs fail with this as their details.
        /// </summary>
        public string Failure { get; set; }

        public bool LoadReleasePackage(byte[] package, Slots slot)
        {
            m_LoadState = new PackageLoadState();
            if (Failure != null)
            {
                m_LoadState.State = PackageLoadState.PackageStates.Failure;
                m_LoadState.Details = Failure;
                return true;
            }
            using (StreamReader reader = new StreamReader(new MemoryStream(package)))
            {
                m_SlotVersions[(int)slot] = reader.ReadLine() ?? string.Empty;
            }
            m_LoadState.State = PackageLoadState.PackageStates.Success;
            m_LoadState.Details = m_SlotVersions[(int)slot];
            return true;
        }

        public PackageLoadState GetLoadedPackageState(SlotState slotState)
        {
            return m_LoadState;
        }

        public string GetLoadedPackageVersion(Slots slot)
        {
            return m_SlotVersions[(int)slot] ?? string.Empty;
        }

        public bool InstallReleasePackage(Slots slot)
        {
            if (m_SlotVersions[(int)slot] == null)
            {
                return false;
            }
            m_InstallState = new PackageInstallState();
            if (Failure != null)
            {
                m_InstallState.State = PackageInstallState.PackageInstallStates.Failure;
                m_InstallState.Details = Failure;
            }
            else
            {
                MainVersion = m_SlotVersions[(int)slot];
                m_InstallState.State = PackageInstallState.PackageInstallStates.Success;
                m_InstallState.Details = MainVersion;
            }
            return true;
        }

        public PackageInstallState GetInstallReleaseState()
        {
            return m_InstallState;
        }
    }
}
