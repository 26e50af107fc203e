/*
 * Starts the voice conference Windows Forms application. It sets the UI culture from the start
 * arguments and the registry, sets up trace logging and logs the build revision. A "-unmute"
 * switch only unmutes audio devices and then exits. Otherwise it uses a session-scoped mutex so
 * that only one instance opens its window, starts a UDP heartbeat, reads pipe names from the
 * arguments into the shared ConfigManager, and runs the main form. Startup exceptions go through
 * logExceptionReceived, and the non-simulated path also shows them to the user.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using SapsCommonResources;
using UnifiedTools;
using NetDataLib;
using VoiceConf;
using Lleap.Common.Configs;
using Lleap.Common.Configs.SharedConfigurations;
using Lleap.EventHub.Handler.Services;
using Laerdal.Events.Models.Enums;
using System.IO.Pipes;
using Lleap.Common.Services;
using LleapEventHubHandlerService = Lleap.EventHub.Handler.Services.LleapEventHubHandler.LleapEventHubHandlerService;

namespace MyVoiceConfTest
{
  class Program
  {
    static string logFile = "";
    static bool loggingStopped = false;
    static Mutex mutex = null;

    private static readonly ConfigStore configStore = new ConfigStore();
    /// <summary>
    /// Built once when the type initializes; its WebRequestTimeoutMs limits every blocking wait on
    /// an event-hub log send in this class.
    /// </summary>
    private static readonly ITimeouts configTimeouts = configStore.Build<ITimeouts>();

    #region ExceptionHandling
    [STAThread]
    static void Main(string[] args)
    {
      AssemblyInfo.Initialize();
      InstallationManager manager = InstallationManager.Instance;
      Installation installation = manager.GetInstallation(InstallationManager.InstallationEnum.Host);
      string language = installation.GetProductRegistryEntry(Path.Combine("Languages", "Instructor Application"), "Selected");
      Translator.setCultureInfoFromStartArgs(args, language);

      // initialize the static config handler
      ConfigManager config = ConfigManager.sGet();

      // set up the client warning manager to log voice conf trace
      ClientWarningManager.get().InitializeVcaLogging(true);
      ClientWarningManager.get().warningBehaviours.ChangeBehaviour("PRIO_TRACE", ConfigManager.LogTrace, false, false);

      DateTime revisionTime = new System.DateTime(0);
      string version = "";
      string revision = "";
      try
      {
        Int32 buildDays = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build;
        Int32 halfSeconds = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Revision;
        System.Diagnostics.FileVersionInfo thisfileversion = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
        version = thisfileversion.ProductMajorPart.ToString() + "." + thisfileversion.ProductMinorPart.ToString();
        TimeSpan buildTimeOffset = new TimeSpan(buildDays, 0, 0, halfSeconds * 2, 0);
        revisionTime = new System.DateTime(2000, 1, 1);
        revisionTime = revisionTime + buildTimeOffset;
        revision = buildDays.ToString();

        ClientWarningManager.get().reportTrace("Revision: " + version + " " + revision + " BuildTime: " + revisionTime.ToString());
      }
      catch (Exception ex)
      {
        ClientWarningManager.get().reportException(ex, "Exception while logging revision and build time in Program.cs.");

        // Log it to the log file as well so it always gets to the field
        LleapEventHubHandlerService
            .Instance()
                .SendGenericLogEventAsync(
                    level: LogLevel.Error,
                    message: ex.Message,
                    exception: ex).Wait(configTimeouts.WebRequestTimeoutMs);
      }

      // Checks the whole command line, not just args, and ends the process before any window or
      // mutex is created.
      if (Environment.CommandLine.Contains("-unmute"))
      {
        AudioSetupHelper.UnmuteAllDevices(false);
        AudioSetupHelper.UnmuteAllDevices(true);
        Environment.Exit(0);
      }

      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);

      bool noAnotherInstance = false;
      string sessionPrefix = @"Local\";
      // The "Local\" prefix scopes the mutex to the current login session, so instances in other
      // sessions don't block each other.
      string mutexName = sessionPrefix + Assembly.GetExecutingAssembly().GetName().Name;
      try
      {
        // noAnotherInstance is true only if this call created the mutex. The static field keeps
        // the mutex alive for the whole run.
        mutex = new Mutex(false, mutexName, out noAnotherInstance);
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message + "\n\n" + e.StackTrace + "\n\nApplication Exiting...", "Exception thrown");
        WindowHelper.BringToFrontIfExist(Process.GetCurrentProcess().ProcessName);
        // Application.Exit does not return from Main here. noAnotherInstance stays false, so the
        // form is never run.
        Application.Exit();
      }
      if (!noAnotherInstance)
      {
        // A second instance brings the existing window forward and then skips Application.Run
        // below, so Main ends.
        WindowHelper.BringToFrontIfExist(Process.GetCurrentProcess().ProcessName);
      }

      // the UdpHeartBeatSender sends on its own background thread,
      // so the constructed object does not need to be kept.
      new UdpHeartBeatSender();

      bool simulated = config.IsManikin;
      foreach (string arg in args)
      {
        if (arg.StartsWith("FilePipe="))
        {
          // "FilePipe=" and "LivePipe=" are both nine characters long, so Substring(9) keeps only
          // the pipe name. A later argument overrides an earlier one.
          config.FilePipeName = arg.Substring(9);
          config.startMinimized = true;
        }
        else if (arg.StartsWith("LivePipe="))
        {
          config.LivePipeName = arg.Substring(9);
          config.startMinimized = true;
        }
      }
      if (simulated)
      {
        try
        {
          // Re-reads IsManikin from the singleton. A failed unmute is logged and startup goes on.
          if (ConfigManager.sGet().IsManikin)
          {
            Log.Info("DeviceConf setup on simulator");
            // make sure we are unmuted on all devices on start up
            try
            {
              AudioSetupHelper.UnmuteAllDevices(false);
              AudioSetupHelper.UnmuteAllDevices(true);
            }
            catch (Exception ex)
            {
              Log.Error(ex, "Exception when unmuting devices");
            }
          }

          if (noAnotherInstance)
          {
            Application.Run(new VoiceConferenceForm());
          }
        }
        catch (Exception e)
        {
          // In simulated mode a startup or form exception is only logged, with no message box.
          logExceptionReceived(e);
          GC.Collect();
          Application.Exit();
        }
      }
      else
      {
        try
        {
          if (noAnotherInstance)
          {
            Application.Run(new VoiceConferenceForm());
          }
        }
        catch (Exception e)
        {
          // Shows the short message first, then publish shows the full exception text with a
          // translated caption.
          MessageBox.Show(e.Message);
          logExceptionReceived(e);
          publish(e);
          GC.Collect();
          Application.Exit();
        }
      }
    }

    public static void logExceptionReceived(Exception aException)
    {
      ClientWarningManager.get().reportException(aException);
      // Log details to the log file as well so it always gets to the field
      LleapEventHubHandlerService
          .Instance()
              .SendGenericLogEventAsync(
                  level: LogLevel.Error,
                  message: aException.Message,
                  exception: aException).Wait(configTimeouts.WebRequestTimeoutMs);
    }

    public static void publish(Exception ex)
    {
      MessageBox.Show(ex.ToString(), Translator.resTranslate("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
    #endregion ExceptionHandling
  }


  public class Translator
  {
    static System.Resources.ResourceManager translateResource = MyVoiceConfTest.Resources.StringTranslations.ResourceManager;
    /// <summary>
    /// A key with no resource entry falls back to the key itself. Literal "\n" and "\t" sequences
    /// in the text become a real newline and tab, so "A\nB" is shown on two lines.
    /// </summary>
    public static string resTranslate(string name)
    {
      string value = translateResource.GetString(name);

      if (value == null)
      {
        value = name; // no translate so return name
      }

      return value.Replace("\\n", Environment.NewLine).Replace("\\t", "\t");
    }

    public static bool isAscii(string testString)
    {
      System.Text.Encoding asciiEncoding = System.Text.Encoding.ASCII;
      // Encoding.ASCII replaces each non-ASCII character with '?', so "é" decodes to "?" and the
      // comparison fails. A string that already holds '?' still counts as ASCII.
      byte[] valueBytes = asciiEncoding.GetBytes(testString);
      char[] chars = new char[asciiEncoding.GetCharCount(valueBytes, 0, valueBytes.Length)];
      asciiEncoding.GetChars(valueBytes, 0, valueBytes.Length, chars, 0);
      string decoded = new string(chars);
      return decoded == testString;
    }

    public static string setCultureInfoFromStartArgs(string[] args, string registrySetting)
    {
      // Delegates to the shared library, which sets the culture from the arguments or falls back
      // to the registry value.
      return SapsCommonResources.Translator.setCultureInfoFromStartArgs(args, registrySetting);
    }
  }

  class UdpHeartBeatSender
  {
    private UdpOutputChannel mUdpOutputChannel;
    private System.Threading.Thread mSendHeartBeatsThread;
    private byte[] mHeartbeatData;
    private Int32 mIntervalBetweenHeartBeats = 5000; // 5 seconds in mSec
    public UdpHeartBeatSender()
    {
      // A non-empty config value replaces the 5000 ms default. A value that is not a number makes
      // Int32.Parse throw, which happens before Main reaches its try blocks.
      String inter = ConfigManager.UpdateServiceHeartbeatInterval;
      if (inter != null && inter.Length > 0)
      {
        mIntervalBetweenHeartBeats = Int32.Parse(inter);
      }
      Uri uri = new Uri(ConfigManager.UpdateServiceHeartbeatAddress);
      mUdpOutputChannel = new UdpOutputChannel(uri);

      String heartbeatString = ConfigManager.UpdateServiceHeartbeatString;
      mHeartbeatData = Encoding.ASCII.GetBytes(heartbeatString);

      mSendHeartBeatsThread = new Thread(new ThreadStart(SendHeartBeatsThread));
      // A background thread does not keep the process alive after the form closes.
      mSendHeartBeatsThread.IsBackground = true;
      mSendHeartBeatsThread.Name = "HeartBeatsThread";
      mSendHeartBeatsThread.Start();
    }

    ~UdpHeartBeatSender()
    {
    }

    void SendHeartBeatsThread()
    {
      while (true)
      {
        // Sleeping before each send means the first heartbeat goes out one interval after
        // start-up. The loop never ends on its own.
        Thread.Sleep(mIntervalBetweenHeartBeats);
        mUdpOutputChannel.Send(mHeartbeatData);
      }
    }
  }
}
