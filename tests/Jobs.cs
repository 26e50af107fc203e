// One test per job of the program (JOBS.md), run as its user runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Lleap.EventHub.Handler.Services.LleapEventHubHandler;
using Microsoft.Win32;
using MyVoiceConfTest;
using NetDataLib;
using VoiceConf;
using Xunit;
using static H;

public class Jobs
{
    static readonly string Me = ConfigManager.MachineName;

    // An instructor station ("PEER") in the channel, as the engine reports it.
    static ListViewItem AddPeer(Station s, ChannelForm c, string name = "PEER")
    {
        // The engine is told of the attendee and updateChannels is then called through reflection
        // so that the channel's list view gets a row for it; First throws if no row carries the
        // name.
        s.VM.updateChannelAttendee(c.m_ChannelName, name, 1, "Instructor", "127.0.0.2", "test");
        H.Call(s.F, "updateChannels");
        return c.channelFormAttendeesListView.Items.Cast<ListViewItem>().First(i => i.Text == name);
    }

    [Fact]
    public void J01_StartsAsInstructorStation()
    {
        // Port 0 lets the system choose a free loopback port, and that endpoint becomes the
        // heartbeat address, so the started program sends its heartbeats to this socket.
        using (UdpClient heartbeats = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        {
            // A heartbeat that does not come within three seconds makes Receive throw, which fails
            // the test instead of leaving it hanging.
            heartbeats.Client.ReceiveTimeout = 3000;
            ConfigManager.UpdateServiceHeartbeatAddress = "udp://" + heartbeats.Client.LocalEndPoint;
            // H.Logged reads what Main appended to the events file rather than to the log, and
            // H.Main closes the window after the check so that Main returns.
            string events = H.Logged(() => H.Main(new string[0], f =>
            {
                Assert.EndsWith(" - Instructor", f.Text);
                Assert.True(H.Get<Form>(f, "btnForm").Visible);
                MessagePipe[] pipes = { H.Get<MessagePipe>(f, "filePipeServer"), H.Get<MessagePipe>(f, "livePipeServer") };
                // The pipe names carry the full \\.\pipe\ path, and each pipe's listening thread
                // must still be running while the window is up.
                Assert.Equal(new[] { @"\\.\pipe\vcaControlPipe", @"\\.\pipe\vcaLivePipe" }, pipes.Select(p => p.PipeName));
                Assert.All(pipes, p => Assert.True(H.Get<Thread>(p, "listenThread").IsAlive));
                IPEndPoint from = null;
                // Two datagrams are read one after the other, and each must be exactly the ASCII
                // text, so a single heartbeat is not enough to pass.
                for (int i = 0; i < 2; i++)
                    Assert.Equal("VoiceConfHeartbeat", Encoding.ASCII.GetString(heartbeats.Receive(ref from)));
            }), LleapEventHubHandlerService.EventsFile);
            // Events are tab-separated, so the tabs make sure the whole event name is matched and
            // not just part of a longer one.
            Assert.Contains("\tApplicationSessionStart\t", events);
        }
    }

    [Fact]
    public void J02_StartsAsManikinStation() => H.Run(s =>
    {
        // H.Run calls the before action after Reset and before the window is built, so the station
        // starts as a manikin: one channel named after the machine that is on, in speak mode and
        // active, with no New channel button.
        Assert.EndsWith(" - Manikin", s.F.Text);
        ChannelForm c = s.Channels.Single();
        Assert.Equal(Me, c.m_ChannelName);
        Assert.Equal(ChannelType.LOCAL_MANIKIN, c.ChannelType);
        Assert.True(c.m_OnOffChecked);
        Assert.True(H.Get<bool>(c, "m_IsSpeakMode"));
        Assert.Equal(Me, s.VM.getActiveChannel());
        Assert.False(H.Get<Form>(s.F, "btnForm").Visible);
    }, () => ConfigManager.sGet().IsManikin = true);

    [Fact]
    public void J03_UnmuteExitsWithoutWindow()
    {
        // Because no text to wait for is given, H.Exe waits for the process to exit (for at most
        // 30 seconds); an exit code of 0 means it ended by itself, while null would have meant it
        // was killed.
        string log = H.Exe("-unmute", null, out int? exit);
        Assert.Equal(0, exit);
        Assert.Contains("Unmuted all playback devices", log);
        Assert.Contains("Unmuted all capture devices", log);
        // No named pipe is created, so the process unmutes and leaves before the pipes are set up.
        Assert.DoesNotContain("Creating named pipe", log);
    }

    [Fact]
    public void J04_PipeNamesFromCommandLine() => H.Main(new[] { "FilePipe=testFile", "LivePipe=testLive" }, f =>
    {
        // Only the short names come from the command line, and the program adds the \\.\pipe\
        // prefix to each.
        Assert.Equal(@"\\.\pipe\testFile", H.Get<MessagePipe>(f, "filePipeServer").PipeName);
        Assert.Equal(@"\\.\pipe\testLive", H.Get<MessagePipe>(f, "livePipeServer").PipeName);
        // No window manager runs under Xvfb, so the window cannot be seen minimized: the setting is.
        Assert.True(ConfigManager.sGet().startMinimized);
    });

    [Fact]
    public void J05_SetupFromCommandLineRunsWhenShown()
    {
        // H.Exe kills the process once the log shows the receive line, so a null exit code means
        // the program was still running at that point.
        string log = H.Exe("/Setup=Mode:IA;Host:SIM01", "VcaPipeMessage::Receive", out int? exit);
        Assert.Null(exit);
        // The /Setup argument is handled like a Setup packet, with its mode and host fields joined
        // by semicolons.
        Assert.Contains("VcaPipeMessage::Receive: Setup;IA;SIM01;", log);
        // The receive line must come after discovery is initialized, which means the command-line
        // setup runs only once the window is shown.
        Assert.True(log.IndexOf("mDNSForVCA initialized") < log.IndexOf("VcaPipeMessage::Receive"));
        // A mode that needs no host, given alone.
        Assert.Contains("VcaPipeMessage::Receive: Setup;SOM;", H.Exe("/Setup=Mode:SOM", "VcaPipeMessage::Receive", out exit));
    }

    [Fact]
    public void J06_PipeCommandsAreAnswered() => H.Run(s =>
    {
        ChannelForm c = s.NewChannel();
        // SIMP is registered as a manikin attendee, which gives the following SetManikinMuted
        // packet something to act on.
        s.VM.updateChannelAttendee(c.m_ChannelName, "SIMP", 1, "Manikin", "127.0.0.3", "test");
        // Send raises MessageReceived on a pool thread and pumps the UI thread until it is done,
        // as the pipe reader would.
        s.Send(H.Packet("SetManikinMuted", "true"));
        Assert.Equal(0f, s.VM.GetAttendeeVolume("SIMP"));
        s.Send(H.Packet("OpenMicToSpeaker", "true"));
        Assert.Equal(c.m_ChannelName, s.VM.getActiveChannel());
        s.Send(H.Packet("Volume", "30"));
        // The packet points at a 300 ms silent WAV, so PlayFinished comes shortly afterwards and
        // is written to the file pipe between Ack Start and the next answer.
        s.Send(H.Packet("Start", "{\"OffsetMs\":\"100\"}", file: H.Wav(300)));
        H.Wait(() => s.Said().EndsWith("PlayFinished"), "PlayFinished");
        foreach (string id in new[] { "Stop", "Pause", "Params", "Nonsense", "Shutdown" })
            s.Send(H.Packet(id));
        // Each packet gets exactly one answer, in the order sent, and the unknown id gets a Nack
        // with UnknownCommand instead of an Ack.
        Assert.Equal("Ack SetManikinMuted\nAck OpenMicToSpeaker\nAck Volume\nAck Start\nPlayFinished\nAck Stop\nAck Pause\nAck Params\nNack Nonsense UnknownCommand\nAck Shutdown", s.Said());
        // Reset put the master volume at 100, so reading 30 shows that the Volume packet reached
        // the speaker.
        new WaveLib.MixerLib.Speaker().GetMasterSpeakerVolume(out uint volume);
        Assert.Equal(30u, volume);
        Assert.True(s.F.IsDisposed);
    });

    [Fact]
    public void J07_SeveralPacketsInOneReadAreAllHandled() => H.Run(s =>
    {
        // Three serialized packets are written back to back into one file, so that a single Read
        // call meets all of them.
        string wire = Path.GetTempFileName();
        // The first packet is longer than one read.
        File.WriteAllBytes(wire, new[] { H.Packet("Params", new string('x', 3000)), H.Packet("Volume", "40"), H.Packet("Params") }
            .SelectMany(p => p.SerializePacket()).ToArray());
        using (FileStream read = File.OpenRead(wire))
        {
            // The server pipe's own Read runs on a pool thread while H.Wait pumps the UI thread,
            // the same split that Send uses.
            Task t = Task.Run(() => H.Call(s.FilePipe, "Read", read));
            H.Wait(() => t.IsCompleted, "the read");
        }
        // Each packet is answered once and in order, including the first one, which spans more
        // than one read.
        Assert.Equal("Ack Params\nAck Volume\nAck Params", s.Said());
        new WaveLib.MixerLib.Speaker().GetMasterSpeakerVolume(out uint volume);
        // A volume of 40 shows that the middle packet was parsed with its value intact.
        Assert.Equal(40u, volume);
    });

    [Fact]
    public void J08_NewChannelsStackUnderEachOther() => H.Run(s =>
    {
        int width = s.F.Width;
        ChannelForm[] c = Enumerable.Range(0, 4).Select(i => s.NewChannel()).ToArray();
        // New channels are named after the machine with a number that starts at 1.
        Assert.Equal(new[] { Me + ":1", Me + ":2", Me + ":3", Me + ":4" }, c.Select(x => x.m_ChannelName));
        // The second channel is labelled Channel 2 with the F6 shortcut, which means the first
        // uses F5; J09 relies on both keys.
        Assert.Equal("Channel 2", c[1].channelFormChannelNumberLabel.Text);
        Assert.Equal("(F6)", c[1].m_ShortcutLabel.Text);
        Assert.Equal("Press CTRL+(F6) to lock or unlock speaking", H.Get<ToolTip>(c[1], "m_ToolTip").GetToolTip(c[1].channelFormSpeakOnOffButton));
        // Every channel is placed exactly one channel height below the one before it, and the
        // buttons form sits below the fourth.
        Assert.Equal(new[] { 0, 1, 2, 3 }.Select(i => i * c[0].Height), c.Select(x => x.Location.Y));
        Assert.Equal(4 * c[0].Height, H.Get<Form>(s.F, "btnForm").Location.Y);
        Assert.Equal(width, s.F.Width);
        // Four channels leave the main window's width unchanged, while a fifth makes it 18 pixels
        // wider.
        s.NewChannel();
        Assert.Equal(width + 18, s.F.Width);
    });

    [Fact]
    public void J09_ChannelOnOffAndSpeak() => H.Run(s =>
    {
        // a is channel 1 (F5) and b is channel 2 (F6).
        ChannelForm a = s.NewChannel(), b = s.NewChannel();
        // A light grey background marks a channel that is switched off, while a lime green form
        // marks one that is speaking.
        bool Grey() => H.Get<Panel>(a, "channelFormBackgroundPanel").BackColor == Color.LightGray;
        bool Speaks(ChannelForm c) => c.BackColor == Color.LimeGreen;
        a.onOffpictureBox_Click(null, null);
        Assert.True(!a.m_OnOffChecked && Grey());
        a.onOffpictureBox_Click(null, null);
        Assert.True(a.m_OnOffChecked && !Grey());
        H.Call(a, "speakPictureBox_Click", null, null);
        Assert.True(Speaks(a));
        // A key-down for F6 through the key listener makes b speak and stops a, so only one
        // channel speaks at a time.
        H.Key(Keys.F6);
        Assert.True(Speaks(b) && !Speaks(a));
        Assert.Equal(b.m_ChannelName, s.VM.getActiveChannel());
        // 0x101 is key-up, so releasing F6 ends b's speaking.
        H.Key(Keys.F6, 0x101);
        Assert.False(Speaks(b));
        // With Ctrl held, F5 locks channel 1 into speaking and a second Ctrl+F5 unlocks it.
        H.CtrlKey(Keys.F5);
        Assert.True(Speaks(a));
        H.CtrlKey(Keys.F5);
        Assert.False(Speaks(a));
        string A = "MicOpenStatus " + a.m_ChannelName, B = "MicOpenStatus " + b.m_ChannelName;
        // The live pipe reports every change of the open microphone, so the six steps above give
        // six lines, and a's False comes before b's True.
        Assert.Equal($"{A}=True\n{A}=False\n{B}=True\n{B}=False\n{A}=True\n{A}=False", s.Said(s.LivePipe));
    });

    [Fact]
    public void J10_ChannelAndAttendeeVolume() => H.Run(s =>
    {
        ChannelForm c = s.NewChannel();
        ListViewItem peer = AddPeer(s, c);
        TrackBar slider = H.Get<TrackBar>(c, "channelFormVolumeTrackBar");
        // Setting the slider to 40 updates both the tooltip and the engine's channel volume, which
        // becomes 0.4.
        slider.Value = 40;
        Assert.Equal("40%", H.Get<ToolTip>(c, "m_ToolTip").GetToolTip(slider));
        Assert.Equal(0.4f, s.VM.GetChannelVolume(c.m_ChannelName));
        // The right-click lands 5 and 3 pixels inside the peer's row, which opens exactly one
        // VolumeSliderForm; Single fails if there are none or several.
        Rectangle r = peer.Bounds;
        H.Call(c, "m_AttendeesListView_MouseClick", c.channelFormAttendeesListView, new MouseEventArgs(MouseButtons.Right, 1, r.X + 5, r.Y + 3, 0));
        VolumeSliderForm popup = Application.OpenForms.OfType<VolumeSliderForm>().Single();
        H.Get<TrackBar>(popup, "trackBar").Value = 50;
        popup.Close();
        // After the popup closes, the attendee volume is 0.5 while the row's second column reads
        // 20%, which matches 0.4 × 0.5.
        Assert.Equal(0.5f, s.VM.GetAttendeeVolume("PEER"));
        Assert.Equal("20%", peer.SubItems[1].Text);
    });

    [Fact]
    public void J11_RenameAttendee() => H.Run(s =>
    {
        ChannelForm c = s.NewChannel();
        ListViewItem peer = AddPeer(s, c);
        // The dialog answer captures name, so changing name before the second rename changes what
        // gets typed.
        string name = "Bob";
        void Rename(ListViewItem row)
        {
            // The row is focused before the double-click, since the event carries no position.
            row.Focused = true;
            H.Call(c, "m_AttendeesListView_MouseDoubleClick", c.channelFormAttendeesListView, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
        }
        using (Dialogs d = new Dialogs(f =>
        {
            ((ChangeAttendeeName)f).changeAttendeeNameFormNewAttendeeNameTextBox.Text = name;
            H.Get<Button>(f, "changeAttendeeNameFormOKButton").PerformClick();
        }))
        {
            Rename(peer);
            Assert.Single(d.Seen);
            Assert.Equal("Bob", peer.Text);
            // The new name is mapped back to the network name, and the final true makes the
            // comparison ignore case.
            Assert.Equal("peer", H.Get<Dictionary<string, string>>(c, "networkTrivialNameDictionary")["Bob"], true);
            // After the rename the station is still connected under the network name.
            Assert.True((bool)H.Call(c, "IsConnectedTo", "PEER"));
            // A name that another attendee goes by is refused.
            ListViewItem other = AddPeer(s, c, "PEER2");
            // bob differs from Bob only in case, yet it is still refused, so names are compared
            // without regard to case.
            name = "bob";
            Rename(other);
            // The test expects no modal window other than the two rename dialogs, and expects
            // PEER2's row and the earlier mapping to stay unchanged.
            Assert.Equal(2, d.Seen.Count);
            Assert.Equal("PEER2", other.Text);
            Assert.Equal("peer", H.Get<Dictionary<string, string>>(c, "networkTrivialNameDictionary")["Bob"], true);
        }
    });

    [Fact]
    public void J12_AddDiscoveredInstructors() => H.Run(s =>
    {
        // The announcement is a file in the discovery folder, and the station may take up to ten
        // seconds to notice it.
        H.Announce("PEER1", "Instructor");
        H.Wait(() => s.VM.getAliveInstructors().ContainsKey("PEER1"), "discovery", 10000);
        ChannelForm c = s.NewChannel();
        // The picker lists only the discovered instructor; selecting that row and pressing Add
        // puts it both in the channel's list view and in the engine's channel map.
        c.channelFormAddAttendeesButton.PerformClick();
        AddAttendeesForm picker = s.F.attendeesForm;
        Assert.True(picker.Visible);
        ListView rows = H.Get<ListView>(picker, "attendeesListView");
        Assert.Equal(new[] { "PEER1" }, rows.Items.Cast<ListViewItem>().Select(i => i.Text));
        rows.Items[0].Selected = true;
        H.Get<Button>(picker, "addButton").PerformClick();
        Assert.True(c.listViewContains("PEER1"));
        Assert.True(s.VM.getChannels()[c.m_ChannelName].ContainsKey("PEER1"));
    });

    [Fact]
    public void J13_AddManikinOpensItsChannel() => H.Run(s =>
    {
        // Announcing with this type string puts the station among the alive AR instructors instead
        // of the plain instructors.
        H.Announce("ARPC", ConfigManager.manikinChWithFirstGenLinkboxString);
        H.Wait(() => s.VM.getAliveARInstructors().ContainsKey("ARPC"), "discovery", 10000);
        s.NewChannel().channelFormAddManikinButton.PerformClick();
        AddAttendeesForm picker = s.F.manikinAttendeesForm;
        ListView rows = H.Get<ListView>(picker, "attendeesListView");
        // The picker's row shows the name with the type string appended.
        Assert.Equal(new[] { "ARPC" + ConfigManager.manikinChWithFirstGenLinkboxString }, rows.Items.Cast<ListViewItem>().Select(i => i.Text));
        rows.Items[0].Selected = true;
        H.Get<Button>(picker, "addButton").PerformClick();
        // Adding that row opens an audio routing channel whose name is the prefix, a space and the
        // station name in lower case.
        Assert.Equal(ChannelType.AUDIO_ROUTING, s.Channel(ConfigManager.audioRoutingChannelNamePrefix + " arpc").ChannelType);
    });

    [Fact]
    public void J14_CloseChannelAfterConfirming() => H.Run(s =>
    {
        ChannelForm a = s.NewChannel(), b = s.NewChannel();
        // The dialog answer captures answer, so the first close is cancelled and leaves the
        // channel open, while the second is confirmed.
        string answer = "Cancel";
        using (Dialogs d = new Dialogs(f => H.Click(f, answer)))
        {
            H.Call(a, "closePictureBox_Click", null, null);
            Assert.False(a.IsDisposed);
            answer = "OK";
            H.Call(a, "closePictureBox_Click", null, null);
            // Seen[1] is the second question, given as its title and text joined by a bar.
            Assert.StartsWith("Close channel|Do you want to disconnect from the " + a.m_ChannelName, d.Seen[1]);
        }
        // Only b is left and it moves to the top, and the engine forgets a's name; after this the
        // first free channel number it reports is 0.
        Assert.Equal(new[] { b }, s.Channels);
        Assert.False(s.VM.getChannels().ContainsKey(a.m_ChannelName));
        Assert.Equal(0, s.VM.PeekFirstAvailableChannelNumber());
        Assert.Equal(0, b.Location.Y);
    });

    [Fact]
    public void J15_DiscoveredManikinOpensAndClosesItsChannel() => H.Run(s =>
    {
        // Setup names SIMX as the host, and the announcement that follows opens a local manikin
        // channel for it that is switched on; removing the file closes that channel.
        s.Send(H.Packet("Setup", mode: "IA", host: "SIMX"));
        H.Announce("SIMX", "Manikin");
        H.Wait(() => s.Channel("SIMX") != null, "the manikin channel", 10000);
        Assert.Equal(ChannelType.LOCAL_MANIKIN, s.Channel("SIMX").ChannelType);
        Assert.True(s.Channel("SIMX").m_OnOffChecked);
        H.Announce("SIMX", null);
        H.Wait(() => s.Channel("SIMX") == null, "the channel to close", 10000);
        // Distinct allows status lines to repeat, but the order in which they first appear must
        // still be Ack, Online, Offline.
        Assert.Equal(new[] { "Ack Setup", "LinkStatus ManikinChannel Online", "LinkStatus ManikinChannel Offline" }, s.Said().Split('\n').Distinct());
    });

    [Fact]
    public void J16_ConnectManually() => H.Run(s =>
    {
        // Audio routing starts switched on, and the test expects a manual connection to switch it
        // off again.
        s.VM.getDeviceConfiguration().EnableAudioRoute = true;
        // What the engine works out on the thread pool waits behind these until the wait message is up.
        TaskCompletionSource<bool> waitShown = new TaskCompletionSource<bool>();
        for (int i = 0; i < 100; i++)
            ThreadPool.QueueUserWorkItem(_ => waitShown.Task.Wait());
        // The dialog answer captures address; the empty first try brings up the invalid-address
        // message.
        string address = "";
        using (Dialogs d = new Dialogs(f =>
        {
            if (f is ManualConnectDialog)
            {
                H.Get<ComboBox>(f, "IPAddressComboBox").Text = address;
                H.Get<Button>(f, "ConnectButton").PerformClick();
            }
            else
            {
                // The wait message stays up until the connection has switched audio routing off.
                if (address.Length > 0)
                {
                    // Releasing the queued pool items lets the engine's work go ahead only once
                    // the wait message is showing.
                    waitShown.SetResult(true);
                    H.Pump(() => !s.VM.getDeviceConfiguration().EnableAudioRoute);
                }
                f.Close();
            }
        }))
        {
            s.Menu("connectManuallyToolStripMenuItem");
            Assert.EndsWith("|The given hostname/IP address is not valid", d.Seen.Last());
            address = "localhost";
            s.Menu("connectManuallyToolStripMenuItem");
            // By then four modal windows have appeared: the connect dialog, the error, the connect
            // dialog again and the wait message.
            H.Wait(() => d.Seen.Count == 4, "the wait message");
            Assert.EndsWith("|Please wait some seconds before connection occurs", d.Seen[3]);
        }
        H.Wait(() => s.Channels.Any(c => c.ChannelType == ChannelType.LOCAL_MANIKIN), "the manikin channel", 10000);
        // The audio routing channel is gone.
        Assert.True(Assert.Single(s.Channels).m_OnOffChecked);
        Assert.True(s.VM.GetPreferredIP("localhost", out string ip));
        Assert.Equal("127.0.0.1", ip);
        Assert.Equal("localhost;", ConfigManager.sGet().ManualConnectAddresses);
    });

    [Fact]
    public void J17_LinkBoxStatusFollowsItsAnswers() => H.Run(s =>
    {
        // The station is 127.0.0.1 (LocalIpAddress): the link box answers from another address.
        using (UdpClient box = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.2"), ConfigManager.LinkBoxPort)))
        {
            // The connect dialog is answered with the socket's own address, and the menu then
            // opens a link box channel that is switched on.
            using (Dialogs d = new Dialogs(f =>
            {
                H.Get<TextBox>(f, "addressTextBox").Text = "127.0.0.2";
                H.Get<Button>(f, "connectButton").PerformClick();
            }))
                s.Menu("connectToLinkBoxMenuItem");
            ChannelForm c = s.Channel(s.VM.getLinkBox2ndGenChannelName());
            Assert.Equal(ChannelType.LINK_BOX, c.ChannelType);
            Assert.True(c.m_OnOffChecked);
            bool answering = true;
            // The echo sends every datagram back to its sender, and the 500 ms receive timeout
            // lets the loop see answering turn false; the timeout exceptions are swallowed.
            Task echo = Task.Run(() =>
            {
                box.Client.ReceiveTimeout = 500;
                IPEndPoint from = null;
                while (answering)
                    try { byte[] data = box.Receive(ref from); box.Send(data, data.Length, from); }
                    catch (SocketException) { }
            });
            H.Wait(() => s.Said().Contains("LinkStatus ManikinLinkBoxChannel Online"), "Online", 10000);
            // Once the echo stops, the status must go from Online to Offline.
            answering = false;
            echo.Wait();
            H.Wait(() => s.Said().EndsWith("Online\nLinkStatus ManikinLinkBoxChannel Offline"), "Offline", 10000);
        }
    });

    [Fact]
    public void J18_Configurations() => H.Run(s =>
    {
        s.Menu("configurationsToolStripMenuItem2");
        ConfigurationForm cf = s.F.configForm;
        Assert.True(cf.Visible);
        cf.InstructorSpeakerVolumeTB.Value = 35;
        // Setting Value in code does not raise Scroll in Windows Forms, so the handler is called
        // directly.
        H.Call(cf, "InstructorSpeakerVolumeTB_Scroll", cf.InstructorSpeakerVolumeTB, EventArgs.Empty);
        s.VM.masterSpeaker.GetMasterSpeakerVolume(out uint volume);
        Assert.Equal(35u, volume);
        // Muting sets the slider to 0 and saves the setting, and unmuting puts back the earlier
        // 35.
        cf.InstructorSpeakerMuteCheckBox.Checked = true;
        Assert.True(s.VM.isSpeakerMuted());
        Assert.Equal(0, cf.InstructorSpeakerVolumeTB.Value);
        Assert.True(ConfigManager.sGet().InstructorSpeakerMutedSetting);
        cf.InstructorSpeakerMuteCheckBox.Checked = false;
        Assert.Equal(35, cf.InstructorSpeakerVolumeTB.Value);
        cf.InstructorMicMuteCheckBox.Checked = true;
        Assert.True(s.VM.Mic.isMicMuted);
        cf.InstructorMicMuteCheckBox.Checked = false;
        ComboBox quality = H.Get<ComboBox>(cf, "soundQualityComboBox");
        quality.SelectedIndex = 2;
        // SelectionChangeCommitted fires only on a user's choice, so the handler is called
        // directly after picking index 2.
        H.Call(cf, "soundQualityComboBox_SelectionChangeCommitted", quality, EventArgs.Empty);
        Assert.Equal(2, ConfigManager.sGet().SoundQualitySetting);
    });

    [Fact]
    public void J19_SelectDevicesRouting() => H.Run(s =>
    {
        // Choose opens the device dialog, sets the pan to Right and the two check boxes, then
        // confirms with OK.
        void Choose(bool route, bool virtualManikin)
        {
            s.Menu("selectDeviceToolStripMenuItem");
            DeviceConfigurationForm f = Application.OpenForms.OfType<DeviceConfigurationForm>().Single();
            H.Get<ComboBox>(f, "panComboBox").SelectedItem = "Right";
            H.Get<CheckBox>(f, "audioRouteCheckBox").Checked = route;
            H.Get<CheckBox>(f, "virtualManikinCheckBox").Checked = virtualManikin;
            H.Get<Button>(f, "okButton").PerformClick();
        }
        Choose(true, false);
        Assert.Equal("Right", s.VM.getDeviceConfiguration().audioRouteDevicePan.PanString);
        Assert.Equal(ChannelType.AUDIO_ROUTING, s.Channel(s.VM.getAudioRoutingChannelName()).ChannelType);
        // With routing off and the virtual manikin on, the virtual manikin channel is the only
        // channel left.
        Choose(false, true);
        Assert.Equal(new[] { s.VM.getVirtualManikinChannelName() }, s.Channels.Select(c => c.m_ChannelName));
    });

    [Fact]
    public void J20_DebugAndGraphWindows() => H.Run(s =>
    {
        ToolStripMenuItem debug = H.Get<ToolStripMenuItem>(s.F, "debugToolStripMenuItem"), graph = H.Get<ToolStripMenuItem>(s.F, "graphToolStripMenuItem");
        // Both items are hidden at start; Ctrl with D, E, B, U and G, pressed in that order, makes
        // them available.
        Assert.False(debug.Available || graph.Available);
        foreach (Keys k in new[] { Keys.D, Keys.E, Keys.B, Keys.U, Keys.G })
            H.CtrlKey(k);
        Assert.True(debug.Available && graph.Available);
        s.Menu("debugToolStripMenuItem");
        Assert.True(s.F.debugForm.Visible);
        // A trace reported after the debug window opens must show up in its log text box.
        ClientWarningManager.get().reportTrace("probe line");
        H.Wait(() => H.Get<TextBox>(s.F.debugForm, "logTextBox").Text.Contains("probe line"), "the log line");
        s.Menu("graphToolStripMenuItem");
        Assert.True(s.F.graphForm.Visible);
    });

    [Fact]
    public void J21_StatisticsWindow() => H.Run(s =>
    {
        // Because ShowStatistics was set before the station was built, the statistics window is up
        // from the start, and a new channel's name then appears in its figures.
        Form stats = H.Get<Form>(s.F, "StatisticsForm");
        Assert.True(stats.Visible);
        ChannelForm c = s.NewChannel();
        H.Wait(() => H.Get<TextBox>(stats, "statisticsTextBox").Text.Contains(c.m_ChannelName), "the channel in the figures");
    }, () => ConfigManager.ShowStatistics = "true");

    [Fact]
    public void J22_PlayFileLocally() => H.Run(s =>
    {
        bool finished = false;
        s.VM.PlayFinished += x => finished = true;
        // Mono's file dialog falls back to the desktop folder when the folder it remembers is gone,
        // and then refuses every name unless that folder exists.
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        // The file dialog is answered with a 200 ms silent WAV, and the engine's PlayFinished
        // event ends the wait.
        using (new Dialogs(f => Dialogs.Open(f, H.Wav(200))))
            s.Menu("playFileLocallyToolStripMenuItem");
        H.Wait(() => finished, "the end of the file");
    });

    [Fact]
    public void J23_HelpAndAbout()
    {
        // The program looks up the viewer's folder under this machine-wide key; the test points it
        // at the bin folder and watches what gets appended to DocumentationViewer.log in the temp
        // folder.
        const string viewerKey = @"Software\Laerdal Medical\Laerdal DOcumentation Viewer";
        string shown = Path.Combine(Path.GetTempPath(), "DocumentationViewer.log");
        // The earlier value is kept so the finally block can restore it, or can delete the key if
        // there was none.
        object old = Registry.LocalMachine.OpenSubKey(viewerKey)?.GetValue("Path");
        Registry.LocalMachine.CreateSubKey(viewerKey).SetValue("Path", H.Bin);
        try
        {
            H.Run(s =>
            {
                long start = H.Length(shown);
                // One viewer at a time: two starting together may append over each other's line.
                H.Key(Keys.F1);
                // More than one part after splitting on newlines means at least one complete line,
                // so F1 and the Help menu each add one line asking for the same document.
                H.Wait(() => H.Tail(shown, start).Split('\n').Length > 1, "the documentation viewer", 20000);
                s.Menu("helpToolStripMenuItem4");
                H.Wait(() => H.Tail(shown, start).Split('\n').Length > 2, "the documentation viewer", 20000);
                Assert.Equal("doc=voiceConferenceHelp\ndoc=voiceConferenceHelp\n", H.Tail(shown, start));
                using (Dialogs d = new Dialogs(f => f.Close()))
                {
                    s.Menu("menuItemAboutSAPSCommunicationCentre");
                    // The About box closes at once, and its title must start with About
                    // MyVoiceConfTest.
                    Assert.StartsWith("About MyVoiceConfTest|", d.Seen.Single());
                }
            });
        }
        finally
        {
            if (old == null)
                Registry.LocalMachine.DeleteSubKey(viewerKey, false);
            else
                Registry.LocalMachine.CreateSubKey(viewerKey).SetValue("Path", old);
            // Any viewer processes this test process started are killed so none are left running
            // afterwards.
            H.KillChildren("DocumentationViewer.exe");
        }
    }

    [Fact]
    public void J24_Dumps() => H.Run(s =>
    {
        ChannelForm c = s.NewChannel();
        // Ctrl+F4 goes to the channel window through the message filters first and logs the
        // machine's connection status.
        Assert.Contains("Connection status of " + Me, H.Logged(() => H.CtrlKey(Keys.F4, c)));
        // Windows Forms closes an MDI child on Ctrl+F4, so the test also checks that the channel
        // is still there.
        Assert.Same(c, Assert.Single(s.Channels));
        object before = H.Get<ArrayList>(s.F, "guiManikinList");
        // Ctrl+F3 replaces the main window's manikin list with a new list object.
        H.CtrlKey(Keys.F3);
        Assert.NotSame(before, H.Get<ArrayList>(s.F, "guiManikinList"));
    });

    [Fact]
    public void J25_ExitStopsInOrder() => H.Run(s =>
    {
        string events = H.Logged(() =>
        {
            s.Menu("exitToolStripMenuItem2");
            H.Wait(() => s.F.IsDisposed, "the window to close");
        }, LleapEventHubHandlerService.EventsFile);
        // Fields 1 and 2 of each SessionEnd line must give exactly one ApplicationSessionEnd with
        // the reason UserExit.
        Assert.Equal(new[] { "ApplicationSessionEnd\tUserExit" }, events.Split('\n').Where(l => l.Contains("SessionEnd")).Select(l => string.Join("\t", l.Split('\t').Skip(1).Take(2))));
        Assert.True(VoiceManager.isDisposed());
        Assert.False(H.Get<bool>(s.FilePipe, "running"));
    });

    [Fact]
    public void J26_SoundEffectsQuestion() => H.Run(s =>
    {
        object settings = H.Get<object>(s.F.GetType().Assembly.GetType("MyVoiceConfTest.Properties.Settings"), "Default");
        // The registry value name is the audio route output device's GUID in braces.
        string device = "{" + s.VM.getDeviceConfiguration().audioRouteOutputDevice.Guid() + "}";
        using (RegistryKey effects = Registry.CurrentUser.CreateSubKey(ChangeSoundSettings.Program.EffectsKey))
        using (Dialogs d = new Dialogs(f => H.Click(f, "No")))
            try
            {
                // A DWORD of 1 for the device under the effects key makes a SimMan Setup show the
                // question.
                effects.SetValue(device, 1, RegistryValueKind.DWord);
                s.Send(H.Packet("Setup", mode: "SimMan"));
                H.Wait(() => d.Seen.Count == 1, "the question");
                Assert.StartsWith(H.Get<string>(settings.GetType().Assembly.GetType("MyVoiceConfTest.Properties.Resources"), "SoundEffectsInformationTitle") + "|", d.Seen[0]);
                // Answering No clears the saved flag, so a second Setup shows no question within
                // 500 ms.
                Assert.False(H.Get<bool>(settings, "ShowSoundDeviceIssueMessagebox"));
                s.Send(H.Packet("Setup", mode: "SimMan"));
                Assert.False(H.Pump(() => d.Seen.Count > 1, 500));
            }
            finally
            {
                // The settings are saved to disk, so the flag is set back and saved again, and the
                // registry value is removed.
                effects.DeleteValue(device, false);
                H.Set(settings, "ShowSoundDeviceIssueMessagebox", true);
                H.Call(settings, "Save");
            }
    });

    [Fact]
    public void J27_LanguageFromInstallation()
    {
        const string key = @"Software\VoiceConfTestsHost\Languages\Instructor Application";
        // The selected language is read from the machine-wide installation key, and the test
        // expects Main to run with de-DE as its UI culture.
        Registry.LocalMachine.CreateSubKey(key).SetValue("Selected", "de-DE");
        try
        {
            H.Main(new string[0], f => Assert.Equal("de-DE", CultureInfo.CurrentUICulture.Name));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKey(key, false);
            // Cleared so that threads started by later tests do not take the culture set here.
            CultureInfo.DefaultThreadCurrentUICulture = null;
        }
    }
}
