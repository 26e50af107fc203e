// Shared helpers: one STA thread for every form, reflection into the program, the station under
// test with its two pipes, modal dialogs answered while shown, and the program run as a process.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using MyVoiceConfTest;
using NetDataLib;
using VoiceConf;
using Xunit;

static class H
{
    public const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    public static readonly string Bin = Path.GetDirectoryName(typeof(VoiceConferenceForm).Assembly.Location);
    static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

    static H()
    {
        Thread ui = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true };
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
    }

    // Runs the action on the UI thread and waits for it.
    public static void Ui(Action action)
    {
        TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
        work.Add(() => { try { action(); done.SetResult(true); } catch (Exception e) { done.SetException(e); } });
        done.Task.GetAwaiter().GetResult();
    }

    // Opens a station (as Program does), runs the test on it and closes it.
    public static void Run(Action<Station> test, Action before = null) => Ui(() =>
    {
        Reset();
        before?.Invoke();
        using (Station s = new Station())
            test(s);
    });

    // Program.Main in this process, on a thread of its own; the check runs on its shown window, which then closes.
    public static void Main(string[] args, Action<VoiceConferenceForm> check)
    {
        Form before = VoiceManager.VoiceConfForm;
        Thread main = new Thread(() => { Reset(); typeof(VoiceConferenceForm).Assembly.EntryPoint.Invoke(null, new object[] { args }); });
        main.SetApartmentState(ApartmentState.STA);
        main.Start();
        Stopwatch w = Stopwatch.StartNew();
        VoiceConferenceForm f;
        while ((f = VoiceManager.VoiceConfForm as VoiceConferenceForm) == before || !Get<bool>(f, "shown"))
        {
            Assert.True(w.ElapsedMilliseconds < 10000 && main.IsAlive, "Main showed no window");
            Thread.Sleep(20);
        }
        Exception error = null;
        IAsyncResult done = f.BeginInvoke(new Action(() => { try { check(f); } catch (Exception e) { error = e; } finally { f.Close(); } }));
        Assert.True(done.AsyncWaitHandle.WaitOne(10000) && main.Join(10000), "Main did not end");
        // The next Main in this process is the first copy again.
        Type program = f.GetType().Assembly.GetType("MyVoiceConfTest.Program");
        Get<Mutex>(program, "mutex").Dispose();
        Set(program, "mutex", null);
        if (error != null)
            throw new Exception(error.Message, error);
    }

    // A field or property of the object, or (given a Type) a static one.
    static (MemberInfo, object) Member(object o, string name)
    {
        for (Type t = o as Type ?? o.GetType(); t != null; t = t.BaseType)
        {
            MemberInfo m = (MemberInfo)t.GetField(name, All) ?? t.GetProperty(name, All);
            if (m != null)
                return (m, o is Type ? null : o);
        }
        throw new MissingMemberException(name);
    }

    public static T Get<T>(object o, string name)
    {
        (MemberInfo m, object target) = Member(o, name);
        return (T)(m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target));
    }

    public static void Set(object o, string name, object value)
    {
        (MemberInfo m, object target) = Member(o, name);
        if (m is FieldInfo f)
            f.SetValue(target, value);
        else
            ((PropertyInfo)m).SetValue(target, value);
    }

    // Calls the method whose parameters take the arguments (the most specific one).
    public static object Call(object o, string name, params object[] args)
    {
        MethodInfo m = o.GetType().GetMethods(All).Where(x => x.Name == name && x.GetParameters().Length == args.Length
            && x.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(b => b))
            .OrderBy(x => x.GetParameters().Count(p => p.ParameterType == typeof(object))).First();
        try { return m.Invoke(o, args); }
        catch (TargetInvocationException e) { throw e.InnerException; }
    }

    // Pumps the UI thread until the condition holds; false after the timeout.
    public static bool Pump(Func<bool> until, int ms = 5000)
    {
        Stopwatch w = Stopwatch.StartNew();
        for (Application.DoEvents(); !until(); Application.DoEvents())
        {
            if (w.ElapsedMilliseconds > ms)
                return false;
            Thread.Sleep(10);
        }
        return true;
    }

    public static void Wait(Func<bool> until, string what, int ms = 5000) => Assert.True(Pump(until, ms), "timed out waiting for " + what);

    public static void Click(Form f, string text) => Controls(f).OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();

    static IEnumerable<Control> Controls(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controls(x)));

    // A key message through the program's key listener (0x100 down, 0x101 up).
    public static void Key(Keys key, int msg = 0x100)
    {
        Message m = Message.Create(IntPtr.Zero, msg, (IntPtr)(int)key, IntPtr.Zero);
        KeyboardListener.Instance.PreFilterMessage(ref m);
    }

    // The key with Ctrl held, as far as Mono's keyboard state (Control.ModifierKeys) goes; given a
    // window, the key reaches it as Mono's message loop hands it on: the message filters, then its own keys.
    public static void CtrlKey(Keys key, Control to = null)
    {
        object driver = Get<object>(typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI"), "driver");
        byte[] state = Get<byte[]>(Get<object>(driver.GetType(), "Keyboard"), "key_state_table");
        state[(int)Keys.ControlKey] = 0x80;
        try
        {
            if (to == null)
                Key(key);
            else
            {
                Message m = Message.Create(to.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
                if (!(bool)typeof(Application).GetMethod("FilterMessage", All).Invoke(null, new object[] { m }))
                    to.PreProcessControlMessage(ref m);
            }
        }
        finally { state[(int)Keys.ControlKey] = 0; }
    }

    // Fresh settings, registry, discovery folder and speaker for the next station.
    public static void Reset()
    {
        Registry.CurrentUser.DeleteSubKeyTree(ConfigManager.RegistryPath, false);
        ConfigManager c = ConfigManager.sGet();
        c.IsManikin = c.startMinimized = false;
        c.FilePipeName = c.LivePipeName = ConfigManager.ShowStatistics = null;
        Directory.CreateDirectory(ConfigManager.DiscoveryFolder);
        foreach (string f in Directory.GetFiles(ConfigManager.DiscoveryFolder))
            File.Delete(f);
        new WaveLib.MixerLib.Speaker().SetMasterSpeakerVolume(100);
    }

    // Another station announcing itself (or leaving, with type null) in the discovery folder.
    public static void Announce(string name, string type)
    {
        string path = Path.Combine(ConfigManager.DiscoveryFolder, name);
        if (type == null)
            File.Delete(path);
        else
            File.WriteAllText(path, "Sender=" + name + "\nSenderIp=127.0.0.1\nVcaType=" + type + "\n");
    }

    // What was appended to the file (default: the log) while the action ran.
    public static string Logged(Action action, string file = null)
    {
        file = file ?? ClientWarningManager.LogFile;
        long start = Length(file);
        action();
        return Tail(file, start);
    }

    public static long Length(string file) => File.Exists(file) ? new FileInfo(file).Length : 0;

    public static string Tail(string file, long start)
    {
        using (FileStream s = new FileStream(file, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite))
        {
            s.Position = Math.Min(start, s.Length);
            return new StreamReader(s).ReadToEnd();
        }
    }

    // A silent WAV file (8 kHz, 8 bit, mono) of the given length.
    public static string Wav(int ms)
    {
        string path = Path.Combine(Path.GetTempPath(), "vca-test-" + ms + ".wav");
        using (BinaryWriter w = new BinaryWriter(File.Create(path)))
        {
            w.Write("RIFF".ToCharArray()); w.Write(36 + 8 * ms); w.Write("WAVEfmt ".ToCharArray());
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
            w.Write("data".ToCharArray()); w.Write(8 * ms); w.Write(new byte[8 * ms]);
        }
        return path;
    }

    // Packets as a client MessagePipe reads them from a stream (its own split and parse).
    public static List<PipeMessagePacket> ReadPackets(string file)
    {
        List<PipeMessagePacket> got = new List<PipeMessagePacket>();
        MessagePipe reader = new MessagePipe("\\\\.\\pipe\\vcaTestReader", createPipe: false);
        reader.MessageReceived += (p, c, m) => got.Add(m);
        using (FileStream s = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            Call(reader, "Read", s);
        return got;
    }

    public static PipeMessagePacket Packet(string id, string value = null, string mode = null, string host = null, string file = null)
        => new PipeMessagePacket { Id = id, Revision = "0", Value = value, Mode = mode, Host = host, File = file };

    // Kills the processes this one started whose command line holds the name.
    public static void KillChildren(string name)
    {
        foreach (string dir in Directory.GetDirectories("/proc"))
            try
            {
                string stat = File.ReadAllText(dir + "/stat");
                if (stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1] == Process.GetCurrentProcess().Id.ToString() && File.ReadAllText(dir + "/cmdline").Contains(name))
                    Process.GetProcessById(int.Parse(Path.GetFileName(dir))).Kill();
            }
            catch (Exception)
            {
            }
    }

    static string exeDir;

    // Runs the program as a process (a copy of bin/ with settings of its own) until its log shows
    // the text, or until it exits when the text is null; its log, and its exit code (null: killed).
    public static string Exe(string args, string until, out int? exitCode)
    {
        if (exeDir == null)
        {
            string dir = Path.Combine(Path.GetTempPath(), "vca-tests-exe");
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(Bin).Where(f => new[] { ".dll", ".exe", ".so" }.Contains(Path.GetExtension(f))))
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)), true);
            string settings = $"LogFile={dir}/log;EventsFile={dir}/events;DiscoveryFolder={dir}/discovery;RegistryPath=Software\\VoiceConfTestsExe;"
                + "MachineName=TESTEXE;LinkBoxPort=28116;UpdateServiceHeartbeatAddress=udp://127.0.0.1:28117";
            settings = "<appSettings>" + string.Concat(settings.Split(';').Select(kv => kv.Split('=')).Select(kv => $"<add key=\"{kv[0]}\" value=\"{kv[1]}\"/>")) + "</appSettings>";
            string config = File.ReadAllText(Path.Combine(Bin, "MyVoiceConfTest.exe.config"));
            File.WriteAllText(Path.Combine(dir, "MyVoiceConfTest.exe.config"), config.Replace("<startup>", settings + "<startup>"));
            exeDir = dir;
        }
        string log = Path.Combine(exeDir, "log");
        long start = Length(log);
        ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(exeDir, "MyVoiceConfTest.exe") + "\" " + args)
        {
            UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
        };
        using (Process p = Process.Start(info))
        {
            p.OutputDataReceived += (s, e) => { };
            p.ErrorDataReceived += (s, e) => { };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            Stopwatch w = Stopwatch.StartNew();
            while (!p.HasExited && (until == null || !Tail(log, start).Contains(until)) && w.ElapsedMilliseconds < 30000)
                Thread.Sleep(100);
            exitCode = p.HasExited ? p.ExitCode : (int?)null;
            if (!p.HasExited)
                p.Kill();
            p.WaitForExit();
        }
        return Tail(log, start);
    }

    // Answers each modal dialog (Mono's message box and file dialog are forms too) while in use.
    public sealed class Dialogs : IDisposable
    {
        public readonly List<string> Seen = new List<string>();
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        public Dialogs(Action<Form> answer)
        {
            HashSet<Form> done = new HashSet<Form>();
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && done.Add(f)).ToList())
                {
                    Seen.Add(f.Text + "|" + f.GetType().GetField("msgbox_text", H.All)?.GetValue(f));
                    answer(f);
                }
            };
            timer.Start();
        }

        // Types the path into Mono's file dialog and opens it.
        public static void Open(Form f, string path)
        {
            H.Get<ComboBox>(H.Get<CommonDialog>(f, "owner"), "fileNameComboBox").Text = path;
            H.Click(f, "Open");
        }

        public void Dispose() => timer.Dispose();
    }

    // A station as Program starts it: the main window shown, and what both pipes send captured.
    public sealed class Station : IDisposable
    {
        public readonly VoiceConferenceForm F;
        public readonly MessagePipe FilePipe, LivePipe;
        readonly Dictionary<MessagePipe, string> sent = new Dictionary<MessagePipe, string>();

        public Station()
        {
            F = new VoiceConferenceForm();
            F.Show();
            H.Wait(() => H.Get<bool>(F, "shown"), "the Shown handler");
            FilePipe = H.Get<MessagePipe>(F, "filePipeServer");
            LivePipe = H.Get<MessagePipe>(F, "livePipeServer");
            foreach (MessagePipe p in new[] { FilePipe, LivePipe })
            {
                sent[p] = Path.GetTempFileName();
                List<MessagePipe.Client> clients = H.Get<List<MessagePipe.Client>>(p, "clients");
                lock (clients)
                    clients.Add(new MessagePipe.Client { stream = new FileStream(sent[p], FileMode.Create, FileAccess.Write, FileShare.ReadWrite) });
            }
        }

        public VoiceManager VM => F.vM;

        // A packet arriving on the pipe, raised from another thread as the pipe reader does.
        public void Send(PipeMessagePacket packet, MessagePipe pipe = null)
        {
            pipe = pipe ?? FilePipe;
            MessagePipe.MessageReceivedHandler d = H.Get<MessagePipe.MessageReceivedHandler>(pipe, "MessageReceived");
            Task t = Task.Run(() => d(pipe, null, packet));
            H.Wait(() => t.IsCompleted, "the packet " + packet.Id);
            t.Wait();
        }

        // What the pipe sent, a packet a line: "Id AckNackId Error Link Status Value".
        public string Said(MessagePipe pipe = null) => string.Join("\n", H.ReadPackets(sent[pipe ?? FilePipe])
            .Select(p => string.Join(" ", new[] { p.Id, p.AckNackId, p.Error, p.Link, p.Status, p.Value }.Where(x => !string.IsNullOrEmpty(x)))));

        public List<ChannelForm> Channels => F.MdiChildren.OfType<ChannelForm>().Where(c => !c.IsDisposed).ToList();

        public ChannelForm Channel(string name) => Channels.FirstOrDefault(c => c.m_ChannelName == name);

        // Clicks the buttons form's New channel button; the channel it opened, if any.
        public ChannelForm NewChannel()
        {
            List<ChannelForm> before = Channels;
            H.Get<Form>(F, "btnForm").Controls.OfType<Button>().Single().PerformClick();
            return Channels.Except(before).SingleOrDefault();
        }

        public void Menu(string item) => H.Get<ToolStripMenuItem>(F, item).PerformClick();

        public void Dispose()
        {
            if (!F.IsDisposed)
                F.Close();
            H.Wait(() => F.IsDisposed, "the window to close");
            // Closed windows stay subscribed to these (the program closes its window only to exit).
            H.Set(KeyboardListener.Instance, "s_KeyEventHandler", null);
            H.Set(ConfigManager.sGet(), "soundQualityChange", null);
            foreach (string path in sent.Values)
                File.Delete(path);
        }
    }
}
