// Stand-in of the Unity engine: Screen, SystemInfo, QualitySettings and the IMGUI GUILayout calls,
// with plain values of a machine that has no device.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class SystemInfo
    {
        static string id;

        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

        // Stable per machine: a hash of the machine id (or, without one, the host name).
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    string seed = Environment.MachineName;
                    try { if (File.Exists("/etc/machine-id")) seed = File.ReadAllText("/etc/machine-id").Trim(); } catch (Exception) { }
                    id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
                }
                return id;
            }
        }
    }

    public static class QualitySettings
    {
        public static void SetQualityLevel(int index) { }
    }

    public static class GUILayout
    {
        public static void Label(string text) { }
        public static bool Button(string text) { return false; }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
    }
}
