// Stand-in for the documentation viewer that F1 help starts: shows the "doc=" it was given and
// appends "doc=<value>" to DocumentationViewer.log in the temp folder.
// "-register" writes its folder to the registry key the program reads, as an installer would.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DocumentationViewer
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (Array.IndexOf(args, "-register") >= 0)
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(typeof(Program).Assembly.Location));
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Laerdal Medical\Laerdal DOcumentation Viewer"))
                    key.SetValue("Path", folder);
                Console.WriteLine("Registered " + folder);
                return 0;
            }
            string doc = Array.Find(args, a => a.StartsWith("doc="))?.Substring(4) ?? "";
            File.AppendAllText(Path.Combine(Path.GetTempPath(), "DocumentationViewer.log"), "doc=" + doc + Environment.NewLine);
            Form form = new Form { Text = "Documentation viewer", ClientSize = new Size(360, 80) };
            form.Controls.Add(new Label { Text = "doc=" + doc, Location = new Point(12, 30), AutoSize = true });
            Application.Run(form);
            return 0;
        }
    }
}
