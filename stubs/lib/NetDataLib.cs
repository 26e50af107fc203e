// Stand-in for the NetDataLib logging and UDP library: one time-stamped log file under the
// temp folder (setting "LogFile" overrides it) and real UDP datagrams.
using System;
using System.Configuration;
using System.IO;
using System.Net.Sockets;

namespace NetDataLib
{
    public class WarningBehaviours
    {
        public bool LogTrace = true;

        /// <summary>Only "PRIO_TRACE" is known: its first flag turns trace lines on or off.</summary>
        public void ChangeBehaviour(string prio, bool log, bool show, bool beep)
        {
            if (prio == "PRIO_TRACE")
                LogTrace = log;
        }
    }

    public class ClientWarningManager
    {
        private static readonly ClientWarningManager instance = new ClientWarningManager();
        private static readonly object fileLock = new object();

        public static string LogFile = ConfigurationManager.AppSettings["LogFile"] ?? Path.Combine(Path.GetTempPath(), "MyVoiceConfTest.log");

        public WarningBehaviours warningBehaviours = new WarningBehaviours();

        /// <summary>Raised with each line written to the log.</summary>
        public event Action<string> LineAdded;

        public static ClientWarningManager get()
        {
            return instance;
        }

        public void InitializeVcaLogging(bool enable)
        {
            addDataToLocalLog("Logging started" + (enable ? "" : " (voice conference trace off)"));
        }

        public void reportTrace(string text)
        {
            if (warningBehaviours.LogTrace)
                addDataToLocalLog("TRACE " + text);
        }

        public void reportError(string text)
        {
            addDataToLocalLog("ERROR " + text);
        }

        public void reportException(Exception e, string text = "")
        {
            addDataToLocalLog("EXCEPTION " + text + " " + e);
        }

        public void addDataToLocalLog(string text)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text;
            lock (fileLock)
                File.AppendAllText(LogFile, line + Environment.NewLine);
            LineAdded?.Invoke(line);
        }
    }

    public static class Log
    {
        public static void Info(string text) { ClientWarningManager.get().addDataToLocalLog("INFO " + text); }
        public static void Warning(string text) { ClientWarningManager.get().addDataToLocalLog("WARNING " + text); }
        public static void Error(Exception e, string text) { ClientWarningManager.get().reportException(e, text); }
    }

    /// <summary>Sends each buffer as one UDP datagram to the URI's host and port.</summary>
    public class UdpOutputChannel
    {
        private readonly UdpClient client = new UdpClient();
        private readonly Uri target;

        public UdpOutputChannel(Uri uri)
        {
            target = uri;
        }

        public void Send(byte[] data)
        {
            client.Send(data, data.Length, target.Host, target.Port);
        }
    }
}
