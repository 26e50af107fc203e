using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VoiceConfTypes;

namespace MyVoiceConfTest
{
    // Picker listing the stations a channel may add (name, type, IP); closing it only hides it.
    public partial class AddAttendeesForm : Form
    {
        public ChannelForm m_Callee;

        public AddAttendeesForm(VoiceConferenceForm mainForm)
        {
            InitializeComponent();
        }

        public void displayAttendees(Dictionary<string, ClientInfo> attendees)
        {
            attendeesListView.Items.Clear();
            foreach (KeyValuePair<string, ClientInfo> entry in attendees)
            {
                attendeesListView.Items.Add(new ListViewItem(new string[] { entry.Key, Convert.ToString(entry.Value.Type), Convert.ToString(entry.Value.IP) }));
            }
        }

        /// <summary>Removes the rows named by a key or a value of the dictionary, in any case.</summary>
        public void excludeFromList(Dictionary<string, string> names)
        {
            for (int i = attendeesListView.Items.Count - 1; i >= 0; i--)
            {
                string name = attendeesListView.Items[i].Text;
                if (names.Keys.Concat(names.Values).Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
                {
                    attendeesListView.Items.RemoveAt(i);
                }
            }
        }

        public void updateAttendees()
        {
            if (Visible && m_Callee != null)
            {
                m_Callee.updateAttendeesList();
            }
        }

        public void updateManikinAttendees()
        {
            if (Visible && m_Callee != null)
            {
                m_Callee.updateManikinAttendeesList();
            }
        }

        // Mono drops the column headers of a list filled while hidden; laying it out again when
        // shown brings them back.
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                attendeesListView.BeginUpdate();
                attendeesListView.EndUpdate();
            }
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            // Hidden first, so refreshes started by the adding leave the selection alone.
            Hide();
            if (m_Callee != null && attendeesListView.SelectedItems.Count > 0)
            {
                m_Callee.addAttendeeListView(attendeesListView.SelectedItems);
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void AddAttendeesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
