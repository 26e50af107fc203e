namespace MyVoiceConfTest
{
    partial class ChannelForm
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (inactiveOverlay != null)
            {
                inactiveOverlay.Hide();
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelForm));
            this.channelFormChannelMembersLabel = new System.Windows.Forms.Label();
            this.channelFormChannelLabel = new System.Windows.Forms.Label();
            this.channelFormAddAttendeesButton = new System.Windows.Forms.Button();
            this.m_ShortcutLabel = new System.Windows.Forms.Label();
            this.channelFormVolumeTrackBar = new System.Windows.Forms.TrackBar();
            this.m_NameLabel = new System.Windows.Forms.Label();
            this.channelFormOnOffButtonPictureBox = new System.Windows.Forms.PictureBox();
            this.channelFormCloseChannelButtonPictureBox = new System.Windows.Forms.PictureBox();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_NameEdit = new System.Windows.Forms.TextBox();
            this.channelFormAddManikinButton = new System.Windows.Forms.Button();
            this.channelFormVolumePictureBox = new System.Windows.Forms.PictureBox();
            this.channelFormHeadsetPictureBox = new System.Windows.Forms.PictureBox();
            this.channelFormMicrophonePictureBox = new System.Windows.Forms.PictureBox();
            this.channelFormBackgroundPanel = new System.Windows.Forms.Panel();
            this.channelFormSpeakOnOffButton = new System.Windows.Forms.Button();
            this.channelFormChannelNumberLabel = new System.Windows.Forms.Label();
            this.channelFormVolumeMeter = new ZalrevelUserControls.customProgressBar();
            this.channelFormAttendeesListView = new MyVoiceConfTest.ListViewDoubleBuffered();
            this.m_ColumnChannelName = new System.Windows.Forms.ColumnHeader();
            this.volumeColumn = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.channelFormVolumeTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelFormOnOffButtonPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelFormCloseChannelButtonPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelFormVolumePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelFormHeadsetPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelFormMicrophonePictureBox)).BeginInit();
            this.channelFormBackgroundPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // channelFormChannelMembersLabel
            // 
            resources.ApplyResources(this.channelFormChannelMembersLabel, "channelFormChannelMembersLabel");
            this.channelFormChannelMembersLabel.BackColor = System.Drawing.Color.Transparent;
            this.channelFormChannelMembersLabel.ForeColor = System.Drawing.Color.Black;
            this.channelFormChannelMembersLabel.Name = "channelFormChannelMembersLabel";
            // 
            // channelFormChannelLabel
            // 
            resources.ApplyResources(this.channelFormChannelLabel, "channelFormChannelLabel");
            this.channelFormChannelLabel.BackColor = System.Drawing.Color.Transparent;
            this.channelFormChannelLabel.ForeColor = System.Drawing.Color.Black;
            this.channelFormChannelLabel.Name = "channelFormChannelLabel";
            // 
            // channelFormAddAttendeesButton
            // 
            resources.ApplyResources(this.channelFormAddAttendeesButton, "channelFormAddAttendeesButton");
            this.channelFormAddAttendeesButton.Name = "channelFormAddAttendeesButton";
            this.m_ToolTip.SetToolTip(this.channelFormAddAttendeesButton, resources.GetString("channelFormAddAttendeesButton.ToolTip"));
            this.channelFormAddAttendeesButton.UseVisualStyleBackColor = true;
            this.channelFormAddAttendeesButton.Click += new System.EventHandler(this.addAttendeesbutton_Click);
            // 
            // m_ShortcutLabel
            // 
            this.m_ShortcutLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.m_ShortcutLabel, "m_ShortcutLabel");
            this.m_ShortcutLabel.ForeColor = System.Drawing.Color.Black;
            this.m_ShortcutLabel.Name = "m_ShortcutLabel";
            // 
            // channelFormVolumeTrackBar
            // 
            resources.ApplyResources(this.channelFormVolumeTrackBar, "channelFormVolumeTrackBar");
            this.channelFormVolumeTrackBar.BackColor = System.Drawing.Color.White;
            this.channelFormVolumeTrackBar.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.channelFormVolumeTrackBar.Maximum = 100;
            this.channelFormVolumeTrackBar.Name = "channelFormVolumeTrackBar";
            this.channelFormVolumeTrackBar.TickFrequency = 0;
            this.channelFormVolumeTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.channelFormVolumeTrackBar.Value = 100;
            this.channelFormVolumeTrackBar.ValueChanged += new System.EventHandler(this.volumeSlider_ValueChanged);
            // 
            // m_NameLabel
            // 
            this.m_NameLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_NameLabel.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.m_NameLabel, "m_NameLabel");
            this.m_NameLabel.ForeColor = System.Drawing.Color.Black;
            this.m_NameLabel.Name = "m_NameLabel";
            this.m_ToolTip.SetToolTip(this.m_NameLabel, resources.GetString("m_NameLabel.ToolTip"));
            this.m_NameLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nameLabel_MouseClick);
            // 
            // channelFormOnOffButtonPictureBox
            // 
            this.channelFormOnOffButtonPictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.channelFormOnOffButtonPictureBox, "channelFormOnOffButtonPictureBox");
            this.channelFormOnOffButtonPictureBox.Name = "channelFormOnOffButtonPictureBox";
            this.channelFormOnOffButtonPictureBox.TabStop = false;
            this.channelFormOnOffButtonPictureBox.Click += new System.EventHandler(this.onOffpictureBox_Click);
            // 
            // channelFormCloseChannelButtonPictureBox
            // 
            resources.ApplyResources(this.channelFormCloseChannelButtonPictureBox, "channelFormCloseChannelButtonPictureBox");
            this.channelFormCloseChannelButtonPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.channelFormCloseChannelButtonPictureBox.Name = "channelFormCloseChannelButtonPictureBox";
            this.channelFormCloseChannelButtonPictureBox.TabStop = false;
            this.channelFormCloseChannelButtonPictureBox.Click += new System.EventHandler(this.closePictureBox_Click);
            // 
            // m_NameEdit
            // 
            this.m_NameEdit.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.m_NameEdit, "m_NameEdit");
            this.m_NameEdit.Name = "m_NameEdit";
            this.m_ToolTip.SetToolTip(this.m_NameEdit, resources.GetString("m_NameEdit.ToolTip"));
            // 
            // channelFormAddManikinButton
            // 
            resources.ApplyResources(this.channelFormAddManikinButton, "channelFormAddManikinButton");
            this.channelFormAddManikinButton.Name = "channelFormAddManikinButton";
            this.m_ToolTip.SetToolTip(this.channelFormAddManikinButton, resources.GetString("channelFormAddManikinButton.ToolTip"));
            this.channelFormAddManikinButton.UseVisualStyleBackColor = true;
            this.channelFormAddManikinButton.Click += new System.EventHandler(this.channelFormAddManikinButton_Click);
            // 
            // channelFormVolumePictureBox
            // 
            this.channelFormVolumePictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.channelFormVolumePictureBox, "channelFormVolumePictureBox");
            this.channelFormVolumePictureBox.Name = "channelFormVolumePictureBox";
            this.channelFormVolumePictureBox.TabStop = false;
            // 
            // channelFormHeadsetPictureBox
            // 
            this.channelFormHeadsetPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.channelFormHeadsetPictureBox.BackgroundImage = global::MyVoiceConfTest.Properties.Resources.icon_headset;
            resources.ApplyResources(this.channelFormHeadsetPictureBox, "channelFormHeadsetPictureBox");
            this.channelFormHeadsetPictureBox.Name = "channelFormHeadsetPictureBox";
            this.channelFormHeadsetPictureBox.TabStop = false;
            // 
            // channelFormMicrophonePictureBox
            // 
            this.channelFormMicrophonePictureBox.BackgroundImage = global::MyVoiceConfTest.Properties.Resources.icon_mic;
            resources.ApplyResources(this.channelFormMicrophonePictureBox, "channelFormMicrophonePictureBox");
            this.channelFormMicrophonePictureBox.Name = "channelFormMicrophonePictureBox";
            this.channelFormMicrophonePictureBox.TabStop = false;
            // 
            // channelFormBackgroundPanel
            // 
            this.channelFormBackgroundPanel.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.channelFormBackgroundPanel, "channelFormBackgroundPanel");
            this.channelFormBackgroundPanel.Controls.Add(this.channelFormSpeakOnOffButton);
            this.channelFormBackgroundPanel.Controls.Add(this.channelFormAddManikinButton);
            this.channelFormBackgroundPanel.Controls.Add(this.channelFormChannelNumberLabel);
            this.channelFormBackgroundPanel.Controls.Add(this.channelFormVolumeMeter);
            this.channelFormBackgroundPanel.Controls.Add(this.channelFormMicrophonePictureBox);
            this.channelFormBackgroundPanel.Controls.Add(this.m_NameEdit);
            this.channelFormBackgroundPanel.Controls.Add(this.channelFormChannelMembersLabel);
            this.channelFormBackgroundPanel.Controls.Add(this.m_ShortcutLabel);
            this.channelFormBackgroundPanel.Controls.Add(this.channelFormAddAttendeesButton);
            this.channelFormBackgroundPanel.Controls.Add(this.channelFormAttendeesListView);
            this.channelFormBackgroundPanel.Controls.Add(this.channelFormHeadsetPictureBox);
            this.channelFormBackgroundPanel.Controls.Add(this.channelFormChannelLabel);
            this.channelFormBackgroundPanel.Controls.Add(this.channelFormVolumeTrackBar);
            this.channelFormBackgroundPanel.Controls.Add(this.m_NameLabel);
            this.channelFormBackgroundPanel.Controls.Add(this.channelFormVolumePictureBox);
            this.channelFormBackgroundPanel.Controls.Add(this.channelFormOnOffButtonPictureBox);
            this.channelFormBackgroundPanel.Controls.Add(this.channelFormCloseChannelButtonPictureBox);
            this.channelFormBackgroundPanel.Name = "channelFormBackgroundPanel";
            // 
            // channelFormSpeakOnOffButton
            // 
            this.channelFormSpeakOnOffButton.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.channelFormSpeakOnOffButton, "channelFormSpeakOnOffButton");
            this.channelFormSpeakOnOffButton.ForeColor = System.Drawing.Color.Black;
            this.channelFormSpeakOnOffButton.Name = "channelFormSpeakOnOffButton";
            this.channelFormSpeakOnOffButton.UseVisualStyleBackColor = false;
            this.channelFormSpeakOnOffButton.Click += new System.EventHandler(this.speakPictureBox_Click);
            // 
            // channelFormChannelNumberLabel
            // 
            resources.ApplyResources(this.channelFormChannelNumberLabel, "channelFormChannelNumberLabel");
            this.channelFormChannelNumberLabel.BackColor = System.Drawing.Color.Transparent;
            this.channelFormChannelNumberLabel.ForeColor = System.Drawing.Color.Black;
            this.channelFormChannelNumberLabel.Name = "channelFormChannelNumberLabel";
            // 
            // channelFormVolumeMeter
            // 
            this.channelFormVolumeMeter.BackColor = System.Drawing.Color.Black;
            this.channelFormVolumeMeter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.channelFormVolumeMeter.Enable = true;
            resources.ApplyResources(this.channelFormVolumeMeter, "channelFormVolumeMeter");
            this.channelFormVolumeMeter.Maximum = 100;
            this.channelFormVolumeMeter.Minimum = 0;
            this.channelFormVolumeMeter.Name = "channelFormVolumeMeter";
            this.channelFormVolumeMeter.Orientation = ZalrevelUserControls.customProgressBar.OrientationEnum.Vertical;
            this.channelFormVolumeMeter.progressBarLowerColor = System.Drawing.Color.Green;
            this.channelFormVolumeMeter.progressBarUpperColor = System.Drawing.Color.Lime;
            this.channelFormVolumeMeter.Value = 0;
            // 
            // channelFormAttendeesListView
            // 
            this.channelFormAttendeesListView.AutoArrange = false;
            this.channelFormAttendeesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_ColumnChannelName,
            this.volumeColumn});
            resources.ApplyResources(this.channelFormAttendeesListView, "channelFormAttendeesListView");
            this.channelFormAttendeesListView.ForeColor = System.Drawing.Color.Black;
            this.channelFormAttendeesListView.FullRowSelect = true;
            this.channelFormAttendeesListView.HideSelection = false;
            this.channelFormAttendeesListView.Name = "channelFormAttendeesListView";
            this.channelFormAttendeesListView.UseCompatibleStateImageBehavior = false;
            this.channelFormAttendeesListView.View = System.Windows.Forms.View.Details;
            this.channelFormAttendeesListView.SelectedIndexChanged += new System.EventHandler(this.m_AttendeesListView_SelectedIndexChanged);
            this.channelFormAttendeesListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.m_AttendeesListView_MouseClick);
            this.channelFormAttendeesListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.m_AttendeesListView_MouseDoubleClick);
            // 
            // m_ColumnChannelName
            // 
            resources.ApplyResources(this.m_ColumnChannelName, "m_ColumnChannelName");
            // 
            // volumeColumn
            // 
            resources.ApplyResources(this.volumeColumn, "volumeColumn");
            // 
            // ChannelForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.channelFormBackgroundPanel);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChannelForm";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.ChannelForm_Load);
            this.SizeChanged += new System.EventHandler(this.ChannelForm_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.channelFormVolumeTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelFormOnOffButtonPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelFormCloseChannelButtonPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelFormVolumePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelFormHeadsetPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.channelFormMicrophonePictureBox)).EndInit();
            this.channelFormBackgroundPanel.ResumeLayout(false);
            this.channelFormBackgroundPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        protected internal System.Windows.Forms.Label channelFormChannelMembersLabel;
        public System.Windows.Forms.Button channelFormAddAttendeesButton;
        public ListViewDoubleBuffered channelFormAttendeesListView;
        private System.Windows.Forms.ColumnHeader m_ColumnChannelName;
        public System.Windows.Forms.Label channelFormChannelLabel;
        public System.Windows.Forms.Label m_ShortcutLabel;
        private System.Windows.Forms.TrackBar channelFormVolumeTrackBar;
        public System.Windows.Forms.Label m_NameLabel;
        public System.Windows.Forms.PictureBox channelFormOnOffButtonPictureBox;
        public System.Windows.Forms.PictureBox channelFormCloseChannelButtonPictureBox;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private System.Windows.Forms.TextBox m_NameEdit;
        private System.Windows.Forms.PictureBox channelFormVolumePictureBox;
        private System.Windows.Forms.PictureBox channelFormHeadsetPictureBox;
        private System.Windows.Forms.PictureBox channelFormMicrophonePictureBox;
        protected internal System.Windows.Forms.Panel channelFormBackgroundPanel;
        private ZalrevelUserControls.customProgressBar channelFormVolumeMeter;
        public System.Windows.Forms.Label channelFormChannelNumberLabel;
        public System.Windows.Forms.Button channelFormAddManikinButton;
        public System.Windows.Forms.Button channelFormSpeakOnOffButton;
        private System.Windows.Forms.ColumnHeader volumeColumn;
    }
}
