namespace MyVoiceConfTest
{
    partial class statisticsForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox statisticsTextBox;
        private System.Windows.Forms.Timer refreshTimer;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(statisticsForm));
            this.statisticsTextBox = new System.Windows.Forms.TextBox();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // statisticsTextBox
            // 
            this.statisticsTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statisticsTextBox.Multiline = true;
            this.statisticsTextBox.Name = "statisticsTextBox";
            this.statisticsTextBox.ReadOnly = true;
            this.statisticsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // refreshTimer
            // 
            this.refreshTimer.Enabled = true;
            this.refreshTimer.Interval = 1000;
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
            // 
            // statisticsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.statisticsTextBox);
            this.Name = "statisticsForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
