// The rules the jobs rest on: wire format, channel window limits and numbering, pipe command
// checks, link box status, the address history and translations.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MyVoiceConfTest;
using VoiceConf;
using Xunit;
using static H;

public class Rules
{
    /// <summary>
    /// Me is the machine name from ConfigManager; the expected channel names below are built from
    /// it, such as Me + ":2" or "VirtualManikin " + Me.
    /// </summary>
    static readonly string Me = ConfigManager.MachineName;

    [Fact]
    public void PacketRoundTripAndValueDictionary()
    {
        // Every field gets its own non-empty value, so the field-by-field comparison after the
        // round trip would catch a field that is dropped or mixed up with another.
        PipeMessagePacket p = new PipeMessagePacket
        {
            Id = "Start", Revision = "0", Value = "{\"OffsetMs\":\"250\"}", Host = "h", IP = "1.2.3.4", Mode = "IA", File = "a.wav",
            SoundLength = "9", AckNackId = "x", Error = "e", Link = "ManikinChannel", Status = "Online"
        };
        byte[] wire = p.SerializePacket();
        // The wire bytes decode as UTF-16 text (Encoding.Unicode), and the packet must open with a
        // Msg element carrying the Id and Rev attributes, followed by Value.
        Assert.StartsWith("<Msg Id=\"Start\" Rev=\"0\"><Value>", Encoding.Unicode.GetString(wire));
        // AckNackId is written as an inner Id element, which comes before Error and Link.
        Assert.Contains("<Id>x</Id><Error>e</Error><Link>", Encoding.Unicode.GetString(wire));
        PipeMessagePacket q = PipeMessagePacket.DeserializeMessage(wire);
        // Reflection compares every public instance field of the sent packet with the parsed one,
        // so a field added later is covered without editing this test.
        Assert.All(typeof(PipeMessagePacket).GetFields().Where(f => !f.IsStatic), f => Assert.Equal(f.GetValue(p), f.GetValue(q)));
        Assert.Equal("250", q.GetValueDictionary()["OffsetMs"]);
        // Malformed JSON in Value and a packet with no Value both give an empty dictionary rather
        // than an exception.
        Assert.Empty(new PipeMessagePacket { Value = "{not json" }.GetValueDictionary());
        Assert.Empty(new PipeMessagePacket().GetValueDictionary());
        // An unterminated element makes DeserializeMessage return null.
        Assert.Null(PipeMessagePacket.DeserializeMessage(Encoding.Unicode.GetBytes("<Msg Id=\"x\"><oops")));
    }

    [Fact]
    public void PipeSplitsOneReadAndLogsTheBadPacket()
    {
        string wire = Path.GetTempFileName();
        // A broken packet sits between two good ones in one file, so a single read holds all
        // three.
        File.WriteAllBytes(wire, H.Packet("Stop").SerializePacket().Concat(Encoding.Unicode.GetBytes("<Msg Id=\"Bad\"><oops"))
            .Concat(H.Packet("Pause").SerializePacket()).ToArray());
        List<PipeMessagePacket> got = null;
        string log = H.Logged(() => got = H.ReadPackets(wire));
        // Only the two well-formed packets come back, in their original order; reading goes on
        // past the broken one.
        Assert.Equal(new[] { "Stop", "Pause" }, got.Select(p => p.Id));
        Assert.Contains("ERROR Error parsing message", log);
    }

    [Fact]
    public void ChannelWindowRefusedOnceIaManikinIsNamed() => H.Run(s =>
    {
        // An IA Setup with host SIMA names the manikin; after that, only the channel named SIMA is
        // accepted as a local manikin.
        s.Send(H.Packet("Setup", mode: "IA", host: "SIMA"));
        Assert.True(s.F.createChannelWindow(ChannelType.LOCAL_MANIKIN, "SIMA", null, true, false));
        Assert.False(s.F.createChannelWindow(ChannelType.LOCAL_MANIKIN, "OTHER", null, true, false));
        // Audio routing is refused here too, while a local instructor channel is still allowed.
        Assert.False(s.F.createChannelWindow(ChannelType.AUDIO_ROUTING, s.VM.getAudioRoutingChannelName(), null, false, false));
        Assert.True(s.F.createChannelWindow(ChannelType.LOCAL_INSTRUCTOR, Me + ":2", null, false, true));
        Assert.Equal(new[] { "SIMA", Me + ":2" }, s.Channels.Select(c => c.m_ChannelName).OrderBy(n => n));
        // The expected replies are the Ack for Setup followed by LinkStatus ManikinChannel Online.
        Assert.Equal("Ack Setup\nLinkStatus ManikinChannel Online", s.Said());
    });

    [Fact]
    public void NinthChannelHitsTheLimit() => H.Run(s =>
    {
        // Eight channels fill the limit, so the ninth request must fail.
        for (int i = 0; i < 8; i++)
            s.NewChannel();
        using (Dialogs d = new Dialogs(f => H.Click(f, "OK")))
        {
            Assert.False(s.F.createChannelWindow(ChannelType.LOCAL_INSTRUCTOR, "NINTH", null, false, true));
            // Exactly one dialog appears, with the limit title and a message naming NINTH, and it
            // is answered with OK.
            Assert.Equal("Channel limit reached|Channel NINTH cannot be created. Close another channel first.", d.Seen.Single());
        }
        // A refused channel is neither shown nor registered under its name.
        Assert.Equal(8, s.Channels.Count);
        Assert.False(s.VM.getChannels().ContainsKey("NINTH"));
    });

    [Fact]
    public void RestackedChannelsKeepTheirNumbersAndKeys() => H.Run(s =>
    {
        ChannelForm first = s.NewChannel(), second = s.NewChannel(), third = s.NewChannel();
        // Closing the first channel restacks the rest: second moves to Y 0 and third sits one form
        // height below it.
        first.closeForm();
        Assert.Equal(new[] { 0, second.Height }, new[] { second.Location.Y, third.Location.Y });
        // Third keeps number 3 and the F7 key after the restack; the remaining channels are not
        // renumbered.
        Assert.Equal("Channel 3 (F7)", third.channelFormChannelNumberLabel.Text + " " + third.m_ShortcutLabel.Text);
        ChannelForm again = s.NewChannel();
        // The freed number 1 is reused, so the new channel gets the name Me:1 and the key F5, but
        // it takes the next free slot in the stack, at 2 * height.
        Assert.Equal(Me + ":1", again.m_ChannelName);
        Assert.Equal("Channel 1 (F5)", again.channelFormChannelNumberLabel.Text + " " + again.m_ShortcutLabel.Text);
        Assert.Equal(2 * second.Height, again.Location.Y);
        H.Key(Keys.F7);
        Assert.Equal(third.m_ChannelName, s.VM.getActiveChannel());
        H.Key(Keys.F7, 0x101);
        H.Key(Keys.F5);
        // F5 now makes the reused channel active, so shortcuts follow the channel number, not the
        // order of creation.
        Assert.Equal(again.m_ChannelName, s.VM.getActiveChannel());
    });

    [Fact]
    public void Vs2SetupConnectsTheLinkBoxAndReportsTheManikinOnline() => H.Run(s =>
    {
        s.Send(H.Packet("SessionReady"));
        s.Send(H.Packet("Setup", mode: "VS2", host: "127.0.0.1"));
        Assert.Equal("Ack SessionReady\nAck Setup", s.Said());
        // The manikin's online state goes to the second pipe, and exactly one link box channel is
        // created.
        Assert.Equal("CAI_State ONLINE", s.Said(s.LivePipe));
        Assert.Equal(ChannelType.LINK_BOX, s.Channels.Single().ChannelType);
    });

    /// <summary>
    /// Each row gives the mode, the host, the expected replies and the channel-name prefix; a null
    /// prefix means no channel is created. For example, SOM gives a channel named just Me, and an
    /// empty mode with a host gives no reply at all.
    /// </summary>
    [Theory]
    [InlineData("VS2", null, "Ack Setup\nError VCAMissingVS2Host", null)]
    [InlineData("IA", null, "Ack Setup\nError VCAMissingIAHost", null)]
    [InlineData("SOM", null, "Ack Setup", "")]
    [InlineData("Virtual", null, "Ack Setup", "VirtualManikin ")]
    [InlineData("Bogus", null, "Nack Setup VCASetupUnknownMode", null)]
    [InlineData("", "SIM01", "", null)]
    public void SetupModes(string mode, string host, string said, string channelPrefix) => H.Run(s =>
    {
        s.Send(H.Packet("Setup", mode: mode, host: host));
        Assert.Equal(said, s.Said());
        Assert.Equal(channelPrefix == null ? new string[0] : new[] { channelPrefix + Me }, s.Channels.Select(c => c.m_ChannelName));
    });

    [Fact]
    public void VolumeRefusesANonNumber() => H.Run(s =>
    {
        s.Send(H.Packet("Volume", "loud"));
        Assert.Equal("Nack Volume Value not a valid number", s.Said());
        s.VM.masterSpeaker.GetMasterSpeakerVolume(out uint volume);
        // After the refused value, the master volume is still 100.
        Assert.Equal(100u, volume);
    });

    [Theory]
    [InlineData(null, null, "Nack Start VcaNoFileSpecified")]
    [InlineData("/nonexistent/vca.wav", null, "Nack Start VcaFileNotFound")]
    [InlineData("wav", "{\"OffsetMs\":\"5000\"}", "Ack Start\nError Failed playing ")]
    public void StartChecksItsFile(string file, string value, string said) => H.Run(s =>
    {
        s.Send(H.Packet("Start", value, file: file == "wav" ? H.Wav(100) : file));
        // StartsWith is used because the error text goes on past the prefix.
        Assert.StartsWith(said, s.Said());
    });

    [Fact]
    public void LinkBoxStatusesReportChangesOrAllWhileForced() => H.Run(s =>
    {
        s.F.ConnectToLinkBox("127.0.0.1");
        // Stopping the timer keeps periodic checks from changing the statuses between the calls
        // below.
        H.Get<Timer>(s.F, "checkLinkBoxConnectedTimer").Stop();
        ChannelForm c = s.Channel(s.VM.getLinkBox2ndGenChannelName());
        Dictionary<string, bool> none = new Dictionary<string, bool>(), online = new Dictionary<string, bool> { ["127.0.0.1"] = true };
        // Check joins the returned changes as ip=bool pairs separated by commas, so an empty
        // string means nothing was reported.
        string Check(Dictionary<string, bool> heard) => string.Join(",", c.updateLinkBoxConnectionStatuses(heard).Select(kv => kv.Key + "=" + kv.Value));
        Assert.Equal("127.0.0.1=False", Check(none));
        // A repeated offline result is reported again because forceStatusCheck is still set.
        Assert.Equal("127.0.0.1=False", Check(none));
        Assert.True(c.forceStatusCheck);
        Assert.Equal("127.0.0.1=True", Check(online));
        Assert.False(c.forceStatusCheck);
        // Once the flag is cleared, an unchanged status reports nothing, while the later change
        // back to offline is reported.
        Assert.Equal("", Check(online));
        Assert.Equal("127.0.0.1=False", Check(none));
    });

    [Fact]
    public void ManualConnectHistoryKeepsTheNewestWithoutDuplicates() => H.Ui(() =>
    {
        H.Reset();
        // Fifteen addresses, h1 to h15, are stored, each ending in a semicolon.
        ConfigManager.sGet().ManualConnectAddresses = string.Concat(Enumerable.Range(1, 15).Select(i => "h" + i + ";"));
        using (ManualConnectDialog d = new ManualConnectDialog())
        {
            d.Show();
            H.Get<ComboBox>(d, "IPAddressComboBox").Text = "h3";
            d.Close();
        }
        // Picking h3 moves it to the front without a second copy, and the list is cut to eleven
        // entries, so h12 to h15 are dropped.
        Assert.Equal("h3;h1;h2;h4;h5;h6;h7;h8;h9;h10;h11;", ConfigManager.sGet().ManualConnectAddresses);
    });

    [Fact]
    public void TranslatorFallsBackToTheKey()
    {
        Assert.Equal("Channel limit reached", Translator.resTranslate("ChannelLimitReached"));
        // A key with no translation comes back unchanged.
        Assert.Equal("NoSuchText", Translator.resTranslate("NoSuchText"));
    }
}
