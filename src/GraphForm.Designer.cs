namespace MyVoiceConfTest
{
    partial class GraphForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer sampleTimer;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphForm));
            this.sampleTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // sampleTimer
            // 
            this.sampleTimer.Enabled = true;
            this.sampleTimer.Tick += new System.EventHandler(this.sampleTimer_Tick);
            // 
            // GraphForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.DoubleBuffered = true;
            this.Name = "GraphForm";
            this.ResizeRedraw = true;
            this.ShowIcon = false;
            this.ResumeLayout(false);
        }
    }
}
