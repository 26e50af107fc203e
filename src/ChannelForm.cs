/*
 * Runs the window for one voice channel: it switches the channel on and off, opens and closes the
 * microphone, and lists the channel's attendees with online icons and volume percentages. Speak
 * requests come from the speak button, from a global hotkey through KeyboardListener, and, on
 * manikin-connected channels, from a named cross-process EventWaitHandle read by a background
 * thread; all of them end in speak() or noSpeak(), which share a static lock and push state into
 * VoiceManager and the main form. networkTrivialNameDictionary maps each shown name to a network
 * name, and every lookup from a list row to VoiceManager goes through it. turnOnChannel opens the
 * named event and turnOffChannel closes it, so the polling thread only sees it while the channel
 * is on. A UI timer started on Load refreshes the level meter every 20 ms, and Stop ends both the
 * timer and the polling thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.Threading;
using NetDataLib;
using VoiceConf;
using VoiceConfTypes;
using Lleap.EventHub.Handler.Services;
using Lleap.Ui.Base.Bases.Forms;

namespace MyVoiceConfTest
{
    public partial class ChannelForm : LleapBaseForm
    {
		public const int CHANNEL_STATUS_ON = 1;
		public const int CHANNEL_STATUS_OFF = 0;
		/// <summary>
		/// Icon resources that the constructor adds to m_ImageList; the order of those Add calls is
		/// what gives ImageIndex its meaning.
		/// </summary>
		private struct Icons
		{
			public static System.Drawing.Icon MANIKIN_ONLINE = global::MyVoiceConfTest.Properties.Resources.manikinOnline;
			public static System.Drawing.Icon MANIKIN_OFFLINE = global::MyVoiceConfTest.Properties.Resources.iconManikinOffline;
			public static System.Drawing.Icon INSTRUCTOR_ONLINE = global::MyVoiceConfTest.Properties.Resources.instructorOnline;
			public static System.Drawing.Icon INSTRUCTOR_OFFLINE = global::MyVoiceConfTest.Properties.Resources.instructorOffline;
		}
		/// <summary>
		/// These values must match the order of the Add calls in the constructor. turnOnChannel,
		/// turnOffChannel and updateLinkBoxConnectionStatuses tell a manikin row from an instructor
		/// row by checking whether its index is 2 or 3, then switch it within that pair.
		/// </summary>
		private enum ImageIndex
		{
			INSTRUCTOR_OFFLINE = 0,
			INSTRUCTOR_ONLINE = 1,
			MANIKIN_OFFLINE = 2,
			MANIKIN_ONLINE = 3,
		}

#region Exposed Members
		/// <summary>
		/// Passed as the channel key to every VoiceManager call, and appended to ON_OFF_PREFIX to
		/// name the cross-process event.
		/// </summary>
		public string m_ChannelName;
        public int channelNumber;
        /// <summary>
        /// True while the channel is on; speak() does nothing while it is false.
        /// </summary>
        public bool m_OnOffChecked = false;
        private ImageList m_ImageList = new ImageList();
		private bool m_IsConnectedToManikin = false;
        private bool m_IsSpeakMode = false;
		/// <summary>
		/// Set by Ctrl+hotkey: a press with this flag clear starts speaking, a press with it set
		/// stops.
		/// </summary>
		private bool m_HotKeyToggleSpeakPressed = false;
		/// <summary>
		/// Set by a plain hotkey press and cleared on key-up (push to talk); it also makes repeated
		/// key-down messages from a held key do nothing.
		/// </summary>
		private bool m_HotkeyWalkieTalkiePressed = false;
        /// <summary>
        /// While true, updateLinkBoxConnectionStatuses reports every manikin row even if its icon
        /// did not change; it is cleared once any manikin row is found in the statuses.
        /// </summary>
        public bool forceStatusCheck = true;
        public VoiceConferenceForm m_MainForm = null;
        /// <summary>
        /// The dictionary is seeded with the local trivial name before turnOnChannel can run,
        /// because turnOnChannel and turnOffChannel index it by that name and would throw
        /// KeyNotFoundException without the entry. m_MainForm is also set before that call, because
        /// turnOnChannel reads m_MainForm.vM.
        /// </summary>
        public ChannelForm(VoiceConferenceForm form, string name, int channelnumber, bool connectedToManikin, ChannelType channelType) : base(Lleap.EventHub.Handler.Services.LleapEventHubHandler.LleapEventHubHandlerService.Instance(null))
        {
            InitializeComponent();
            this.ChannelType = channelType;
			m_IsConnectedToManikin = connectedToManikin;
            CM = ConfigManager.sGet();

			// The comparer ignores case, but callers still lower-case the keys they store, and
			// lookups by network name compare values with explicit case rules.
			networkTrivialNameDictionary = new Dictionary<string,string>(StringComparer.OrdinalIgnoreCase);
            networkTrivialNameDictionary.Add(VoiceManager.sGet().localTrivialName.ToLower(), VoiceManager.sGet().getLocalMachineName());

			// The first size after layout is kept so ChannelForm_SizeChanged can put the form back
			// to it.
			channelFormOriginalSize = this.Size;

            m_ImageList.ColorDepth = ColorDepth.Depth24Bit;
            m_ImageList.Images.Add(Icons.INSTRUCTOR_OFFLINE);
            m_ImageList.Images.Add(Icons.INSTRUCTOR_ONLINE);
            m_ImageList.Images.Add(Icons.MANIKIN_OFFLINE);
            m_ImageList.Images.Add(Icons.MANIKIN_ONLINE);
			
            channelFormAttendeesListView.SmallImageList = m_ImageList;
            channelFormAttendeesListView.LargeImageList = m_ImageList;

            this.m_MainForm = form;
            m_ChannelName = name;
            this.channelNumber = channelnumber;

        	// Created before the MANIKIN branch below, because turnOnChannel hides this overlay.
        	inactiveOverlay = new InactiveOverlay(this);

			// Manikin channels cannot take new attendees, and they are switched on as soon as they
			// are built.
			if (channelType == ChannelType.MANIKIN )
            {
                channelFormAddAttendeesButton.Visible = false;
                channelFormAddManikinButton.Visible = false;
                // remove close button and window close option
                this.ControlBox = false;
                turnOnChannel();
            }

			if (channelType == ChannelType.WALKIETALKIE || channelType == ChannelType.AUDIO_ROUTING || channelType == ChannelType.DA || channelType == ChannelType.LINKBOX_G2 || channelType == ChannelType.TEAM_EVENT || channelType == ChannelType.VIRTUAL )
            {
                channelFormAddManikinButton.Visible = false;
            }

			// Only manikin-connected channels poll the named event. Starting from false means an
			// event that is already signalled when the thread first reads it makes the form start
			// speaking.
			if(m_IsConnectedToManikin)
			{
				lastManikinChannelOnOffState = false;
				speakOnOffThread = new Thread(speakOnOffEventUpdateGUIThread);
				speakOnOffThread.IsBackground = true; // needed to make sure it closes when the application is closed
				speakOnOffThread.Name = "SpeakOnOff";
				speakOnOffThread.Start();
			}

            // Every channel form gets every key event; each one acts only on its own m_Hotkey, and
            // closeForm sets that to 0.
            KeyboardListener.Instance.s_KeyEventHandler +=
                new EventHandler(hotKeyEventHandler);

			base.GenericEventRegister(this.channelFormSpeakOnOffButton,
                                      new Control[]
                {
                    this.channelFormAddAttendeesButton,
                    this.channelFormAddManikinButton,
                    this.channelFormAttendeesListView,
                    this.channelFormVolumeTrackBar,
                    this.channelFormVolumeMeter
                });
        }

		/// <summary>
		/// The finalizer runs on the finalizer thread. For DA channels it clears the second-gen
		/// linkbox sender flag, unless VoiceManager is already disposed, and then stops the timer
		/// and the polling thread.
		/// </summary>
		~ChannelForm()
		{
			if (this.ChannelType == ChannelType.DA && !VoiceManager.isDisposed())
			{
				VoiceManager.sGet().setSenderIsManikinWithSecondGenLinkbox(false);
			}
			Stop();
		}
#endregion

		public bool IAConnected
		{
			get { return m_IAConnected; }
			set { m_IAConnected = value; }
		}

		/// <summary>
		/// Set once in the constructor; it decides which buttons are shown and turns on the DA-only
		/// logic in updateShouldSendWhenNotSpeaking and updateLinkBoxConnectionStatuses.
		/// </summary>
		public ChannelType ChannelType { get; private set; }
#region class methods
        /// <summary>
        /// Polls the named event every 100 ms and turns each change of its state into speak or
        /// noSpeak on the UI thread. For example, if another process sets the event while the last
        /// state is false, speak is queued through BeginInvoke and the last state becomes true; a
        /// later reset queues noSpeak.
        /// </summary>
        private void speakOnOffEventUpdateGUIThread()
		{
			speakOnOffThreadRunning = true;
			// Starting from the last known state means no change is seen until the event has been
			// read at least once.
			bool state = lastManikinChannelOnOffState;
		
			while(speakOnOffThreadRunning)
			{
				bool valid = false;
				// turnOnChannel and turnOffChannel replace and close speakOnOffEvent under this
				// same lock, so the read below never uses a handle that is being closed. While the
				// channel is off, valid stays false and the state is not compared.
				lock (objectLock)
				{
					if(speakOnOffEvent != null)
					{
						valid = true;
						// WaitOne with a zero timeout only tests the state and does not block; the
						// event is manual-reset, so testing it does not clear it.
						state = speakOnOffEvent.WaitOne(0, false);
					}
				}
		
                lock (m_MainForm)
				{
					// BeginInvoke needs a created window handle, so the call is queued only when
					// the form exists and is not being disposed.
					bool valid_target = (!base.IsDisposed && !base.Disposing && base.Created);
					// The flag is checked again under the lock so that, once StopUpdate has
					// cleared it, no more calls are queued.
					if(speakOnOffThreadRunning)
					{
						if((valid) && (state != lastManikinChannelOnOffState))
						{
							// A change that this form caused itself, through KeyOrMouseSetSpeak,
							// is taken in without being acted on, so it does not echo back as a
							// second speak or noSpeak. The continue also skips the sleep, so the
							// next read happens at once.
							if(skipNextspeakOnOffEvent)
							{
								lastManikinChannelOnOffState = state;
								skipNextspeakOnOffEvent = false;
								continue;
							}

							if(state)
							{
								if (valid_target)
									this.BeginInvoke(new MethodInvoker(this.speak));
							}
							else
							{
								if (valid_target)
									this.BeginInvoke(new MethodInvoker(this.noSpeak));
							}

							// The state is stored even when the form could not take the call, so a
							// change seen while it had no handle is dropped, not tried again.
							lastManikinChannelOnOffState = state;
						}
					}
				}

				Thread.Sleep(100);
			}
		}

        /// <summary>
        /// Copies the channel's current level into the meter and caps it at the meter's Maximum,
        /// which is 100; a reading of 137 is shown as 100. Once VoiceManager is disposed, the timer
        /// and thread are stopped instead. Any exception is swallowed, so one bad tick does not
        /// escape the timer.
        /// </summary>
        private void volumeMeterTimer_Tick(Object sender, EventArgs e)
        {
            try
            {
                if (!VoiceManager.isDisposed())
                {
                    VoiceManager vM = VoiceManager.sGet();
                    if (vM != null)
                    {
                        int volume = (int)(vM.volumeMeter.GetVolume(m_ChannelName));
                        if (volume > this.channelFormVolumeMeter.Maximum)
                            volume = channelFormVolumeMeter.Maximum;
                        this.channelFormVolumeMeter.Value = volume;
                    }
                }
                else
                {
                    Stop();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The polling thread is stopped before the timer. This is called from the finalizer and
        /// from the timer tick once VoiceManager is gone.
        /// </summary>
        public void Stop()
        {
            StopUpdate();

            if (volumeMeterTimer != null)
            {
                volumeMeterTimer.Stop();
                volumeMeterTimer.Dispose();
            }
        }

		/// <summary>
		/// Clears the run flag and waits up to 3 seconds for the loop, which wakes every 100 ms, to
		/// see it. If the thread has not ended by then, it is reported and aborted. Nothing happens
		/// if the thread was never started.
		/// </summary>
		public void StopUpdate()
		{
			if(speakOnOffThreadRunning)
			{
				speakOnOffThreadRunning = false;
                // allow thread to exit gracefully
                if (speakOnOffThread != null && !speakOnOffThread.Join(3000))
                {
                    ClientWarningManager.get().reportError("ChannelForm.StopUpdate aborted speakonoff thread");
                    try
                    {
                        speakOnOffThread.Abort();
                    }
                    catch (Exception e)
                    {
                        ClientWarningManager.get().reportException(e,"ChannelForm.StopUpdate exception: ");          
                    }
                }
            }
		}
#endregion
#region Private Members
        /// <summary>
        /// Compared with the key code of every keyboard event; 0 until setHotkey is called, and set
        /// back to 0 by closeForm.
        /// </summary>
        private ushort m_Hotkey = 0;
		/// <summary>
		/// Used for the speak button and the form background while the microphone is open.
		/// </summary>
		private static Color HighlightColor = Color.LimeGreen;
        private ConfigManager CM;

        public void SetToolTip(Control ctl, string caption)
        {
            m_ToolTip.SetToolTip(ctl, caption);
        }

        public void setHotkey(ushort hk)
        {
            m_Hotkey = hk;
        }

		/// <summary>
		/// Two hotkey modes. Ctrl+hotkey toggles: the first press turns the channel on and speaks,
		/// the next press stops. The hotkey alone is push to talk: key-down starts, key-up stops.
		/// Key-up only ends push to talk, so a toggled session goes on after the key is released.
		/// </summary>
		private void hotKeyEventHandler(Object sender, EventArgs e)
        {
			const int WM_KEYDOWN = 0x100;
			const int WM_KEYUP = 0x101;

			KeyboardListener.UniversalKeyEventArgs args = (KeyboardListener.UniversalKeyEventArgs)e;

			if(args.m_Msg == WM_KEYDOWN)
			{
				// Exact equality, so Ctrl+Shift+hotkey falls into the push-to-talk branch.
				if(ModifierKeys == Keys.Control)
				{
					if (args.m_Key == m_Hotkey)
					{
						if(m_HotKeyToggleSpeakPressed)
						{
							m_HotKeyToggleSpeakPressed = false;
							KeyOrMouseSetSpeak(false);
						}
						else
						{
							m_HotKeyToggleSpeakPressed = true;
							// The channel is turned on first, because speak() does nothing while
							// m_OnOffChecked is false.
							turnOnChannel();
							KeyOrMouseSetSpeak(true);
						}
					}
				}
				else
				{
					if (args.m_Key == m_Hotkey)
					{
						if(!m_HotkeyWalkieTalkiePressed)
						{
							m_HotkeyWalkieTalkiePressed = true;
							turnOnChannel();
							KeyOrMouseSetSpeak(true);
						}
					}
				}
			}
			else if(args.m_Msg == WM_KEYUP)
			{
				if(args.m_Key == m_Hotkey)
				{
					if(m_HotkeyWalkieTalkiePressed)
					{
						m_HotkeyWalkieTalkiePressed = false;
						KeyOrMouseSetSpeak(false);
					}
				}
			}
        }

        /// <summary>
        /// The skip flag is set before the state changes, so the polling thread ignores the event
        /// change that speak or noSpeak is about to make.
        /// </summary>
        private void KeyOrMouseSetSpeak(bool enable)
        {
            skipNextspeakOnOffEvent = true;
            if (enable)
            {
                speak();
            }
            else
            {
                noSpeak();
            }
        }

		public string getChannelName()
		{
			return m_ChannelName;
		}

		/// <summary>
		/// Toggles on the form's current speak state, not the button's look.
		/// </summary>
		private void speakPictureBox_Click(Object sender , EventArgs e)
		{
            if (m_IsSpeakMode)
                KeyOrMouseSetSpeak(false);
            else
                KeyOrMouseSetSpeak(true);
		}

        /// <summary>
        /// Acts only when the requested state differs from the current one, so repeating a call
        /// does nothing.
        /// </summary>
        public void enableSpeak(bool on)
        {
            if (m_IsSpeakMode && on == false)
            {
                KeyOrMouseSetSpeak(false);
            }
            else if (m_IsSpeakMode == false && on == true)
            {
                KeyOrMouseSetSpeak(true);
            }
        }

        /// <summary>
        /// Sets each manikin attendee on this channel to volume 0 when muted or 1 when not, then
        /// refreshes the volume column.
        /// </summary>
        public void setMuteManikin(bool mute)
        {
            VoiceManager myrecorder = VoiceManager.sGet();
            foreach (Attendee att in myrecorder.getManikinAttendeeList(m_ChannelName))
            {
                myrecorder.SetAttendeeVolume(att.getName(), (float)(mute == true ? 0 : 1));
            }
            AttendeeVolumeUpdated();
        }

        /// <summary>
        /// Static, so it is shared by every channel form: the speak and noSpeak calls of different
        /// channels never overlap. C# locks are re-entrant, so a nested call on the same thread
        /// does not block.
        /// </summary>
        private static Object speakLock = new Object();

        /// <summary>
        /// Only acts while speaking. It stops recording, unchecks the configuration form's
        /// instructor mute box, unmutes all, restores the colors, clears both hotkey flags so the
        /// next press starts again, resets the shared speak event and this channel's named event,
        /// and then tells the main form that the microphone is closed.
        /// </summary>
        public void noSpeak()
        {
            lock (speakLock)
            {
                // check if we are disposing, or voice manager is disposed, or my form is disposed
                VoiceManager myrecorder = m_MainForm.vM;
                if (myrecorder == null || VoiceManager.isDisposed())
                    return;

                if (m_IsSpeakMode)
                {
                    myrecorder.stopRecording(true, false, false);
					m_MainForm.configForm.InstructorSpeakerMuteCheckBox.Checked = false;
					myrecorder.unMuteAll();
                    channelFormSpeakOnOffButton.BackColor = System.Drawing.SystemColors.Control;
                    this.BackColor = System.Drawing.SystemColors.WindowFrame;
                    m_IsSpeakMode = false;
                    m_HotKeyToggleSpeakPressed = false;
					m_HotkeyWalkieTalkiePressed = false;
					VoiceConf.VoiceManager.sGet().speakEvent.Reset();
					
					// Signal IO-VoiceApp that Instructor channel using speak on/off should be deactivated/false
					if(m_IsConnectedToManikin)
					{
						speakOnOffEvent.Reset();
					}
					
					if (m_MainForm != null)
					{
						m_MainForm.OnChannelMicOpenChanged(m_ChannelName, false);
					}
                }
            }
        }

        /// <summary>
        /// Only acts when the channel is on and not yet speaking. If another channel holds the
        /// active slot, the main form is first asked to turn off speak mode; this channel then
        /// becomes the active one, and recording starts with the current wav and remote recording
        /// flags passed back unchanged.
        /// </summary>
        public void speak()
        {
            lock (speakLock)
            {
                // check if we are disposing, or voice manager is disposed, or my form is disposed

                VoiceManager myrecorder = m_MainForm.vM;
                if (myrecorder == null || VoiceManager.isDisposed())
                    return;


                if (m_IsSpeakMode == false && m_OnOffChecked == true)
                {
                    // Stop speaking on other channels.
                    string activeChan = myrecorder.getActiveChannel();
                    // Both empty and null mean no channel is active, and a match with this channel
                    // needs no switch.
                    if( ( activeChan != "" ) && ( activeChan != null ) && ( activeChan != m_ChannelName ) )
                    {
                        m_MainForm.turnOffChannelSpeakMode( true );
                    }

                    myrecorder.setActiveChannel(m_ChannelName);
                    myrecorder.setCurrentChannelType(ChannelType);
                    myrecorder.startRecording(true, myrecorder.RecordingStatus.IsRecordingFromWav, myrecorder.RecordingStatus.IsRecordingFromRemote);
                    channelFormSpeakOnOffButton.BackColor = HighlightColor;
                    channelFormAddAttendeesButton.BackColor = SystemColors.Control;
                    this.BackColor = HighlightColor;
                    m_IsSpeakMode = true;

					// Signal IO-VoiceApp that Instructor channel using speak on/off should be activated/true
                    VoiceManager.sGet().speakEvent.Set();
					if(m_IsConnectedToManikin)
					{
						speakOnOffEvent.Set();
					}

					if (m_MainForm != null)
					{
						m_MainForm.OnChannelMicOpenChanged(m_ChannelName, true);
					}
                }
            }
        }

        //Add attendees to list
        private void addAttendeesbutton_Click(object sender, EventArgs e)
        {
            updateAttendeesList();
            this.m_MainForm.attendeesForm.Show();
        }

        /// <summary>
        /// Sets m_Callee so the attendees form knows which channel it is filling, then hides every
        /// name already in this channel's dictionary, which includes the local machine.
        /// </summary>
        public void updateAttendeesList()
        {
            Dictionary<string, ClientInfo> instructorDictionary = VoiceManager.sGet().getAliveInstructors();
            m_MainForm.attendeesForm.m_Callee = this;
            m_MainForm.attendeesForm.displayAttendees(instructorDictionary);
            m_MainForm.attendeesForm.excludeFromList(this.networkTrivialNameDictionary);
        }

        private void channelFormAddManikinButton_Click(object sender, EventArgs e)
        {
            updateManikinAttendeesList();
        }

        /// <summary>
        /// Merges the alive instructor lists into one case-insensitive dictionary and adds a type
        /// suffix to each key, so addAttendeeListView can later tell from the name which kind of
        /// channel to create. A key that appears twice makes Add throw; the error is reported and
        /// the form is not shown.
        /// </summary>
        public void updateManikinAttendeesList()
        {
            Dictionary<string, ClientInfo> instructorARManikinDictionary = VoiceManager.sGet().getAliveARInstructors();
            Dictionary<string, ClientInfo> instructorVirtualDictionary = VoiceManager.sGet().getAliveVirtualManikinInstructors();
            Dictionary<string, ClientInfo> instructorRemoteLinkBoxDictionary = VoiceManager.sGet().getAliveRemoteLinkBoxInstructors();
            Dictionary<string, ClientInfo> combinedDictionary = new Dictionary<string, ClientInfo>(StringComparer.OrdinalIgnoreCase);
            try
            {
                foreach (KeyValuePair<string, ClientInfo> entry in instructorARManikinDictionary)
                    combinedDictionary.Add(entry.Key + ConfigManager.manikinChWithFirstGenLinkboxString, entry.Value);
                foreach (KeyValuePair<string, ClientInfo> entry in instructorVirtualDictionary)
                    combinedDictionary.Add(entry.Key + ConfigManager.manikinChWithVirtualString, entry.Value);
                foreach (KeyValuePair<string, ClientInfo> entry in instructorRemoteLinkBoxDictionary)
                    combinedDictionary.Add(entry.Key + ConfigManager.manikinChWithSecondGenLinkboxString, entry.Value);
                // With manual connect, alive manikins are listed under their plain names, with no
                // suffix.
                if (ConfigManager.manualManikinConnect)
                {
                    //get manikin names
                    foreach (KeyValuePair<string, ClientInfo> entry in VoiceManager.sGet().getAliveManikins())
                        combinedDictionary.Add(entry.Key, entry.Value);
                }
                m_MainForm.manikinAttendeesForm.m_Callee = this;
                m_MainForm.manikinAttendeesForm.displayAttendees(combinedDictionary);
                m_MainForm.manikinAttendeesForm.excludeFromList(this.networkTrivialNameDictionary);
                this.m_MainForm.manikinAttendeesForm.Show();
            }
            catch (Exception exc)
            {
                ClientWarningManager.get().reportException(exc,"addAttendeesbutton_Click Error: ");
            }
        }

        /// <summary>
        /// Handles the rows chosen in an attendees form. A name that carries one of the manikin
        /// suffixes, or a manual-connect manikin row, opens a new channel of the matching type, and
        /// the method returns without looking at any more rows. Any other row is added to this
        /// channel if not already listed, registered with VoiceManager, mapped in the dictionary,
        /// and then connected; the connection is requested even for rows already listed.
        /// </summary>
        public void addAttendeeListView(ListView.SelectedListViewItemCollection attendees)
        {
            bool identifiedAttendee = false;
            foreach (ListViewItem item in attendees)
            {
				// Check if the attendee contains any of the manikin specific tags,
				// if there is a match create a new 'special' channel and return
                if (item.SubItems[0].Text.ToLower().Contains(ConfigManager.manikinChWithFirstGenLinkboxString.ToLower()))
                {
					// The name is lower-cased, the lower-cased suffix is removed, and the prefix
					// is put in front with a space. For example, "Sim1" followed by the suffix
					// becomes the prefix, a space and "sim1".
					string theChannelName = ConfigManager.audioRoutingChannelNamePrefix + " " + item.SubItems[0].Text.ToLower().Replace(ConfigManager.manikinChWithFirstGenLinkboxString.ToLower(), string.Empty);
                    this.m_MainForm.createChannelWindow(ChannelType.AUDIO_ROUTING, theChannelName, null, true, true);
                    return;
                }
                else if (item.SubItems[0].Text.ToLower().Contains(ConfigManager.manikinChWithSecondGenLinkboxString.ToLower()))
                {
					string theChannelName = ConfigManager.linkBoxG2ChannelNamePrefix + " " + item.SubItems[0].Text.ToLower().Replace(ConfigManager.manikinChWithSecondGenLinkboxString.ToLowerInvariant(), string.Empty);
					this.m_MainForm.createChannelWindow(ChannelType.LINKBOX_G2, theChannelName, null, true, true);
                    return;
                }
                else if (item.SubItems[0].Text.ToLower().Contains(ConfigManager.manikinChWithVirtualString.ToLower()))
                {
					string theChannelName = ConfigManager.virtualChannelNamePrefix + " " + item.SubItems[0].Text.ToLower().Replace(ConfigManager.manikinChWithVirtualString.ToLower(), string.Empty);
					this.m_MainForm.createChannelWindow(ChannelType.VIRTUAL, theChannelName, null, true, true);
                    return;
                }
                else if (ConfigManager.manualManikinConnect)
                {
                    if (item.SubItems[1].Text == "Manikin")
                    {
                        m_MainForm.createChannelWindow(ChannelType.MANIKIN, item.Text, null, true, true);
                        return;
                    }
                }
                // Reset for each selected row, so one row's match does not carry over to the next.
                identifiedAttendee = false;
                foreach (ListViewItem itemBeingDisplayed in this.channelFormAttendeesListView.Items)
                {
                    // Listed items are matched through the dictionary from the trivial name they
                    // show to the network name, which is kept in lower case.
                    string itemsKey = itemBeingDisplayed.SubItems[0].Text;
                    string items_net = "";
                    if (itemsKey != null)
                        networkTrivialNameDictionary.TryGetValue(itemsKey.ToLower(), out items_net);
                    // Each listed row is turned back into its network name through the dictionary
                    // before it is compared with the selected name.
                    if (item.Text.Equals(items_net, StringComparison.OrdinalIgnoreCase))
                    {
                        identifiedAttendee = true;
                        break;
                    }
                }

                if (!identifiedAttendee)
                {
                    // Accepts both the literal "Manikin" and the translated resource text as the
                    // manikin type.
                    string type = (item.SubItems[1].Text == "Manikin" || item.SubItems[1].Text == Properties.Resources.Manikin) ? "Manikin" : "Instructor";
                    string[] s = { item.Text, "" };
                    // New rows start with image 0, the offline instructor icon, until
                    // setAttendeeListView rebuilds the list.
                    this.AddAttendeeListViewEntry(new ListViewItem(s, 0));
                    // Registered with on/off state 0, passing the third column of the selected
                    // row.
                    m_MainForm.vM.updateChannelAttendee(m_ChannelName, item.Text, 0, type, item.SubItems[2].Text, "ChannelForm.addAttendeeListView");

                    // An identity entry (network name to itself) is added only if no entry exists
                    // yet, so a name the user gave earlier is kept.
                    if (!this.networkTrivialNameDictionary.ContainsKey(item.Text.ToLower()))
                        this.networkTrivialNameDictionary.Add(item.Text.ToLower(), item.Text.ToLower());

                    dumpTrivialNames();
                }
                m_MainForm.vM.establishChannelConnection(this.m_ChannelName, item.Text);
            }
        }

        /// <summary>
		/// Sets all attendees
		/// </summary>
        /// <param name="attendeeList">A list of all atendees</param>
		public void setAttendeeListView(Dictionary<string, Attendee> attendeeList)
        {
            lock (staticObjectLock)
            {
                lock (attendeeList)
                {
                    channelFormAttendeesListView.Items.Clear();
                    foreach (KeyValuePair<string, Attendee> att in attendeeList)
                    {
                        string[] s = { "", "" };
                        Attendee localAtt = att.Value;
                        string attendeeKey = att.Key;
                        if (VoiceConf.VoiceManager.sGet().mAlteredAttendees.ContainsKey(attendeeKey))
                            attendeeKey = VoiceConf.VoiceManager.sGet().mAlteredAttendees[attendeeKey];

                        // True only for the local machine's own row on a VS2 manikin device; that
                        // row is shown under the local trivial name with an instructor icon.
                        bool isCurrentFormEmbeddedChannel = (attendeeKey == VoiceConf.VoiceManager.sGet().localMachineName && this.m_MainForm.vM.getDeviceConfiguration().IsVs2Manikin);

                        if (isCurrentFormEmbeddedChannel)
                            s[0] = VoiceConf.VoiceManager.sGet().localTrivialName;
                        else
                            s[0] = attendeeKey;
                        // A name given through the rename dialog (a trivial key of this network name) is shown instead.
                        foreach (KeyValuePair<string, string> entry in networkTrivialNameDictionary)
                            if (entry.Value.Equals(attendeeKey, StringComparison.OrdinalIgnoreCase) && !entry.Key.Equals(entry.Value, StringComparison.OrdinalIgnoreCase))
                                s[0] = entry.Key;

                        s[1] = "";
                        int imageListIndex;

                        // Manikin icons are used for the plain manikin type and the two linkbox
                        // types; the local embedded row always gets an instructor icon.
                        if (isCurrentFormEmbeddedChannel == false && (localAtt.getType().Equals("Manikin") || localAtt.getType().Equals(ConfigManager.manikinChWithFirstGenLinkboxString) || localAtt.getType().Equals(ConfigManager.manikinChWithSecondGenLinkboxString)))
                            imageListIndex = localAtt.isOnline() ? (int)ImageIndex.MANIKIN_ONLINE : (int)ImageIndex.MANIKIN_OFFLINE;
                        else
                            imageListIndex = localAtt.isOnline() ? (int)ImageIndex.INSTRUCTOR_ONLINE : (int)ImageIndex.INSTRUCTOR_OFFLINE;

                        AddAttendeeListViewEntry(new ListViewItem(s, imageListIndex));

                        // When the network name is already mapped under a name the user gave it,
                        // no identity entry is added, so the rename survives a rebuild.
                        if (!networkTrivialNameDictionary.ContainsValue(attendeeKey.ToLower()))
                            networkTrivialNameDictionary[attendeeKey.ToLower()] = attendeeKey.ToLower();
                    }
                    // Keys are collected first and removed after the loop, because a Dictionary
                    // cannot be changed while it is being enumerated. Entries whose network name
                    // is no longer in the attendee map are dropped, except the local machine's.
                    List<string> keysForRemoval = new List<string>();
                    foreach (KeyValuePair<string, string> entry in networkTrivialNameDictionary)
                    {
                        if (entry.Value != VoiceConf.VoiceManager.sGet().localMachineName.ToLower() && attendeeList.ContainsKey(entry.Value.ToLower()) == false)
                        {
                            keysForRemoval.Add(entry.Key);
                        }

                    }


                    foreach (string key in keysForRemoval)
                    {
                        if (networkTrivialNameDictionary.ContainsKey(key))
                            networkTrivialNameDictionary.Remove(key);
                    }
                }
            }

            updateShouldSendWhenNotSpeaking();
            this.AttendeeVolumeUpdated();
        }

        /// <summary>
        /// Rebuilds the list for a manikin channel: the channel name itself comes first with the
        /// online manikin icon, then each connected client with the online instructor icon; names
        /// already listed are skipped, ignoring case.
        /// </summary>
        public void setManikinAttendeeListView(ArrayList connectedClients)
        {
            string[] s = { "", "" };
            channelFormAttendeesListView.Items.Clear();

            if (!listViewContains(m_ChannelName))
            {
                s[0] = m_ChannelName;
                AddAttendeeListViewEntry(new ListViewItem(s, (int)ImageIndex.MANIKIN_ONLINE));
            }

            foreach (string localAtt in connectedClients)
            {
                if (!listViewContains(localAtt))
                {
                    s[0] = localAtt;
                    AddAttendeeListViewEntry(new ListViewItem(s, (int)ImageIndex.INSTRUCTOR_ONLINE));
                }

            }
        }

        /// <summary>
        /// Only the local trivial name, compared without case, is shown in bold.
        /// </summary>
        private void AddAttendeeListViewEntry(ListViewItem item)
        {
            if (item.Text.Equals(VoiceManager.sGet().localTrivialName, StringComparison.OrdinalIgnoreCase))
            {
                // show as bold
                Font boldFont = new Font(item.Font, FontStyle.Bold);
                item.Font = boldFont;
            }
            channelFormAttendeesListView.Items.Add(item);
        }

        /// <summary>
        /// For DA channels with more than two rows, VoiceManager is told to keep sending when not
        /// speaking; three rows turns it on. This method never turns it back off.
        /// </summary>
        public void updateShouldSendWhenNotSpeaking()
        {
            if (ChannelType == ChannelType.DA && channelFormAttendeesListView.Items.Count > 2)
            {
                m_MainForm.vM.setShouldSendWhenNotSpeaking(true);
            }
        }

        /// <summary>
        /// Compares only the first column, ignoring case.
        /// </summary>
        public bool listViewContains(string attendee)
        {
            foreach (ListViewItem item in channelFormAttendeesListView.Items)
            {
                if (item.SubItems[0].Text.Equals(attendee, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Matching rows are gathered during the scan and removed after it. Each name is also
        /// removed from VoiceManager and, by its lower-cased form, from the dictionary; Remove on a
        /// missing key just returns false.
        /// </summary>
        public void removeDisconnectedListViewAttendees(ArrayList disconnectedAttendees)
        {
            ArrayList removeList = new ArrayList();
            foreach (string attendee in disconnectedAttendees)
            {
                foreach (ListViewItem item in channelFormAttendeesListView.Items)
                {
                    if (item.SubItems[0].Text.Equals(attendee, StringComparison.OrdinalIgnoreCase))
                        removeList.Add(item);
                }
                m_MainForm.vM.removeChannelAttendee(m_ChannelName, attendee);
				networkTrivialNameDictionary.Remove(attendee.ToLower());
            }

            foreach (ListViewItem item in removeList)
            {
                channelFormAttendeesListView.Items.Remove(item);
            }
        }

        public void onOffpictureBox_Click(Object sender, EventArgs e)
        {
            if (m_OnOffChecked == false)
                turnOnChannel();
            else
                turnOffChannel();
        }

        /// <summary>
        /// Turns the channel off. noSpeak runs while the named event is still open so that it can
        /// reset it, and the event is closed only at the end. Other attendees are told the state is
        /// 0 under the name the dictionary maps the local trivial name to, and the local row's icon
        /// moves to the offline one of its pair.
        /// </summary>
        public void turnOffChannel()
        {
            // check if we are disposing, or voice manager is disposed, or my form is disposed
            VoiceManager myrecorder = m_MainForm.vM;
            if (myrecorder == null || VoiceManager.isDisposed())
                return;

            m_OnOffChecked = false;
            channelFormOnOffButtonPictureBox.Image = global::MyVoiceConfTest.Properties.Resources.button_OFF;
            noSpeak();
            channelFormSpeakOnOffButton.Enabled = false;

            // Adjust port that routes to the linker channels
            myrecorder.setChannelData(m_ChannelName, 0);

            // now notify the other attendees
			string value = networkTrivialNameDictionary[myrecorder.localTrivialName.ToLower()];
            // The local network name is looked up through the dictionary entry set in the
            // constructor.
            myrecorder.updateChannelAttendee(m_ChannelName, value, 0, myrecorder.myType, CM.getLocalIpAddress(), "ChannelForm.turnOffChannel()");

            foreach (ListViewItem item in channelFormAttendeesListView.Items)
            {
                if (item.Text.Equals(myrecorder.localTrivialName, StringComparison.OrdinalIgnoreCase))
                {
                    bool isManikinChannel = (item.ImageIndex == (int)ImageIndex.MANIKIN_ONLINE || item.ImageIndex == (int)ImageIndex.MANIKIN_OFFLINE);
                    item.ImageIndex = isManikinChannel ? (int)ImageIndex.MANIKIN_OFFLINE : (int)ImageIndex.INSTRUCTOR_OFFLINE;
                }
            }

			this.Opacity = 1;      // We need this to be fully visible so we can see it when we need to turn the checkbox on

			if(this.inactiveOverlay != null)
				this.inactiveOverlay.Show();

            // Signal IO-VoiceApp that Instructor channel OnOff-button should be deactivated/false
			// Dispose handle when not in use
			if(m_IsConnectedToManikin)
			{
				// Closed and set to null under objectLock, so the polling thread either reads the
				// event before this or sees null and stops comparing.
				lock(objectLock)
				{
					if (speakOnOffEvent != null)
					{
						speakOnOffEvent.Close();
						speakOnOffEvent = null;
					}
				}
			}
        }

        /// <summary>
        /// The block guarded by m_OnOffChecked runs only on the change from off to on. Hiding the
        /// overlay and making sure the named event exists run on every call, so calling this on a
        /// channel that is already on only does those two things.
        /// </summary>
        public void turnOnChannel()
        {
			// check if we are disposing, or voice manager is disposed, or my form is disposed
			VoiceManager myrecorder = m_MainForm.vM;
            if(myrecorder == null || VoiceManager.isDisposed())
				return;

			if (m_OnOffChecked == false)
            {
                m_OnOffChecked = true;
                channelFormSpeakOnOffButton.Enabled = true;
                channelFormOnOffButtonPictureBox.Image = global::MyVoiceConfTest.Properties.Resources.button_ON;

                // first notify the other attendees
				string value = networkTrivialNameDictionary[myrecorder.localTrivialName.ToLower()];
				// On the way on, attendees are notified before the channel data is set to 1;
				// turnOffChannel does these in the reverse order.
				myrecorder.updateChannelAttendee(m_ChannelName, value, 1, myrecorder.myType, CM.getLocalIpAddress(), "ChannelForm.turnOnChannel()");

                myrecorder.setChannelData(m_ChannelName, 1);

                foreach (ListViewItem item in channelFormAttendeesListView.Items)
                {
                    if (item.Text.Equals(myrecorder.localTrivialName, StringComparison.OrdinalIgnoreCase))
                    {
                        bool isManikinChannel = (item.ImageIndex == (int)ImageIndex.MANIKIN_ONLINE || item.ImageIndex == (int)ImageIndex.MANIKIN_OFFLINE);
                        item.ImageIndex = isManikinChannel ? (int)ImageIndex.MANIKIN_ONLINE : (int)ImageIndex.INSTRUCTOR_ONLINE;
                    }
                }
            }

			if(this.inactiveOverlay != null)
				this.inactiveOverlay.Hide();

			if(m_IsConnectedToManikin)
			{
				lock(objectLock)
				{
					if (speakOnOffEvent == null)
					{
						// Signal IO-VoiceApp that Instructor channel OnOff-button should be activated/true
						try
						{
							// Another process may already have created the event under this name;
							// otherwise a new manual-reset event is created unsignalled under the
							// same name, so either side can open it later.
							speakOnOffEvent = EventWaitHandle.OpenExisting(ON_OFF_PREFIX + m_ChannelName);
						}
						catch (WaitHandleCannotBeOpenedException)
						{
							speakOnOffEvent = new EventWaitHandle(false, EventResetMode.ManualReset, ON_OFF_PREFIX + m_ChannelName);
						}
					}
				}
			}
        }

        /// <summary>
        /// Only acts on DA channels. Each manikin row is mapped to its network name and counted as
        /// online only if statuses holds it as true. For example, with statuses {"sim1": true}, a
        /// row "sim1" with the offline icon changes to online and {"sim1": true} is returned, while
        /// a row missing from statuses becomes offline. Rows are returned only when their icon
        /// changed or forceStatusCheck is set; on any other channel type the result is empty.
        /// </summary>
        public Dictionary<string, bool> updateLinkBoxConnectionStatuses(Dictionary<string, bool> statuses)
        {
            bool found_instructor = false;
            //since the number of channels should be very limited, lookup should have complexity of O(n*m) where m is significantly smaller than n.
            Dictionary<string, bool> requireResetDigitalState = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            if (this.ChannelType == ChannelType.DA)
            {
                lock(channelFormAttendeesListView.Items)
                {
                    foreach (ListViewItem item in channelFormAttendeesListView.Items)
                    {
                        if (item.ImageIndex == (int)ImageIndex.MANIKIN_ONLINE || item.ImageIndex == (int)ImageIndex.MANIKIN_OFFLINE)
                        {
                            string net_name = item.Text;
                            // The lookup ignores case; a name with no entry is used as it is.
                            if (networkTrivialNameDictionary.ContainsKey(net_name))
                                net_name = networkTrivialNameDictionary[net_name];
                            bool result = statuses.ContainsKey(net_name);
                            if (result)
                            {
                                found_instructor = true;
                                result = statuses[net_name];
                            }
                            int newImageIndex = result ? (int)ImageIndex.MANIKIN_ONLINE : (int)ImageIndex.MANIKIN_OFFLINE;
                            if (item.ImageIndex != newImageIndex || forceStatusCheck)
                            {
                                item.ImageIndex = newImageIndex;
                                // this clients wants to know if the state of digital update line needs to be reset
                                requireResetDigitalState.Add(net_name, result);
                            }
                        }
                    }
                }

            }
            if (found_instructor)
            {
                forceStatusCheck = false;
            }
            return requireResetDigitalState;
        }

        /// <summary>
        /// The local machine's row is deselected as soon as it is selected, so it can never be
        /// acted on as a selected row.
        /// </summary>
        private void m_AttendeesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in channelFormAttendeesListView.SelectedItems)
            {
                if (item.Text.Equals(m_MainForm.vM.localTrivialName, StringComparison.OrdinalIgnoreCase))
                    item.Selected = false;
            }
        }

        /// <summary>
        /// Closes only after the user confirms in a translated OK/Cancel box.
        /// </summary>
        private void closePictureBox_Click(Object sender, EventArgs e)
        {
            if (MessageBox.Show(Translator.resTranslate("DisconnectWanted") + " " + m_ChannelName + " " + Translator.resTranslate("ChannelAsk"),
                                Translator.resTranslate("CloseChannel"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                closeForm();
            }
        }

        /// <summary>
        /// The main form drops the channel, its number is released, and the hotkey is cleared so
        /// this form stops reacting to the keyboard even though its handler stays subscribed.
        /// </summary>
        public void closeForm()
        {
            m_MainForm.removeChannel(m_ChannelName);
            VoiceManager.sGet().ReleaseChannelNumber(this.channelNumber);
            setHotkey(0);
        }

        /// <summary>
        /// Fixes the form to the size captured in the constructor; any resize is undone at once.
        /// </summary>
        private void ChannelForm_SizeChanged(object sender, EventArgs e)
        {
            if (this.Size != channelFormOriginalSize)
                this.Size = channelFormOriginalSize;
        }

        /// <summary>
        /// Maps the 0–100 slider to a 0.0–1.0 channel volume, so 75 becomes 0.75 and the tooltip
        /// shows "75%", then refreshes every attendee's percentage.
        /// </summary>
        private void volumeSlider_ValueChanged(object sender, EventArgs e)
        {
            VoiceManager.sGet().SetChannelVolume(m_ChannelName, this.channelFormVolumeTrackBar.Value / 100.0f);
            m_ToolTip.SetToolTip(channelFormVolumeTrackBar, this.channelFormVolumeTrackBar.Value.ToString() + "%");
            this.AttendeeVolumeUpdated();
        }

        /// <summary>
        /// A right-click on a row other than the local one opens a volume popup at the cursor. It
        /// passes the network name, the shown name and AttendeeVolumeUpdated as the callback, so
        /// the column updates when the volume changes.
        /// </summary>
        private void m_AttendeesListView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                VoiceManager vm = VoiceManager.sGet();
                ListViewItem clickedItem = this.channelFormAttendeesListView.GetItemAt(e.Location.X, e.Location.Y);
                if (clickedItem == null)
                    return;
                string attendeeName = clickedItem.Text;
                if (attendeeName == vm.localTrivialName)
                    return;

				string trivial = attendeeName;
				if(networkTrivialNameDictionary.ContainsKey(attendeeName))
					attendeeName = networkTrivialNameDictionary[attendeeName];

				VolumeSliderForm volForm = new VolumeSliderForm(attendeeName,trivial,AttendeeVolumeUpdated);
                volForm.Location = this.channelFormAttendeesListView.PointToScreen(new Point(e.Location.X, e.Location.Y));
                volForm.Popup(this);
            }
        }

        /// <summary>
        /// Each percentage is the attendee's volume times the channel slider value; for example,
        /// 0.5 × 80 gives "40%". The local row is skipped, and a failure on one row is swallowed so
        /// the remaining rows are still updated.
        /// </summary>
        protected void AttendeeVolumeUpdated()
        {

            VoiceManager vm = VoiceManager.sGet();
            foreach (ListViewItem item in channelFormAttendeesListView.Items)
            {
                try
                {
                    string attendeeName = item.Text;
                    if (attendeeName != vm.localTrivialName)
                    {
						if(networkTrivialNameDictionary.ContainsKey(attendeeName))
							attendeeName = networkTrivialNameDictionary[attendeeName];

						double volume = (double)vm.GetAttendeeVolume(attendeeName) * this.channelFormVolumeTrackBar.Value;
                        //adds missing sub items
                        for (int i = 2, l = item.SubItems.Count; l < i; l++)
                            item.SubItems.Add("");
                        item.SubItems[1].Text = string.Format("{0}%", (int)(volume));
                    }

                }
                catch { }
            }
        }

        private void nameLabel_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Renaming only changes the shown name: the row's text changes and the dictionary key
        /// moves from the old name to the new one, still pointing to the same network name. For
        /// example, renaming "pc7" to "Desk" removes the "pc7" key and adds "Desk" mapped to "pc7".
        /// </summary>
        private void m_AttendeesListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListViewItem selectedListViewItem = ((ListView)sender).FocusedItem;

            if (selectedListViewItem == null)
                return;

            if (selectedListViewItem.Text == VoiceManager.sGet().localTrivialName)
                return;

            ChangeAttendeeName changeAttendeeName = new ChangeAttendeeName();
            changeAttendeeName.changeAttendeeNameFormNewAttendeeNameTextBox.Text = selectedListViewItem.Text;

			string originalName = selectedListViewItem.Text;
			string networkName = selectedListViewItem.Text;
			if (networkTrivialNameDictionary.ContainsKey(selectedListViewItem.Text))
				networkName = networkTrivialNameDictionary[selectedListViewItem.Text];
            if (changeAttendeeName.ShowDialog() == DialogResult.OK)
            {
				// A name that another attendee goes by is refused: the row keeps its name.
				if (networkTrivialNameDictionary.TryGetValue(changeAttendeeName.changeAttendeeNameFormNewAttendeeNameTextBox.Text, out string otherNetworkName) && !otherNetworkName.Equals(networkName, StringComparison.OrdinalIgnoreCase))
					return;
                selectedListViewItem.Text = changeAttendeeName.changeAttendeeNameFormNewAttendeeNameTextBox.Text;

				if(networkTrivialNameDictionary.ContainsKey(originalName))
					networkTrivialNameDictionary.Remove(originalName);

				networkTrivialNameDictionary.Add(selectedListViewItem.Text, networkName);
            }
        }

        /// <summary>
        /// A WinForms timer raises Tick on the UI thread, so the meter can be set from the handler
        /// directly; 20 ms gives about 50 refreshes per second.
        /// </summary>
        private void ChannelForm_Load(object sender, EventArgs e)
        {
            volumeMeterTimer = new System.Windows.Forms.Timer();
            volumeMeterTimer.Tick += new EventHandler(volumeMeterTimer_Tick);
            volumeMeterTimer.Interval = 20;
            volumeMeterTimer.Start();
        }

		private void dumpTrivialNames()
		{
			foreach (KeyValuePair<string,string> kp in networkTrivialNameDictionary)
			{
			}
		}

		/// <summary>
		/// First compares name, ignoring case, with every network name in the dictionary. If none
		/// match, it resolves each network name through DNS and compares name with the text of
		/// every address returned. A DNS failure for one entry is reported and that entry is
		/// skipped.
		/// </summary>
		internal bool IsConnectedTo(string name)
		{
			foreach (string key in networkTrivialNameDictionary.Keys)
			{
				if (name.Equals(networkTrivialNameDictionary[key], StringComparison.OrdinalIgnoreCase))
					return true;
			}

			//if name then not connected so can do lots of extra checking
			foreach (string key in networkTrivialNameDictionary.Keys)
			{
				IPAddress[] ipAddresses = new IPAddress[] { };
				try
				{
					ipAddresses = Dns.GetHostAddresses(networkTrivialNameDictionary[key]);
				}
				catch (System.Net.Sockets.SocketException e)
				{
					NetDataLib.ClientWarningManager.get().reportException(e);
				}

				foreach (IPAddress remoteUdpSenderIP in ipAddresses)
				{
					if (name == remoteUdpSenderIP.ToString())
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Shown by turnOffChannel and hidden by turnOnChannel and Dispose.
		/// </summary>
		public InactiveOverlay inactiveOverlay;

		/// <summary>
		/// The channel name is appended to this to name the event shared between processes.
		/// </summary>
		private const string ON_OFF_PREFIX = "INSTRUCTORVOICEAPPLICATION_SPEAK_ON_OFF_EVENT_";

		/// <summary>
		/// Shared by all channel forms so that only one attendee list is rebuilt at a time.
		/// </summary>
		private static object staticObjectLock = new Object();
		/// <summary>
		/// Guards speakOnOffEvent between the polling thread and turnOnChannel and turnOffChannel.
		/// </summary>
		private object objectLock = new Object();
		public EventWaitHandle speakOnOffEvent = null;
		private Thread speakOnOffThread = null;
		private bool speakOnOffThreadRunning = false;
		/// <summary>
		/// The last event state that the polling thread acted on or skipped.
		/// </summary>
		private bool lastManikinChannelOnOffState;
		/// <summary>
		/// Maps a shown name (the key) to a network name (the value). An identity entry means the
		/// row has not been renamed.
		/// </summary>
		private Dictionary<string, string> networkTrivialNameDictionary = null;
		private Size channelFormOriginalSize;
		private System.Windows.Forms.Timer volumeMeterTimer;

		private bool m_IAConnected = false;
		/// <summary>
		/// Set by KeyOrMouseSetSpeak and cleared by the polling thread when it takes in the next
		/// change.
		/// </summary>
		private bool skipNextspeakOnOffEvent = false;
#endregion
    }
}
