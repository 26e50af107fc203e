// Stand-in for the ChangeSoundSettings tool: the per-device sound-effects flag is a DWORD value
// named "{guid}" under HKCU\Software\ChangeSoundSettings\Effects (1 = effects on).
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ChangeSoundSettings
{
    public class Program
    {
        public const string EffectsKey = @"Software\ChangeSoundSettings\Effects";

        /// <summary>Whether the device has effects on; the device list is what -disablefx would get and is not needed here.</summary>
        public static bool HasEffects(Guid device, List<string> deviceGuids)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(EffectsKey))
                return Convert.ToInt32(key?.GetValue("{" + device + "}") ?? 0) == 1;
        }

        /// <summary>-disablefx {g1},{g2}: clears the flag of each listed device.</summary>
        public static int Main(string[] args)
        {
            int at = Array.IndexOf(args, "-disablefx");
            if (at < 0 || at + 1 >= args.Length)
            {
                Console.WriteLine("usage: ChangeSoundSettings -disablefx {guid},{guid}");
                return 1;
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(EffectsKey))
            {
                foreach (string device in args[at + 1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string name = "{" + Guid.Parse(device.Trim()) + "}";
                    key.SetValue(name, 0, RegistryValueKind.DWord);
                    Console.WriteLine("Sound effects disabled for " + name);
                }
            }
            return 0;
        }
    }
}
