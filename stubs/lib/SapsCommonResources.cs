// Stand-in for the SapsCommonResources library: picks the UI culture at start, and the About window.
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace SapsCommonResources
{
    public static class Translator
    {
        /// <summary>Start argument "culture=nb-NO", else the setting (e.g. "nb-NO"), else the current UI culture.</summary>
        public static string setCultureInfoFromStartArgs(string[] args, string setting)
        {
            string fromArgs = Array.Find(args ?? new string[0], a => a.StartsWith("culture=", StringComparison.OrdinalIgnoreCase));
            foreach (string name in new[] { fromArgs?.Substring(8), setting })
            {
                if (string.IsNullOrEmpty(name))
                    continue;
                try
                {
                    CultureInfo culture = new CultureInfo(name);
                    Thread.CurrentThread.CurrentUICulture = culture;
                    CultureInfo.DefaultThreadCurrentUICulture = culture;
                    break;
                }
                catch (ArgumentException)
                {
                    // not a known culture: try the next source
                }
            }
            return Thread.CurrentThread.CurrentUICulture.Name;
        }
    }

    public static class AboutView
    {
        public static void ShowWindow(string productName, string htmlPath)
        {
            using (Form form = new Form())
            {
                form.Text = "About " + productName;
                form.ClientSize = new Size(420, 110);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MaximizeBox = form.MinimizeBox = false;
                form.Controls.Add(new Label { Text = productName + "  " + UnifiedTools.AssemblyInfo.Version, Location = new Point(12, 12), AutoSize = true });
                form.Controls.Add(new TextBox { Text = htmlPath, ReadOnly = true, Location = new Point(12, 40), Width = 396 });
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(333, 75) };
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                form.ShowDialog();
            }
        }
    }
}
