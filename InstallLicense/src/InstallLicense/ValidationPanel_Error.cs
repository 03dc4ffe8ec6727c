/*
 * Shows a failed-validation page in the license wizard: a short message first, then, after the
 * user asks for help, a read-only block of support details they can copy to the clipboard. Callers
 * report a failure through one of the SetError overloads, all of which end in the string-code
 * version; that version fills the details from state held on the wizard and its other panels, then
 * tells the wizard to show this panel instead of the completion panel.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using InstallLicense.Properties;
using SymeLix;
using Rhino.UI;

namespace InstallLicense
{
    public partial class ValidationPanel_Error : ValidationPanel_Base
    {
        public ValidationPanel_Error(ValidationWizard parentWizard)
            : base(parentWizard)
        {
            InitializeComponent();

            // Put panel title in correct z-order
            Controls.SetChildIndex(panel1, 0);

            // The wizard calls this delegate when the panel is displayed.
            PanelShown = new PanelShownHandler(ErrorPanelShown);

            // Any product other than the first case, including unknown values, gets the second
            // sidebar image.
            switch (this.Wizard.ProductToValidate)
            {
                case Product.Bongo2:
                    this.PanelSidebarImage = Resources.Sidebar_BongoValidationFailed;
                    break;
                case Product.Rhino5:
                default:
                    this.PanelSidebarImage = Resources.Sidebar_RhinoValidationFailed;
                    break;
            }



        }

        /// <summary>
        /// Writes one "name: value;" line ending in CRLF, and skips it entirely when the name is
        /// blank, the value is null, or its text is blank. For example, name "code" with value 42
        /// gives "code: 42;\r\n".
        /// </summary>
        private void AddDetails(ref StringBuilder sb, string name, object value)
        {
            if (string.IsNullOrWhiteSpace(name)) return;
            if (value == null) return;
            String str_value = value.ToString();
            if (string.IsNullOrWhiteSpace(str_value)) return;
            sb.Append(name).Append(": ").Append(str_value).Append(";").Append("\r\n");
        }

        public void SetError(string friendlyMessage, string instructions, ValidationReturnCodes error)
        {
            // The enum's numeric value becomes the code text, so a code of 7 appears as "code:
            // 7;".
            SetError(friendlyMessage, instructions, ((int)error).ToString());
        }

        public void SetError(string friendlyMessage, string instructions, string errorCode)
        {
            Rhino.UI.Localization.LocalizeForm(this);
            is_localized = true;

            friendly_error_message.Text = friendlyMessage;

            StringBuilder sb = new StringBuilder();

            string serialNumber = "";
            // Any failure reading the serial leaves it empty, so its line is left out of the
            // details.
            try
            {
                serialNumber = LicenseUtil.GetKeySerialNumber(Wizard.CdKey);
            }
            catch { }

            string upgradeSN = "";
            // Only an invalid upgrade key is swallowed here; any other exception from this block
            // reaches the caller.
            try
            {
                CDKey upgradeCdKey = new CDKey(Wizard.PanelEnterUpgradeKey.textUpgradeFromCdKey.Text);
                upgradeSN = upgradeCdKey.SerialNumber;
            }
            catch (InvalidCdKeyException) { }

            ValidationPanel_Registration1 reg1 = Wizard.PanelRegistration1 as ValidationPanel_Registration1;

            // The recipient line becomes the sales address only when the instructions mention it,
            // in any letter case; every other case, including null instructions, uses the support
            // address.
            if (!String.IsNullOrWhiteSpace(instructions) && instructions.ToLowerInvariant().Contains("sales@vendor.example"))
            {
                AddDetails(ref sb, "to", "sales@vendor.example");
            }
            else
            {
                AddDetails(ref sb, "to", "support@vendor.example");
            }

            AddDetails(ref sb, "message", friendlyMessage);
            AddDetails(ref sb, "code", errorCode);
            AddDetails(ref sb, "country", reg1.GetSelectedCountryId().ToString(CultureInfo.InvariantCulture));
            AddDetails(ref sb, "email", Wizard.m_email_address);
            AddDetails(ref sb, "phone", reg1.textPhone.Text);
            AddDetails(ref sb, "serial number", serialNumber);
            AddDetails(ref sb, "upgrade serial number", upgradeSN);
            AddDetails(ref sb, "validation code", Wizard.validation_code);

            // Any non-blank value for this setting counts as a manual validation.
            if (!String.IsNullOrWhiteSpace(ValidationWizard.GetSetting("ManualValidationInProgress")))
                AddDetails(ref sb, "manual validation", "true");

            textErrorDetails.Text = sb.ToString();

            // With null or empty instructions, the link keeps the text it already has.
            if (!String.IsNullOrEmpty(instructions))
            {
                labelContactSupport.Text = instructions;
            }

            // These flags switch the wizard's final page from the completion panel to this error
            // panel.
            Wizard.PanelComplete.ShouldDisplay = false;
            Wizard.PanelError.ShouldDisplay = true;
        }

        public void SetError(string message)
        {
            // Passes a null code, which reaches the string-code overload, so the details get no
            // "code" line.
            SetError(message, null);
        }

        public void SetError(string message, string errorCode)
        {
            SetError(message, null, errorCode);
        }

        public void SetError(string message, ValidationReturnCodes error)
        {
            SetError(message, null, error);
        }

        private void ErrorPanelShown()
        {
            Wizard.PanelValidateManually.ShouldDisplay = true;
            Wizard.PanelError.ShouldDisplay = true;
        }

        private void labelContactSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.vendor.example/support");
        }

        private void btn_GetHelp_Click(object sender, EventArgs e)
        {
            // Swaps the short message for the full details, and puts focus on the copy button.
            textErrorDetails.Visible = true;
            btn_GetHelp.Visible = false;
            btn_CopyToClipboard.Visible = true;
            labelContactSupport.Visible = true;
            friendly_error_message.Visible = false;
            btn_CopyToClipboard.Focus();
        }

        private void btn_CopyToClipboard_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(textErrorDetails.Text);
        }
    }
}
