namespace InstallLicense
{
	partial class ValidationWizard
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidationWizard));
			this.m_TitleText = new System.Windows.Forms.Label();
			this.m_BackButton = new System.Windows.Forms.Button();
			this.m_NextButton = new System.Windows.Forms.Button();
			this.m_panel = new System.Windows.Forms.UserControl();
			this.m_LinkLabel = new System.Windows.Forms.LinkLabel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_SidebarImage = new System.Windows.Forms.PictureBox();
			this.flowLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_SidebarImage)).BeginInit();
			this.SuspendLayout();
			// 
			// m_TitleText
			// 
			resources.ApplyResources(this.m_TitleText, "m_TitleText");
			this.m_TitleText.Name = "m_TitleText";
			// 
			// m_BackButton
			// 
			resources.ApplyResources(this.m_BackButton, "m_BackButton");
			this.m_BackButton.Name = "m_BackButton";
			this.m_BackButton.UseVisualStyleBackColor = true;
			this.m_BackButton.Click += new System.EventHandler(this.BackButtonClick);
			// 
			// m_NextButton
			// 
			resources.ApplyResources(this.m_NextButton, "m_NextButton");
			this.m_NextButton.Name = "m_NextButton";
			this.m_NextButton.UseVisualStyleBackColor = true;
			this.m_NextButton.Click += new System.EventHandler(this.NextButtonClick);
			// 
			// m_panel
			// 
			resources.ApplyResources(this.m_panel, "m_panel");
			this.m_panel.Name = "m_panel";
			// 
			// m_LinkLabel
			// 
			resources.ApplyResources(this.m_LinkLabel, "m_LinkLabel");
			this.m_LinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.m_LinkLabel.LinkColor = System.Drawing.Color.DarkBlue;
			this.m_LinkLabel.Name = "m_LinkLabel";
			this.m_LinkLabel.TabStop = true;
			this.m_LinkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.m_LinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelLinkClicked);
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.m_NextButton);
			this.flowLayoutPanel1.Controls.Add(this.m_BackButton);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.m_LinkLabel, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.Panel1Paint);
			// 
			// m_SidebarImage
			// 
			resources.ApplyResources(this.m_SidebarImage, "m_SidebarImage");
			this.m_SidebarImage.BackColor = System.Drawing.Color.White;
			this.m_SidebarImage.Image = global::InstallLicense.Properties.Resources.Sidebar_RhinoValidationPending;
			this.m_SidebarImage.Name = "m_SidebarImage";
			this.m_SidebarImage.TabStop = false;
			// 
			// ValidationWizard
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.m_panel);
			this.Controls.Add(this.m_TitleText);
			this.Controls.Add(this.m_SidebarImage);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ValidationWizard";
			this.TopMost = true;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ValidationWizardFormClosed);
			this.Load += new System.EventHandler(this.ValidationWizardLoad);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_SidebarImage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public System.Windows.Forms.PictureBox m_SidebarImage;
		private System.Windows.Forms.Label m_TitleText;
		private System.Windows.Forms.Button m_BackButton;
		private System.Windows.Forms.Button m_NextButton;
		private System.Windows.Forms.UserControl m_panel;
		private System.Windows.Forms.LinkLabel m_LinkLabel;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel panel1;
	}
}
