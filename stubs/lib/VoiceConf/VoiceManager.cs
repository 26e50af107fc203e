// Stand-in for the voice engine: real bookkeeping of channels, attendees, channel numbers,
// volumes, discovered stations and link boxes; audio is a silent device stand-in, the station is
// announced through mDNSForVCA files and link boxes are kept alive over UDP on 127.0.0.1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using NetDataLib;
using VoiceConfTypes;
using VoiceConfTypes.Delegates;
using WaveLib.MixerLib;

namespace VoiceConf
{
    public delegate void MessageEventHandler(KeyValuePair<string, string> message);
    public delegate void PlayFinishedHandler(object sender);
    public delegate void AttendeeAlteredHandler(Attendee attendee);

    public class VoiceManager
    {
        private static readonly StringComparer NoCase = StringComparer.OrdinalIgnoreCase;
        private static readonly byte[] KeepAliveData = Encoding.ASCII.GetBytes("VcaKeepAlive");
        private static VoiceManager instance;
        private static readonly object instanceLock = new object();

        public static Form VoiceConfForm;

        private readonly object sync = new object();
        private readonly Dictionary<string, Dictionary<string, Attendee>> channels = new Dictionary<string, Dictionary<string, Attendee>>(NoCase);
        private readonly Dictionary<string, uint> channelData = new Dictionary<string, uint>(NoCase);
        private readonly bool[] channelNumbers = new bool[8];
        private readonly Dictionary<string, float> channelVolumes = new Dictionary<string, float>(NoCase);
        private readonly Dictionary<string, float> attendeeVolumes = new Dictionary<string, float>(NoCase);
        private readonly Dictionary<string, string> preferredIPs = new Dictionary<string, string>(NoCase);
        private readonly HashSet<string> wantedClients = new HashSet<string>(NoCase);
        private readonly Dictionary<string, string> connectBack = new Dictionary<string, string>(NoCase);
        private readonly Dictionary<string, string> linkBoxes = new Dictionary<string, string>(NoCase);
        // Discovered services by key, fake ones (fed with key "") by sender; senders whose service left; all ever seen.
        private readonly Dictionary<string, VcaServiceItem> realServices = new Dictionary<string, VcaServiceItem>();
        private readonly Dictionary<string, VcaServiceItem> fakeServices = new Dictionary<string, VcaServiceItem>(NoCase);
        private readonly HashSet<string> departed = new HashSet<string>(NoCase);
        private readonly HashSet<string> everSeen = new HashSet<string>(NoCase);
        private Dictionary<string, ClientInfo> aliveInstructors = NewInfo(), aliveManikins = NewInfo(), aliveAR = NewInfo(), aliveVirtual = NewInfo(), aliveRemoteLinkBox = NewInfo();
        private ArrayList connectedInstructors = new ArrayList(), connectedManikins = new ArrayList(), connectedARInstructors = new ArrayList();
        private string aliveSignature = "";
        private GUICallback instructorDelegate, manikinDelegate, guiDelegate, channelDelegate, reEvaluateDelegate;
        private HostIpCallback linkBoxPacketDelegate;
        private string activeChannel = "";
        private ChannelType currentChannelType;
        private bool sessionReady, networkStarted, firstGenLinkbox, secondGenLinkbox, virtualManikin, shouldSendWhenNotSpeaking, playing;
        private mDNSForVCA discovery;
        private UdpClient linkBoxSocket;
        private System.Threading.Timer keepAliveTimer;
        private readonly DeviceConfiguration deviceConfiguration = new DeviceConfiguration();
        private readonly AudioPlayer linkBoxPlayer;

        public string localMachineName;
        public string localTrivialName;
        public string myType;
        public bool mIsManikin;
        public bool AcceptRandomClients;
        public Dictionary<string, string> mAlteredAttendees = new Dictionary<string, string>(NoCase);
        public Speaker masterSpeaker = new Speaker();
        public MicPhone Mic = new MicPhone();
        public VolumeMeter volumeMeter = new VolumeMeter();
        public RecordingStatus RecordingStatus = new RecordingStatus();
        public AudioPlayer player;
        public EventWaitHandle speakEvent = new EventWaitHandle(false, EventResetMode.ManualReset, "INSTRUCTORVOICEAPPLICATION_SPEAK_EVENT");

        public event MessageEventHandler MessageEvent;
        public event PlayFinishedHandler PlayFinished;
        public event AttendeeAlteredHandler AttendeeAlteredEvent;

        private VoiceManager()
        {
            localMachineName = localTrivialName = ConfigManager.MachineName;
            mIsManikin = ConfigManager.sGet().IsManikin;
            myType = mIsManikin ? "Manikin" : "Instructor";
            player = new AudioPlayer(OnPlayFinished);
            linkBoxPlayer = new AudioPlayer(OnPlayFinished);
        }

        public static VoiceManager sGet()
        {
            lock (instanceLock)
                return instance ?? (instance = new VoiceManager());
        }

        /// <summary>True when there is no running engine (none made yet, or Stop was called).</summary>
        public static bool isDisposed()
        {
            lock (instanceLock)
                return instance == null;
        }

        private static Dictionary<string, ClientInfo> NewInfo()
        {
            return new Dictionary<string, ClientInfo>(NoCase);
        }

        private static void Trace(string text)
        {
            ClientWarningManager.get().reportTrace("VoiceManager: " + text);
        }

        /// <summary>Ends timers, sockets, playback and the announcement; the next sGet() makes a new engine.</summary>
        public void Stop()
        {
            lock (instanceLock)
                if (instance == this)
                    instance = null;
            lock (sync)
            {
                networkStarted = false;
                keepAliveTimer?.Dispose();
                keepAliveTimer = null;
                linkBoxSocket?.Close();
                linkBoxSocket = null;
                instructorDelegate = manikinDelegate = guiDelegate = channelDelegate = reEvaluateDelegate = null;
                linkBoxPacketDelegate = null;
            }
            if (discovery != null)
                discovery.ServiceListUpdated -= OnServiceListUpdated;
            player.StopAudioPlayer();
            linkBoxPlayer.StopAudioPlayer();
            try
            {
                mDNSForVCA.Withdraw(localMachineName);
            }
            catch (Exception e)
            {
                ClientWarningManager.get().reportException(e, "Withdrawing the announcement");
            }
            speakEvent.Close();
            Trace("stopped");
        }

        // ---- channels ----

        /// <summary>The channel of a connected manikin station holds that station, and the change is reported as a connection would be.</summary>
        public void addChannel(string name, Dictionary<string, Attendee> attendees)
        {
            ClientInfo manikin = null;
            lock (sync)
            {
                channels[name] = attendees;
                if (!attendees.ContainsKey(name) && connectedManikins.Contains(name) && aliveManikins.TryGetValue(name, out manikin))
                    attendees[name] = new Attendee(name, 1, "Manikin", manikin.IP);
            }
            Announce();
            if (manikin != null)
                Task.Run(() => channelDelegate?.Invoke());
        }

        /// <summary>A copy of the table; the attendee dictionaries are the live ones.</summary>
        public Dictionary<string, Dictionary<string, Attendee>> getChannels()
        {
            lock (sync)
                return new Dictionary<string, Dictionary<string, Attendee>>(channels, NoCase);
        }

        public void setChannelData(string name, uint data)
        {
            lock (sync)
                channelData[name] = data;
            Announce();
        }

        public void removePrivateChannel(string name, int channelNumber)
        {
            lock (sync)
            {
                channels.Remove(name);
                channelData.Remove(name);
                channelVolumes.Remove(name);
                if (NoCase.Equals(activeChannel, name))
                    activeChannel = "";
            }
            ReleaseChannelNumber(channelNumber);
            Announce();
        }

        public void updateChannelAttendee(string channel, string name, int status, string type, string ip, string caller)
        {
            lock (sync)
            {
                Dictionary<string, Attendee> attendees;
                if (!channels.TryGetValue(channel, out attendees))
                    channels[channel] = attendees = new Dictionary<string, Attendee>(NoCase);
                Attendee attendee;
                if (attendees.TryGetValue(name, out attendee))
                    attendee.setStatus(status);
                else
                    attendees[name] = new Attendee(name, status, type, ip);
            }
            if (ConfigManager.logSignalling)
                Trace($"updateChannelAttendee {channel} {name} status {status} from {caller}");
        }

        public void removeChannelAttendee(string channel, string name)
        {
            lock (sync)
            {
                Dictionary<string, Attendee> attendees;
                if (channels.TryGetValue(channel, out attendees))
                    attendees.Remove(name);
            }
        }

        public List<Attendee> getManikinAttendeeList(string channel)
        {
            lock (sync)
            {
                Dictionary<string, Attendee> attendees;
                if (!channels.TryGetValue(channel, out attendees))
                    return new List<Attendee>();
                return attendees.Values.Where(a => a.getType() == "Manikin").ToList();
            }
        }

        /// <summary>Marks the attendee online when its station is discovered (see Recompute).</summary>
        public void establishChannelConnection(string channel, string name)
        {
            Trace("establishChannelConnection " + channel + " " + name);
            Changes changes;
            lock (sync)
                changes = Recompute();
            Fire(changes);
        }

        public int GetFirstAvailableChannelNumber()
        {
            lock (sync)
            {
                int number = Array.IndexOf(channelNumbers, false);
                if (number >= 0)
                    channelNumbers[number] = true;
                return number;
            }
        }

        public int PeekFirstAvailableChannelNumber()
        {
            lock (sync)
                return Array.IndexOf(channelNumbers, false);
        }

        public void ReleaseChannelNumber(int number)
        {
            lock (sync)
                if (number >= 0 && number < channelNumbers.Length)
                    channelNumbers[number] = false;
        }

        /// <summary>The channels registered with addChannel; a number taken for a window not yet registered does not count.</summary>
        public int GetNumberOfActiveChannels()
        {
            lock (sync)
                return channels.Count;
        }

        public void setActiveChannel(string name) { activeChannel = name; }
        public string getActiveChannel() { return activeChannel; }
        public void setCurrentChannelType(ChannelType type) { currentChannelType = type; }
        public void setShouldSendWhenNotSpeaking(bool send) { shouldSendWhenNotSpeaking = send; }

        public void SetChannelVolume(string channel, float volume)
        {
            lock (sync)
                channelVolumes[channel] = volume;
        }

        public float GetChannelVolume(string channel)
        {
            float volume;
            lock (sync)
                return channelVolumes.TryGetValue(channel, out volume) ? volume : 1f;
        }

        public void SetAttendeeVolume(string attendee, float volume)
        {
            lock (sync)
                attendeeVolumes[attendee] = volume;
        }

        public float GetAttendeeVolume(string attendee)
        {
            float volume;
            lock (sync)
                return attendeeVolumes.TryGetValue(attendee, out volume) ? volume : 1f;
        }

        // ---- this station ----

        public string getLocalMachineName() { return localMachineName; }
        public string getAudioRoutingChannelName() { return ConfigManager.audioRoutingChannelNamePrefix + " " + localMachineName; }
        public string getVirtualManikinChannelName() { return ConfigManager.virtualChannelNamePrefix + " " + localMachineName; }
        public string getLinkBox2ndGenChannelName() { return ConfigManager.linkBoxG2ChannelNamePrefix + " " + localMachineName; }
        public DeviceConfiguration getDeviceConfiguration() { return deviceConfiguration; }

        public void ChangeToManikin(bool iAmManikin)
        {
            mIsManikin = iAmManikin;
            myType = iAmManikin ? "Manikin" : "Instructor";
            Announce();
            reEvaluateDelegate?.Invoke();
        }

        public void setSenderIsManikinWithFirstGenLinkbox(bool senderIsManikinWithFirstGenLinkbox)
        {
            firstGenLinkbox = senderIsManikinWithFirstGenLinkbox;
            Announce();
        }

        public void setSenderIsManikinWithSecondGenLinkbox(bool senderIsManikinWithSecondGenLinkbox)
        {
            secondGenLinkbox = senderIsManikinWithSecondGenLinkbox;
            deviceConfiguration.IsVs2Manikin = senderIsManikinWithSecondGenLinkbox;
            Announce();
        }

        public void setSenderIsVirtualManikin(bool senderIsVirtualManikin)
        {
            virtualManikin = senderIsVirtualManikin;
            Announce();
        }

        private string SenderType()
        {
            if (mIsManikin)
                return "Manikin";
            if (firstGenLinkbox)
                return ConfigManager.manikinChWithFirstGenLinkboxString;
            if (virtualManikin)
                return ConfigManager.manikinChWithVirtualString;
            return secondGenLinkbox ? ConfigManager.manikinChWithSecondGenLinkboxString : "Instructor";
        }

        /// <summary>Starts announcing this station and following discovery changes.</summary>
        public void startNetwork()
        {
            discovery = mDNSForVCA.get();
            discovery.ServiceListUpdated += OnServiceListUpdated;
            networkStarted = true;
            Announce();
        }

        private void Announce()
        {
            lock (sync)
            {
                if (!networkStarted)
                    return;
                VcaServiceItem item = new VcaServiceItem
                {
                    Sender = localMachineName,
                    SenderIp = ConfigManager.sGet().getLocalIpAddress(),
                    VcaType = SenderType(),
                    Channels = channels.Keys.Select(c => new ChannelStatus { mName = c, mStatus = channelData.ContainsKey(c) ? (int)channelData[c] : 0 }).ToArray()
                };
                try
                {
                    mDNSForVCA.Announce(item);
                }
                catch (Exception e)
                {
                    ClientWarningManager.get().reportException(e, "Announcing this station");
                }
            }
        }

        // ---- discovery ----

        public void setInstructorConnectionDelegate(GUICallback callback) { instructorDelegate = callback; }
        public void setManikinConnectionDelegate(GUICallback callback) { manikinDelegate = callback; }
        public void setGuiUpdateDelegate(GUICallback callback) { guiDelegate = callback; }
        public void setChannelUpdateDelegate(GUICallback callback) { channelDelegate = callback; }
        public void setReEvaluateBonjourDataDelegate(GUICallback callback) { reEvaluateDelegate = callback; }
        public void setLinkBoxPacketReceivedDelegate(HostIpCallback callback) { linkBoxPacketDelegate = callback; }

        public void AddPreferredIP(string host, string ip)
        {
            if (string.IsNullOrEmpty(host))
                return;
            lock (sync)
                preferredIPs[host] = ip;
            reEvaluateDelegate?.Invoke();
        }

        public bool HasPreferredIP()
        {
            lock (sync)
                return preferredIPs.Count > 0;
        }

        public bool GetPreferredIP(string host, out string ip)
        {
            ip = null;
            lock (sync)
                return host != null && preferredIPs.TryGetValue(host, out ip);
        }

        public void AddWantedClient(string host)
        {
            if (string.IsNullOrEmpty(host))
                return;
            lock (sync)
                wantedClients.Add(host);
            reEvaluateDelegate?.Invoke();
        }

        public Dictionary<string, string> GetConnectBackList()
        {
            lock (sync)
                return new Dictionary<string, string>(connectBack, NoCase);
        }

        public Dictionary<string, ClientInfo> getAliveInstructors() { lock (sync) return new Dictionary<string, ClientInfo>(aliveInstructors, NoCase); }
        public Dictionary<string, ClientInfo> getAliveManikins() { lock (sync) return new Dictionary<string, ClientInfo>(aliveManikins, NoCase); }
        public Dictionary<string, ClientInfo> getAliveARInstructors() { lock (sync) return new Dictionary<string, ClientInfo>(aliveAR, NoCase); }
        public Dictionary<string, ClientInfo> getAliveVirtualManikinInstructors() { lock (sync) return new Dictionary<string, ClientInfo>(aliveVirtual, NoCase); }
        public Dictionary<string, ClientInfo> getAliveRemoteLinkBoxInstructors() { lock (sync) return new Dictionary<string, ClientInfo>(aliveRemoteLinkBox, NoCase); }
        public ArrayList getConnectedInstructors() { lock (sync) return new ArrayList(connectedInstructors); }
        public ArrayList getConnectedManikins() { lock (sync) return new ArrayList(connectedManikins); }
        public ArrayList getConnectedARInstructors() { lock (sync) return new ArrayList(connectedARInstructors); }

        public void removeConnectedManikins()
        {
            lock (sync)
                connectedManikins.Clear();
        }

        /// <summary>
        /// Takes one discovered service (key "" for a made-up one, kept by its sender) and sorts all
        /// known stations again. An "Instructor" (or one of the three manikin-kind types) is
        /// connected when seen; a "Manikin" when random clients are accepted, it is wanted, or it
        /// has a preferred IP. Services that left mDNSForVCA's list are dropped first.
        /// </summary>
        public void ProcessBonjourData(string key, VcaServiceItem item)
        {
            if (item == null || string.IsNullOrEmpty(item.Sender) || NoCase.Equals(item.Sender, localMachineName))
                return;
            Changes changes;
            lock (sync)
            {
                Prune();
                if (key == "")
                {
                    // A made-up instructor whose real service has left is not brought back.
                    if (item.VcaType == "Manikin" || !departed.Contains(item.Sender))
                        fakeServices[item.Sender] = item;
                }
                else
                {
                    VcaServiceItem old;
                    if (realServices.TryGetValue(key, out old) && !NoCase.Equals(old.Sender, item.Sender))
                        Rename(old.Sender, item.Sender);
                    realServices[key] = item;
                    departed.Remove(item.Sender);
                }
                changes = Recompute();
            }
            Fire(changes);
        }

        private void OnServiceListUpdated()
        {
            Changes changes;
            lock (sync)
            {
                Prune();
                changes = Recompute();
            }
            Fire(changes);
        }

        private void Prune()
        {
            Dictionary<string, VcaServiceItem> live = (discovery ?? mDNSForVCA.get()).Services;
            foreach (string key in realServices.Keys.Where(k => !live.ContainsKey(k)).ToList())
            {
                string sender = realServices[key].Sender;
                realServices.Remove(key);
                if (realServices.Values.Any(s => NoCase.Equals(s.Sender, sender)))
                    continue;
                departed.Add(sender);
                connectBack.Remove(sender);
                VcaServiceItem fake;
                if (fakeServices.TryGetValue(sender, out fake) && fake.VcaType != "Manikin")
                    fakeServices.Remove(sender);
            }
        }

        /// <summary>A service kept its key but changed its name: its attendees are shown under the new one.</summary>
        private void Rename(string oldName, string newName)
        {
            foreach (string key in mAlteredAttendees.Keys.ToList())
                if (NoCase.Equals(mAlteredAttendees[key], oldName))
                    mAlteredAttendees[key] = newName;
            foreach (Dictionary<string, Attendee> attendees in channels.Values)
            {
                Attendee attendee;
                if (attendees.TryGetValue(oldName, out attendee))
                {
                    mAlteredAttendees[oldName] = newName;
                    pendingAltered.Add(attendee);
                }
            }
        }

        private readonly List<Attendee> pendingAltered = new List<Attendee>();

        private class Changes
        {
            public bool alive, manikins, channels;
            public List<string> joined = new List<string>(), left = new List<string>();
            public List<Attendee> altered = new List<Attendee>();
        }

        private static bool IsKind(string type, string kind)
        {
            return NoCase.Equals(type.Trim(), kind.Trim());
        }

        private Changes Recompute()
        {
            Changes changes = new Changes();
            Dictionary<string, VcaServiceItem> all = new Dictionary<string, VcaServiceItem>(NoCase);
            foreach (VcaServiceItem service in fakeServices.Values.Concat(realServices.Values))
                all[service.Sender] = service;
            Dictionary<string, ClientInfo> instructors = NewInfo(), manikins = NewInfo(), ar = NewInfo(), virt = NewInfo(), remote = NewInfo();
            foreach (VcaServiceItem service in all.Values)
            {
                string type = (service.VcaType ?? "").Trim();
                ClientInfo info = new ClientInfo(service.Sender, type, service.SenderIp);
                if (type == "Manikin")
                {
                    manikins[service.Sender] = info;
                    continue;
                }
                if (IsKind(type, ConfigManager.manikinChWithFirstGenLinkboxString))
                    ar[service.Sender] = info;
                else if (IsKind(type, ConfigManager.manikinChWithVirtualString))
                    virt[service.Sender] = info;
                else if (IsKind(type, ConfigManager.manikinChWithSecondGenLinkboxString))
                    remote[service.Sender] = info;
                else if (type != "Instructor")
                    continue;
                instructors[service.Sender] = info;
                if (mIsManikin)
                    connectBack[service.Sender] = service.SenderIp;
            }
            ArrayList newManikins = new ArrayList(manikins.Keys.Where(m => AcceptRandomClients || wantedClients.Contains(m) || preferredIPs.ContainsKey(m)).ToList());
            ArrayList newAR = new ArrayList(ar.Keys);
            string signature = string.Join("|", instructors.Values.Concat(manikins.Values).Select(i => i.Name + "," + i.Type + "," + i.IP).OrderBy(s => s, StringComparer.Ordinal));
            changes.alive = signature != aliveSignature;
            changes.joined = newManikins.Cast<string>().Where(m => !connectedManikins.Contains(m)).ToList();
            changes.left = connectedManikins.Cast<string>().Where(m => !newManikins.Contains(m)).ToList();
            changes.manikins = changes.joined.Count > 0 || changes.left.Count > 0 || !newAR.Cast<string>().SequenceEqual(connectedARInstructors.Cast<string>());
            aliveSignature = signature;
            aliveInstructors = instructors;
            aliveManikins = manikins;
            aliveAR = ar;
            aliveVirtual = virt;
            aliveRemoteLinkBox = remote;
            connectedInstructors = new ArrayList(instructors.Keys);
            connectedManikins = newManikins;
            connectedARInstructors = newAR;
            // Attendees that are discovered stations are online while their station is there and
            // the channel of the same name, when it announces one, is on.
            foreach (KeyValuePair<string, Dictionary<string, Attendee>> channel in channels)
            {
                foreach (Attendee attendee in channel.Value.Values)
                {
                    string name = attendee.getName();
                    string altered;
                    if (mAlteredAttendees.TryGetValue(name, out altered))
                        name = altered;
                    if (NoCase.Equals(name, localMachineName))
                        continue;
                    VcaServiceItem service;
                    int status;
                    if (all.TryGetValue(name, out service))
                    {
                        ChannelStatus announced = service.Channels?.FirstOrDefault(c => NoCase.Equals(c.mName, channel.Key));
                        status = announced == null || announced.mStatus == 1 ? 1 : 0;
                    }
                    else if (everSeen.Contains(name))
                        status = 0;
                    else
                        continue;
                    if (attendee.isOnline() != (status == 1))
                    {
                        attendee.setStatus(status);
                        changes.channels = true;
                    }
                }
            }
            everSeen.UnionWith(all.Keys);
            changes.altered.AddRange(pendingAltered);
            changes.channels |= pendingAltered.Count > 0;
            pendingAltered.Clear();
            return changes;
        }

        /// <summary>Calls the form's delegates (outside the lock: they Invoke onto the UI thread).</summary>
        private void Fire(Changes changes)
        {
            foreach (Attendee attendee in changes.altered)
            {
                try
                {
                    AttendeeAlteredEvent?.Invoke(attendee);
                }
                catch (Exception e)
                {
                    ClientWarningManager.get().reportException(e, "AttendeeAlteredEvent handler");
                }
            }
            try
            {
                if (changes.alive)
                    instructorDelegate?.Invoke();
                if (changes.manikins)
                    manikinDelegate?.Invoke();
                if (changes.channels)
                    channelDelegate?.Invoke();
                if (changes.alive || changes.manikins || changes.channels)
                    guiDelegate?.Invoke();
                foreach (string manikin in changes.joined)
                    reportManikinState(ConnectionStatus.ONLINE);
                foreach (string manikin in changes.left)
                    reportManikinState(ConnectionStatus.OFFLINE);
            }
            catch (Exception e)
            {
                ClientWarningManager.get().reportException(e, "VoiceManager discovery update");
            }
        }

        public void OnSessionReady()
        {
            sessionReady = true;
            Trace("session ready");
        }

        internal void reportManikinState(ConnectionStatus status)
        {
            if (sessionReady)
                MessageEvent?.Invoke(new KeyValuePair<string, string>("CAI_State", status.ToString()));
        }

        /// <summary>Looks the host name of ip up and calls back (host, ip) on the form's thread, queued ahead
        /// of the caller's wait message: under Mono a channel window cannot be closed while a message box is up.</summary>
        public void RequestManualConnection(string ip, HostIpCallback callback)
        {
            string host = ip;
            try
            {
                host = Dns.GetHostEntry(ip).HostName;
            }
            catch (Exception)
            {
            }
            Form form = VoiceConfForm;
            if (form != null && form.IsHandleCreated && !form.IsDisposed)
                form.BeginInvoke(callback, host, ip);
            else
                callback(host, ip);
        }

        public void forceDisplayManikinConnections()
        {
            manikinDelegate?.Invoke();
        }

        public void DumpInfo()
        {
            StringBuilder text = new StringBuilder("Channels (active: " + activeChannel + ", type " + currentChannelType + ", active channels " + GetNumberOfActiveChannels() + "):");
            lock (sync)
            {
                foreach (KeyValuePair<string, Dictionary<string, Attendee>> channel in channels)
                {
                    uint data;
                    channelData.TryGetValue(channel.Key, out data);
                    text.Append($"\n  {channel.Key} data {data} volume {GetChannelVolume(channel.Key)}");
                    foreach (Attendee a in channel.Value.Values)
                        text.Append($"\n    {a.getName()} {a.getType()} {a.getIP()} {(a.isOnline() ? "online" : "offline")} volume {GetAttendeeVolume(a.getName())}");
                }
            }
            ClientWarningManager.get().addDataToLocalLog(text.ToString());
        }

        public void dumpConnectionStatusInfo()
        {
            StringBuilder text = new StringBuilder("Connection status of " + localMachineName + " (" + SenderType() + "):");
            lock (sync)
            {
                Action<string, IEnumerable<string>> row = (title, names) => text.Append("\n  ").Append(title).Append(": ").Append(string.Join(", ", names));
                row("alive instructors", aliveInstructors.Values.Select(i => i.Name + " " + i.IP));
                row("alive manikins", aliveManikins.Values.Select(i => i.Name + " " + i.IP));
                row("alive AR / virtual / remote link box", aliveAR.Keys.Concat(aliveVirtual.Keys).Concat(aliveRemoteLinkBox.Keys));
                row("connected instructors", connectedInstructors.Cast<string>());
                row("connected manikins", connectedManikins.Cast<string>());
                row("connected AR instructors", connectedARInstructors.Cast<string>());
                row("preferred IPs", preferredIPs.Select(p => p.Key + "=" + p.Value));
                row("wanted clients", wantedClients);
                row("connect back", connectBack.Select(p => p.Key + "=" + p.Value));
                row("link boxes", linkBoxes.Select(p => p.Key + "=" + p.Value));
                text.Append($"\n  accept random clients: {AcceptRandomClients}, session ready: {sessionReady}, playing: {playing}, send when not speaking: {shouldSendWhenNotSpeaking}");
            }
            ClientWarningManager.get().addDataToLocalLog(text.ToString());
        }

        // ---- audio (device stand-in) ----

        public void startRecording(bool recording, bool lineTest, bool enableNotification)
        {
            RecordingStatus.IsRecording = recording;
            RecordingStatus.IsRecordingFromWav = lineTest;
            RecordingStatus.IsRecordingFromRemote = enableNotification;
        }

        /// <summary>Each flag that is true stops that kind of recording.</summary>
        public void stopRecording(bool recording, bool lineTest, bool enableNotification)
        {
            RecordingStatus.IsRecording &= !recording;
            RecordingStatus.IsRecordingFromWav &= !lineTest;
            RecordingStatus.IsRecordingFromRemote &= !enableNotification;
        }

        public void startPlaying() { playing = true; }
        public void muteAll() { masterSpeaker.MuteSpeaker(); }
        public void unMuteAll() { masterSpeaker.UnMuteSpeaker(); }
        public bool isSpeakerMuted() { return masterSpeaker.isSpeakerMuted; }
        public void inputDeviceChanged(AudioDevice device) { Trace("input device " + device); }
        public void outputDeviceChanged(AudioDevice device) { Trace("output device " + device); }
        public void audioRouteOutputDeviceChanged(AudioDevice device) { Trace("audio route output device " + device); }

        private void OnPlayFinished(object sender)
        {
            PlayFinished?.Invoke(sender);
        }

        public PlayResult PlayFileOnceOnLinkBoxChannel(string path, int offsetMs, out long lengthMs)
        {
            lengthMs = 0;
            try
            {
                lengthMs = AudioPlayer.GetWavLengthMs(path);
            }
            catch (Exception e)
            {
                ClientWarningManager.get().reportException(e, "Playing on the link box channel");
                return PlayResult.Failed;
            }
            if (offsetMs < 0 || offsetMs > lengthMs)
                return PlayResult.OffsetOutOfBounds;
            linkBoxPlayer.Start(lengthMs - offsetMs);
            return PlayResult.Played;
        }

        public void StopFileOnLinkBoxChannel() { linkBoxPlayer.StopAudioPlayer(); }
        public void PauseFileOnLinkBoxChannel() { linkBoxPlayer.PauseAudioPlayer(); }

        // ---- link box ----

        public void enableLinkBoxUDPConnection(Attendee attendee)
        {
            lock (sync)
                linkBoxes[attendee.getName()] = attendee.getIP();
        }

        public void disableLinkBoxUDPConnection(string name)
        {
            lock (sync)
                linkBoxes.Remove(name);
        }

        /// <summary>Each second a keep-alive datagram goes to every enabled link box (port LinkBoxPort).</summary>
        public void StartLinkBoxKeepAlive()
        {
            lock (sync)
            {
                if (linkBoxSocket != null)
                    return;
                linkBoxSocket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
                linkBoxSocket.BeginReceive(OnLinkBoxPacket, linkBoxSocket);
                keepAliveTimer = new System.Threading.Timer(SendKeepAlive, null, 0, 1000);
            }
        }

        private void SendKeepAlive(object state)
        {
            UdpClient socket;
            List<string> targets;
            lock (sync)
            {
                socket = linkBoxSocket;
                targets = linkBoxes.Values.Distinct().ToList();
            }
            foreach (string ip in targets)
            {
                try
                {
                    socket?.Send(KeepAliveData, KeepAliveData.Length, ip, ConfigManager.LinkBoxPort);
                }
                catch (Exception e)
                {
                    Trace("keep-alive to " + ip + " failed: " + e.Message);
                }
            }
        }

        /// <summary>Every datagram that comes back reports each link box enabled for its sender's IP.</summary>
        private void OnLinkBoxPacket(IAsyncResult result)
        {
            UdpClient socket = (UdpClient)result.AsyncState;
            IPEndPoint from = null;
            try
            {
                socket.EndReceive(result, ref from);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (SocketException)
            {
            }
            if (from != null)
            {
                string ip = from.Address.ToString();
                List<string> hosts;
                HostIpCallback callback;
                lock (sync)
                {
                    hosts = linkBoxes.Where(l => l.Value == ip).Select(l => l.Key).ToList();
                    callback = linkBoxPacketDelegate;
                }
                foreach (string host in hosts)
                    callback?.Invoke(host, ip);
            }
            try
            {
                socket.BeginReceive(OnLinkBoxPacket, socket);
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
