// Stand-in for Unity's UnityEngine.SystemInfo (engine not rebuilt): fixed answers of a standalone desktop player.
using System;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";

        // Stable across runs so saved sign-ins and device checks repeat.
        public static string deviceUniqueIdentifier { get { return "d40bdf2e4eb4bfc1a01b4bd9870f7acda7186533"; } }
        public static string deviceModel { get { return "Standalone Stand-in"; } }
        public static string deviceName { get { return "standin"; } }
        public static string operatingSystem { get { return Environment.OSVersion.VersionString; } }
    }
}
