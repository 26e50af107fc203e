namespace MyVoiceConfTest
{
    using System.Windows.Forms;

    partial class ChangeAttendeeName
    {
        private System.ComponentModel.IContainer components;
        private Label changeAttendeeNameFormNameLabel;
        private Button changeAttendeeNameFormOKButton;
        private Button changeAttendeeNameFormCancelButton;

        public TextBox changeAttendeeNameFormNewAttendeeNameTextBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeAttendeeName));
            
            changeAttendeeNameFormNameLabel = new System.Windows.Forms.Label();
            changeAttendeeNameFormNewAttendeeNameTextBox = new System.Windows.Forms.TextBox();
            changeAttendeeNameFormOKButton = new System.Windows.Forms.Button();
            changeAttendeeNameFormCancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            
            resources.ApplyResources(this.changeAttendeeNameFormNameLabel, "changeAttendeeNameFormNameLabel");
            this.changeAttendeeNameFormNameLabel.Name = "changeAttendeeNameFormNameLabel";
            resources.ApplyResources(this.changeAttendeeNameFormNewAttendeeNameTextBox, "changeAttendeeNameFormNewAttendeeNameTextBox");
            this.changeAttendeeNameFormNewAttendeeNameTextBox.Name = "changeAttendeeNameFormNewAttendeeNameTextBox";
            this.changeAttendeeNameFormOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.changeAttendeeNameFormOKButton, "changeAttendeeNameFormOKButton");
            this.changeAttendeeNameFormOKButton.Name = "changeAttendeeNameFormOKButton";
            this.changeAttendeeNameFormOKButton.UseVisualStyleBackColor = true;
            this.changeAttendeeNameFormCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.changeAttendeeNameFormCancelButton, "changeAttendeeNameFormCancelButton");
            this.changeAttendeeNameFormCancelButton.Name = "changeAttendeeNameFormCancelButton";
            this.changeAttendeeNameFormCancelButton.UseVisualStyleBackColor = true;
            // 
            // ChangeAttendeeName
            // 
            this.AcceptButton = this.changeAttendeeNameFormOKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.changeAttendeeNameFormCancelButton;
            this.Controls.Add(this.changeAttendeeNameFormCancelButton);
            this.Controls.Add(this.changeAttendeeNameFormOKButton);
            this.Controls.Add(this.changeAttendeeNameFormNewAttendeeNameTextBox);
            this.Controls.Add(this.changeAttendeeNameFormNameLabel);
            this.Name = "ChangeAttendeeName";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
