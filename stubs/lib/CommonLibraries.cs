// Stand-in for the shared application libraries: config store, event hub client (events go to
// a local file instead of the remote hub) and the base form that reports control clicks.
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Laerdal.Events.Models.Enums;
using Lleap.Common.Configs.SharedConfigurations;
using Lleap.EventHub.Handler.Services.LleapEventHubHandler;

namespace Laerdal.Events.Models.Enums
{
    public enum LogLevel { Information, Warning, Error }

    public enum AppEndCause { UserExit, UnexpectedExit }
}

namespace Lleap.Common.Configs.SharedConfigurations
{
    public interface ITimeouts
    {
        int WebRequestTimeoutMs { get; }
    }
}

namespace Lleap.Common.Configs
{
    public class ConfigStore
    {
        private class Timeouts : ITimeouts
        {
            public int WebRequestTimeoutMs { get; } = int.TryParse(ConfigurationManager.AppSettings["WebRequestTimeoutMs"], out int ms) ? ms : 5000;
        }

        public ConfigStore()
        {
        }

        /// <summary>The sources are not used: settings come from the app's config file.</summary>
        public ConfigStore(object configSource, object logger)
        {
        }

        public T Build<T>() where T : class
        {
            if (typeof(T) == typeof(ITimeouts))
                return (T)(object)new Timeouts();
            throw new NotSupportedException(typeof(T).FullName);
        }
    }
}

namespace Lleap.Common.Services
{
    /// <summary>Program.cs imports this namespace but uses nothing from it.</summary>
    public static class ServicesNamespace
    {
    }
}

namespace Lleap.EventHub.Handler.Services.LleapEventHubHandler
{
    public class LleapEventHubHandlerService
    {
        public static string EventsFile = ConfigurationManager.AppSettings["EventsFile"] ?? Path.Combine(Path.GetTempPath(), "MyVoiceConfTest.events.log");

        private static readonly object sync = new object();
        private static LleapEventHubHandlerService instance;
        private readonly string application;

        private LleapEventHubHandlerService(Assembly assembly)
        {
            application = (assembly ?? Assembly.GetEntryAssembly())?.GetName().Name ?? "unknown";
        }

        /// <summary>The first call decides the application name written with each event.</summary>
        public static LleapEventHubHandlerService Instance(Assembly assembly = null)
        {
            lock (sync)
                return instance ?? (instance = new LleapEventHubHandlerService(assembly));
        }

        public Task SendGenericLogEventAsync(LogLevel level, string message, Exception exception)
        {
            return Write("GenericLog", level + " " + message + (exception == null ? "" : " (" + exception.GetType().FullName + ")"));
        }

        public Task SendApplicationSessionStartEventAsync()
        {
            return Write("ApplicationSessionStart", "");
        }

        public Task SendApplicationSessionEndEventAsync(AppEndCause cause)
        {
            return Write("ApplicationSessionEnd", cause.ToString());
        }

        public Task SendUsageEventAsync(string form, string control)
        {
            return Write("Usage", form + "." + control + " Click");
        }

        private Task Write(string eventName, string details)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t" + eventName + "\t" + details.Replace('\r', ' ').Replace('\n', ' ') + "\t" + application;
            lock (sync)
                File.AppendAllText(EventsFile, line + Environment.NewLine);
            return Task.CompletedTask;
        }
    }
}

namespace Lleap.Ui.Base.Bases.Forms
{
    public class LleapBaseForm : Form
    {
        private readonly LleapEventHubHandlerService service;

        public LleapBaseForm(LleapEventHubHandlerService service)
        {
            this.service = service;
        }

        /// <summary>
        /// Lets derived forms write LleapEventHubHandler.LleapEventHubHandlerService.Instance(...)
        /// with only Lleap.EventHub.Handler.Services imported (LleapEventHubHandler is a namespace).
        /// </summary>
        protected static class LleapEventHubHandler
        {
            public static class LleapEventHubHandlerService
            {
                public static global::Lleap.EventHub.Handler.Services.LleapEventHubHandler.LleapEventHubHandlerService Instance(Assembly assembly = null)
                {
                    return global::Lleap.EventHub.Handler.Services.LleapEventHubHandler.LleapEventHubHandlerService.Instance(assembly);
                }
            }
        }

        protected void GenericEventRegister(Control main, Control[] others)
        {
            main.Click += ReportClick;
            foreach (Control control in others)
                control.Click += ReportClick;
        }

        private void ReportClick(object sender, EventArgs e)
        {
            service.SendUsageEventAsync(Name, ((Control)sender).Name);
        }
    }
}
