namespace InstallLicense
{
    partial class ValidationPanel_Error
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidationPanel_Error));
            this.friendly_error_message = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btn_GetHelp = new System.Windows.Forms.Button();
            this.labelContactSupport = new System.Windows.Forms.LinkLabel();
            this.textErrorDetails = new System.Windows.Forms.TextBox();
            this.btn_CopyToClipboard = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // friendly_error_message
            // 
            resources.ApplyResources(this.friendly_error_message, "friendly_error_message");
            this.flowLayoutPanel1.SetFlowBreak(this.friendly_error_message, true);
            this.friendly_error_message.Name = "friendly_error_message";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanel1.Controls.Add(this.friendly_error_message);
            this.flowLayoutPanel1.Controls.Add(this.btn_GetHelp);
            this.flowLayoutPanel1.Controls.Add(this.labelContactSupport);
            this.flowLayoutPanel1.Controls.Add(this.textErrorDetails);
            this.flowLayoutPanel1.Controls.Add(this.btn_CopyToClipboard);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // btn_GetHelp
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.btn_GetHelp, true);
            resources.ApplyResources(this.btn_GetHelp, "btn_GetHelp");
            this.btn_GetHelp.Name = "btn_GetHelp";
            this.btn_GetHelp.UseVisualStyleBackColor = true;
            this.btn_GetHelp.Click += new System.EventHandler(this.btn_GetHelp_Click);
            // 
            // labelContactSupport
            // 
            resources.ApplyResources(this.labelContactSupport, "labelContactSupport");
            this.flowLayoutPanel1.SetFlowBreak(this.labelContactSupport, true);
            this.labelContactSupport.Name = "labelContactSupport";
            this.labelContactSupport.TabStop = true;
            this.labelContactSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelContactSupport_LinkClicked);
            // 
            // textErrorDetails
            // 
            resources.ApplyResources(this.textErrorDetails, "textErrorDetails");
            this.textErrorDetails.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanel1.SetFlowBreak(this.textErrorDetails, true);
            this.textErrorDetails.ForeColor = System.Drawing.Color.Gray;
            this.textErrorDetails.Name = "textErrorDetails";
            this.textErrorDetails.ReadOnly = true;
            // 
            // btn_CopyToClipboard
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.btn_CopyToClipboard, true);
            resources.ApplyResources(this.btn_CopyToClipboard, "btn_CopyToClipboard");
            this.btn_CopyToClipboard.Name = "btn_CopyToClipboard";
            this.btn_CopyToClipboard.UseVisualStyleBackColor = true;
            this.btn_CopyToClipboard.Click += new System.EventHandler(this.btn_CopyToClipboard_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // ValidationPanel_Error
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ValidationPanel_Error";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label friendly_error_message;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.LinkLabel labelContactSupport;
        private System.Windows.Forms.Button btn_GetHelp;
        private System.Windows.Forms.TextBox textErrorDetails;
        private System.Windows.Forms.Button btn_CopyToClipboard;
    }
}
