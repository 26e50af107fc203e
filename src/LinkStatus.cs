namespace MyVoiceConfTest
{
    // Which link and which state MessagePipe.SendLinkStatus reports to the host.
    public enum LinkStatusLink
    {
        ManikinChannel,
        ManikinLinkBoxChannel
    }

    public enum LinkStatusStatus
    {
        Online,
        Offline
    }
}
