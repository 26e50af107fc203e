/*
 * Lets the user pick or type a host name or address, resolves it to an IPv4 address on Connect,
 * and keeps a semicolon-separated history of entries in the configuration. The constructor fills
 * the combo from the stored string. Closing the dialog in any way runs the FormClosing handler,
 * which writes the history back with the current text first.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using Lleap.EventHub.Handler.Services.LleapEventHubHandler;

namespace MyVoiceConfTest
{
    public partial class ManualConnectDialog : Lleap.Ui.Base.Bases.Forms.LleapBaseForm 
    {
        public ManualConnectDialog() : base(LleapEventHubHandlerService.Instance())
        {
            InitializeComponent();
            LoadAddressCombo();

            base.GenericEventRegister(this.ConnectButton, new Control[]
            {
                this.cancelButton,
                this.IPAddressComboBox,
            });
        }
        
		private void LoadAddressCombo()
		{
			// The stored string ends with ';', so Split leaves an empty last entry in the list;
			// SaveAddressCombo skips empty entries.
			String[] addresses = VoiceConf.ConfigManager.sGet().ManualConnectAddresses.Split(';');
			IPAddressComboBox.Items.AddRange(addresses);
		}

		private void SaveAddressCombo()
		{
			var items = IPAddressComboBox.Text + ";";
			// Example: text "b" and items a, b give "b;a;". The text goes first, and duplicates
			// are found by matching with ';' on both sides. Items from index 11 on are not kept.
			for (int i = 0; i < IPAddressComboBox.Items.Count; i++)
            {
				if (i > 10)
					break;
				string item = (string) IPAddressComboBox.Items[i];
				if (!string.IsNullOrEmpty(item) && !(";" + items).Contains(";" + item + ";"))
					items = items + item + ";";
			}
			VoiceConf.ConfigManager.sGet().ManualConnectAddresses = items;
		}

		/// <summary>
		/// Returns the first IPv4 address DNS gives for the name; if there is none, or the lookup
		/// throws, the input comes back unchanged.
		/// </summary>
		private string ResolveHostName(string name)
		{
			string ret = name;
			try
			{
				// retrieve all ip addresses for given hostname
				IPAddress[] addresslist = Dns.GetHostAddresses(name);
				foreach (IPAddress ipaddress in addresslist)
				{
					// only return Internet ipv4 address and no ipv6 address
					if (ipaddress.AddressFamily == AddressFamily.InterNetwork)
					{
						ret = ipaddress.ToString();
						break;
					}
				}
			}
			catch (Exception)
			{
			}
			return ret;
		}

		public string ResultHost { get; private set; }
        public string ResultIP { get; private set; }

		private void ConnectButton_Click(object sender, EventArgs e)
		{			
			string address = IPAddressComboBox.Text;
			// ResultHost keeps the raw text and ResultIP the resolved form.
			ResultHost = address;
			ResultIP = ResolveHostName(address);
			DialogResult = DialogResult.OK;
			Close();
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void IPAddressComboBox_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				ConnectButton_Click(sender, null);
			}
		}

		private void ManualConnectDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			SaveAddressCombo();
		}

		public string getCurrentIPAddress()
        {
			return ResolveHostName(IPAddressComboBox.Text);
		}
	}
}
