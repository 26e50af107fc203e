namespace MyVoiceConfTest
{
    partial class DeviceConfigurationForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label inputLabel;
        private System.Windows.Forms.Label outputLabel;
        private System.Windows.Forms.Label audioRouteLabel;
        private System.Windows.Forms.Label panLabel;
        private System.Windows.Forms.ComboBox inputComboBox;
        private System.Windows.Forms.ComboBox outputComboBox;
        private System.Windows.Forms.ComboBox audioRouteComboBox;
        private System.Windows.Forms.ComboBox panComboBox;
        private System.Windows.Forms.CheckBox audioRouteCheckBox;
        private System.Windows.Forms.CheckBox virtualManikinCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceConfigurationForm));
            this.inputLabel = new System.Windows.Forms.Label();
            this.outputLabel = new System.Windows.Forms.Label();
            this.audioRouteLabel = new System.Windows.Forms.Label();
            this.panLabel = new System.Windows.Forms.Label();
            this.inputComboBox = new System.Windows.Forms.ComboBox();
            this.outputComboBox = new System.Windows.Forms.ComboBox();
            this.audioRouteComboBox = new System.Windows.Forms.ComboBox();
            this.panComboBox = new System.Windows.Forms.ComboBox();
            this.audioRouteCheckBox = new System.Windows.Forms.CheckBox();
            this.virtualManikinCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            resources.ApplyResources(this.inputLabel, "inputLabel");
            this.inputLabel.Name = "inputLabel";
            resources.ApplyResources(this.outputLabel, "outputLabel");
            this.outputLabel.Name = "outputLabel";
            resources.ApplyResources(this.audioRouteLabel, "audioRouteLabel");
            this.audioRouteLabel.Name = "audioRouteLabel";
            resources.ApplyResources(this.panLabel, "panLabel");
            this.panLabel.Name = "panLabel";
            resources.ApplyResources(this.inputComboBox, "inputComboBox");
            this.inputComboBox.Name = "inputComboBox";
            this.inputComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.outputComboBox, "outputComboBox");
            this.outputComboBox.Name = "outputComboBox";
            this.outputComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.audioRouteComboBox, "audioRouteComboBox");
            this.audioRouteComboBox.Name = "audioRouteComboBox";
            this.audioRouteComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.panComboBox, "panComboBox");
            this.panComboBox.Name = "panComboBox";
            this.panComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.audioRouteCheckBox, "audioRouteCheckBox");
            this.audioRouteCheckBox.Name = "audioRouteCheckBox";
            resources.ApplyResources(this.virtualManikinCheckBox, "virtualManikinCheckBox");
            this.virtualManikinCheckBox.Name = "virtualManikinCheckBox";
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // DeviceConfigurationForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.inputLabel);
            this.Controls.Add(this.outputLabel);
            this.Controls.Add(this.audioRouteLabel);
            this.Controls.Add(this.panLabel);
            this.Controls.Add(this.inputComboBox);
            this.Controls.Add(this.outputComboBox);
            this.Controls.Add(this.audioRouteComboBox);
            this.Controls.Add(this.panComboBox);
            this.Controls.Add(this.audioRouteCheckBox);
            this.Controls.Add(this.virtualManikinCheckBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeviceConfigurationForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
