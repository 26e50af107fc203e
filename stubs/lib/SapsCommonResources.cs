// Stand-in for the SapsCommonResources library: picks the UI culture at start.
using System;
using System.Globalization;
using System.Threading;

namespace SapsCommonResources
{
    public static class Translator
    {
        /// <summary>Start argument "culture=nb-NO", else the setting (e.g. "nb-NO"), else the current UI culture.</summary>
        public static string setCultureInfoFromStartArgs(string[] args, string setting)
        {
            string fromArgs = Array.Find(args ?? new string[0], a => a.StartsWith("culture=", StringComparison.OrdinalIgnoreCase));
            foreach (string name in new[] { fromArgs?.Substring(8), setting })
            {
                if (string.IsNullOrEmpty(name))
                    continue;
                try
                {
                    CultureInfo culture = new CultureInfo(name);
                    Thread.CurrentThread.CurrentUICulture = culture;
                    CultureInfo.DefaultThreadCurrentUICulture = culture;
                    break;
                }
                catch (ArgumentException)
                {
                    // not a known culture: try the next source
                }
            }
            return Thread.CurrentThread.CurrentUICulture.Name;
        }
    }
}
