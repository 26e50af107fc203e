/*
 * Runs a voice conference station's main window as an MDI container, stacking one ChannelForm
 * child per voice channel with a ButtonsForm child directly under the last one. VoiceManager
 * reports connection, channel and link-box changes through delegates; this form marshals them onto
 * the UI thread, compares the new attendee and manikin lists with the previous ones, and creates,
 * turns off or closes channel windows. Two named pipes receive commands such as setup mode,
 * playback, volume and shutdown, and send back link status, microphone state and playback-finished
 * notices. On close it stops timers, discovery, pipes, channels and the VoiceManager, in that
 * order, before exiting the application.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using VoiceConf;
using NetDataLib;
using Microsoft.Win32;
using VoiceConfTypes.Delegates;
using WaveLib.MixerLib;
using Lleap.Common.Configs;
using Lleap.Common.Configs.SharedConfigurations;
using Lleap.EventHub.Handler.Services;

using SapsCommonResources;
using Timer = System.Windows.Forms.Timer;

namespace MyVoiceConfTest
{
	/// <summary>
	/// MDI parent whose children are the ButtonsForm and every ChannelForm, so MdiChildren always
	/// includes the button form as well as the channels.
	/// </summary>
	public class VoiceConferenceForm : Form
	{
		/// <summary>
		/// VoiceManager singleton that owns networking, channel data, devices and playback.
		/// FormClosing stops it and sets this field to null.
		/// </summary>
		public VoiceManager vM;
		private ConfigManager CM;
		public DebugForm debugForm;
		public GraphForm graphForm;
		public ConfigurationForm configForm;
		public AddAttendeesForm attendeesForm;
		public AddAttendeesForm manikinAttendeesForm;
		private ButtonsForm btnForm;
		/// <summary>
		/// Topmost ChannelForm. ScrollsEnabled reads its Y position and height, and
		/// refreshChannelPositions resets and recomputes it.
		/// </summary>
		private ChannelForm firstCreatedChannel;
		/// <summary>
		/// Bottom ChannelForm. getEmptyChannelLocation places new channel windows and the button
		/// form directly under it; null means no channel is positioned.
		/// </summary>
		private ChannelForm lastCreatedChannel;
		/// <summary>
		/// Last scroll state reported through ScrollsEnabledChanged, kept so the event fires only
		/// when the state changes.
		/// </summary>
		private bool scrollIsEnabled;
		/// <summary>
		/// Set by createChannelWindow for a LINK_BOX channel. Cleared when that window closes and
		/// by the SimMan and Virtual setups. While it is set, Stop, Pause, Start and speak commands
		/// go to the link box instead of the local player.
		/// </summary>
		private ChannelForm linkBoxChannel;
		/// <summary>
		/// Control pipe, created as a server. It shares pipeServer_MessageReceived with
		/// livePipeServer, so both accept the same commands.
		/// </summary>
		private MessagePipe filePipeServer;
		private MessagePipe livePipeServer;
		/// <summary>
		/// Pipe that last started a playback successfully; vM_PlayFinished sends its PlayFinished
		/// notice there.
		/// </summary>
		private MessagePipe playFinishedPipe;
		/// <summary>
		/// Set by any Setup message with a non-empty mode; acceptAllClientsTimer_Tick checks it
		/// once, 30 s after start-up.
		/// </summary>
		private bool setupReceived;
		/// <summary>
		/// Number of keys of debugEnableCommand typed in sequence with only Ctrl held; any other
		/// Ctrl key resets it to 0.
		/// </summary>
		private int debugEnablePos;
		private statisticsForm StatisticsForm;
		/// <summary>
		/// These four delegates wrap displayAttendees, refreshManikinList, updateGui and
		/// updateChannels. The listenFor methods invoke them on the UI thread, and
		/// VoiceConferenceForm_Shown calls them directly once.
		/// </summary>
		private GUICallback refreshInstructorListCallback;
		private GUICallback refreshManikinListCallback;
		private GUICallback updateGuiCallback;
		private GUICallback updateChannelsCallback;
		private Speaker masterSpeaker;
		private MicPhone masterMicrophone;
		private bool showStatistics;
		/// <summary>
		/// Windows Forms timer, so it ticks on the UI thread every 2 s once ConnectToLinkBox has
		/// started it.
		/// </summary>
		private Timer checkLinkBoxConnectedTimer;
		private Timer acceptAllClientsTimer;
		/// <summary>
		/// System.Timers timers raise Elapsed on thread-pool threads, not on the UI thread.
		/// </summary>
		private System.Timers.Timer reEvaluateBonjourDataTimer;
		private System.Timers.Timer reConnectTimer;
		private readonly ConfigStore configStore;
		/// <summary>
		/// Supplies WebRequestTimeoutMs, which bounds how long this form blocks on event-hub sends.
		/// </summary>
		private readonly ITimeouts configTimeouts;
		/// <summary>
		/// Ensures the session-end event and the shutdown sequence run once, even though
		/// Application.Exit raises FormClosing again.
		/// </summary>
		private bool hasReportedCloseEvent;
		/// <summary>
		/// Set in Shown. Pipe messages arriving earlier are dropped without any reply.
		/// </summary>
		private bool shown;
		private string audioRoutingChannelName = string.Empty;
		private string virtualManikinChannelName = string.Empty;
		/// <summary>
		/// Name of the one manikin channel the station is bound to. While it is non-empty,
		/// createChannelWindow refuses every other non-instructor channel.
		/// </summary>
		private string iaManikinChannelName = string.Empty;
		/// <summary>
		/// Host named by an IA setup or a manual connection. It is matched case-insensitively
		/// against discovered services and channel names.
		/// </summary>
		private string HostWantedByIASetup = string.Empty;
		/// <summary>
		/// Reading this property can raise ScrollsEnabledChanged as a side effect, because it
		/// updates scrollIsEnabled whenever the computed result differs.
		/// </summary>
		public bool ScrollsEnabled
		{
			get
			{
				// With no channel yet, the button form's top is used instead.
				int firstChannelTop = btnForm.Location.Y;
				if (firstCreatedChannel != null)
				{
					firstChannelTop = firstCreatedChannel.Location.Y;
				}
				bool enabled;
				// A negative top means the stack has been scrolled upward, so scrolling must stay
				// on; this branch can only switch it on, never off.
				if (firstChannelTop < 0)
				{
					enabled = true;
					if (!scrollIsEnabled)
					{
						scrollIsEnabled = true;
						if (ScrollsEnabledChanged != null)
						{
							ScrollsEnabledChanged();
						}
					}
				}
				else
				{
					// borderWidth is one side border and captionHeight is the caption and menu
					// height. For example, Width 400 with ClientSize.Width 384 gives borderWidth =
					// 8. Height 600 with ClientSize.Height 560 then gives captionHeight = 40 - 16 =
					// 24.
					int borderWidth = (Width - ClientSize.Width) / 2;
					int captionHeight = Height - ClientSize.Height - 2 * borderWidth;
					int channelHeight = 0;
					if (firstCreatedChannel != null)
					{
						channelHeight = firstCreatedChannel.Height;
					}
					// The minus one excludes the button form from MdiChildren and its height is
					// added separately. Example: 3 channels of height 100 and a 50-high button
					// form need 350; a display height of 400 less caption 24 and border 8 leaves
					// 368, so scrolling is off. A fourth channel needs 450 and turns it on.
					enabled = ((MdiChildren.GetLength(0) - 1) * channelHeight + btnForm.Height > DisplayRectangle.Height - captionHeight - borderWidth);
					if (scrollIsEnabled != enabled)
					{
						scrollIsEnabled = enabled;
						if (ScrollsEnabledChanged != null)
						{
							ScrollsEnabledChanged();
						}
					}
				}
				return enabled;
			}
		}
		/// <summary>
		/// Returns the window currently in the foreground; ProcessIsFocused compares it with this
		/// process's main window.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern IntPtr GetForegroundWindow();
		/// <summary>
		/// Raised from the ScrollsEnabled getter only, and only on a state change.
		/// </summary>
		public event ScrollsEnabledChangedHandler ScrollsEnabledChanged;
		/// <summary>
		/// Construction order matters. The device handlers and forms must exist before initVolumes,
		/// and every VoiceManager delegate is registered before startNetwork so network updates
		/// reach this form. The pipes are created only after the network and playback are running.
		/// </summary>
		public VoiceConferenceForm()
		{
			// Makes this form reachable through VoiceManager.VoiceConfForm from the very start of
			// construction.
			VoiceManager.VoiceConfForm = this;
			InitializeComponent();
			CM = ConfigManager.sGet();
			vM = VoiceManager.sGet();
			configStore = new ConfigStore(null, null);
			configTimeouts = configStore.Build<ITimeouts>();
			// Initializes the event-hub service with this assembly; later calls in this form pass
			// null instead.
			Lleap.EventHub.Handler.Services.LleapEventHubHandler.LleapEventHubHandlerService.Instance(Assembly.GetExecutingAssembly());
			// Each device handler checks InvokeRequired itself, so the device configuration can
			// raise these events from any thread.
			vM.getDeviceConfiguration().addInputDeviceChangeHandler(inputDeviceChanged);
			vM.getDeviceConfiguration().addOutputDeviceChangeHandler(outputDeviceChanged);
			vM.getDeviceConfiguration().addAudioRouteOutputDeviceChangeHandler(audioRouteOutputDeviceChanged);
			vM.getDeviceConfiguration().addAudioRouteEnabledChangeHandler(audioRouteEnabledChanged);
			vM.getDeviceConfiguration().addVirtualManikinEnabledChangeHandler(virtualManikinEnabledChanged);
			CM.soundQualityChange += soundQualityChanged;
			// Runs before the button form exists; it only reads configuration and may open the
			// statistics window.
			ShowStatistics();
			btnForm = new ButtonsForm(this);
			btnForm.MdiParent = this;
			// Under Mono an MDI child shown before its parent stays pending, and hiding it then is
			// lost, so SetUpAsManikin below could not hide it: a manikin station never shows it.
			if (!vM.mIsManikin)
			{
				btnForm.Show();
			}
			// No channel exists yet, so this places the button form at (0,0).
			btnForm.Location = getEmptyChannelLocation();
			masterSpeaker = vM.masterSpeaker;
			masterMicrophone = vM.Mic;
			// Created before initVolumes, which reads and writes this form's volume track bars and
			// mute check boxes.
			configForm = new ConfigurationForm(this);
			attendeesForm = new AddAttendeesForm(this);
			manikinAttendeesForm = new AddAttendeesForm(this);
			if (ConfigManager.showDebugForm)
			{
				debugForm = new DebugForm(this);
				debugForm.Show();
			}
			debugToolStripMenuItem.Visible = ConfigManager.enableDebugToolStripMenuItem;
			graphToolStripMenuItem.Visible = ConfigManager.enableGraphToolStripMenuItem;
			initVolumes();
			// A manikin station replaces the title suffix and opens its own manikin channel. An
			// instructor station tags the title and sends a session-start event without waiting
			// for it to finish.
			if (vM.mIsManikin)
			{
				SetUpAsManikin();
			}
			else
			{
				Text = Text + " - " + Translator.resTranslate("Instructor");

				// Send event
				Lleap.EventHub.Handler.Services.LleapEventHubHandler.LleapEventHubHandlerService.Instance(null).SendApplicationSessionStartEventAsync().ConfigureAwait(continueOnCapturedContext: false);
			}
			// The name is stored first because createAudioRoutingChannel and
			// removeAudioRoutingChannel use this field.
			audioRoutingChannelName = vM.getAudioRoutingChannelName();
			if (vM.getDeviceConfiguration().EnableAudioRoute)
			{
				createAudioRoutingChannel();
			}
			// Only the name is stored here; virtualManikinEnabledChanged creates the virtual
			// manikin channel later.
			virtualManikinChannelName = vM.getVirtualManikinChannelName();
			vM.setInstructorConnectionDelegate(listenForInstructorUpdates);
			vM.setManikinConnectionDelegate(listenForManikinUpdates);
			vM.setGuiUpdateDelegate(listenForGuiUpdate);
			vM.setChannelUpdateDelegate(listenForChannelUpdates);
			vM.setLinkBoxPacketReceivedDelegate(listenForLinkBoxPackets);
			// The timer this delegate starts is created further down, so ReEvaluateBonjourData
			// skips any call that arrives before then.
			vM.setReEvaluateBonjourDataDelegate(ReEvaluateBonjourData);
			refreshInstructorListCallback += displayAttendees;
			refreshManikinListCallback += refreshManikinList;
			updateGuiCallback += updateGui;
			updateChannelsCallback += updateChannels;
			vM.startNetwork();

			configForm.setSoundQuality(CM.SoundQualitySetting);
			vM.startPlaying();
			// Global keyboard listener, so hotKeyEventHandler sees keys even when another
			// application has focus.
			KeyboardListener.Instance.s_KeyEventHandler += hotKeyEventHandler;
			// Created but not started; ConnectToLinkBox starts it once a link box channel exists.
			checkLinkBoxConnectedTimer = new Timer();
			checkLinkBoxConnectedTimer.Interval = 2000;
			checkLinkBoxConnectedTimer.Tick += checkLinkBoxConnectionTimer_Tick;
			if (CM.FilePipeName != null)
			{
				// Pipe path is "\\.\pipe\" followed by the configured name, with a fixed default
				// name when none is configured; the live pipe below follows the same rule.
				filePipeServer = new MessagePipe("\\\\.\\pipe\\" + CM.FilePipeName, createPipe: true);
			}
			else
			{
				filePipeServer = new MessagePipe("\\\\.\\pipe\\vcaControlPipe", createPipe: true);
			}
			// Both pipes share one handler, and replies go back through whichever pipe delivered
			// the message.
			filePipeServer.MessageReceived += pipeServer_MessageReceived;
			if (CM.LivePipeName != null)
			{
				livePipeServer = new MessagePipe("\\\\.\\pipe\\" + CM.LivePipeName, createPipe: true);
			}
			else
			{
				livePipeServer = new MessagePipe("\\\\.\\pipe\\vcaLivePipe", createPipe: true);
			}
			livePipeServer.MessageReceived += pipeServer_MessageReceived;
			// Stops both pipes when the form is disposed, in addition to the stop in FormClosing.
			Disposed += DisposePipes;
			// Forwards each VoiceManager key/value message to the live pipe as a packet with Id
			// set to the key, Value set to the value and Revision "0". Send failures are only
			// logged locally, so they never propagate back into VoiceManager.
			vM.MessageEvent += delegate(KeyValuePair<string, string> msg)
			{
				try
				{
					if (livePipeServer != null)
					{
						PipeMessagePacket pipeMessagePacket = new PipeMessagePacket();
						pipeMessagePacket.Id = msg.Key;
						pipeMessagePacket.Revision = "0";
						pipeMessagePacket.Value = msg.Value;
						livePipeServer.SendMessage(pipeMessagePacket);
					}
				}
				catch (Exception e)
				{
					ClientWarningManager.get().addDataToLocalLog(e.ToString());
				}
			};
			vM.PlayFinished += vM_PlayFinished;
			// Starts capture with recording and line test off and notifications on, after playback
			// has started above.
			vM.startRecording(recording: false, lineTest: false, enableNotification: true);
			if (CM.startMinimized)
			{
				WindowState = FormWindowState.Minimized;
			}
			WavHandler.StartClearingAudioConversionFolder();

			// Discovery traces go to the client log, and every service-list update runs
			// VoiceConferenceForm_ServiceListUpdated on the thread that raises it. If Init or
			// StartDiscovery fails, the failure is only traced and the station keeps running
			// without discovery.
			mDNSForVCA.get().TraceAdded += VoiceConferenceForm_TraceAdded;
			mDNSForVCA.get().EnableLogging = true;
			mDNSForVCA.get().ServiceListUpdated += VoiceConferenceForm_ServiceListUpdated;
			try
			{
				mDNSForVCA.get().Init();
				mDNSForVCA.get().StartDiscovery();
				ClientWarningManager.get().reportTrace("mDNSForVCA initialized");
			}
			catch (Exception ex)
			{
				ClientWarningManager.get().reportTrace("mDNSForVCA failed to initialize: " + ex.Message);
			}
			// One-shot: the Tick handler stops the timer, so it fires once, 30 s after start-up.
			acceptAllClientsTimer = new Timer();
			acceptAllClientsTimer.Interval = 30000;
			acceptAllClientsTimer.Tick += acceptAllClientsTimer_Tick;
			acceptAllClientsTimer.Start();
			// One-second delay started by ReEvaluateBonjourData; the Elapsed handler stops it, so
			// each start gives a single run.
			reEvaluateBonjourDataTimer = new System.Timers.Timer();
			reEvaluateBonjourDataTimer.Elapsed += reEvaluateBonjourDataTimer_Elapsed;
			reEvaluateBonjourDataTimer.Interval = 1000.0;
			// Repeats every 10 s on a thread-pool thread for the whole session.
			reConnectTimer = new System.Timers.Timer();
			reConnectTimer.Elapsed += reconnectTimer_Tick;
			reConnectTimer.Interval = 10000.0;
			reConnectTimer.Start();
			vM.AttendeeAlteredEvent += OnAttendeeAltered;
		}
		/// <summary>
		/// Unhooks itself after stopping the pipes, so a second Disposed event does not run it
		/// again.
		/// </summary>
		private void DisposePipes(object sender, EventArgs e)
		{
			livePipeServer.Stop();
			filePipeServer.Stop();
			Disposed -= DisposePipes;
		}
		/// <summary>
		/// Marks the attendee with status 1, then refreshes channel windows. Invoke blocks the
		/// calling thread until updateChannels has finished on the UI thread.
		/// </summary>
		private void OnAttendeeAltered(VoiceConfTypes.Attendee att)
		{
			att.setStatus(1);
			Invoke(new Action(updateChannels));
		}
		/// <summary>
		/// Hosts heard from since the last link-box check, compared case-insensitively and cleared
		/// on every tick of checkLinkBoxConnectedTimer.
		/// </summary>
		private Dictionary<string, bool> linkBoxPacketReceived = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Every 10 s: if a preferred IP is configured and the wanted host is not yet a connected
		/// manikin, a new discovery pass is scheduled.
		/// </summary>
		private void reconnectTimer_Tick(object sender, ElapsedEventArgs e)
		{
			if (vM.HasPreferredIP() && !vM.getConnectedManikins().Contains(HostWantedByIASetup))
			{
				ReEvaluateBonjourData();
			}
		}
		/// <summary>
		/// If no Setup message has arrived in the first 30 s, VoiceManager starts accepting any
		/// client and discovery data is evaluated again. The timer stops after this first tick
		/// whether or not that happened.
		/// </summary>
		private void acceptAllClientsTimer_Tick(object sender, EventArgs e)
		{
			if (!setupReceived)
			{
				ClientWarningManager.get().reportTrace("No setup received within timeout limit. Now accepting all clients");
				vM.AcceptRandomClients = true;
				ReEvaluateBonjourData();
			}
			acceptAllClientsTimer.Stop();
		}
		/// <summary>
		/// Schedules VoiceConferenceForm_ServiceListUpdated about one second later. Calls made
		/// before the timer exists are ignored.
		/// </summary>
		private void ReEvaluateBonjourData()
		{
			if (reEvaluateBonjourDataTimer != null)
			{
				reEvaluateBonjourDataTimer.Start();
			}
		}
		private void reEvaluateBonjourDataTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			reEvaluateBonjourDataTimer.Stop();
			VoiceConferenceForm_ServiceListUpdated();
		}
		/// <summary>
		/// Serializes discovery passes, which can run both on the discovery event thread and on the
		/// timer's thread-pool thread.
		/// </summary>
		private object serviceUpdateLock = new object();
		/// <summary>
		/// Passes every discovered service to VoiceManager. It then adds a made-up Manikin entry
		/// for the wanted host if discovery has not found it, and a made-up Instructor entry for
		/// each connect-back host. The made-up entries use an empty service key.
		/// </summary>
		private void VoiceConferenceForm_ServiceListUpdated()
		{
			lock (serviceUpdateLock)
			{
				bool wantedHostDiscovered = false;
				foreach (KeyValuePair<string, VcaServiceItem> service in mDNSForVCA.get().Services)
				{
					// The comparison is case-insensitive. wantedHostDiscovered records whether the
					// host wanted by setup was actually discovered.
					if (service.Value.Sender != null && HostWantedByIASetup != null && service.Value.Sender.ToLower() == HostWantedByIASetup.ToLower())
					{
						wantedHostDiscovered = true;
					}
					vM.ProcessBonjourData(service.Key, service.Value);
				}
				// The made-up entry has the wanted host name, the IP looked up for it, and one
				// channel with an empty name and status 1. Without it, a host reachable only by
				// its preferred IP would never be offered to ProcessBonjourData.
				if (vM.HasPreferredIP() && !wantedHostDiscovered)
				{
					VcaServiceItem preferredHostItem = new VcaServiceItem();
					preferredHostItem.Sender = HostWantedByIASetup;
					string ip_address = "";
					vM.GetPreferredIP(HostWantedByIASetup, out ip_address);
					preferredHostItem.SenderIp = ip_address;
					preferredHostItem.VcaType = "Manikin";
					ChannelStatus[] channels = new ChannelStatus[1]
					{
						new ChannelStatus
						{
							mName = "",
							mStatus = 1
						}
					};
					preferredHostItem.Channels = channels;
					ClientWarningManager.get().reportTrace("Has preferred IP, adding fake bonjour data. Host: " + HostWantedByIASetup + " IP: " + ip_address);
					vM.ProcessBonjourData("", preferredHostItem);
				}
				// Each connect-back pair maps a host name (Key) to its IP (Value) and is offered
				// as an Instructor service.
				foreach (KeyValuePair<string, string> connectBack in vM.GetConnectBackList())
				{
					VcaServiceItem connectBackItem = new VcaServiceItem();
					connectBackItem.Sender = connectBack.Key;
					connectBackItem.SenderIp = connectBack.Value;
					connectBackItem.VcaType = "Instructor";
					ClientWarningManager.get().reportTrace("Connecting back, adding fake bonjour data. Host: " + connectBackItem.Sender + " IP: " + connectBackItem.SenderIp);
					vM.ProcessBonjourData("", connectBackItem);
				}
			}
		}
		private void VoiceConferenceForm_TraceAdded(string msg)
		{
			ClientWarningManager.get().reportTrace(msg);
		}
		/// <summary>
		/// Reads the ShowStatistics setting when present. bool.Parse accepts only "true" or "false"
		/// in any case and throws on anything else; a missing setting leaves the field at false.
		/// </summary>
		public void ShowStatistics()
		{
			string showStatistics = ConfigManager.ShowStatistics;
			if (showStatistics != null)
			{
				this.showStatistics = bool.Parse(showStatistics);
			}
			if (this.showStatistics)
			{
				StatisticsForm = new statisticsForm(vM);
				StatisticsForm.Show();
			}
		}
		/// <summary>
		/// Switches the window to the manikin role by renaming the title, opening the local manikin
		/// channel and hiding the buttons form.
		/// </summary>
		private void SetUpAsManikin()
		{
			// Strips the earlier " - role" suffix together with the space before the dash, so "VCA
			// - Instructor" becomes "VCA". The dashIndex > 0 guard avoids Substring(0, -1) when the
			// dash is the first character.
			int dashIndex = Text.IndexOf("-");
			if (dashIndex > 0)
			{
				Text = Text.Substring(0, dashIndex - 1);
			}
			Text = Text + " - " + Translator.resTranslate("Manikin");

			// Null attendees make createChannelWindow register the channel with the local machine
			// alone, with status 1 because the type is LOCAL_MANIKIN.
			createChannelWindow(ChannelType.LOCAL_MANIKIN, VoiceManager.sGet().localMachineName, null, connectedToManikin: false, visibleCloseButton: false);

			btnForm.Visible = false;
			btnForm.Enabled = false;
		}
		/// <summary>
		/// Callback that RequestManualConnection passes the resolved host to. It drops audio
		/// routing and virtual mode and records the host as the wanted client at the given IP,
		/// which the reconnect and discovery logic then use.
		/// </summary>
		private void ManualConnectionCreated(string host, string ip)
		{
			vM.getDeviceConfiguration().EnableAudioRoute = false;
			vM.getDeviceConfiguration().IsVirtualManikin = false;
			HostWantedByIASetup = host;
			vM.AddPreferredIP(host, ip);
			vM.AddWantedClient(host);
			ClientWarningManager.get().reportTrace("Manual conection created for host '" + host + "' and ip " + ip);
		}
		/// <summary>
		/// Rejects a null or empty host or IP before anything is sent. The wait notice is posted
		/// with BeginInvoke, so it appears after this handler returns.
		/// </summary>
		private void ManualConnect(string host, string ip)
		{
			if (host == null || host.Length == 0 || ip == null || ip.Length == 0)
			{
				MessageBox.Show("The given hostname/IP address is not valid");
				return;
			}
			vM.RequestManualConnection(ip, ManualConnectionCreated);
			ClientWarningManager.get().reportTrace("Manual connection requested for ip " + ip);
			BeginInvoke(new Action(() =>
			{
				MessageBox.Show("Please wait some seconds before connection occurs");
			}));
		}
		/// <summary>
		/// Marshals each pipe message onto the UI thread and blocks the pipe thread until it has
		/// been handled.
		/// </summary>
		private void pipeServer_MessageReceived(MessagePipe server, MessagePipe.Client client, PipeMessagePacket message)
		{
			if (shown)
			{
				Invoke(new MessagePipe.MessageReceivedHandler(PipeMessageHandler), server, client, message);
			}
		}
		/// <summary>
		/// Runs on the UI thread and answers most commands with SendAck, SendNack or SendError on
		/// the pipe that delivered them. Any exception is only traced and no reply is sent. The
		/// server is null when the message comes from the command line, and the null-conditional
		/// calls then skip the replies.
		/// </summary>
		private void PipeMessageHandler(MessagePipe server, MessagePipe.Client client, PipeMessagePacket msg)
		{
			try
			{
				ClientWarningManager.get().reportTrace($"VcaPipeMessage::Receive: {msg}");
				switch (msg.Id)
				{
				// bool.Parse accepts "true" or "false" in any case. Other text throws and ends up
				// in the catch below, so no reply is sent.
				case "SetManikinMuted":
					if (!string.IsNullOrEmpty(msg.Value))
					{
						setMuteManikin(bool.Parse(msg.Value));
						server?.SendAck(msg.Id);
					}
					else
					{
						server?.SendNack(msg.Id, "Missing value.");
					}
					break;
				case "OpenMicToSpeaker":
					if (!string.IsNullOrEmpty(msg.Value))
					{
						enableSpeakOnManikinChannel(bool.Parse(msg.Value));
						server?.SendAck(msg.Id);
					}
					else
					{
						server?.SendNack(msg.Id, "Missing value.");
					}
					break;
				// Acknowledged even when vM is null, for example after shutdown has started.
				case "SessionReady":
					if (vM != null)
					{
						vM.OnSessionReady();
					}
					server?.SendAck(msg.Id);
					break;
				case "Setup":
				{
					string mode = msg.Mode;
					string host = msg.Host;
					// A Setup message without a mode is ignored: no reply, and setupReceived stays
					// false.
					if (string.IsNullOrEmpty(mode))
					{
						break;
					}
					setupReceived = true;
					// VS2 acknowledges before checking the host. A missing host therefore produces
					// an Ack followed by the error VCAMissingVS2Host.
					if (mode == "VS2")
					{
						server?.SendAck(msg.Id);
					    if (!string.IsNullOrEmpty(host))
					    {
					        vM.getDeviceConfiguration().EnableAudioRoute = false;
					        vM.getDeviceConfiguration().IsVirtualManikin = false;
							// Old manikin channels are removed before the link box channel is
							// created, so createChannelWindow sees iaManikinChannelName set to the
							// link box name only.
							removeAllManikinChannels();
							ConnectToLinkBox(host);
							ConfigManager.sGet().manikinStateChanged(ConnectionStatus.ONLINE);
							configForm.ConnectedToLinkBoxSimulator();
							// Reports the manikin as ONLINE a second time 5 s later, from a
							// thread-pool task.
							new Task(delegate
							{
								Thread.Sleep(5000);
								ConfigManager.sGet().manikinStateChanged(ConnectionStatus.ONLINE);
							}).Start();
					    }
					    else
					    {
					        server?.SendError("VCAMissingVS2Host");
					    }
					}
					else if (mode == "IA")
					{
						server?.SendAck(msg.Id);
						// The preferred IP is stored only when the message carries a non-empty IP;
						// the host always becomes the wanted client.
						HostWantedByIASetup = msg.Host;
						if (msg.IP != null && msg.IP != "")
						{
							vM.AddPreferredIP(msg.Host, msg.IP);
						}
						vM.AddWantedClient(HostWantedByIASetup);
						if (!string.IsNullOrEmpty(host))
						{
							vM.getDeviceConfiguration().EnableAudioRoute = false;
							vM.getDeviceConfiguration().IsVirtualManikin = false;
							foreach (Form form in MdiChildren)
							{
								if (form is ChannelForm)
								{
									ChannelForm channelForm = (ChannelForm)form;
									// Keeps only LOCAL_MANIKIN channels whose name equals the host
									// or the IP, ignoring case. Every other channel, instructor
									// channels included, is turned off and closed.
									if ((channelForm.ChannelType == ChannelType.LOCAL_MANIKIN) && (channelForm.getChannelName().Equals(host, StringComparison.OrdinalIgnoreCase) || channelForm.getChannelName().Equals(msg.IP, StringComparison.OrdinalIgnoreCase)))
									{
										channelForm.turnOnChannel();
										iaManikinChannelName = channelForm.m_ChannelName;
										SendLinkStatus(LinkStatusLink.ManikinChannel, LinkStatusStatus.Online);
									}
									else
									{
										ClientWarningManager.get().reportTrace("IA Setup - Closing channel: " + channelForm.m_ChannelName);
										channelForm.turnOffChannel();
										channelForm.closeForm();
									}
								}
							}
						}
						else
						{
							server?.SendError("VCAMissingIAHost");
						}
					}
					else if (mode == "SOM")
					{
						server?.SendAck(msg.Id);
						vM.getDeviceConfiguration().EnableAudioRoute = false;
						vM.getDeviceConfiguration().IsVirtualManikin = false;
						iaManikinChannelName = VoiceManager.sGet().localMachineName;
						foreach (Form form in MdiChildren)
						{
							if (form is ChannelForm)
							{
								((ChannelForm)form).closeForm();
							}
						}
						ConfigManager.sGet().IsManikin = true;
						vM.ChangeToManikin(iAmManikin: true);
						SetUpAsManikin();
					}
					else if (mode == "SimMan")
					{
						server?.SendAck(msg.Id);
						linkBoxChannel = null;
						removeAllManikinChannels();
						vM.getDeviceConfiguration().IsVirtualManikin = false;
						vM.getDeviceConfiguration().EnableAudioRoute = true;
						// The pan defaults to Right only when no AudioRoutePan value has been
						// saved, so a user's earlier choice is kept.
						if (CM.readRegistry("AudioRoutePan") == null)
						{
							vM.getDeviceConfiguration().audioRouteDevicePan.PanString = DevicePan.Pan.Right.ToString();
						}
						configForm.ConnectedToLinkBoxSimulator();

						// Posted rather than called, so the Ack and the rest of this setup finish
						// before the sound-effects question can block the UI thread.
						BeginInvoke(new Action(() =>
						{
							AdjustAudioRoutingSpecialEffects();
						}));
					}
					else if (mode == "Virtual")
					{
						server?.SendAck(msg.Id);
						linkBoxChannel = null;
						vM.getDeviceConfiguration().EnableAudioRoute = false;
						vM.getDeviceConfiguration().IsVirtualManikin = true;
					}
					else
					{
						server?.SendNack(msg.Id, "VCASetupUnknownMode");
					}
					break;
				}
				// The file must be given and must exist. The Ack goes out before playback starts,
				// so later playback problems arrive as separate SendError messages.
				case "Start":
				{
					if (string.IsNullOrEmpty(msg.File))
					{
						server?.SendNack(msg.Id, "VcaNoFileSpecified");
					}
					else if (File.Exists(msg.File))
					{
						server?.SendAck(msg.Id);
						PlayWavFile(server, msg);
					}
					else
					{
						server?.SendNack(msg.Id, "VcaFileNotFound");
					}
					break;
				}
				// Stop and Pause go to the link box when a link box channel exists, otherwise to
				// the local player, and are acknowledged either way.
				case "Stop":
					if (linkBoxChannel != null)
					{
						vM.StopFileOnLinkBoxChannel();
					}
					else
					{
						vM.player.StopAudioPlayer();
					}
					server?.SendAck(msg.Id);
					break;
				case "Pause":
					if (linkBoxChannel != null)
					{
						vM.PauseFileOnLinkBoxChannel();
					}
					else
					{
						vM.player.PauseAudioPlayer();
					}
					server?.SendAck(msg.Id);
					break;
				// The value must parse as an unsigned integer: "75" sets level 75, while "-5" or
				// "abc" get a Nack. The level is applied through ConfigManager as a LevelSet
				// volume operation.
				case "Volume":
				{
					uint volume = 0u;
					if (uint.TryParse(msg.Value, out volume))
					{
						ClientServerCommInfo clientServerCommInfo = new ClientServerCommInfo(CommInfoType.VOLUME_OP);
						clientServerCommInfo.volumeOpInfo = new VolumeOpInfo();
						clientServerCommInfo.volumeOpInfo.volumeSetting = VolumeOperations.LevelSet;
						clientServerCommInfo.volumeOpInfo.volumeLevel = volume;
						CM.handleConfigParams(clientServerCommInfo);
						server.SendAck(msg.Id);
					}
					else
					{
						server?.SendNack(msg.Id, "Value not a valid number");
					}
					break;
				}
				// Acknowledged before Close, because FormClosing stops the pipes while still
				// inside this Invoke.
				case "Shutdown":
					server?.SendAck(msg.Id);
					Close();
					break;
				case "Params":
					server?.SendAck(msg.Id);
					break;
				default:
					server?.SendNack(msg.Id, "UnknownCommand");
					break;
				}
			}
			catch (Exception ex)
			{
				ClientWarningManager.get().reportTrace($"Exception handling pipe message: {ex}");
			}
		}
		/// <summary>
		/// Plays a file either on the link box channel or on the local player, starting at an
		/// optional offset. On success it records the pipe, so the finish notice goes back to the
		/// requester.
		/// </summary>
		private void PlayWavFile(MessagePipe server, PipeMessagePacket msg)
		{
			int offsetMs = 0;
			// offsetMs stays 0 when the parameter is missing; when the text does not parse,
			// TryParse also leaves 0, so playback starts at the beginning.
			Dictionary<string, string> valueDictionary = msg.GetValueDictionary();
			if (valueDictionary.ContainsKey(PipeMessagePacket.MSG_VALUE_PARAM_OFFSET_MS))
			{
				int.TryParse(valueDictionary[PipeMessagePacket.MSG_VALUE_PARAM_OFFSET_MS], out offsetMs);
			}
			long position = 0L;
			if (linkBoxChannel != null)
			{
				PlayResult playResult = vM.PlayFileOnceOnLinkBoxChannel(msg.File, offsetMs, out position);
				switch (playResult)
				{
				case PlayResult.Played:
					playFinishedPipe = server;
					break;
				// Only logged. position reports the file's range, and the requester has already
				// had its Ack.
				case PlayResult.OffsetOutOfBounds:
					Log.Info($"Warning: Offset ({offsetMs}) outside range ({position}) of {msg.File}");
					break;
				default:
					server.SendError("Could not play file on LinkBox channel (" + playResult.ToString() + ").");
					break;
				}
				return;
			}
			try
			{
				if (vM == null)
				{
					Log.Warning("VoiceConf PlayWavFile: vM is null");
				}
				else if (vM.player == null)
				{
					Log.Warning("VoiceConf PlayWavFile: vM.player is null");
				}
				else if (vM.getDeviceConfiguration() == null)
				{
					Log.Warning("VoiceConf PlayWavFile: Device config is null");
				}
				else
				{
					// With audio routing on, local playback uses only the left channel; otherwise
					// it uses both.
					vM.player.PlayAudioFile(msg.File, vM.getDeviceConfiguration().EnableAudioRoute ? AudioPlayerChannel.Left : AudioPlayerChannel.Both, offsetMs, out position);
					playFinishedPipe = server;
				}
			}
			catch (Exception ex)
			{
				server.SendError("Failed playing " + msg.File + " on local device.\n" + ex.Message);
				Log.Warning($"Unable to play local sound: {ex}");
			}
		}
		/// <summary>
		/// Sends PlayFinished to the pipe that last started a playback. The field is only ever
		/// reassigned, so each later finish also goes to that pipe.
		/// </summary>
		private void vM_PlayFinished(object sender)
		{
			if (playFinishedPipe != null)
			{
				PipeMessagePacket pipeMessagePacket = new PipeMessagePacket();
				pipeMessagePacket.Id = "PlayFinished";
				pipeMessagePacket.Revision = "0";
				playFinishedPipe.SendMessage(pipeMessagePacket);
			}
		}
		/// <summary>
		/// Every 2 s, hands the hosts heard since the last tick to the link box channel, which
		/// returns the hosts whose state changed. Each change is sent on both pipes as an Online or
		/// Offline link status.
		/// </summary>
		private void checkLinkBoxConnectionTimer_Tick(object sender, EventArgs e)
		{
			if (linkBoxChannel != null)
			{
				Dictionary<string, bool> changedStatuses = linkBoxChannel.updateLinkBoxConnectionStatuses(linkBoxPacketReceived);
				if (changedStatuses.Count > 0 && (filePipeServer != null || livePipeServer != null))
				{
					foreach (string key in changedStatuses.Keys)
					{
						SendLinkStatus(LinkStatusLink.ManikinLinkBoxChannel, changedStatuses[key] ? LinkStatusStatus.Online : LinkStatusStatus.Offline);
					}
				}
			}
			// Cleared on every tick, also when there is no link box channel, so each check covers
			// only the last 2 s.
			linkBoxPacketReceived.Clear();
		}
		/// <summary>
		/// Acts only on key-down. Ctrl with D, E, B, U, G in order reveals the debug and graph
		/// menus; Ctrl+F4 dumps connection status and Ctrl+F3 shows manikin connections. F1 without
		/// Ctrl opens help only when this process has the foreground window.
		/// </summary>
		private void hotKeyEventHandler(object sender, EventArgs e)
		{
			const int WM_KEYDOWN = 0x100;
			ushort dumpConnectionsKey = (ushort)Keys.F4;
			ushort showManikinConnectionsKey = (ushort)Keys.F3;
			ushort helpKey = (ushort)Keys.F1;
			KeyboardListener.UniversalKeyEventArgs args = (KeyboardListener.UniversalKeyEventArgs)e;
			if (args.m_Msg == WM_KEYDOWN)
			{
				if (ModifierKeys == Keys.Control)
				{
					// Any other Ctrl key resets the count: Ctrl+D, Ctrl+E, Ctrl+X starts over at
					// 0. Once all five keys are matched, the next Ctrl key also resets it, because
					// the position is past the end.
					if (debugEnablePos <= debugEnableCommand.Length - 1 && args.m_Key == debugEnableCommand[debugEnablePos])
					{
						debugEnablePos++;
						if (debugEnablePos == debugEnableCommand.Length)
						{
							debugToolStripMenuItem.Visible = true;
							graphToolStripMenuItem.Visible = true;
						}
					}
					else
					{
						debugEnablePos = 0;
					}
					if (args.m_Key == dumpConnectionsKey)
					{
						vM.dumpConnectionStatusInfo();
					}
					if (args.m_Key == showManikinConnectionsKey)
					{
						vM.forceDisplayManikinConnections();
					}
				}
				else if (args.m_Key == helpKey && ProcessIsFocused(Process.GetCurrentProcess().ProcessName))
				{
					ShowHelp();
				}
			}
		}
		/// <summary>
		/// Key sequence checked by hotKeyEventHandler, one entry per Ctrl key press.
		/// </summary>
		private int[] debugEnableCommand = new int[5]
		{
			(int)Keys.D,
			(int)Keys.E,
			(int)Keys.B,
			(int)Keys.U,
			(int)Keys.G
		};
		/// <summary>
		/// Snapshots from the previous refresh. Comparing them with the current VoiceManager lists
		/// shows who has connected or disconnected since.
		/// </summary>
		private ArrayList guiInstructorList = new ArrayList();
		private ArrayList guiManikinList = new ArrayList();
		/// <summary>
		/// Indexed by channel number: channel 0 uses F5 and channel 7 uses F12.
		/// </summary>
		private Keys[] hotkeys = new Keys[8]
		{
			Keys.F5,
			Keys.F6,
			Keys.F7,
			Keys.F8,
			Keys.F9,
			Keys.F10,
			Keys.F11,
			Keys.F12
		};
		/// <summary>
		/// Called from VoiceManager threads. Each listener checks that the form is not being
		/// disposed, then runs its callback synchronously on the UI thread. An
		/// InvalidOperationException, raised for instance when the handle is gone, is ignored.
		/// </summary>
		private void listenForInstructorUpdates()
		{
			if (!Disposing && !IsDisposed && refreshInstructorListCallback != null)
			{
				try
				{
					Invoke(refreshInstructorListCallback);
				}
				catch (InvalidOperationException)
				{
				}
			}
		}
		private void listenForManikinUpdates()
		{
			if (!Disposing && !IsDisposed && refreshManikinListCallback != null)
			{
				try
				{
					Invoke(refreshManikinListCallback);
				}
				catch (InvalidOperationException)
				{
				}
			}
		}
		private void listenForChannelUpdates()
		{
			if (!Disposing && !IsDisposed && updateChannelsCallback != null)
			{
				try
				{
					Invoke(updateChannelsCallback);
				}
				catch (InvalidOperationException)
				{
				}
			}
		}
		private void listenForGuiUpdate()
		{
			if (!Disposing && !IsDisposed && updateGuiCallback != null)
			{
				try
				{
					Invoke(updateGuiCallback);
				}
				catch (InvalidOperationException)
				{
				}
			}
		}
		/// <summary>
		/// Notes the first packet from each host between two link-box checks, and only while a link
		/// box channel exists.
		/// </summary>
		private void listenForLinkBoxPackets(string host, string ip)
		{
			if (linkBoxChannel != null && !linkBoxPacketReceived.ContainsKey(host))
			{
				linkBoxPacketReceived.Add(host, true);
			}
		}
		private void updateGui()
		{
		}
		/// <summary>
		/// With onlyActiveChannel set, only the channel named by vM.getActiveChannel stops
		/// speaking; otherwise every channel is turned off.
		/// </summary>
		public void turnOffChannelSpeakMode(bool onlyActiveChannel)
		{
			foreach (Form form in MdiChildren)
			{
				if (!(form is ChannelForm))
				{
					continue;
				}
				ChannelForm channelForm = (ChannelForm)form;
				if (onlyActiveChannel)
				{
					if (channelForm.getChannelName() == vM.getActiveChannel())
					{
						channelForm.noSpeak();
						break;
					}
				}
				else
				{
					channelForm.turnOffChannel();
				}
			}
		}
		/// <summary>
		/// Applies the mute only to the first channel that is switched on.
		/// </summary>
		private void setMuteManikin(bool muted)
		{
			foreach (Form form in MdiChildren)
			{
				if (form is ChannelForm)
				{
					ChannelForm channelForm = (ChannelForm)form;
					if (channelForm.m_OnOffChecked)
					{
						channelForm.setMuteManikin(muted);
						break;
					}
				}
			}
		}
		/// <summary>
		/// Chooses one channel in this order: the link box channel, then the first switched-on
		/// channel connected to the IA manikin, then the first switched-on channel. With an IA
		/// manikin set but none of its channels on, nothing happens.
		/// </summary>
		private void enableSpeakOnManikinChannel(bool on)
		{
			if (linkBoxChannel != null)
			{
				linkBoxChannel.enableSpeak(on);
				return;
			}
			if (!string.IsNullOrEmpty(iaManikinChannelName))
			{
				foreach (Form form in MdiChildren)
				{
					if (form is ChannelForm)
					{
						ChannelForm channelForm = (ChannelForm)form;
						if (channelForm.m_OnOffChecked && channelForm.IsConnectedTo(iaManikinChannelName))
						{
							channelForm.enableSpeak(on);
							break;
						}
					}
				}
				return;
			}
			foreach (Form form in MdiChildren)
			{
				if (form is ChannelForm)
				{
					ChannelForm channelForm = (ChannelForm)form;
					if (channelForm.m_OnOffChecked)
					{
						channelForm.enableSpeak(on);
						break;
					}
				}
			}
		}
		/// <summary>
		/// For each channel known to VoiceManager, updates the attendee list of the window with
		/// exactly that name. For channels without a window, it creates one from the first remote
		/// Instructor or Manikin attendee and then returns, so each call creates at most one
		/// window.
		/// </summary>
		private void updateChannels()
		{
			try
			{
				// Works on a snapshot of MdiChildren and on a copy of the channel map, so windows
				// or channels added while this runs do not disturb the loops.
				Form[] mdiChildren = MdiChildren;
				Dictionary<string, Dictionary<string, VoiceConfTypes.Attendee>> channels = vM.getChannels();
				foreach (KeyValuePair<string, Dictionary<string, VoiceConfTypes.Attendee>> item in new Dictionary<string, Dictionary<string, VoiceConfTypes.Attendee>>(channels, StringComparer.OrdinalIgnoreCase))
				{
					string channelName = item.Key;
					bool hasWindow = false;
					Dictionary<string, VoiceConfTypes.Attendee> attendees = item.Value;
					for (int i = 0; i < mdiChildren.Length; i++)
					{
						if (!(mdiChildren[i] is ChannelForm))
						{
							continue;
						}
						ChannelForm channelForm = (ChannelForm)mdiChildren[i];
						try
						{
							// Exact, case-sensitive comparison, unlike the case-insensitive map
							// keys above.
							if (channelForm.getChannelName() == channelName)
							{
								channelForm.setAttendeeListView(attendees);
								hasWindow = true;
							}
						}
						catch (Exception ex)
						{
							Log.Error(ex, "updateChannels - inner channel");
						}
					}
					if (hasWindow)
					{
						continue;
					}
					foreach (KeyValuePair<string, VoiceConfTypes.Attendee> attendeeEntry in attendees)
					{
						try
						{
							VoiceConfTypes.Attendee attendee = attendeeEntry.Value;
							string type = attendee.getType();
							// The local machine never leads to a window of its own; a channel
							// whose only attendee is the local machine gets none.
							if (attendee.getName() == vM.getLocalMachineName())
							{
								continue;
							}
							if (type.Equals("Instructor"))
							{
								if (ConfigManager.logAudioRouting)
								{
									ClientWarningManager.get().reportTrace("updateChannels: createChannelWindow for AttendeeType Instructor with connectedToManikin=false");
								}
								createChannelWindow(ChannelType.LOCAL_INSTRUCTOR, item.Key, attendees, connectedToManikin: false, visibleCloseButton: true);
								// Returning here means channels after this one wait for the next
								// channel update.
								return;
							}
							if (type.Equals("Manikin"))
							{
								if (ConfigManager.logAudioRouting)
								{
									ClientWarningManager.get().reportTrace("updateChannels: createChannelWindow for AttendeeType Manikin with connectedToManikin=true");
								}
								createChannelWindow(ChannelType.LOCAL_MANIKIN, item.Key, attendees, connectedToManikin: true, visibleCloseButton: true);
								return;
							}
						}
						catch (Exception ex)
						{
							Log.Error(ex, "updateChannels - inner attendee");
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "updateChannels - outer");
			}
		}
		/// <summary>
		/// Removes instructors that have gone since the last call from every channel list. It then
		/// refreshes either the manikin attendee lists, on a manikin without manual connect, or the
		/// two add-attendee forms. Finally it stores the current list for the next comparison.
		/// </summary>
		public void displayAttendees()
		{
			ArrayList connectedInstructors = vM.getConnectedInstructors();
			ArrayList disconnectedInstructors = new ArrayList();
			foreach (string guiInstructor in guiInstructorList)
			{
				if (!connectedInstructors.Contains(guiInstructor))
				{
					disconnectedInstructors.Add(guiInstructor);
				}
			}
			if (disconnectedInstructors.Count > 0)
			{
				removeDisconnectedInstructors(disconnectedInstructors);
			}
			if (vM.mIsManikin && !ConfigManager.manualManikinConnect)
			{
				foreach (Form form in MdiChildren)
				{
					if (form is ChannelForm)
					{
						((ChannelForm)form).setManikinAttendeeListView(connectedInstructors);
					}
				}
			}
			else
			{
				attendeesForm.updateAttendees();
				manikinAttendeesForm.updateManikinAttendees();
			}
			guiInstructorList = connectedInstructors;
		}
		private void removeDisconnectedInstructors(ArrayList disconnectedInstructors)
		{
			foreach (Form form in MdiChildren)
			{
				if (form is ChannelForm)
				{
					((ChannelForm)form).removeDisconnectedListViewAttendees(disconnectedInstructors);
				}
			}
		}
		/// <summary>
		/// Compares the connected manikins with the previous snapshot. It closes channels of
		/// manikins that have gone and reports the IA manikin Offline if it is among them. It turns
		/// off audio-routing channels of instructors that lost audio routing, and opens windows for
		/// newly connected manikins unless manual connect is on.
		/// </summary>
		private void refreshManikinList()
		{
			ArrayList connectedManikins = vM.getConnectedManikins();
			ArrayList disconnectedManikins = new ArrayList();
			foreach (string guiManikin in guiManikinList)
			{
				if (!connectedManikins.Contains(guiManikin))
				{
					disconnectedManikins.Add(guiManikin);
					if (iaManikinChannelName != null && guiManikin == iaManikinChannelName)
					{
						SendLinkStatus(LinkStatusLink.ManikinChannel, LinkStatusStatus.Offline);
					}
				}
			}
			if (disconnectedManikins.Count > 0)
			{
				removeDisconnectedChannels(disconnectedManikins);
			}
			ArrayList connectedARInstructors = vM.getConnectedARInstructors();
			ArrayList disconnectedRoutingChannels = new ArrayList();
			foreach (string guiInstructor in guiInstructorList)
			{
				if (!connectedARInstructors.Contains(guiInstructor))
				{
					// Audio-routing channel names are the prefix, a space and the instructor name:
					// prefix P and instructor A give "P A". The previous instructor snapshot from
					// displayAttendees is what gets checked.
					disconnectedRoutingChannels.Add(ConfigManager.audioRoutingChannelNamePrefix + " " + guiInstructor);
				}
			}
			if (disconnectedRoutingChannels.Count > 0)
			{
				turnOffDisconnectedChannels(disconnectedRoutingChannels);
			}
			// Creation also reports the IA manikin as Online when the new channel is that manikin.
			foreach (string manikin in connectedManikins)
			{
				if (!ConfigManager.manualManikinConnect && !guiManikinList.Contains(manikin))
				{
					if (ConfigManager.logSignalling)
					{
						ClientWarningManager.get().reportTrace("refreshManikinList(): do create Manikin channel: " + manikin);
					}
					createChannelWindow(ChannelType.LOCAL_MANIKIN, manikin, null, connectedToManikin: true, visibleCloseButton: false);
					if (iaManikinChannelName != null && manikin == iaManikinChannelName)
					{
						SendLinkStatus(LinkStatusLink.ManikinChannel, LinkStatusStatus.Online);
					}
				}
				else if (ConfigManager.logSignalling)
				{
					ClientWarningManager.get().reportTrace("refreshManikinList(): do not create Manikin channel: " + manikin);
				}
			}
			guiManikinList = connectedManikins;
		}
		/// <summary>
		/// Closes every ChannelForm. Those named after a currently connected manikin first go
		/// through removeChannel; afterwards VoiceManager drops its connected manikins.
		/// </summary>
		public void removeConnectedManikinChannels()
		{
			ArrayList connectedManikins = vM.getConnectedManikins();
			// lock(this) is shared with the other channel add and remove methods, so they do not
			// interleave on the window list.
			lock (this)
			{
				Form[] mdiChildren = MdiChildren;
				ChannelForm channelForm = null;
				for (int i = 0; i < mdiChildren.Length; i++)
				{
					if (mdiChildren[i] is ChannelForm)
					{
						channelForm = (ChannelForm)mdiChildren[i];
						string channelName = channelForm.getChannelName();
						if (connectedManikins.Contains(channelName))
						{
							removeChannel(channelName);
						}
						ClientWarningManager.get().reportTrace("removeConnectedManikinChannels - Closing channel: " + channelForm.m_ChannelName);
						channelForm.closeForm();
					}
				}
			}
			vM.removeConnectedManikins();
		}
		/// <summary>
		/// Turns off matching channels but leaves their windows open.
		/// </summary>
		public void turnOffDisconnectedChannels(ArrayList disconnectedManikins)
		{
			lock (this)
			{
				Form[] mdiChildren = MdiChildren;
				ChannelForm channelForm = null;
				for (int i = 0; i < mdiChildren.Length; i++)
				{
					if (mdiChildren[i] is ChannelForm)
					{
						channelForm = (ChannelForm)mdiChildren[i];
						string channelName = channelForm.getChannelName();
						if (disconnectedManikins.Contains(channelName))
						{
							channelForm.turnOffChannel();
						}
					}
				}
			}
		}
		/// <summary>
		/// Turns off, unregisters and closes every channel whose name is in the list, then restacks
		/// the remaining windows. The width shrinks by 18 when five channels besides the button
		/// form exist, the reverse of the widening in createChannelWindow.
		/// </summary>
		public bool removeDisconnectedChannels(ArrayList disconnectedManikins)
		{
			lock (this)
			{
				if (MdiChildren.Length - 1 == 5)
				{
					Width -= 18;
				}
				Form[] mdiChildren = MdiChildren;
				ChannelForm channelForm = null;
				for (int i = 0; i < mdiChildren.Length; i++)
				{
					if (mdiChildren[i] is ChannelForm)
					{
						channelForm = (ChannelForm)mdiChildren[i];
						string channelName = channelForm.getChannelName();
						if (disconnectedManikins.Contains(channelName))
						{
							channelForm.turnOffChannel();
							vM.removePrivateChannel(channelName, channelForm.channelNumber);
							channelForm.Close();
						}
					}
				}
				return refreshChannelPositions(channelForm, "");
			}
		}
		/// <summary>
		/// Finds the first channel whose name matches cName ignoring case, turns it off,
		/// unregisters its private channel and closes it. refreshChannelPositions then closes any
		/// other window with that name and restacks the rest. With no match, only the restacking
		/// happens.
		/// </summary>
		public bool removeChannel(string cName)
		{
			ClientWarningManager.get().reportTrace("removeChannel" + cName);
			lock (this)
			{
				if (MdiChildren.Length - 1 == 5)
				{
					Width -= 18;
				}
				Form[] mdiChildren = MdiChildren;
				ChannelForm channelForm = null;
				for (int i = 0; i < mdiChildren.Length; i++)
				{
					if (mdiChildren[i] is ChannelForm)
					{
						ChannelForm candidate = (ChannelForm)mdiChildren[i];
						if (cName.Equals(candidate.getChannelName(), StringComparison.OrdinalIgnoreCase))
						{
							channelForm = candidate;
							channelForm.turnOffChannel();
							vM.removePrivateChannel(channelForm.getChannelName(), channelForm.channelNumber);
							break;
						}
					}
				}
				if (channelForm != null)
				{
					channelForm.Close();
				}
				return refreshChannelPositions(channelForm, cName);
			}
		}
		/// <summary>
		/// Restacks every ChannelForm from (0,0) downward in MdiChildren order, each placed under
		/// the previous one, and closes windows named channelRemoved. The chform argument is
		/// overwritten by the loop, and on return lastCreatedChannel is the last ChannelForm
		/// visited. The button form is then moved under it.
		/// </summary>
		private bool refreshChannelPositions(ChannelForm chform, string channelRemoved)
		{
			Point nextLocation = new Point(0, 0);
			firstCreatedChannel = null;
			Form[] mdiChildren = MdiChildren;
			int positioned = 0;
			for (int i = 0; i < mdiChildren.Length; i++)
			{
				if (!(mdiChildren[i] is ChannelForm))
				{
					continue;
				}
				chform = (ChannelForm)mdiChildren[i];
				if (firstCreatedChannel == null)
				{
					firstCreatedChannel = chform;
				}
				if (chform.m_ChannelName.Equals(channelRemoved, StringComparison.OrdinalIgnoreCase))
				{
					chform.Close();
					continue;
				}
				chform.Location = nextLocation;
				nextLocation = new Point(chform.Location.X, chform.Location.Y + chform.Size.Height);
				// Past the first ten positioned channels, the number label is hidden and no hotkey
				// or shortcut text is set.
				if (positioned > 9)
				{
					chform.channelFormChannelNumberLabel.Visible = false;
					positioned++;
					continue;
				}
				int channelNumber = chform.channelNumber;
				// Labels show channelNumber + 1, and the shortcut shown is F(channelNumber + 5):
				// channel 0 shows "Channel 1" and "(F5)", matching hotkeys[0].
				chform.channelFormChannelNumberLabel.Text = Translator.resTranslate("ChannelNumber") + " " + (channelNumber + 1).ToString();
				chform.setHotkey((ushort)hotkeys[channelNumber]);
				chform.m_ShortcutLabel.Text = "(F" + (channelNumber + 1 + 4).ToString() + ")";
				chform.SetToolTip(chform.channelFormSpeakOnOffButton, Translator.resTranslate("Press") + " CTRL+" + chform.m_ShortcutLabel.Text + " " + Translator.resTranslate("ToggleLock"));
				chform.channelFormChannelNumberLabel.Visible = true;
				chform.m_ShortcutLabel.Visible = true;
				positioned++;
			}
			if (positioned == 0)
			{
				lastCreatedChannel = null;
			}
			else
			{
				lastCreatedChannel = chform;
			}
			btnForm.Location = getEmptyChannelLocation();
			return true;
		}
		/// <summary>
		/// Location directly under the bottom channel, or (0,0) when there is none.
		/// </summary>
		public Point getEmptyChannelLocation()
		{
			if (lastCreatedChannel != null)
			{
				return new Point(lastCreatedChannel.Location.X, lastCreatedChannel.Location.Y + lastCreatedChannel.Size.Height);
			}
			return new Point(0, 0);
		}
		/// <summary>
		/// Creates and shows one channel window, labelled and wired according to its type, and
		/// registers it with VoiceManager. Returns false when the IA filter rejects it, when no
		/// channel number is free, or when an exception occurs; returns true once the window is
		/// shown.
		/// </summary>
		public bool createChannelWindow(ChannelType channelType, string channelName, Dictionary<string, VoiceConfTypes.Attendee> attendees, bool connectedToManikin, bool visibleCloseButton)
		{
			// While bound to an IA manikin, only that manikin's channel and instructor channels
			// may open.
			if (!string.IsNullOrEmpty(iaManikinChannelName) && iaManikinChannelName != channelName && channelType != ChannelType.LOCAL_INSTRUCTOR)
			{
				ClientWarningManager.get().reportTrace("Create channel window - not adding channel - return");
				return false;
			}
			try
			{
				// A negative number means every channel slot is taken; the user is told and
				// nothing is created.
				int channelNumber = vM.GetFirstAvailableChannelNumber();
				if (channelNumber < 0)
				{
					MessageBox.Show(Translator.resTranslate("Channel") + " " + channelName + " " + Translator.resTranslate("CantCreateDisconnect"), Translator.resTranslate("ChannelLimitReached"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return false;
				}
				lock (this)
				{
					ChannelForm channelForm = new ChannelForm(this, channelName, channelNumber, connectedToManikin, channelType);
					channelForm.MdiParent = this;
					channelForm.channelFormChannelNumberLabel.Text = Translator.resTranslate("ChannelNumber") + " " + (channelNumber + 1).ToString();
					channelForm.setHotkey((ushort)hotkeys[channelNumber]);
					// Same numbering as refreshChannelPositions: channel 2 shows "(F7)" and uses
					// hotkeys[2], F7.
					channelForm.m_ShortcutLabel.Text = "(F" + (channelNumber + 5).ToString() + ")";
					channelForm.SetToolTip(channelForm.channelFormSpeakOnOffButton, Translator.resTranslate("Press") + " CTRL+" + channelForm.m_ShortcutLabel.Text + " " + Translator.resTranslate("ToggleLock"));
					channelForm.channelFormChannelNumberLabel.Visible = true;
					channelForm.m_ShortcutLabel.Visible = true;
					channelForm.channelFormChannelMembersLabel.Text = Translator.resTranslate("MembersOfChannel") + " " + (channelNumber + 1).ToString();
					channelForm.m_NameLabel.Text = "\"" + channelName + "\"";
					channelForm.StartPosition = FormStartPosition.Manual;
					// New windows go under the current bottom channel, and the button form moves
					// under the new one.
					channelForm.Location = getEmptyChannelLocation();
					lastCreatedChannel = channelForm;
					if (firstCreatedChannel == null)
					{
						firstCreatedChannel = channelForm;
					}
					btnForm.Location = getEmptyChannelLocation();
					// Widens the window by 18 when VoiceManager reports four active channels;
					// removeChannel and removeDisconnectedChannels undo it.
					if (vM.GetNumberOfActiveChannels() == 4)
					{
						Width += 18;
					}
					// Without given attendees, the channel is registered with the local machine
					// alone, at status 0 for AUDIO_ROUTING or LOCAL_INSTRUCTOR and status 1 for
					// every other type.
					if (attendees == null)
					{
						attendees = new Dictionary<string, VoiceConfTypes.Attendee>(StringComparer.OrdinalIgnoreCase);
						int status = ((channelType == ChannelType.AUDIO_ROUTING || channelType == ChannelType.LOCAL_INSTRUCTOR) ? 0 : 1);
						VoiceConfTypes.Attendee attendee = new VoiceConfTypes.Attendee(vM.localMachineName, status, vM.myType, CM.getLocalIpAddress());
						attendees.Add(vM.localMachineName, attendee);
						if (ConfigManager.logSignalling)
						{
							string message = $"createChannelWindow ChType: {channelType.ToString()} St: {status} Name: {attendee.getName()} NwName: {attendee.getNetworkName()}";
							ClientWarningManager.get().reportTrace(message);
						}
						vM.addChannel(channelName, attendees);
					}
					// A link box channel is always switched on and added to VoiceManager with its
					// attendees. Closing its window clears linkBoxChannel through linkBoxClosing.
					if (channelType == ChannelType.LINK_BOX)
					{
						if (ConfigManager.logSignalling)
						{
							ClientWarningManager.get().reportTrace("createChannelWindow: ChannelType is LinkBox");
						}
						linkBoxChannel = channelForm;
						channelForm.channelFormChannelLabel.Text = Translator.resTranslate("ManikinChannel");
						channelForm.m_OnOffChecked = false;
						channelForm.channelFormAddAttendeesButton.Visible = false;
						channelForm.BackgroundImage = Properties.Resources.backgroundManikinChannel;
						channelForm.setAttendeeListView(attendees);
						vM.addChannel(channelName, attendees);
						vM.setCurrentChannelType(channelType);
						vM.setChannelData(channelName, 1u);
						channelForm.turnOnChannel();
						string localIpAddress = ConfigManager.sGet().getLocalIpAddress();
						VoiceConfTypes.Attendee remoteAttendee = null;
						// The loop does not stop at the first match, so the remote attendee is the
						// last one whose IP differs from the local address.
						foreach (string key in attendees.Keys)
						{
							VoiceConfTypes.Attendee candidate = attendees[key];
							if (candidate.getIP() != localIpAddress)
							{
								remoteAttendee = candidate;
							}
						}
						if (remoteAttendee != null)
						{
							vM.enableLinkBoxUDPConnection(remoteAttendee);
						}
						channelForm.m_NameLabel.Text = Properties.Resources.LabelWithSimPadLinkBox;
						vM.StartLinkBoxKeepAlive();
						channelForm.FormClosing += linkBoxClosing;
					}
					else if (channelType == ChannelType.LOCAL_MANIKIN)
					{
						if (ConfigManager.logSignalling)
						{
							ClientWarningManager.get().reportTrace("createChannelWindow: ChannelType is MANIKIN");
						}
						channelForm.channelFormChannelLabel.Text = Translator.resTranslate("ManikinChannel");
						channelForm.m_OnOffChecked = true;
						// On an instructor, the channel starts switched on only if a named wait
						// handle with the channel's name already exists on this machine;
						// OpenExisting throws when it does not.
						if (!vM.mIsManikin)
						{
							try
							{
								EventWaitHandle.OpenExisting(channelName).Close();
							}
							catch (WaitHandleCannotBeOpenedException)
							{
								channelForm.m_OnOffChecked = false;
							}
						}
						channelForm.channelFormAddAttendeesButton.Visible = false;
						channelForm.setManikinAttendeeListView(vM.getConnectedInstructors());
						vM.setChannelData(channelName, (uint)(channelForm.m_OnOffChecked ? 1 : 0));
						if (channelForm.m_OnOffChecked)
						{
							channelForm.turnOnChannel();
						}
						else
						{
							channelForm.turnOffChannel();
						}
						// A manikin station starts speaking on its own manikin channel at once.
						if (vM.mIsManikin && channelType == ChannelType.LOCAL_MANIKIN)
						{
							channelForm.speak();
						}
					}
					else if (channelType != ChannelType.LOCAL_MANIKIN)
					{
						if (channelType == ChannelType.LOCAL_INSTRUCTOR)
						{
							if (ConfigManager.logSignalling)
							{
								ClientWarningManager.get().reportTrace("createChannelWindow: ChannelType is INSTRUCTOR");
							}
							channelForm.channelFormChannelLabel.Text = Translator.resTranslate("InstructorChannel");
						}
						// These checks run in order and each match overwrites the labels, so the
						// last matching rule decides the text shown.
						if (channelName.Contains(ConfigManager.audioRoutingChannelNamePrefix) || channelType == ChannelType.MANIKIN_FIRST_GEN_LINK_BOX)
						{
							channelForm.channelFormChannelLabel.Text = Properties.Resources.LabelRemote + " " + Translator.resTranslate("ManikinChannel");
							channelForm.m_NameLabel.Text = Properties.Resources.LabelWith1stGenLinkBox;
						}
						if (channelName.Contains(ConfigManager.linkBoxG2ChannelNamePrefix) || channelType == ChannelType.MANIKIN_SECOND_GEN_LINK_BOX)
						{
							channelForm.channelFormChannelLabel.Text = "Remote " + Translator.resTranslate("ManikinChannel");
							channelForm.m_NameLabel.Text = "w/2nd gen. linkbox";
						}
						if (channelName.Contains(ConfigManager.virtualChannelNamePrefix) || channelType == ChannelType.MANIKIN_VIRTUAL_SIMULATOR)
						{
							channelForm.channelFormChannelLabel.Text = "Remote " + Translator.resTranslate("ManikinChannel");
							channelForm.m_NameLabel.Text = "Virtual Simulator";
						}
						if (channelType == ChannelType.AUDIO_ROUTING)
						{
							if (ConfigManager.logSignalling)
							{
								ClientWarningManager.get().reportTrace("createChannelWindow: ChannelType is AUDIO_ROUTING");
							}
							if (vM.mIsManikin)
							{
								channelForm.channelFormChannelLabel.Text = Translator.resTranslate("ManikinChannel");
								channelForm.m_NameLabel.Text = Properties.Resources.LabelWith1stGenLinkBox;
							}
							else
							{
								channelForm.channelFormChannelLabel.Text = Translator.resTranslate("ManikinChannel");
								channelForm.m_NameLabel.Text = Properties.Resources.LabelWith1stGenLinkBox;
							}
						}
						if (channelType == ChannelType.MANIKIN_VIRTUAL)
						{
							if (ConfigManager.logSignalling)
							{
								ClientWarningManager.get().reportTrace("createChannelWindow: ChannelType is VIRTUAL");
							}
							channelForm.channelFormChannelLabel.Text = Translator.resTranslate("ManikinChannel");
							channelForm.m_NameLabel.Text = "Virtual Simulator";
						}
						// All remaining types are switched on and registered with status 1.
						channelForm.m_OnOffChecked = false;
						channelForm.channelFormSpeakOnOffButton.Enabled = true;
						channelForm.channelFormOnOffButtonPictureBox.Image = Properties.Resources.button_ON;
						channelForm.setAttendeeListView(attendees);
						channelForm.turnOnChannel();
						vM.setChannelData(channelName, 1u);
					}
					channelForm.channelFormCloseChannelButtonPictureBox.Visible = visibleCloseButton;
					channelForm.Show();
					// A manikin channel that matches the host wanted by IA setup is switched on,
					// becomes the bound IA channel and is reported Online on both pipes.
					if (channelForm.ChannelType == ChannelType.LOCAL_MANIKIN && channelForm.getChannelName().Equals(HostWantedByIASetup, StringComparison.OrdinalIgnoreCase))
					{
						channelForm.turnOnChannel();
						iaManikinChannelName = channelForm.m_ChannelName;
						SendLinkStatus(LinkStatusLink.ManikinChannel, LinkStatusStatus.Online);
					}
					return true;
				}
			}
			catch (Exception ex)
			{
				ClientWarningManager.get().reportException(ex, "ErrorCreatingChannel");
				Lleap.EventHub.Handler.Services.LleapEventHubHandler.LleapEventHubHandlerService.Instance(null).SendGenericLogEventAsync(Laerdal.Events.Models.Enums.LogLevel.Error, ex.Message, ex).Wait(configTimeouts.WebRequestTimeoutMs);
				MessageBox.Show(Translator.resTranslate("ErrorCreatingChannel"), Translator.resTranslate("CreateChannel"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
		}
		/// <summary>
		/// Clears the link box channel so that commands fall back to local playback.
		/// </summary>
		private void linkBoxClosing(object sender, FormClosingEventArgs e)
		{
			linkBoxChannel = null;
		}
		/// <summary>
		/// Sets ten tick marks across each track bar's range: a range of 0 to 100 gives a tick
		/// every 10. Microphone and speaker are unmuted before their volumes are read, and the
		/// speaker is muted again if that was the saved setting.
		/// </summary>
		private void initVolumes()
		{
			configForm.InstructorSpeakerVolumeTB.TickFrequency = (configForm.InstructorSpeakerVolumeTB.Maximum - configForm.InstructorSpeakerVolumeTB.Minimum) / 10;
			configForm.InstructorMicVolumeTB.TickFrequency = (configForm.InstructorMicVolumeTB.Maximum - configForm.InstructorMicVolumeTB.Minimum) / 10;
			vM.Mic.UnMuteMic();
			vM.masterSpeaker.UnMuteSpeaker();
			displaySpeakerVolume();
			displayMicVolume();
			if (ConfigManager.sGet().InstructorSpeakerMutedSetting)
			{
				InstructorSpeakerMute(muted: true);
			}
		}
		/// <summary>
		/// Leaves the track bar alone while the speaker is muted, so a muted speaker still shows 0.
		/// Any exception, such as a volume outside the track bar's range, is ignored.
		/// </summary>
		public void displaySpeakerVolume()
		{
			try
			{
				if (!vM.isSpeakerMuted())
				{
					uint volume = 0u;
					vM.masterSpeaker.GetMasterSpeakerVolume(out volume);
					configForm.InstructorSpeakerVolumeTB.Value = (int)volume;
				}
			}
			catch
			{
			}
		}
		public void displayMicVolume()
		{
			try
			{
				if (!vM.Mic.isMicMuted)
				{
					uint volume = 0u;
					vM.Mic.GetMicVol(out volume);
					configForm.InstructorMicVolumeTB.Value = (int)volume;
				}
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// The track bar value is never negative here, so casting it to uint keeps the same number.
		/// </summary>
		public void trkSpeakerVolume_Scroll(object sender, EventArgs e)
		{
			vM.masterSpeaker.SetMasterSpeakerVolume((uint)configForm.InstructorSpeakerVolumeTB.Value);
		}
		/// <summary>
		/// Moving the microphone slider also unmutes a muted microphone and clears the mute check
		/// box.
		/// </summary>
		public void trkMicVolume_Scroll(object sender, EventArgs e)
		{
			try
			{
				vM.Mic.SetMicVolume((uint)configForm.InstructorMicVolumeTB.Value);
				if (vM.Mic.isMicMuted)
				{
					vM.Mic.UnMuteMic();
					configForm.InstructorMicMuteCheckBox.Checked = false;
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Muting sets the slider to 0 and saves the muted setting. Unmuting shows the device's
		/// current volume again before unmuting everything.
		/// </summary>
		public void InstructorSpeakerMute(bool muted)
		{
			if (muted)
			{
				vM.muteAll();
				configForm.InstructorSpeakerVolumeTB.Value = 0;
				configForm.InstructorSpeakerMuteCheckBox.Checked = true;
				ConfigManager.sGet().InstructorSpeakerMutedSetting = true;
				return;
			}
			uint volume = 0u;
			vM.masterSpeaker.GetMasterSpeakerVolume(out volume);
			configForm.InstructorSpeakerVolumeTB.Value = (int)volume;
			configForm.InstructorSpeakerMuteCheckBox.Checked = false;
			vM.unMuteAll();
			ConfigManager.sGet().InstructorSpeakerMutedSetting = false;
		}
		/// <summary>
		/// Keeps the microphone and its slider in step with the check box, acting only when the
		/// mute state actually changes.
		/// </summary>
		public void muteMicrophoneCheckBox_CheckedChanged()
		{
			if (configForm.InstructorMicMuteCheckBox.Checked)
			{
				if (!vM.Mic.isMicMuted)
				{
					vM.Mic.MuteMic();
					configForm.InstructorMicVolumeTB.Value = 0;
				}
			}
			else if (vM.Mic.isMicMuted)
			{
				uint volume = 0u;
				vM.Mic.UnMuteMic();
				vM.Mic.GetMicVol(out volume);
				configForm.InstructorMicVolumeTB.Value = (int)volume;
			}
		}
		private void VoiceConferenceForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Application.Exit below raises FormClosing on this form again. Mono's Application.Exit,
			// unlike .NET's, has no guard against being re-entered, so the two would call each other
			// until the stack overflows. The shutdown runs once: the nested close is refused, which
			// ends that Application.Exit at once, and the close under way ends the application.
			if (hasReportedCloseEvent)
			{
				e.Cancel = true;
				return;
			}
			try
			{
				// Each step number is traced before the work it precedes, so the last number in
				// the log shows how far shutdown got.
				int step = 0;
				ClientWarningManager.get().reportTrace("VoiceConferenceForm_FormClosing, Step " + step);
				step++;
				// Timers stop first, so no tick starts new connection or link-box work while the
				// rest shuts down.
				reConnectTimer.Enabled = false;
				reEvaluateBonjourDataTimer.Enabled = false;
				acceptAllClientsTimer.Enabled = false;
				checkLinkBoxConnectedTimer.Enabled = false;
				ClientWarningManager.get().reportTrace("VoiceConferenceForm_FormClosing, Step " + step);
				step++;
				mDNSForVCA.get().StopDiscovery();
				mDNSForVCA.get().Dispose();
				ClientWarningManager.get().reportTrace("VoiceConferenceForm_FormClosing, Step " + step);
				step++;
				if (filePipeServer != null)
				{
					filePipeServer.Stop();
				}
				if (livePipeServer != null)
				{
					livePipeServer.Stop();
				}
				ClientWarningManager.get().reportTrace("VoiceConferenceForm_FormClosing, Step " + step);
				step++;
				stopAllChannelForms();
				ClientWarningManager.get().reportTrace("VoiceConferenceForm_FormClosing, Step " + step);
				step++;
				if (StatisticsForm != null)
				{
					StatisticsForm.Stop();
				}
				ClientWarningManager.get().reportTrace("VoiceConferenceForm_FormClosing, Step " + step);
				step++;
				if (vM != null)
				{
					ClientWarningManager.get().reportTrace("VoiceConferenceForm_FormClosing, Step " + step);
					step++;
					vM.Stop();
					// Other code in this form can still run after this point and will find vM
					// null.
					vM = null;
				}
				ClientWarningManager.get().reportTrace("VoiceConferenceForm_FormClosing, Step " + step);
				step++;
				ClientWarningManager.get().reportTrace("VoiceConferenceForm_FormClosing, Step " + step);
				step++;
			}
			catch (Exception ex)
			{
				ClientWarningManager.get().reportTrace($"Error closing down VCA: {ex}");
			}
			finally
			{
				if (!hasReportedCloseEvent)
				{
					// A user close is reported as UserExit; any other close reason is reported as
					// UnexpectedExit.
					Laerdal.Events.Models.Enums.AppEndCause eventCause = e.CloseReason == CloseReason.UserClosing ? Laerdal.Events.Models.Enums.AppEndCause.UserExit : Laerdal.Events.Models.Enums.AppEndCause.UnexpectedExit;

					hasReportedCloseEvent = true;
					// Waits up to WebRequestTimeoutMs so the end event can be sent before the
					// process exits.
					Lleap.EventHub.Handler.Services.LleapEventHubHandler.LleapEventHubHandlerService.Instance(null).SendApplicationSessionEndEventAsync(eventCause).Wait(configTimeouts.WebRequestTimeoutMs);
				}
				Application.Exit();
			}
		}
		/// <summary>
		/// Names the new instructor channel after the local machine and the next free slot plus
		/// one: with slot 0 free on machine PC1 the name is "PC1:1".
		/// </summary>
		public void emptyChannelButton_Click(object sender, EventArgs e)
		{
			createChannelWindow(ChannelType.LOCAL_INSTRUCTOR, vM.localMachineName + ":" + (vM.PeekFirstAvailableChannelNumber() + 1), null, connectedToManikin: false, visibleCloseButton: true);
		}
		/// <summary>
		/// Refreshes both volume sliders before showing the configuration form.
		/// </summary>
		private void configurationsToolStripMenuItem2_Click(object sender, EventArgs e)
		{
			displayMicVolume();
			displaySpeakerVolume();
			configForm.Show();
			configForm.Activate();
			configForm.BringToFront();
		}
		private void exitToolStripMenuItem2_Click(object sender, EventArgs e)
		{
			Close();
		}
		/// <summary>
		/// Runs each refresh once now that the window is shown, then applies any /Setup argument
		/// from the command line.
		/// </summary>
		public void VoiceConferenceForm_Shown(object sender, EventArgs e)
		{
			shown = true;
			refreshInstructorListCallback();
			refreshManikinListCallback();
			updateGuiCallback();
			updateChannelsCallback();
			// The command line is parsed as, for example, /Setup=Mode:IA;Host:SIM01, giving mode
			// "IA" and host "SIM01". The mode ends at the first ';' after "Mode:", if any, and the
			// host runs to the end of the command line, so Host: must come last. A mode that needs
			// no host can come alone, as /Setup=Mode:SOM.
			if (Environment.CommandLine.Contains("/Setup="))
			{
				string setup = Environment.CommandLine.Substring(Environment.CommandLine.IndexOf("/Setup=") + "/Setup=".Length);
				string mode = setup.Substring(setup.IndexOf("Mode:") + "Mode:".Length);
				if (mode.Contains(";"))
				{
					mode = mode.Substring(0, mode.IndexOf(";"));
				}
				string host = setup.Substring(setup.IndexOf("Host:") + "Host:".Length);
				PipeMessagePacket message = new PipeMessagePacket
				{
					Mode = mode,
					Host = host,
					Id = "Setup"
				};
				// The null server means the Setup handling sends no replies. Invoke runs the
				// handler directly, because this already runs on the UI thread.
				Invoke(new MessagePipe.MessageReceivedHandler(PipeMessageHandler), null, null, message);
			}
		}
		/// <summary>
		/// Builds a file URL to Licenses\LegalInfo.html in the executable's folder.
		/// </summary>
		private void menuItemAboutSAPSCommunicationCentre_Click(object sender, EventArgs e)
		{
			string htmlPath = "file://" + Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Licenses\\LegalInfo.html");
			AboutView.ShowWindow(Assembly.GetExecutingAssembly().GetName().Name, htmlPath);
		}
		/// <summary>
		/// Finds the documentation viewer through a Path value under HKEY_LOCAL_MACHINE and starts
		/// it with the help document argument.
		/// </summary>
		private void ShowHelp()
		{
			string arguments = "doc=" + "voiceConferenceHelp";
			string executable = Path.Combine(Registry.LocalMachine.OpenSubKey("Software\\Laerdal Medical\\Laerdal DOcumentation Viewer", writable: false).GetValue("Path").ToString(), "DocumentationViewer.exe");
			new Process
			{
				StartInfo = 
				{
					FileName = executable,
					Arguments = arguments
				}
			}.Start();
		}
		private void helpToolStripMenuItem4_Click(object sender, EventArgs e)
		{
			ShowHelp();
		}
		private void selectDeviceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			new DeviceConfigurationForm(vM.getDeviceConfiguration(), this).Show();
		}
		/// <summary>
		/// Only moves the notification onto the UI thread; the call made there does nothing
		/// further.
		/// </summary>
		public void soundQualityChanged()
		{
			if (InvokeRequired)
			{
				Invoke(new ConfigManager.SoundQualityChangedHandler(soundQualityChanged));
			}
		}
		/// <summary>
		/// The device handlers re-enter themselves on the UI thread and then forward the device to
		/// VoiceManager.
		/// </summary>
		public void outputDeviceChanged(AudioDevice dev)
		{
			if (InvokeRequired)
			{
				Invoke(new DeviceChangedHandler(outputDeviceChanged), dev);
			}
			else
			{
				vM.outputDeviceChanged(dev);
			}
		}
		public void inputDeviceChanged(AudioDevice dev)
		{
			if (InvokeRequired)
			{
				Invoke(new DeviceChangedHandler(inputDeviceChanged), dev);
			}
			else
			{
				vM.inputDeviceChanged(dev);
			}
		}
		public void audioRouteOutputDeviceChanged(AudioDevice dev)
		{
			if (InvokeRequired)
			{
				Invoke(new DeviceChangedHandler(audioRouteOutputDeviceChanged), dev);
			}
			else
			{
				vM.audioRouteOutputDeviceChanged(dev);
			}
		}
		/// <summary>
		/// Enabling audio routing closes the manikin channels and opens the audio-routing channel.
		/// Disabling it removes that channel and, when audio-routing or signalling logging is on,
		/// dumps VoiceManager state.
		/// </summary>
		public void audioRouteEnabledChanged(bool audioRouteEnabled)
		{
			vM.setSenderIsManikinWithFirstGenLinkbox(audioRouteEnabled);
			if (audioRouteEnabled)
			{
				removeConnectedManikinChannels();
				createAudioRoutingChannel();
				return;
			}
			removeAudioRoutingChannel();
			if (ConfigManager.logAudioRouting || ConfigManager.logSignalling)
			{
				vM.DumpInfo();
			}
			if (ConfigManager.logAudioRouting || ConfigManager.logSignalling)
			{
				vM.dumpConnectionStatusInfo();
			}
		}
		/// <summary>
		/// Same pattern as audioRouteEnabledChanged, applied to the virtual manikin channel.
		/// </summary>
		public void virtualManikinEnabledChanged(bool virtualManikinEnabled)
		{
			vM.setSenderIsVirtualManikin(virtualManikinEnabled);
			if (virtualManikinEnabled)
			{
				removeConnectedManikinChannels();
				createVirtualManikinChannel();
				return;
			}
			removeVirtualManikinChannel();
			if (ConfigManager.logAudioRouting || ConfigManager.logSignalling)
			{
				vM.DumpInfo();
			}
			if (ConfigManager.logAudioRouting || ConfigManager.logSignalling)
			{
				vM.dumpConnectionStatusInfo();
			}
		}
		public void createAudioRoutingChannel()
		{
			ClientWarningManager.get().reportTrace("VoiceConferenceForm: Creating Audio Routing channel");
			try
			{
				createChannelWindow(ChannelType.AUDIO_ROUTING, audioRoutingChannelName, null, connectedToManikin: false, visibleCloseButton: false);
			}
			catch (Exception e)
			{
				ClientWarningManager.get().reportException(e, "Failed to create channel for Audio Routing.");
			}
		}
		public void removeAudioRoutingChannel()
		{
			ClientWarningManager.get().reportTrace("VoiceConferenceForm: Removing Audio Routing channel");
			try
			{
				removeChannel(audioRoutingChannelName);
			}
			catch (Exception e)
			{
				ClientWarningManager.get().reportException(e, "Failed to remove channel for Audio Routing.");
			}
		}
		public void createVirtualManikinChannel()
		{
			ClientWarningManager.get().reportTrace("VoiceConferenceForm: Creating Virtual Manikin channel");
			try
			{
				createChannelWindow(ChannelType.MANIKIN_VIRTUAL, virtualManikinChannelName, null, connectedToManikin: false, visibleCloseButton: false);
			}
			catch (Exception e)
			{
				ClientWarningManager.get().reportException(e, "Failed to create channel for Audio Routing.");
			}
		}
		public void removeVirtualManikinChannel()
		{
			ClientWarningManager.get().reportTrace("VoiceConferenceForm: Removing Virtual Manikin channel");
			try
			{
				removeChannel(virtualManikinChannelName);
			}
			catch (Exception e)
			{
				ClientWarningManager.get().reportException(e, "Failed to remove channel for Virtual Manikin.");
			}
		}
		/// <summary>
		/// Stops every channel window; FormClosing calls this before VoiceManager itself is
		/// stopped.
		/// </summary>
		private void stopAllChannelForms()
		{
			foreach (Form form in MdiChildren)
			{
				if (form is ChannelForm)
				{
					((ChannelForm)form).Stop();
				}
			}
		}
		private void connectManuallyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ManualConnectDialog manualConnectDialog = new ManualConnectDialog();
			if (manualConnectDialog.ShowDialog(this) == DialogResult.OK)
			{
				ManualConnect(manualConnectDialog.ResultHost, manualConnectDialog.ResultIP);
			}
		}
		/// <summary>
		/// The debug and graph menu items each replace any open window with a new one.
		/// </summary>
		private void debugToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (debugForm != null)
			{
				debugForm.Close();
			}
			debugForm = new DebugForm(this);
			debugForm.Show();
			debugForm.Activate();
			debugForm.BringToFront();
		}
		private void graphToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (graphForm != null)
			{
				graphForm.Close();
			}
			graphForm = new GraphForm(this);
			graphForm.Show();
			graphForm.Activate();
			graphForm.BringToFront();
		}
		/// <summary>
		/// Repositions the button form when the form loads, after any channels created during
		/// construction.
		/// </summary>
		private void VoiceConferenceForm_Load(object sender, EventArgs e)
		{
			btnForm.Location = getEmptyChannelLocation();
		}
		/// <summary>
		/// Returns the declaring type and method name of this method's caller, taken from stack
		/// frame 1.
		/// </summary>
		public string __Function()
		{
			StackTrace stackTrace = new StackTrace();

			return stackTrace.GetFrame(1).GetMethod().ReflectedType?.ToString() + " " + stackTrace.GetFrame(1).GetMethod().Name;
		}
		private void connectToLinkBoxToolStripMenuItem_Click(object sender, EventArgs e)
		{
			new LinkBoxConnectDialog(this).ShowDialog(this);
		}
		/// <summary>
		/// Removes every manikin channel from the last manikin snapshot.
		/// </summary>
		private void removeAllManikinChannels()
		{
			foreach (string guiManikin in guiManikinList)
			{
				removeChannel(guiManikin);
			}
		}
		/// <summary>
		/// Builds the link box channel's attendees: the link box at status 0 as Manikin with its
		/// resolved IP, and the local machine at status 1 as Instructor. The first call creates the
		/// channel; later calls replace its attendees only when the address or IP is missing from
		/// the list. Either way, the connection check timer is started.
		/// </summary>
		public void ConnectToLinkBox(string linkBoxAddress)
		{
			ClientFacade.sGet().LinkBoxChannelName = vM.getLinkBox2ndGenChannelName();
			Dictionary<string, VoiceConfTypes.Attendee> attendees = new Dictionary<string, VoiceConfTypes.Attendee>(StringComparer.OrdinalIgnoreCase);
			string linkBoxIp = ResolveHostName(linkBoxAddress);
			attendees.Add(linkBoxAddress, new VoiceConfTypes.Attendee(linkBoxAddress, 0, "Manikin", linkBoxIp));
			attendees.Add(vM.getLocalMachineName(), new VoiceConfTypes.Attendee(vM.getLocalMachineName(), 1, "Instructor", ConfigManager.sGet().getLocalIpAddress()));
			if (linkBoxChannel == null)
			{
				// The old bound channel is removed, and the bound name switched to the link box,
				// so the filter in createChannelWindow admits the new window.
				if (iaManikinChannelName != null)
				{
					removeChannel(iaManikinChannelName);
				}
				iaManikinChannelName = vM.getLinkBox2ndGenChannelName();
				createChannelWindow(ChannelType.LINK_BOX, vM.getLinkBox2ndGenChannelName(), attendees, connectedToManikin: false, visibleCloseButton: true);
			}
			else if (!linkBoxChannel.listViewContains(linkBoxAddress) || !linkBoxChannel.listViewContains(linkBoxIp))
			{
				foreach (ListViewItem item in linkBoxChannel.channelFormAttendeesListView.Items)
				{
					vM.removeChannelAttendee(vM.getLinkBox2ndGenChannelName(), item.SubItems[0].Text);
					vM.disableLinkBoxUDPConnection(item.SubItems[0].Text);
				}
				vM.addChannel(vM.getLinkBox2ndGenChannelName(), attendees);
				vM.setCurrentChannelType(ChannelType.LINK_BOX);
				linkBoxChannel.setAttendeeListView(attendees);
				vM.setChannelData(vM.getLinkBox2ndGenChannelName(), 1u);
				linkBoxChannel.turnOnChannel();
				string localIpAddress = ConfigManager.sGet().getLocalIpAddress();
				foreach (string key in attendees.Keys)
				{
					VoiceConfTypes.Attendee attendee = attendees[key];
					if (attendee.getIP() != localIpAddress)
					{
						vM.enableLinkBoxUDPConnection(attendee);
					}
				}
			}
			if (checkLinkBoxConnectedTimer != null)
			{
				checkLinkBoxConnectedTimer.Start();
			}
			vM.setSenderIsManikinWithSecondGenLinkbox(senderIsManikinWithSecondGenLinkbox: true);
		}
		private string ResolveHostName(string name)
		{
			string result = name;
			try
			{
				IPAddress[] hostAddresses = Dns.GetHostAddresses(name);
				foreach (IPAddress address in hostAddresses)
				{
					if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
					{
						result = address.ToString();
						break;
					}
				}
			}
			catch (Exception)
			{
			}
			return result;
		}
		/// <summary>
		/// Sends the same link status on each pipe that exists.
		/// </summary>
		private void SendLinkStatus(LinkStatusLink link, LinkStatusStatus status)
		{
			if (filePipeServer != null)
			{
				filePipeServer.SendLinkStatus(link, status);
			}
			if (livePipeServer != null)
			{
				livePipeServer.SendLinkStatus(link, status);
			}
		}
		/// <summary>
		/// True when the main window of any process with that name is the foreground window. Throws
		/// for a null or empty name.
		/// </summary>
		public bool ProcessIsFocused(string processname)
		{
			if (processname == null || processname.Length == 0)
			{
				throw new ArgumentNullException("processname");
			}
			Process[] processesByName = Process.GetProcessesByName(processname);
			IntPtr foregroundWindow = GetForegroundWindow();
			foreach (Process process in processesByName)
			{
				if (process.MainWindowHandle.Equals(foregroundWindow))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Reports a microphone change on the live pipe with the value "name=True" or "name=False".
		/// </summary>
		public void OnChannelMicOpenChanged(string channelName, bool open)
		{
			if (livePipeServer != null)
			{
				PipeMessagePacket pipeMessagePacket = new PipeMessagePacket();
				pipeMessagePacket.Id = "MicOpenStatus";
				pipeMessagePacket.Revision = "0";
				pipeMessagePacket.Value = channelName + "=" + open.ToString();
				livePipeServer.SendMessage(pipeMessagePacket);
			}
		}
		/// <summary>
		/// Debug action: plays a chosen WAV file from the start with the same channel choice as
		/// pipe playback.
		/// </summary>
		private void playFileLocallyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "Audio file (*.wav)|*.wav";
			openFileDialog.Multiselect = false;
			openFileDialog.Title = "Select file to play locally";
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				int position = 0;
				long endpos = 0L;
				vM.player.PlayAudioFile(openFileDialog.FileName, vM.getDeviceConfiguration().EnableAudioRoute ? AudioPlayerChannel.Left : AudioPlayerChannel.Both, position, out endpos);
			}
		}
		/// <summary>
		/// When the settings still ask for it and the audio-route device has sound effects, asks
		/// whether to turn them off. Yes runs the helper and waits for it; No stores the answer so
		/// the question is not asked again. Errors are only reported, and the TopMost state is
		/// always restored.
		/// </summary>
		public void AdjustAudioRoutingSpecialEffects()
		{
			var currTopMost = this.TopMost;
			try
			{
				if (Properties.Settings.Default.ShowSoundDeviceIssueMessagebox)
				{
					var deviceConfiguration = VoiceManager.sGet().getDeviceConfiguration();
					var audioDevices = SlimDX.DirectSound.DirectSound.GetDevices();
					var audioDeviceList = new List<string>();
					// Collects each DirectSound device's driver GUID in braces, skipping devices
					// whose GUID is empty.
					if (audioDevices != null && audioDevices.Count > 0)
					{
						foreach (var deviceInformation in audioDevices)
						{
							if (deviceInformation.DriverGuid != Guid.Empty)
							{
								audioDeviceList.Add("{" + deviceInformation.DriverGuid.ToString() + "}");
							}
						}
					}
					if (deviceConfiguration.outputDevice != null && ChangeSoundSettings.Program.HasEffects(deviceConfiguration.audioRouteOutputDevice.Guid(), audioDeviceList))
					{
						this.BringToFront();
						// The form is held topmost while asking, so the question appears above
						// other windows. The previous setting is restored afterwards, also when
						// the tool cannot start.
						this.TopMost = true;
						var result = MessageBox.Show(this, Properties.Resources.SoundEffectsInformation, Properties.Resources.SoundEffectsInformationTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
						if (result == DialogResult.Yes)
						{
							string exePath = Path.GetDirectoryName(Application.ExecutablePath);
							// The "runas" verb requests elevation for the helper, which receives
							// every collected GUID joined by commas.
							var p = Process.Start(new ProcessStartInfo()
							{
								Arguments = "-disablefx " + string.Join(",", audioDeviceList),
								FileName = Path.Combine(exePath, "ChangeSoundSettings.exe"),
								Verb = "runas",
							});
							p.WaitForExit();
							MessageBox.Show(this, Properties.Resources.SoundEffectsInformationDone);
						}
						else if (result == DialogResult.Cancel)
						{
							//Ok, will ask again next run.
						}
						else if (result == DialogResult.No)
						{
							Properties.Settings.Default.ShowSoundDeviceIssueMessagebox = false;
							Properties.Settings.Default.Save();
						}
					}
				}
			}
			catch (Exception e)
			{
				ClientWarningManager.get().reportException(e, "AdjustAudioRoutingSpecialEffects");
			}
			finally
			{
				this.TopMost = currTopMost;
			}
		}
		/// <summary>
		/// Disposes the designer components; the pipes are stopped separately by DisposePipes
		/// through the Disposed event.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private IContainer components;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem editToolStripMenuItem;
		private ToolStripMenuItem helpToolStripMenuItem;
		private ToolStripMenuItem fileToolStripMenuItem1;
		private ToolStripMenuItem toolsToolStripMenuItem;
		private ToolStripMenuItem optionsToolStripMenuItem;
		private ToolStripMenuItem configurationsToolStripMenuItem;
		private ToolStripMenuItem exitToolStripMenuItem;
		private ToolStripMenuItem helpToolStripMenuItem1;
		private ToolStripMenuItem optionsToolStripMenuItem1;
		private ToolStripMenuItem configurationsToolStripMenuItem1;
		private ToolStripMenuItem exitToolStripMenuItem1;
		private ToolStripMenuItem helpToolStripMenuItem2;
		private ToolStripMenuItem optionsToolStripMenuItem2;
		private ToolStripMenuItem configurationsToolStripMenuItem2;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem exitToolStripMenuItem2;
		private ToolStripMenuItem helpToolStripMenuItem3;
		private ToolStripMenuItem menuItemAboutSAPSCommunicationCentre;
		private ToolStripMenuItem helpToolStripMenuItem4;
		private ToolStripMenuItem selectDeviceToolStripMenuItem;
		private ToolStripMenuItem connectManuallyToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem debugToolStripMenuItem;
		private ToolStripMenuItem graphToolStripMenuItem;
		private ToolStripMenuItem connectToLinkBoxMenuItem;
		private ToolStripMenuItem debugToolStripMenuItem1;
		private ToolStripMenuItem playFileLocallyToolStripMenuItem;
		/// <summary>
		/// Designer setup: builds the menu strip with its Options, Help and Debug menus and wires
		/// the FormClosing, Load and Shown handlers.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(VoiceConferenceForm));
			this.menuStrip1 = new MenuStrip();
			this.optionsToolStripMenuItem2 = new ToolStripMenuItem();
			this.configurationsToolStripMenuItem2 = new ToolStripMenuItem();
			this.selectDeviceToolStripMenuItem = new ToolStripMenuItem();
			this.debugToolStripMenuItem = new ToolStripMenuItem();
			this.graphToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.connectManuallyToolStripMenuItem = new ToolStripMenuItem();
			this.connectToLinkBoxMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.exitToolStripMenuItem2 = new ToolStripMenuItem();
			this.helpToolStripMenuItem3 = new ToolStripMenuItem();
			this.helpToolStripMenuItem4 = new ToolStripMenuItem();
			this.menuItemAboutSAPSCommunicationCentre = new ToolStripMenuItem();
			this.fileToolStripMenuItem = new ToolStripMenuItem();
			this.editToolStripMenuItem = new ToolStripMenuItem();
			this.helpToolStripMenuItem = new ToolStripMenuItem();
			this.fileToolStripMenuItem1 = new ToolStripMenuItem();
			this.toolsToolStripMenuItem = new ToolStripMenuItem();
			this.optionsToolStripMenuItem = new ToolStripMenuItem();
			this.configurationsToolStripMenuItem = new ToolStripMenuItem();
			this.exitToolStripMenuItem = new ToolStripMenuItem();
			this.helpToolStripMenuItem1 = new ToolStripMenuItem();
			this.optionsToolStripMenuItem1 = new ToolStripMenuItem();
			this.configurationsToolStripMenuItem1 = new ToolStripMenuItem();
			this.exitToolStripMenuItem1 = new ToolStripMenuItem();
			this.helpToolStripMenuItem2 = new ToolStripMenuItem();
			this.debugToolStripMenuItem1 = new ToolStripMenuItem();
			this.playFileLocallyToolStripMenuItem = new ToolStripMenuItem();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.BackColor = Color.White;
			this.menuStrip1.Items.AddRange(new ToolStripItem[] {
			this.optionsToolStripMenuItem2,
			this.helpToolStripMenuItem3,
			this.debugToolStripMenuItem1});
			resources.ApplyResources(this.menuStrip1, "menuStrip1");
			this.menuStrip1.Name = "menuStrip1";
			// 
			// optionsToolStripMenuItem2
			// 
			this.optionsToolStripMenuItem2.DropDownItems.AddRange(new ToolStripItem[] {
			this.configurationsToolStripMenuItem2,
			this.selectDeviceToolStripMenuItem,
			this.debugToolStripMenuItem,
			this.graphToolStripMenuItem,
			this.toolStripSeparator2,
			this.connectManuallyToolStripMenuItem,
			this.connectToLinkBoxMenuItem,
			this.toolStripSeparator1,
			this.exitToolStripMenuItem2});
			this.optionsToolStripMenuItem2.Name = "optionsToolStripMenuItem2";
			resources.ApplyResources(this.optionsToolStripMenuItem2, "optionsToolStripMenuItem2");
			// 
			// configurationsToolStripMenuItem2
			// 
			this.configurationsToolStripMenuItem2.Name = "configurationsToolStripMenuItem2";
			resources.ApplyResources(this.configurationsToolStripMenuItem2, "configurationsToolStripMenuItem2");
			this.configurationsToolStripMenuItem2.Click += new EventHandler(this.configurationsToolStripMenuItem2_Click);
			// 
			// selectDeviceToolStripMenuItem
			// 
			this.selectDeviceToolStripMenuItem.Name = "selectDeviceToolStripMenuItem";
			resources.ApplyResources(this.selectDeviceToolStripMenuItem, "selectDeviceToolStripMenuItem");
			this.selectDeviceToolStripMenuItem.Click += new EventHandler(this.selectDeviceToolStripMenuItem_Click);
			// 
			// debugToolStripMenuItem
			// 
			this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
			resources.ApplyResources(this.debugToolStripMenuItem, "debugToolStripMenuItem");
			this.debugToolStripMenuItem.Click += new EventHandler(this.debugToolStripMenuItem_Click);
			// 
			// graphToolStripMenuItem
			// 
			this.graphToolStripMenuItem.Name = "graphToolStripMenuItem";
			resources.ApplyResources(this.graphToolStripMenuItem, "graphToolStripMenuItem");
			this.graphToolStripMenuItem.Click += new EventHandler(this.graphToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// connectManuallyToolStripMenuItem
			// 
			this.connectManuallyToolStripMenuItem.Name = "connectManuallyToolStripMenuItem";
			resources.ApplyResources(this.connectManuallyToolStripMenuItem, "connectManuallyToolStripMenuItem");
			this.connectManuallyToolStripMenuItem.Click += new EventHandler(this.connectManuallyToolStripMenuItem_Click);
			// 
			// connectToLinkBoxMenuItem
			// 
			this.connectToLinkBoxMenuItem.Name = "connectToLinkBoxMenuItem";
			resources.ApplyResources(this.connectToLinkBoxMenuItem, "connectToLinkBoxMenuItem");
			this.connectToLinkBoxMenuItem.Click += new EventHandler(this.connectToLinkBoxToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// exitToolStripMenuItem2
			// 
			this.exitToolStripMenuItem2.Name = "exitToolStripMenuItem2";
			resources.ApplyResources(this.exitToolStripMenuItem2, "exitToolStripMenuItem2");
			this.exitToolStripMenuItem2.Click += new EventHandler(this.exitToolStripMenuItem2_Click);
			// 
			// helpToolStripMenuItem3
			// 
			this.helpToolStripMenuItem3.DropDownItems.AddRange(new ToolStripItem[] {
			this.helpToolStripMenuItem4,
			this.menuItemAboutSAPSCommunicationCentre});
			this.helpToolStripMenuItem3.Name = "helpToolStripMenuItem3";
			resources.ApplyResources(this.helpToolStripMenuItem3, "helpToolStripMenuItem3");
			// 
			// helpToolStripMenuItem4
			// 
			this.helpToolStripMenuItem4.Name = "helpToolStripMenuItem4";
			resources.ApplyResources(this.helpToolStripMenuItem4, "helpToolStripMenuItem4");
			this.helpToolStripMenuItem4.Click += new EventHandler(this.helpToolStripMenuItem4_Click);
			// 
			// menuItemAboutSAPSCommunicationCentre
			// 
			this.menuItemAboutSAPSCommunicationCentre.Name = "menuItemAboutSAPSCommunicationCentre";
			resources.ApplyResources(this.menuItemAboutSAPSCommunicationCentre, "menuItemAboutSAPSCommunicationCentre");
			this.menuItemAboutSAPSCommunicationCentre.Click += new EventHandler(this.menuItemAboutSAPSCommunicationCentre_Click);
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
			// 
			// fileToolStripMenuItem1
			// 
			this.fileToolStripMenuItem1.Name = "fileToolStripMenuItem1";
			resources.ApplyResources(this.fileToolStripMenuItem1, "fileToolStripMenuItem1");
			// 
			// toolsToolStripMenuItem
			// 
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
			// 
			// optionsToolStripMenuItem
			// 
			this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
			resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
			// 
			// configurationsToolStripMenuItem
			// 
			this.configurationsToolStripMenuItem.Name = "configurationsToolStripMenuItem";
			resources.ApplyResources(this.configurationsToolStripMenuItem, "configurationsToolStripMenuItem");
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
			// 
			// helpToolStripMenuItem1
			// 
			this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
			resources.ApplyResources(this.helpToolStripMenuItem1, "helpToolStripMenuItem1");
			// 
			// optionsToolStripMenuItem1
			// 
			this.optionsToolStripMenuItem1.Name = "optionsToolStripMenuItem1";
			resources.ApplyResources(this.optionsToolStripMenuItem1, "optionsToolStripMenuItem1");
			// 
			// configurationsToolStripMenuItem1
			// 
			this.configurationsToolStripMenuItem1.Name = "configurationsToolStripMenuItem1";
			resources.ApplyResources(this.configurationsToolStripMenuItem1, "configurationsToolStripMenuItem1");
			// 
			// exitToolStripMenuItem1
			// 
			this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
			resources.ApplyResources(this.exitToolStripMenuItem1, "exitToolStripMenuItem1");
			// 
			// helpToolStripMenuItem2
			// 
			this.helpToolStripMenuItem2.Name = "helpToolStripMenuItem2";
			resources.ApplyResources(this.helpToolStripMenuItem2, "helpToolStripMenuItem2");
			// 
			// debugToolStripMenuItem1
			// 
			this.debugToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
			this.playFileLocallyToolStripMenuItem});
			this.debugToolStripMenuItem1.Name = "debugToolStripMenuItem1";
			resources.ApplyResources(this.debugToolStripMenuItem1, "debugToolStripMenuItem1");
			// 
			// playFileLocallyToolStripMenuItem
			// 
			this.playFileLocallyToolStripMenuItem.Name = "playFileLocallyToolStripMenuItem";
			resources.ApplyResources(this.playFileLocallyToolStripMenuItem, "playFileLocallyToolStripMenuItem");
			this.playFileLocallyToolStripMenuItem.Click += new EventHandler(this.playFileLocallyToolStripMenuItem_Click);
			// 
			// VoiceConferenceForm
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.BackColor = Color.White;
			this.CausesValidation = false;
			this.Controls.Add(this.menuStrip1);
			this.IsMdiContainer = true;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "VoiceConferenceForm";
			this.ShowIcon = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			this.FormClosing += new FormClosingEventHandler(this.VoiceConferenceForm_FormClosing);
			this.Load += new EventHandler(this.VoiceConferenceForm_Load);
			this.Shown += new EventHandler(this.VoiceConferenceForm_Shown);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		/// <summary>
		/// Handler type for ScrollsEnabledChanged; it carries no arguments, so listeners read
		/// ScrollsEnabled for the new state.
		/// </summary>
		public delegate void ScrollsEnabledChangedHandler();
	}
}
