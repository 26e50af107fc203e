// Stand-in for the Bonjour service discovery: each station announces itself as one file in a
// shared folder (ConfigManager.DiscoveryFolder); the file name is the service key. A file holds
// lines "Sender=name", "SenderIp=ip", "VcaType=Instructor|Manikin|...", "Channel=name,status".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace VoiceConf
{
    public class mDNSForVCA : IDisposable
    {
        private static mDNSForVCA instance;
        private static readonly object instanceLock = new object();
        private readonly object scanLock = new object();
        private FileSystemWatcher watcher;
        private Timer poll;
        private string signature = "";

        public bool EnableLogging;
        public event Action<string> TraceAdded;
        public event Action ServiceListUpdated;

        /// <summary>Service key to announcement; replaced as a whole on each change, never altered.</summary>
        public Dictionary<string, VcaServiceItem> Services { get; private set; } = new Dictionary<string, VcaServiceItem>();

        /// <summary>The one instance; after Dispose the next call makes a new one.</summary>
        public static mDNSForVCA get()
        {
            lock (instanceLock)
                return instance ?? (instance = new mDNSForVCA());
        }

        public void Init()
        {
            Directory.CreateDirectory(ConfigManager.DiscoveryFolder);
            Trace("Discovery folder " + ConfigManager.DiscoveryFolder);
        }

        /// <summary>Watches the folder; a slow poll backs the watcher up.</summary>
        public void StartDiscovery()
        {
            StopDiscovery();
            watcher = new FileSystemWatcher(ConfigManager.DiscoveryFolder);
            watcher.Created += (s, e) => Rescan();
            watcher.Changed += (s, e) => Rescan();
            watcher.Deleted += (s, e) => Rescan();
            watcher.Renamed += (s, e) => Rescan();
            watcher.EnableRaisingEvents = true;
            poll = new Timer(s => Rescan(), null, 0, 2000);
        }

        public void StopDiscovery()
        {
            watcher?.Dispose();
            watcher = null;
            poll?.Dispose();
            poll = null;
        }

        public void Dispose()
        {
            StopDiscovery();
            lock (instanceLock)
                if (instance == this)
                    instance = null;
        }

        private void Trace(string text)
        {
            if (EnableLogging)
                TraceAdded?.Invoke(text);
        }

        /// <summary>Reads every announcement except this station's own; raises ServiceListUpdated on a change.</summary>
        private void Rescan()
        {
            lock (scanLock)
            {
                Dictionary<string, VcaServiceItem> found = new Dictionary<string, VcaServiceItem>();
                StringBuilder sig = new StringBuilder();
                try
                {
                    string[] files = Directory.GetFiles(ConfigManager.DiscoveryFolder);
                    Array.Sort(files, StringComparer.Ordinal);
                    foreach (string file in files)
                    {
                        string key = Path.GetFileName(file);
                        if (key.StartsWith(".") || key.Equals(ConfigManager.MachineName, StringComparison.OrdinalIgnoreCase))
                            continue;
                        string text = File.ReadAllText(file);
                        VcaServiceItem item = Parse(text);
                        if (item.Sender == null)
                            continue;
                        found[key] = item;
                        sig.Append(key).Append('\0').Append(text).Append('\0');
                    }
                }
                catch (Exception e)
                {
                    Trace("Reading the discovery folder failed: " + e.Message);
                    return;
                }
                if (sig.ToString() == signature)
                    return;
                foreach (string key in found.Keys.Except(Services.Keys))
                    Trace("Service added: " + key);
                foreach (string key in Services.Keys.Except(found.Keys))
                    Trace("Service removed: " + key);
                signature = sig.ToString();
                Services = found;
            }
            try
            {
                ServiceListUpdated?.Invoke();
            }
            catch (Exception e)
            {
                NetDataLib.ClientWarningManager.get().reportException(e, "ServiceListUpdated handler");
            }
        }

        private static VcaServiceItem Parse(string text)
        {
            VcaServiceItem item = new VcaServiceItem();
            List<ChannelStatus> channels = new List<ChannelStatus>();
            foreach (string line in text.Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq < 0)
                    continue;
                string value = line.Substring(eq + 1).Trim();
                switch (line.Substring(0, eq).Trim())
                {
                    case "Sender": item.Sender = value; break;
                    case "SenderIp": item.SenderIp = value; break;
                    case "VcaType": item.VcaType = value; break;
                    case "Channel":
                        int comma = value.LastIndexOf(',');
                        int status = 1;
                        if (comma >= 0 && int.TryParse(value.Substring(comma + 1).Trim(), out status))
                            value = value.Substring(0, comma).Trim();
                        channels.Add(new ChannelStatus { mName = value, mStatus = status });
                        break;
                }
            }
            item.Channels = channels.ToArray();
            return item;
        }

        /// <summary>Writes (atomically) the announcement file named after item.Sender.</summary>
        public static void Announce(VcaServiceItem item)
        {
            StringBuilder text = new StringBuilder();
            text.Append("Sender=").Append(item.Sender).Append('\n');
            text.Append("SenderIp=").Append(item.SenderIp).Append('\n');
            text.Append("VcaType=").Append(item.VcaType).Append('\n');
            foreach (ChannelStatus channel in item.Channels)
                text.Append("Channel=").Append(channel.mName).Append(',').Append(channel.mStatus).Append('\n');
            Directory.CreateDirectory(ConfigManager.DiscoveryFolder);
            string path = Path.Combine(ConfigManager.DiscoveryFolder, item.Sender);
            string temp = Path.Combine(ConfigManager.DiscoveryFolder, "." + item.Sender + ".tmp");
            File.WriteAllText(temp, text.ToString());
            if (File.Exists(path))
                File.Replace(temp, path, null);
            else
                File.Move(temp, path);
        }

        public static void Withdraw(string sender)
        {
            File.Delete(Path.Combine(ConfigManager.DiscoveryFolder, sender));
        }
    }
}
