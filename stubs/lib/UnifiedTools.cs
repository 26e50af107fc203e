// Stand-in for the UnifiedTools helper library: assembly facts, the installation's registry
// entries, and window raising (not available: logged).
using System;
using System.Configuration;
using System.Reflection;
using Microsoft.Win32;
using NetDataLib;

namespace UnifiedTools
{
    public static class AssemblyInfo
    {
        public static string Name { get; private set; }
        public static Version Version { get; private set; }

        public static void Initialize()
        {
            AssemblyName name = (Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).GetName();
            Name = name.Name;
            Version = name.Version;
        }
    }

    public class InstallationManager
    {
        public enum InstallationEnum { Host }

        public static InstallationManager Instance { get; } = new InstallationManager();

        public Installation GetInstallation(InstallationEnum installation)
        {
            return new Installation(ConfigurationManager.AppSettings["InstallationRegistryKey"] ?? @"Software\VoiceConfHost");
        }
    }

    public class Installation
    {
        private readonly string baseKey;

        public Installation(string baseKey)
        {
            this.baseKey = baseKey;
        }

        /// <summary>HKLM\baseKey\subPath, value valueName; null when absent.</summary>
        public string GetProductRegistryEntry(string subPath, string valueName)
        {
            // Path.Combine gives '/' under Mono; registry paths use '\'.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(baseKey + "\\" + subPath.Replace('/', '\\')))
                return key?.GetValue(valueName)?.ToString();
        }
    }

    public static class WindowHelper
    {
        public static void BringToFrontIfExist(string processName)
        {
            Log.Info("BringToFrontIfExist(" + processName + "): raising another process's window is not available here");
        }
    }
}
