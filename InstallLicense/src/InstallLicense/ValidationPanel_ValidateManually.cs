/*
 * Lets the user type a validation code by hand and hands it to the wizard. The constructor hooks
 * two delegates from the base panel. When the panel is shown, it asks the wizard for administrator
 * rights; if it gets them, it shows the wizard's CdKey. On Next, it checks that a code was
 * entered, passes it to Wizard.SaveValidationCode, and turns the return code into either the
 * complete panel or the error panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Rhino;

namespace InstallLicense
{
    public class ValidationPanel_ValidateManually : ValidationPanel_Base
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelValidateUrl;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labelCdKey;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textValidationCode;

        public ValidationPanel_ValidateManually(ValidationWizard parentWizard)
            : base(parentWizard)
        {
            InitializeComponent();
            // Both hooks are set only after InitializeComponent has run, so the controls they
            // touch already exist.
            NextButtonClicked = ValidateManually_NextButtonClicked;
            PanelShown = ValidateManually_PanelShown;
        }
        private void ValidateManually_PanelShown()
        {
            // If elevation fails, the error panel is shown and labelCdKey is left without its key
            // text.
            if (!Wizard.Elevate())
            {
                ShowError(Rhino.UI.Localization.LocalizeString("Unable to obtain Administrator Permissions. Please contact your system administrator for proper credentials.",62));
                return;
            }
            labelCdKey.Text = Wizard.CdKey;
        }

        /// <summary>
        /// A null or blank message leaves the error panel's current text unchanged, so the default
        /// case below shows whatever text that panel already holds. The back button text is reset
        /// every time.
        /// </summary>
        void ShowError(string msg)
        {
            if (!string.IsNullOrWhiteSpace(msg) )
                Wizard.PanelError.Text = msg;

            Wizard.PanelError.BackButtonText = "< Back";
            Wizard.ShowPanel(Wizard.PanelError);
        }

        /// <summary>
        /// Returns false on every path; moving to the next panel is done here through ShowPanel
        /// instead.
        /// </summary>
        private bool ValidateManually_NextButtonClicked()
        {
            // Only an empty box is rejected here; a code made only of spaces still goes to
            // SaveValidationCode.
            if( string.IsNullOrEmpty(textValidationCode.Text))
            {
                MessageBox.Show(Rhino.UI.Localization.LocalizeString("Please enter your validation code", 72));
                return false;
            }

            var rc = Wizard.SaveValidationCode(textValidationCode.Text);
            switch (rc)
            {
                case ValidationReturnCodes.Success:
                    Wizard.ShowPanel(Wizard.PanelComplete);
                    break;

                case ValidationReturnCodes.InvalidValidationCode:
                    ShowError(Rhino.UI.Localization.LocalizeString("The validation code you entered is incorrect.\r\n\r\nPlease try again.", 73));
                    break;

                // A code that is too new and one that is too old get the same expired message.
                case ValidationReturnCodes.ValidationCodeTooNew:
                case ValidationReturnCodes.ValidationCodeTooOld:
                    ShowError(Rhino.UI.Localization.LocalizeString("The validation code you entered has expired.", 98));
                    break;

                default:
                    ShowError(null);
                    break;
            }

            return false;
        }

        private void ValidationPanel_ValidateManually_Load(object sender, EventArgs e)
        {
           Rhino.UI.Localization.LocalizeForm(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and captions come from the resource file through ApplyResources. labelCdKey gets
        /// a border and an info background because its text is filled in only when the panel is
        /// shown.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ValidationPanel_ValidateManually));
            this.label1 = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.label9 = new Label();
            this.label2 = new Label();
            this.labelValidateUrl = new Label();
            this.label4 = new Label();
            this.label10 = new Label();
            this.label5 = new Label();
            this.labelCdKey = new Label();
            this.label7 = new Label();
            this.label11 = new Label();
            this.label8 = new Label();
            this.textValidationCode = new TextBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label9);
            this.flowLayoutPanel1.Controls.Add(this.label2);
            this.flowLayoutPanel1.Controls.Add(this.labelValidateUrl);
            this.flowLayoutPanel1.Controls.Add(this.label4);
            this.flowLayoutPanel1.Controls.Add(this.label10);
            this.flowLayoutPanel1.Controls.Add(this.label5);
            this.flowLayoutPanel1.Controls.Add(this.labelCdKey);
            this.flowLayoutPanel1.Controls.Add(this.label7);
            this.flowLayoutPanel1.Controls.Add(this.label11);
            this.flowLayoutPanel1.Controls.Add(this.label8);
            this.flowLayoutPanel1.Controls.Add(this.textValidationCode);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = Color.MediumBlue;
            this.label9.Name = "label9";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.flowLayoutPanel1.SetFlowBreak(this.label2, true);
            this.label2.Name = "label2";
            // 
            // labelValidateUrl
            // 
            resources.ApplyResources(this.labelValidateUrl, "labelValidateUrl");
            this.flowLayoutPanel1.SetFlowBreak(this.labelValidateUrl, true);
            this.labelValidateUrl.Name = "labelValidateUrl";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.flowLayoutPanel1.SetFlowBreak(this.label4, true);
            this.label4.Name = "label4";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = Color.MediumBlue;
            this.label10.Name = "label10";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.flowLayoutPanel1.SetFlowBreak(this.label5, true);
            this.label5.Name = "label5";
            // 
            // labelCdKey
            // 
            resources.ApplyResources(this.labelCdKey, "labelCdKey");
            this.labelCdKey.BackColor = SystemColors.Info;
            this.labelCdKey.BorderStyle = BorderStyle.FixedSingle;
            this.flowLayoutPanel1.SetFlowBreak(this.labelCdKey, true);
            this.labelCdKey.Name = "labelCdKey";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.flowLayoutPanel1.SetFlowBreak(this.label7, true);
            this.label7.Name = "label7";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = Color.MediumBlue;
            this.label11.Name = "label11";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.flowLayoutPanel1.SetFlowBreak(this.label8, true);
            this.label8.Name = "label8";
            // 
            // textValidationCode
            // 
            resources.ApplyResources(this.textValidationCode, "textValidationCode");
            this.textValidationCode.Name = "textValidationCode";
            // 
            // ValidationPanel_ValidateManually
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.label1);
            this.Name = "ValidationPanel_ValidateManually";
            this.Load += new EventHandler(this.ValidationPanel_ValidateManually_Load);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.flowLayoutPanel1, 0);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
