namespace MyVoiceConfTest
{
    partial class ButtonsForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button newChannelButton;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtonsForm));
            this.newChannelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // newChannelButton
            // 
            resources.ApplyResources(this.newChannelButton, "newChannelButton");
            this.newChannelButton.Name = "newChannelButton";
            this.newChannelButton.BackColor = System.Drawing.SystemColors.Control;
            this.newChannelButton.Click += new System.EventHandler(this.newChannelButton_Click);
            // 
            // ButtonsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.newChannelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ButtonsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);
        }
    }
}
