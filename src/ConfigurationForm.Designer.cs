namespace MyVoiceConfTest
{
    partial class ConfigurationForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label speakerLabel;
        private System.Windows.Forms.Label micLabel;
        private System.Windows.Forms.Label soundQualityLabel;
        private System.Windows.Forms.ComboBox soundQualityComboBox;
        private System.Windows.Forms.Label linkBoxSimulatorLabel;
        public System.Windows.Forms.TrackBar InstructorSpeakerVolumeTB;
        public System.Windows.Forms.TrackBar InstructorMicVolumeTB;
        public System.Windows.Forms.CheckBox InstructorSpeakerMuteCheckBox;
        public System.Windows.Forms.CheckBox InstructorMicMuteCheckBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
            this.speakerLabel = new System.Windows.Forms.Label();
            this.InstructorSpeakerVolumeTB = new System.Windows.Forms.TrackBar();
            this.InstructorSpeakerMuteCheckBox = new System.Windows.Forms.CheckBox();
            this.micLabel = new System.Windows.Forms.Label();
            this.InstructorMicVolumeTB = new System.Windows.Forms.TrackBar();
            this.InstructorMicMuteCheckBox = new System.Windows.Forms.CheckBox();
            this.soundQualityLabel = new System.Windows.Forms.Label();
            this.soundQualityComboBox = new System.Windows.Forms.ComboBox();
            this.linkBoxSimulatorLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.InstructorSpeakerVolumeTB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InstructorMicVolumeTB)).BeginInit();
            this.SuspendLayout();
            // 
            // speakerLabel
            // 
            resources.ApplyResources(this.speakerLabel, "speakerLabel");
            this.speakerLabel.Name = "speakerLabel";
            // 
            // InstructorSpeakerVolumeTB
            // 
            resources.ApplyResources(this.InstructorSpeakerVolumeTB, "InstructorSpeakerVolumeTB");
            this.InstructorSpeakerVolumeTB.Maximum = 100;
            this.InstructorSpeakerVolumeTB.Name = "InstructorSpeakerVolumeTB";
            this.InstructorSpeakerVolumeTB.Scroll += new System.EventHandler(this.InstructorSpeakerVolumeTB_Scroll);
            // 
            // InstructorSpeakerMuteCheckBox
            // 
            resources.ApplyResources(this.InstructorSpeakerMuteCheckBox, "InstructorSpeakerMuteCheckBox");
            this.InstructorSpeakerMuteCheckBox.Name = "InstructorSpeakerMuteCheckBox";
            this.InstructorSpeakerMuteCheckBox.CheckedChanged += new System.EventHandler(this.InstructorSpeakerMuteCheckBox_CheckedChanged);
            // 
            // micLabel
            // 
            resources.ApplyResources(this.micLabel, "micLabel");
            this.micLabel.Name = "micLabel";
            // 
            // InstructorMicVolumeTB
            // 
            resources.ApplyResources(this.InstructorMicVolumeTB, "InstructorMicVolumeTB");
            this.InstructorMicVolumeTB.Maximum = 100;
            this.InstructorMicVolumeTB.Name = "InstructorMicVolumeTB";
            this.InstructorMicVolumeTB.Scroll += new System.EventHandler(this.InstructorMicVolumeTB_Scroll);
            // 
            // InstructorMicMuteCheckBox
            // 
            resources.ApplyResources(this.InstructorMicMuteCheckBox, "InstructorMicMuteCheckBox");
            this.InstructorMicMuteCheckBox.Name = "InstructorMicMuteCheckBox";
            this.InstructorMicMuteCheckBox.CheckedChanged += new System.EventHandler(this.InstructorMicMuteCheckBox_CheckedChanged);
            // 
            // soundQualityLabel
            // 
            resources.ApplyResources(this.soundQualityLabel, "soundQualityLabel");
            this.soundQualityLabel.Name = "soundQualityLabel";
            // 
            // soundQualityComboBox
            // 
            this.soundQualityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.soundQualityComboBox.Items.AddRange(new object[] {
            resources.GetString("soundQualityComboBox.Items"),
            resources.GetString("soundQualityComboBox.Items1"),
            resources.GetString("soundQualityComboBox.Items2")});
            resources.ApplyResources(this.soundQualityComboBox, "soundQualityComboBox");
            this.soundQualityComboBox.Name = "soundQualityComboBox";
            this.soundQualityComboBox.SelectionChangeCommitted += new System.EventHandler(this.soundQualityComboBox_SelectionChangeCommitted);
            // 
            // linkBoxSimulatorLabel
            // 
            resources.ApplyResources(this.linkBoxSimulatorLabel, "linkBoxSimulatorLabel");
            this.linkBoxSimulatorLabel.Name = "linkBoxSimulatorLabel";
            this.linkBoxSimulatorLabel.Visible = false;
            // 
            // ConfigurationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.speakerLabel);
            this.Controls.Add(this.InstructorSpeakerVolumeTB);
            this.Controls.Add(this.InstructorSpeakerMuteCheckBox);
            this.Controls.Add(this.micLabel);
            this.Controls.Add(this.InstructorMicVolumeTB);
            this.Controls.Add(this.InstructorMicMuteCheckBox);
            this.Controls.Add(this.soundQualityLabel);
            this.Controls.Add(this.soundQualityComboBox);
            this.Controls.Add(this.linkBoxSimulatorLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationForm";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigurationForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.InstructorSpeakerVolumeTB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InstructorMicVolumeTB)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
