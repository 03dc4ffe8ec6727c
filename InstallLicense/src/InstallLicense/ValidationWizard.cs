/*
 * Runs a license-validation wizard as a Windows form. The form shows one panel at a time from an
 * ordered list and moves between them by skipping panels whose ShouldDisplay is false. The steps
 * are: elevate to administrator, either in place or by relaunching the program, then ping the
 * validation servers on a BackgroundWorker, then collect an e-mail address, an optional upgrade
 * key and registration details, then POST them asynchronously. The returned validation code is
 * installed into the license, and can also be written to the license file. The panels, the shared
 * WebClient and the exit code all live in this one object. Registry values under the current user
 * carry settings between runs, and ExitCode reports how the wizard ended.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Management;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Globalization;
using System.Net;
using System.Linq;
using System.Reflection;
using Rhino;
using Rhino.UI;
using ZooCommon;

namespace InstallLicense
{
  public partial class ValidationWizard : Form
  {
    private const int ERROR_CANCELLED = 1223; // Windows constant for a cancelled UAC dialog.
    private const int ERROR_ACCESS_DISABLED_BY_POLICY = 1260; // Group policy did not allow UAC elevation.
    private const int E_FAIL = unchecked((int)0x80004005); // UAC elevation might not be possible if UAC is off. 
    private const int E_ACCESSDENIED = unchecked((int)0x80070005); // UAC elevation can fail if not an administrator.
    /// <summary>
    /// Registry subkey under HKEY_CURRENT_USER that holds the wizard's own values:
    /// ValidationServer, ManualValidationInProgress and RemindAfter.
    /// </summary>
    private const string SettingsRegistryKey = @"Software\TelteRa\Rhinoceros\5.0\LicenseValidation";

    /// <summary>
    /// Written by DetectValidationServer on the worker thread, and left null when no server
    /// answered. PingUrl and ValidationUrl are built from whatever value it holds when they are
    /// read.
    /// </summary>
    private string m_validation_server;
    /// <summary>
    /// Holds the validated license text. The constructor fills it when the license is already
    /// valid, and LicenseUtil.InstallValidationCode fills it through its ref parameter.
    /// </summary>
    public string ValidatedTransportFormat;
    /// <summary>
    /// Must be set before the form loads. It changes the welcome text and adds called_from_zoo=1 to
    /// the posted fields.
    /// </summary>
    public bool CalledFromZoo;

    public ValidationPanel_Base PanelWelcome;
    public ValidationPanel_Base PanelSearchingForServer;
    public ValidationPanel_Base PanelServerNotFound;
    public ValidationPanel_Base PanelEnterEmail;
    public ValidationPanel_EnterUpgradeKey PanelEnterUpgradeKey;
    public ValidationPanel_Base PanelRegistration1;
    public ValidationPanel_Base PanelRegistration2;
    public ValidationPanel_Base PanelRegistration3;
    public ValidationPanel_Base PanelReadyToValidate;
    public ValidationPanel_Base PanelValidating;
    public ValidationPanel_Base PanelValidateManually;
    public ValidationPanel_Base PanelComplete;
    public ValidationPanel_Base PanelError;
    public string CdKey;
    public string m_email_address;
    public string validation_code;
    private readonly string m_transport_format;
    private readonly bool m_start_on_second_page;
    private readonly Guid m_product_id;
    private readonly bool m_is_license_valid;
    private string m_initial_error_message;
    private readonly int m_grace_period_days_left;
    /// <summary>
    /// Servers are tried in this order. The constructor replaces the whole array with a single
    /// entry when the ValidationServer setting is present.
    /// </summary>
    private readonly string[] m_validation_servers = new[] { "https://api.validation.example" };
    public static readonly Guid g_rhino_5_guid = new Guid("60515F84-8F7F-41DA-801D-1C87E32F88F5");
    public static readonly Guid g_bongo_2_guid = new Guid("1ABD5EFC-2C65-11D7-B6F7-0050BABF6BC2");
    public static readonly Guid g_flamingo_5_guid = new Guid("FD53F8C4-546D-47D1-8820-E66C97645A97");
    /// <summary>
    /// Runs DetectValidationServer off the UI thread. Its completion event, raised back on the UI
    /// thread, picks the next panel.
    /// </summary>
    private readonly BackgroundWorker m_worker = new BackgroundWorker();
    /// <summary>
    /// The order of this list is the navigation order. ShowNextPanel and ShowPreviousPanel walk it
    /// by index, so inserting a panel changes where every Next and Back button leads.
    /// </summary>
    public List<ValidationPanel_Base> Panels = new List<ValidationPanel_Base>();
    /// <summary>
    /// When false, SaveValidationCode only updates the transport format and skips the license file,
    /// and upgrade_from_sn is taken from the typed key instead of the registry.
    /// </summary>
    public bool SaveLicenseToFile = true;
    /// <summary>
    /// Sent to the server as the locale field. It is separate from m_lcid, which is passed to the
    /// elevated process.
    /// </summary>
    public uint Locale = 1033;
    /// <summary>
    /// One client serves both the server pings and the validation POST. A proxy set during
    /// detection therefore also applies to the later upload.
    /// </summary>
    private readonly WebClient m_webclient = new WebClient();
    private readonly int m_lcid = 1033;
    private string m_product_name = "<UNKNOWN PRODUCT>";
    /// <summary>
    /// Stays UnknownFailure until some path sets it. ValidationWizardFormClosed may overwrite it
    /// with Canceled.
    /// </summary>
    public ValidationReturnCodes m_exit_code = ValidationReturnCodes.UnknownFailure;
    /// <summary>
    /// While true, closing the form records Canceled. It is cleared when the Complete or Error
    /// panel is shown, by CloseForm, and by the remind-me-tomorrow link.
    /// </summary>
    private bool m_set_canceled_exit_code = true;
    /// <summary>
    /// Both device values are computed on first use and kept for the rest of the process.
    /// </summary>
    private static string m_device_name = null;
    private static Guid m_device_id = Guid.Empty;

    /// <summary>
    /// Reads the validation state and grace period from the transport format, wires the WebClient
    /// and worker events, and resolves the server list and product name. The panels are not built
    /// here but in ValidationWizardLoad.
    /// </summary>
    public ValidationWizard(Guid productId, string transportFormat, bool startOnSecondPage, int lcid)
    {
      InitializeComponent();
      m_is_license_valid = LicenseUtil.LicenseIsValidated(transportFormat);
      // Negative day counts clamp to zero. For example, -3 becomes 0, which selects the expired
      // wording and hides the remind link.
      m_grace_period_days_left = Math.Max(LicenseUtil.GetDaysUntilActivationExpiration(transportFormat), 0);
      m_product_id = productId;
      CdKey = LicenseUtil.GetKeyFromTransportFormat(transportFormat);
      m_start_on_second_page = startOnSecondPage;
      // The POST completion arrives here. The handler compares UserState with ValidationUrl to
      // recognise the request.
      m_webclient.UploadStringCompleted += WebclientUploadStringCompleted;
      // The first pass of server detection connects without a proxy. A null Proxy is also the
      // signal DetectValidationServer uses to try the system default proxy once.
      m_webclient.Proxy = null;
      m_lcid = lcid;
      m_worker.DoWork += DetectValidationServer;
      m_worker.RunWorkerCompleted += DetectValidationServerCompleted;
      m_transport_format = transportFormat;
      // The ValidationServer setting, where present, replaces the validation server's address.
      string validation_server = GetSetting("ValidationServer");
      if (!String.IsNullOrEmpty(validation_server))
        m_validation_servers = new[] { validation_server };

      // Any other id, g_flamingo_5_guid included, shows the unknown-product text.
      if (m_product_id == g_rhino_5_guid)
        m_product_name = "Rhino";
      else if (m_product_id == g_bongo_2_guid)
        m_product_name = "Bongo";
      else
        m_product_name = "<UNKNOWN PRODUCT>";
        
      // Lets callers read the license text even when the wizard opens directly on the Complete
      // panel.
      if (m_is_license_valid)
          ValidatedTransportFormat = transportFormat;
    }

    /// <summary>
    /// Builds every panel in navigation order, then chooses the starting panel. The first matching
    /// case wins: a pending error message, an already valid license, an empty key, a manual
    /// validation left in progress, and otherwise the welcome panel.
    /// </summary>
    private void ValidationWizardLoad(object sender, EventArgs e)
    {
      Program.DebugLine("ValidationWizardLoad() starting");
      Rhino.UI.Localization.LocalizeForm(this);
      // This single localized label is shared by every panel that shows a plain Next button.
      string nextString = Rhino.UI.Localization.LocalizeString("Next >", 34);
      // LinkText becomes null when no grace days remain, and SetSingleButtonState then hides the
      // remind link.
      Panels.Add(PanelWelcome = new ValidationPanel_Base(this)
                                    {
                                        Title = Rhino.UI.Localization.LocalizeString("Welcome to License Validation", 22),
                                        NextButtonText = Rhino.UI.Localization.LocalizeString("Validate Now >", 25),
                                        LinkText = (m_grace_period_days_left == 0) ? null : Rhino.UI.Localization.LocalizeString("Remind me tomorrow", 26),
                                        NextButtonClicked = WelcomePanelNextButtonClicked,
                                        LinkClicked = WelcomePanelRemindMeTomorrow,
                                        PanelShown = WelcomePanelShown
                                    });
      // Text choice: a call made through CalledFromZoo takes priority, then an expired grace
      // period, then the remaining day count.
      if (CalledFromZoo)
        PanelWelcome.Text = String.Format(Rhino.UI.Localization.LocalizeString("{0} requires a valid license to run.", 149), m_product_name);
      else if (m_grace_period_days_left == 0)
          PanelWelcome.Text = String.Format(Rhino.UI.Localization.LocalizeString("Your license validation grace period has expired.\r\n\r\n{0} requires a valid license to run.", 23), m_product_name);
      else
          PanelWelcome.Text = String.Format(Rhino.UI.Localization.LocalizeString("You have {0} days to validate your license.\r\n\r\n{1} requires a valid license to run.", 24), m_grace_period_days_left, m_product_name);
      // This panel hides both buttons. The wizard leaves it only when
      // DetectValidationServerCompleted calls ShowNextPanel.
      Panels.Add(PanelSearchingForServer = new ValidationPanel_ConnectingToServer(this)
                                    {
                                        Title = Rhino.UI.Localization.LocalizeString("Contacting Validation Server", 27),
                                        Text = String.Format(Rhino.UI.Localization.LocalizeString("{0} is connecting to the validation server... Please wait.", 28), m_product_name),
                                        NextButtonText = "",
                                        BackButtonText = "",
                                        PanelShown = SearchingForServerPanelShown,
                                        ShouldDisplay = true,
                                    });
      // The [VALIDATION_SERVER] placeholder is filled with the first address in the list, which is
      // the registry override when one is set.
      Panels.Add(PanelServerNotFound = new ValidationPanel_Base(this)
                                    {
                                        Title = Rhino.UI.Localization.LocalizeString("Validation Server Not Found", 29),
                                        Text = Rhino.UI.Localization.LocalizeString("Unable to connect to validation server at [VALIDATION_SERVER].\r\n\r\nPlease verify that your computer is connected to the Internet, and that a firewall is not preventing access to the internet, then try again.\r\n\r\nIf this computer is intentionally disconnected from the internet, then click Validate Manually.", 30).Replace("[VALIDATION_SERVER]", m_validation_servers[0]),
                                        NextButtonText = Rhino.UI.Localization.LocalizeString("Validate Manually", 31),
                                        BackButtonText = Rhino.UI.Localization.LocalizeString("Try Again", 32),
                                        ShouldDisplay = false,
                                        NextButtonClicked = ConnectFailedPanelNextButtonClicked,
                                    });
      // Its Next handler blocks advancing until MailAddress accepts the typed text.
      Panels.Add(PanelEnterEmail = new ValidationPanel_EnterEmail(this)
                                    {
                                        Title = Rhino.UI.Localization.LocalizeString("Enter your E-mail Address", 33),
                                        Text = "",
                                        NextButtonText = nextString,
                                        NextButtonClicked = ValidationPanelEnterEmailNextButtonClicked,
                                        ShouldDisplay = true,
                                    });
      // These defaults apply unless the key being validated turns out to be a promotional Mac
      // upgrade key.
      string title = Rhino.UI.Localization.LocalizeString("Enter Previous Version License Key", 148);
      string text = Rhino.UI.Localization.LocalizeString("Enter a CD-Key from a previous version of Rhino to prove upgrade eligibility:", 422);
      // A key that fails to parse is ignored here, so the default title and instructions stay.
      try
      {
        var this_key = new SymeLix.CDKey(CdKey);
        if (this_key.ProductName == "Rhino for Mac" && this_key.Version == 5 && this_key.Upgrade)
        {
            title = Rhino.UI.Localization.LocalizeString("Promotion Eligibility", 40);
            text = Rhino.UI.Localization.LocalizeString("Your license key was purchased at a promotional price. To be eligible for this promotion, enter your Rhino 5 for Windows license key.", 47);
        }
      }
      catch (Exception)
      {

      }  
      // Starts hidden. It is shown only when LicenseUtil.GetKeyUpgrade reports an upgrade key.
      Panels.Add(PanelEnterUpgradeKey = new ValidationPanel_EnterUpgradeKey(this)
                                    {
                                        Title = title,
                                        Text = "",
                                        Instructions = text,
                                        NextButtonText = nextString,
                                        NextButtonClicked = ValidationPanelEnterUpgradeKeyNextButtonClicked,
                                        ShouldDisplay = false,
                                    });
      // The Skip Registration link hides the second and third registration panels before
      // advancing.
      Panels.Add(PanelRegistration1 = new ValidationPanel_Registration1(this)
                                    {
                                        Title = Rhino.UI.Localization.LocalizeString("Registration Information", 35),
                                        Text = "",
                                        NextButtonText = nextString,
                                        BackButtonText = Rhino.UI.Localization.LocalizeString("< Back", 37),
                                        ShouldDisplay = true,
                                        LinkText = Rhino.UI.Localization.LocalizeString("Skip Registration",38),
                                        LinkClicked = RegistrationPanel1LinkClicked,
                                    });
      Panels.Add(PanelRegistration2 = new ValidationPanel_Registration2(this)
                                    {
                                        Title = Rhino.UI.Localization.LocalizeString("Registration Information", 39),
                                        Text = "",
                                        NextButtonText = nextString,
                                        BackButtonText = Rhino.UI.Localization.LocalizeString("< Back", 41),
                                        ShouldDisplay = true,
                                    });
      Panels.Add(PanelRegistration3 = new ValidationPanel_Registration3(this)
                                    {
                                        Title = Rhino.UI.Localization.LocalizeString("Registration Information", 42),
                                        Text = "",
                                        NextButtonText = nextString,
                                        BackButtonText = Rhino.UI.Localization.LocalizeString("< Back", 44),
                                        ShouldDisplay = true,
                                    });
      // Its Next handler starts the asynchronous POST and returns true, so the wizard moves on to
      // PanelValidating at once.
      Panels.Add(PanelReadyToValidate = new ValidationPanel_Base(this)
                                        {
                                            Title = Rhino.UI.Localization.LocalizeString("Ready to Validate", 45),
                                            Text = Rhino.UI.Localization.LocalizeString("Click next to validate now.", 46),
                                            NextButtonText = nextString,
                                            NextButtonClicked = ReadyToValidateNextButtonClicked,
                                            BackButtonText = Rhino.UI.Localization.LocalizeString("< Back", 48),
                                        });
      // Both button texts are empty, so neither button shows. Only WebclientUploadStringCompleted
      // moves on from here.
      Panels.Add(PanelValidating = new ValidationPanel_ConnectingToServer(this)
                                    {
                                        Title = Rhino.UI.Localization.LocalizeString("Retrieving Validation Code", 49),
                                        Text = Rhino.UI.Localization.LocalizeString("Retrieving your validation code... Please wait.", 50),
                                        NextButtonText = "", // Retrieving validation code...
                                        BackButtonText = "",
                                        ShouldDisplay = true,
                                    });
      // Showing this panel clears the cancel flag, so the exit code set by the response handler
      // survives the form closing.
      Panels.Add(PanelComplete = new ValidationPanel_Base(this)
                                    {
                                        Title = Rhino.UI.Localization.LocalizeString("Validation Completed Successfully", 51),
                                        Text = Rhino.UI.Localization.LocalizeString("Thank you. Your license has been successfully validated.", 52),
                                        NextButtonText = Rhino.UI.Localization.LocalizeString("Close", 53),
                                        NextButtonClicked = CloseForm,
                                        PanelShown = SuppressCancelReturnCode,
                                        PanelSidebarImage =(ProductToValidate==Product.Bongo2) ? Properties.Resources.Sidebar_BongoValidationComplete : Properties.Resources.Sidebar_RhinoValidationComplete,
                                    });
      // Hidden unless server detection failed or a manual validation is still pending. It sits
      // after PanelComplete, so from the Validating panel it is reached only when no server
      // answered.
      Panels.Add(PanelValidateManually = new ValidationPanel_ValidateManually(this)
                                    {
                                        Title = Rhino.UI.Localization.LocalizeString("Validate From Another Computer", 54),
                                        NextButtonText = nextString,
                                        LinkText = Rhino.UI.Localization.LocalizeString("Validate Online", 56),
                                        LinkClicked = ValidateManuallyPanelLinkClicked,
                                        ShouldDisplay = false,
                                    });
      // Last in the list. The error paths hide PanelComplete and show this panel, so ShowNextPanel
      // from the Validating panel lands here.
      Panels.Add(PanelError = new ValidationPanel_Error(this)
        {
          Title = Rhino.UI.Localization.LocalizeString("Validation Failed", 57),
          NextButtonText = Rhino.UI.Localization.LocalizeString("Close", 59),
          NextButtonClicked = CloseForm,
          PanelShown = SuppressCancelReturnCode,
        });
      // DisplayError must be called before the form loads for this branch to be taken.
      if (!String.IsNullOrWhiteSpace(m_initial_error_message))
      {
          Program.DebugLine("ValidationWizardLoad() showing error panel {0}", m_initial_error_message);
        ((ValidationPanel_Error)PanelError).SetError(m_initial_error_message, null, null);
        ShowPanel(PanelError);
      }
      else if (m_is_license_valid)
      {
          Program.DebugLine("ValidationWizardLoad() showing validation complete panel");
        ShowPanel(PanelComplete);
      }
      else if (String.IsNullOrEmpty(CdKey))
      {
        ((ValidationPanel_Error)PanelError).SetError("License validation initiated with empty CD-Key", null, null);
        ShowPanel(PanelError);
      }
      else if (!String.IsNullOrWhiteSpace(GetSetting("ManualValidationInProgress")))
      {
          Program.DebugLine("ValidationWizardLoad() manual validation in process");
        // The flag saved by ConnectFailedPanelNextButtonClicked reopens the wizard on the manual
        // panel in later runs.
        ShowPanel(PanelValidateManually);
      }
      else
      {
        // Upgrade keys must prove eligibility, so the previous-key panel joins the sequence.
        if (LicenseUtil.GetKeyUpgrade(CdKey))
        {
            Program.DebugLine("ValidationWizardLoad() requiring entry of previous version key");
            PanelEnterUpgradeKey.ShouldDisplay = true;
        }

        Program.DebugLine("ValidationWizardLoad() showing first panel");
        ShowPanel(Panels[0]);

        // Runs the welcome panel's Next handler at once. In this mode Elevate throws unless the
        // user is already an administrator, and the catch below turns that into the error panel.
        if (m_start_on_second_page)
        {
          try
          {
            NextButtonClick(null, null);
          }
          catch (Exception)
          {
              Program.DebugLine("ValidationWizardLoad() unable to elevate");
            ((ValidationPanel_Error)PanelError).SetError(Rhino.UI.Localization.LocalizeString("Unable to obtain Administrator Permissions. Please run Rhino from a computer with administrator rights. Contact your system administrator for assistance.", 99), null, null);
            ShowPanel(PanelError);
          }
        }
      }

      Program.DebugLine("ValidationWizardLoad() exiting");
    }
    
    /// <summary>
    /// Only stores the message. ValidationWizardLoad shows it instead of any other starting panel.
    /// </summary>
    public void DisplayError(string errorMessage)
    {
      m_initial_error_message = errorMessage;
    }

    /// <summary>
    /// Maps the product id passed to the constructor. It decides which sidebar image the Complete
    /// panel uses.
    /// </summary>
    public Product ProductToValidate
    {
      get
      {
        if (m_product_id == g_bongo_2_guid)
          return Product.Bongo2;
        if (m_product_id == g_rhino_5_guid)
          return Product.Rhino5;
        return Product.Unknown;
      }
    }

    /// <summary>
    /// The code reported when the wizard finishes. It can be the child process's exit code when
    /// validation ran in an elevated copy.
    /// </summary>
    public ValidationReturnCodes ExitCode
    {
      get { return m_exit_code; }
    }

    /// <summary>
    /// Scans forward from the current index for the first panel with ShouldDisplay set. For
    /// example, from PanelEnterEmail at index 3 with PanelEnterUpgradeKey hidden, it shows
    /// PanelRegistration1 at index 5. It throws when no later panel qualifies.
    /// </summary>
    public void ShowNextPanel()
    {
        Program.DebugLine("ValidationWizard.ShowNextPanel() starting");
        int current_index = CurrentPanelIndex;
        int next_index = -1;
        for (int i = current_index + 1; i < Panels.Count; i++)
        {
            if (Panels[i].ShouldDisplay)
            {
                next_index = i;
                break;
            }
        }
        if (next_index > -1)
            ShowPanel(Panels[next_index]);
        else
        {
            Program.DebugLine("ValidationWizard.ShowNextPanel() raising panel not found exception");
            throw new Exception("ShowNextPanel called but no next panel found");
        }
        Program.DebugLine("ValidationWizard.ShowNextPanel() returning");
    }

    /// <summary>
    /// Mirror of ShowNextPanel, scanning backward. For example, Back from PanelServerNotFound
    /// reaches PanelSearchingForServer, whose shown handler restarts server detection.
    /// </summary>
    public void ShowPreviousPanel()
    {
        Program.DebugLine("ValidationWizard.ShowPreviousPanel() starting");
        int current_index = CurrentPanelIndex;
        int prev_index = -1;
        for (int i = current_index - 1; i >= 0; i--)
        {
            if (Panels[i].ShouldDisplay)
            {
                prev_index = i;
                break;
            }
        }
        if (prev_index > -1)
            ShowPanel(Panels[prev_index]);
        else
        {
            Program.DebugLine("ValidationWizard.ShowPreviousPanel() raising panel not found exception");
            throw new Exception("ShowPreviousPanel called but no previous panel found");
        }
        Program.DebugLine("ValidationWizard.ShowPreviousPanel() returning");
    }

    /// <summary>
    /// Does nothing when the panel is already current, so PanelShown handlers do not run twice.
    /// </summary>
    public void ShowPanel(UserControl panel)
    {
        UserControl existing_panel = GetCurrentPanel();
        if (existing_panel != panel)
        {
            Program.DebugLine("ShowPanel '{0}'", panel.GetType().ToString());
            SwapPanel(existing_panel, panel);
        }
    }

    /// <summary>
    /// Puts the new panel in place of the current one, keeping its location and size. It then
    /// refreshes the title, the sidebar image and the buttons, and runs the panel's shown handler.
    /// </summary>
    private void SwapPanel(UserControl existingPanel, UserControl newPanel)
    {
      // Without a current panel there is no placement to copy. The designer's m_panel placeholder
      // fills that role for the first swap.
      if (existingPanel == null) return;

      // Every panel inherits the bounds of the placeholder laid out in the designer.
      Point location = existingPanel.Location;
      Size size = existingPanel.Size;
      Controls.Remove(existingPanel);
      newPanel.Location = location;
      newPanel.Size = size;
      
      // This is a hack to avoid the following problem:
      // 1. Show Panel 1 (has a m_text label)
      // 2. Panel 1 m_text stored in Localization.shared.hash dictionary
      // 3. Show Panel 2 (has a m_text label)
      // 4. m_text replaced in Localization.shared.hash dictionary
      // 5. Show Panel 1
      // 6. When LocalizeControl discovers m_text in the Localization.shared.hash dictionary, it replaces the m_text of Panel 1 with contents of Panel 2
      // This problem occurs if the panel uses the title box and label to display the same text.
      // Hack is to hide the label on the panel in the new control. THIS IS VERY FRAGILE - only works if design surface Label is named m_text
      if (newPanel.Controls.Count > 1)
      {
        foreach (var control in newPanel.Controls)
        {
          var label = control as Label;
          if (label != null)
          {
            if (label.Name == "m_text")
              label.Visible = false;
          }
        }
      }
      
      // The new panel becomes the only UserControl among the form's children, and that is how
      // GetCurrentPanel finds it next time.
      Controls.Add(newPanel);
      ValidationPanel_Base panel = newPanel as ValidationPanel_Base;
      if (panel != null)
      {
        // The sidebar image comes from the panel. A panel that sets none is shown with whatever
        // its PanelSidebarImage returns.
        m_TitleText.Text = panel.Title;
        m_SidebarImage.Image = panel.PanelSidebarImage;
        panel.OnPanelShown();
      }
      // Buttons are set after OnPanelShown.
      SetButtonState(newPanel);
    }

    /// <summary>
    /// Returns -1 while the designer placeholder is showing, because that placeholder is not in
    /// Panels.
    /// </summary>
    private int CurrentPanelIndex
    {
      get
      {
        UserControl current_panel = GetCurrentPanel();
        for (int i = 0; i < Panels.Count; i++)
        {
          if (current_panel == Panels[i])
            return i;
        }
        return -1;
      }
    }

    /// <summary>
    /// Returns the first UserControl among the form's direct children. The other children are a
    /// table layout, a label, a picture box and a plain panel, none of which is a UserControl, so
    /// this is the hosted wizard panel.
    /// </summary>
    private UserControl GetCurrentPanel()
    {
      foreach (Control control in Controls)
      {
        UserControl user_control = control as UserControl;
        if (user_control != null)
          return user_control;
      }
      return null;
    }

    /// <summary>
    /// An empty or null text hides the control, so panels hide a button simply by leaving its text
    /// empty.
    /// </summary>
    private void SetSingleButtonState(Control c, string text)
    {
      if (!String.IsNullOrEmpty(text))
      {
        c.Text = text;
        c.Visible = true;
      }
      else
        c.Visible = false;
    }

    /// <summary>
    /// A panel that is not a ValidationPanel_Base leaves all three controls as they were.
    /// </summary>
    private void SetButtonState(UserControl panel)
    {
      ValidationPanel_Base panel_base = panel as ValidationPanel_Base;
      if (panel_base == null)
        return;
      SetSingleButtonState(m_NextButton, panel_base.NextButtonText);
      SetSingleButtonState(m_BackButton, panel_base.BackButtonText);
      SetSingleButtonState(m_LinkLabel, panel_base.LinkText);
    }

    /// <summary>
    /// Hiding both later registration panels makes ShowNextPanel jump from PanelRegistration1
    /// straight to PanelReadyToValidate.
    /// </summary>
    private void RegistrationPanel1LinkClicked()
    {
      PanelRegistration2.ShouldDisplay = false;
      PanelRegistration3.ShouldDisplay = false;
      ShowNextPanel();
    }

    /// <summary>
    /// Saves the in-progress flag so later runs open on the manual panel. It returns false because
    /// ShowPanel has already navigated, and NextButtonClick must not advance again.
    /// </summary>
    private bool ConnectFailedPanelNextButtonClicked()
    {
      SaveSetting("ManualValidationInProgress", "true");
      ShowPanel(PanelValidateManually);
      return false;
    }

    /// <summary>
    /// Built from the server currently being tried, so m_validation_server has to be assigned
    /// before this is read.
    /// </summary>
    private string PingUrl
    {
      get { return m_validation_server + "/ping"; }
    }

    /// <summary>
    /// Runs on the worker thread. It stops at the first server whose ping returns a non-empty body
    /// and leaves that server in m_validation_server. If all fail, it repeats the list once through
    /// the system default proxy before clearing the field.
    /// </summary>
    private void DetectValidationServer(object sender, DoWorkEventArgs e)
    {
      foreach (string server in m_validation_servers)
      {
        // Assigned before the request because PingUrl reads this field.
        m_validation_server = server;
        try
        {
          string response = m_webclient.DownloadString(new Uri(PingUrl));
          // An empty body or any exception counts as unreachable, and the loop moves on to the
          // next server.
          if (!String.IsNullOrEmpty(response))
            return;
        }
        catch
        {
        }
      }

      // The fallback runs only on the first detection. After it the Proxy is no longer null, so a
      // retry that finds nothing skips this block.
      if (m_webclient.Proxy == null)
      {
        // Try again through the system's default proxy
        try
        {
          var default_client = new WebClient();
          // A new WebClient's Proxy is the default system proxy, which is copied onto the shared
          // client.
          m_webclient.Proxy = default_client.Proxy;
        }
        catch
        {
          m_validation_server = null;
          return;
        }

        foreach (string server in m_validation_servers)
        {
          m_validation_server = server;
          try
          {
            string response = m_webclient.DownloadString(new Uri(PingUrl));
            if (!String.IsNullOrEmpty(response))
              return;
          }
          catch
          {
          }
        }
      }
      // Reached only when nothing answered on either pass.
      m_validation_server = null;
    }

    /// <summary>
    /// Runs on the UI thread after the worker finishes. When a server was found, both offline
    /// panels are hidden and ShowNextPanel lands on PanelEnterEmail. Otherwise it lands on
    /// PanelServerNotFound.
    /// </summary>
    private void DetectValidationServerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      bool server_found = !String.IsNullOrEmpty(m_validation_server);
      PanelServerNotFound.ShouldDisplay = !server_found;
      PanelValidateManually.ShouldDisplay = !server_found;
      ShowNextPanel();
    }

    /// <summary>
    /// Shows the shield icon on Next only for a non-administrator who is able to elevate, since
    /// that click will trigger an elevation prompt.
    /// </summary>
    private void WelcomePanelShown()
    {
      Program.DebugLine("Welcome panel shown");
      if (!ActiveUser.IsAdministrator && ActiveUser.CanElevateToAdministrator)
        UnsafeNativeMethods.EnableElevateIconBcmSetshield(m_NextButton);
    }

    /// <summary>
    /// Returns true without doing anything for an administrator. Otherwise it relaunches this
    /// executable with the runas verb and waits for it, copies the child's exit code, and closes
    /// this form. It returns false when elevation was refused for one of the four handled error
    /// codes.
    /// </summary>
    public bool Elevate()
    {
      if (ActiveUser.IsAdministrator)
        return true;

      // In second-page mode it throws instead of relaunching. ValidationWizardLoad catches this
      // and shows the administrator-rights error.
      if (m_start_on_second_page)
        throw new Exception("ElevateFailed");

      // Escape quotes and trailing backslashes so the license stays a single argument.
      string transport = Regex.Replace(m_transport_format ?? "", @"(\\*)""", @"$1$1\""");
      // Example: the value a\"b becomes a\\\"b through the quote rule, and c:\dir\ becomes
      // c:\dir\\ here, so the closing quote added below stays unescaped.
      transport = Regex.Replace(transport, @"(\\+)$", "$1$1");
      // The child gets the same product id, locale and license text. That lets it run the whole
      // validation itself.
      string arguments = String.Format("/validate {0} elevated /locale={1} /transport=\"{2}\"", m_product_id, m_lcid, transport);
      var start_info = new ProcessStartInfo
                         {
                           FileName = Application.ExecutablePath,
                           Verb = "runas",
                           UseShellExecute = true,
                           CreateNoWindow = true,
                           Arguments = arguments
                         };
      try
      {
        // The form pauses three seconds before hiding. WaitForExit then blocks the UI thread until
        // the elevated copy ends.
        Process process = Process.Start(start_info);
        Thread.Sleep(3000);
        Hide();
        process.WaitForExit();
        // The child's process exit code is treated as a ValidationReturnCodes value.
        m_exit_code = (ValidationReturnCodes)process.ExitCode;
        CloseForm();
        return true;
      }
      catch (Win32Exception ex)
      {
        // Any other Win32 error propagates to the caller. The four handled codes fall through and
        // make Elevate return false.
        if (ex.NativeErrorCode != ERROR_CANCELLED
            && ex.NativeErrorCode != ERROR_ACCESS_DISABLED_BY_POLICY
            && ex.NativeErrorCode != E_FAIL
            && ex.NativeErrorCode != E_ACCESSDENIED)
          throw;
      }
      return false;
    }

    /// <summary>
    /// Used as PanelShown for the Complete and Error panels. Once either is reached, closing the
    /// form keeps the exit code already recorded.
    /// </summary>
    private void SuppressCancelReturnCode()
    {
      m_set_canceled_exit_code = false;
    }

    /// <summary>
    /// Detection starts only for an administrator.
    /// </summary>
    private void SearchingForServerPanelShown()
    {
      if (ActiveUser.IsAdministrator)
        m_worker.RunWorkerAsync();
    }

    /// <summary>
    /// Returning true lets NextButtonClick advance to the server search. On refusal it records
    /// Canceled and shows the error panel, then returns false so no further navigation happens.
    /// </summary>
    private bool WelcomePanelNextButtonClicked()
    {
      if (Elevate())
        return true;

      m_exit_code = ValidationReturnCodes.Canceled;
      ((ValidationPanel_Error)PanelError).SetError(Rhino.UI.Localization.LocalizeString("Unable to obtain Administrator Permissions. Please contact your system administrator for assistance completing license validation.", 43), null, null);
      ShowPanel(PanelError);
      return false;
    }

    /// <summary>
    /// Records today's date as yyyy-MM-dd and closes with Success. Clearing the cancel flag keeps
    /// FormClosed from overwriting that result.
    /// </summary>
    private void WelcomePanelRemindMeTomorrow()
    {
      SaveSetting("RemindAfter", DateTime.Now.ToString("yyyy-MM-dd"));
      m_exit_code = ValidationReturnCodes.Success;
      m_set_canceled_exit_code = false;
      Close();
    }

    /// <summary>
    /// Copies the typed address into m_email_address and checks it by constructing a MailAddress.
    /// Empty, null or malformed input makes the constructor throw, so the user sees a prompt and
    /// the wizard stays on this panel.
    /// </summary>
    private bool ValidationPanelEnterEmailNextButtonClicked()
    {
      var email_panel = PanelEnterEmail as ValidationPanel_EnterEmail;
      if (email_panel != null)
        m_email_address = email_panel.textEmailAddress.Text;

      try
      {
        new MailAddress(m_email_address);
      }
      catch
      {
        MessageBox.Show(Rhino.UI.Localization.LocalizeString("Please enter your email address", 150));
        return false;
      }
      return true;
    }

    /// <summary>
    /// Casts the key's Edition to int and tests whether it appears in the listed numbers.
    /// </summary>
    private static bool IsEdition(SymeLix.CDKey key, params int[] editions)
    {
      return Array.IndexOf(editions, (int)key.Edition) >= 0;
    }

    /// <summary>
    /// The rules run in order. A Mac version 5 key accepts only a Rhinoceros version 5 previous
    /// key, and any other key needs the same product name. Previous keys of editions 6, 7 or 8
    /// never qualify. Editions 1, 11 and 12 cannot come from 4, 7 or 10, and editions 4, 7 and 10
    /// cannot come from 1, 11, 12 or 3. For example, this key edition 11 with previous edition 10
    /// is rejected.
    /// </summary>
    private static bool CanUpgradeFromKey(SymeLix.CDKey thisKey, SymeLix.CDKey previousKey)
    {
      if (thisKey.ProductName == "Rhino for Mac" && thisKey.Version == 5)
      {
        if (previousKey.ProductName != "Rhinoceros" || previousKey.Version != 5)
          return false;
      }
      else if (thisKey.ProductName != previousKey.ProductName)
        return false;

      if (IsEdition(previousKey, 6, 7, 8))
        return false;
      if (IsEdition(thisKey, 1, 11, 12) && IsEdition(previousKey, 4, 7, 10))
        return false;
      if (IsEdition(thisKey, 4, 7, 10) && IsEdition(previousKey, 1, 11, 12, 3))
        return false;
      return true;
    }

    /// <summary>
    /// Both keys must parse before the eligibility rules run. Each failure shows a message and
    /// keeps the user on the panel.
    /// </summary>
    private bool ValidationPanelEnterUpgradeKeyNextButtonClicked()
    {
      string previous_key_text = PanelEnterUpgradeKey.textUpgradeFromCdKey.Text;
      SymeLix.CDKey this_key;
      SymeLix.CDKey previous_key;
      try
      {
        this_key = new SymeLix.CDKey(CdKey);
      }
      catch (SymeLix.InvalidCdKeyException)
      {
        MessageBox.Show(String.Format(Rhino.UI.Localization.LocalizeString("The license key you are validating ({0}) is not valid.", 430), CdKey));
        return false;
      }
      try
      {
        previous_key = new SymeLix.CDKey(previous_key_text);
      }
      catch (SymeLix.InvalidCdKeyException)
      {
        MessageBox.Show(String.Format(Rhino.UI.Localization.LocalizeString("The license key you entered ({0}) is not valid.", 431), previous_key_text));
        return false;
      }

      if (CanUpgradeFromKey(this_key, previous_key))
        return true;

      // Each description reads product, version and edition name separated by spaces.
      string previous_description = String.Format("{0} {1} {2}", previous_key.ProductName, previous_key.Version, previous_key.EditionName);
      string this_description = String.Format("{0} {1} {2}", this_key.ProductName, this_key.Version, this_key.EditionName);
      string message;
      // Promotional Mac upgrade keys get the promotion wording, matching the title chosen in
      // ValidationWizardLoad.
      if (this_key.ProductName == "Rhino for Mac" && this_key.Version == 5 && this_key.Upgrade)
        message = String.Format(Rhino.UI.Localization.LocalizeString("{0} licenses are not eligible for this promotion.", 432), previous_description);
      else
        message = String.Format(Rhino.UI.Localization.LocalizeString("{0} licenses cannot be upgraded to {1}", 421), previous_description, this_description);
      MessageBox.Show(message);
      return false;
    }

    /// <summary>
    /// Validation endpoint on the detected server. WebclientUploadStringCompleted compares the
    /// request's UserState against this same string.
    /// </summary>
    private string ValidationUrl
    {
      get { return m_validation_server + "/license/validate"; }
    }

    /// <summary>
    /// Collects the key, the e-mail address, the upgrade serials, the registration fields and the
    /// device identity into form-encoded data. It then starts an asynchronous POST and returns
    /// true, so the wizard shows PanelValidating while the request runs.
    /// </summary>
    private bool ReadyToValidateNextButtonClicked()
    {
      var fields = new Dictionary<string, string>();
      string url = ValidationUrl;
      try
      {
        var post_data = new StringBuilder();
        fields.Add("cdkey", CdKey);
        fields.Add("email", m_email_address);

        // Stays empty when the typed upgrade key does not parse, and the empty-value rule below
        // then drops the upgrade_from_sn_manual field.
        string upgrade_from_serial = "";
        try
        {
          var upgrade_key = new SymeLix.CDKey(PanelEnterUpgradeKey.textUpgradeFromCdKey.Text);
          upgrade_from_serial = upgrade_key.SerialNumber;
        }
        catch (SymeLix.InvalidCdKeyException)
        {
        }
        // The registry serial and the typed serial are both sent. upgrade_from_sn repeats one of
        // them, chosen by SaveLicenseToFile.
        fields.Add("upgrade_from_sn_auto", Program.GetRegistryString("rhino5_upgrade_from_sn"));
        fields.Add("upgrade_from_sn_manual", upgrade_from_serial);
        if (SaveLicenseToFile)
          fields.Add("upgrade_from_sn", Program.GetRegistryString("rhino5_upgrade_from_sn"));
        else
          fields.Add("upgrade_from_sn", upgrade_from_serial);

        if (CalledFromZoo)
          fields.Add("called_from_zoo", "1");

        var registration1 = PanelRegistration1 as ValidationPanel_Registration1;
        if (registration1 != null)
        {
          fields.Add("name", registration1.textName.Text);
          fields.Add("name_pronounce", registration1.textNamePhonetic.Text);
          fields.Add("organization", registration1.textOrganization.Text);
          fields.Add("address1", registration1.textAddress1.Text);
          fields.Add("address2", registration1.textAddress2.Text);
          fields.Add("city", registration1.textCity.Text);
          fields.Add("state", registration1.textState.Text);
          // A second ZIP part is joined with a hyphen, so 12345 and 6789 are sent as 12345-6789.
          if (!String.IsNullOrWhiteSpace(registration1.textZip2.Text))
            fields.Add("zip", registration1.textZip.Text + "-" + registration1.textZip2.Text);
          else
            fields.Add("zip", registration1.textZip.Text);
          fields.Add("country", registration1.GetSelectedCountryId().ToString(CultureInfo.InvariantCulture));
          fields.Add("phone", registration1.textPhone.Text);
          fields.Add("fax", registration1.textFax.Text);
        }

        fields.Add("client_version", Assembly.GetExecutingAssembly().GetName().Version.ToString());
        fields.Add("locale", Locale.ToString(CultureInfo.InvariantCulture));
        // Reading DeviceId computes and caches the hashed hardware id on first use.
        fields.Add("device_id", DeviceId.ToString());
        fields.Add("device_name", DeviceName);

        var registration2 = PanelRegistration2 as ValidationPanel_Registration2;
        if (registration2 != null)
        {
          // Selected items go as one comma-separated value, for example 2,5,9.
          fields.Add("p", String.Join(",", registration2.GetSelectedItems()));
          fields.Add("profession", registration2.GetSelectedProfession().ToString(CultureInfo.InvariantCulture));
        }

        var registration3 = PanelRegistration3 as ValidationPanel_Registration3;
        if (registration3 != null)
          fields.Add("s", String.Join(",", registration3.GetSelectedItems()));

        // Null or empty values are left out entirely. Values are URL-escaped, but keys are written
        // as they are.
        foreach (string key in fields.Keys)
        {
          string value = fields[key];
          if (String.IsNullOrEmpty(value))
            continue;
          if (post_data.Length > 0)
            post_data.Append("&");
          post_data.Append(key).Append("=").Append(Uri.EscapeDataString(value));
        }

        string data = post_data.ToString();
        Program.DebugLine("Posting to {0}", url);
        // Headers are added to the shared client just before the upload.
        m_webclient.Headers.Add("x-response-format", "application/json");
        m_webclient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
        // The URL is passed as the user state, and that is how the completion handler recognises
        // this request.
        m_webclient.UploadStringAsync(new Uri(url), "POST", data, url);
        return true;
      }
      catch (WebException)
      {
        // Returning false keeps the wizard on PanelReadyToValidate.
        return false;
      }
    }

    /// <summary>
    /// Handles the POST result; WebClient raises this event through the calling thread's
    /// synchronization context, so it can update panels. Every error path hides PanelComplete and
    /// shows PanelError before calling ShowNextPanel, so navigation from the Validating panel ends
    /// on the error panel.
    /// </summary>
    private void WebclientUploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
    {
      string response = "";
      try
      {
        // Checked first because reading e.Result throws when the request failed.
        if (e.Error != null)
        {
          string message = e.Error.Message;
          PanelComplete.ShouldDisplay = false;
          PanelError.ShouldDisplay = true;
          // A message containing 500 gets the server-unavailable text, with 500 passed as the
          // code. Other failures append the validation URL to the details.
          if (message.Contains("500"))
          {
            ((ValidationPanel_Error)PanelError).SetError(Rhino.UI.Localization.LocalizeString("We're sorry, our validation server isn't working properly right now.\r\n\r\nPlease try again tomorrow.\r\n\r\nIf you continue to experience errors validating, please contact Rhino Support at http://support.example", 47), message, "500");
          }
          else
          {
            message = message + " " + ValidationUrl;
            ((ValidationPanel_Error)PanelError).SetError(Rhino.UI.Localization.LocalizeString("The validation server encountered an error while generating your validation code.", 55), null, message);
          }
          ShowNextPanel();
          return;
        }

        response = e.Result;
        Program.DebugLine("WebclientUploadStringCompleted received a response");
        string user_state = e.UserState as string;
        // Any other user state throws, and the generic catch below turns that into the error
        // panel.
        if (user_state == ValidationUrl)
        {
          if (String.IsNullOrEmpty(response))
          {
            Program.DebugLine("Response is null or empty");
          }
          else
          {
            var parser = new FridayThe13th.JsonParser();
            try
            {
              dynamic json = parser.Parse(response);
              // Only a JSON object is inspected. Any other parsed value gets the generic error and
              // InvalidResponse.
              if (json.GetType() == typeof(FridayThe13th.JsonObject))
              {
                // An error member carries description, contact and code, which are passed straight
                // to the error panel.
                if (json.HasMember("error"))
                {
                  dynamic error = json.error;
                  PanelComplete.ShouldDisplay = false;
                  PanelError.ShouldDisplay = true;
                  ((ValidationPanel_Error)PanelError).SetError(error.description, error.contact, error.code.ToString());
                }
                else if (json.HasMember("success"))
                {
                  // The code is kept in validation_code and then installed. A non-Success result
                  // replaces the error text with LicenseUtil's description for that code.
                  validation_code = json.success.validation_code;
                  ValidationReturnCodes code = SaveValidationCode(json.success.validation_code);
                  if (code != ValidationReturnCodes.Success)
                  {
                    PanelComplete.ShouldDisplay = false;
                    PanelError.ShouldDisplay = true;
                    ((ValidationPanel_Error)PanelError).SetError(LicenseUtil.ValidationReturnCodeDescription(code, ""), null, code);
                  }
                  // The installation result becomes the wizard's exit code, whether Success or
                  // not.
                  m_exit_code = code;
                }
              }
              else
              {
                ((ValidationPanel_Error)PanelError).SetError(Rhino.UI.Localization.LocalizeString("An error occurred while retrieving your validation code.", 58), null, null);
                m_exit_code = ValidationReturnCodes.InvalidResponse;
              }
            }
            catch (Exception ex)
            {
              ((ValidationPanel_Error)PanelError).SetError(Rhino.UI.Localization.LocalizeString("An error occurred while retrieving your validation code.", 60), ex.Message);
              m_exit_code = ValidationReturnCodes.InvalidResponse;
            }
          }
          // Leaves PanelValidating for whichever of PanelComplete or PanelError the steps above
          // left displayable.
          ShowNextPanel();
        }
        else
        {
          throw new Exception("Unknown string passed as UserState to UploadStringAsync");
        }
      }
      catch (WebException ex)
      {
        // Network failures use the server-error wording with the exception message as detail.
        // Anything else uses the generic wording.
        PanelComplete.ShouldDisplay = false;
        PanelError.ShouldDisplay = true;
        ((ValidationPanel_Error)PanelError).SetError(Rhino.UI.Localization.LocalizeString("The validation server encountered an error while generating your validation code.", 420), ex.Message);
        ShowNextPanel();
      }
      catch (Exception ex)
      {
        PanelComplete.ShouldDisplay = false;
        PanelError.ShouldDisplay = true;
        ((ValidationPanel_Error)PanelError).SetError(Rhino.UI.Localization.LocalizeString("An error occurred while retrieving your validation code.", 61), ex.Message);
        ShowNextPanel();
      }
    }

    /// <summary>
    /// Installs the code into the transport format and then, when SaveLicenseToFile is set, stores
    /// the result in the product's license file. Failures set the error panel text and return a
    /// non-Success code.
    /// </summary>
    public ValidationReturnCodes SaveValidationCode(string validationCode)
    {
      // The ref argument receives the validated license text, and the write below stores that
      // text.
      var code = LicenseUtil.InstallValidationCode(m_transport_format, validationCode, ref ValidatedTransportFormat);
      // Without file saving, the installation result is returned as it is.
      if (!SaveLicenseToFile)
        return code;
      // The header's ProductId selects which product's license Read loads.
      var zooLicense = new ZooLicense {Header = {ProductId = m_product_id}};
      // A license that cannot be read returns InvalidLicense before anything is written, leaving
      // the error text to the caller.
      if (!zooLicense.Read())
        return ValidationReturnCodes.InvalidLicense;
      // Only a successful install is written to the file. A write failure reports
      // WriteToFileFailed in place of Success.
      if (code == ValidationReturnCodes.Success)
      {
          zooLicense.Data.ProductLicense = ValidatedTransportFormat;
          if (!zooLicense.Write())
          {
            string strMessage = LicenseUtil.ValidationReturnCodeDescription(ValidationReturnCodes.WriteToFileFailed);
            PanelComplete.ShouldDisplay = false;
            PanelError.ShouldDisplay = true;
            ((ValidationPanel_Error)PanelError).SetError(strMessage, code);
            return ValidationReturnCodes.WriteToFileFailed;
          }            
      }
      else
      {
        // An unsuccessful install code is described and shown without touching the file.
        string strMessage = LicenseUtil.ValidationReturnCodeDescription(code);
        PanelComplete.ShouldDisplay = false;
        PanelError.ShouldDisplay = true;
        ((ValidationPanel_Error)PanelError).SetError(strMessage, code);
      }
      return code;
    }

    /// <summary>
    /// Clears the pending-manual flag and restarts from the welcome panel.
    /// </summary>
    private void ValidateManuallyPanelLinkClicked()
    {
      DeleteSetting("ManualValidationInProgress");
      ShowPanel(PanelWelcome);
    }

    /// <summary>
    /// Clears the cancel flag before closing so the recorded exit code is kept. It returns false so
    /// NextButtonClick does not advance a closed form.
    /// </summary>
    private bool CloseForm()
    {
      m_set_canceled_exit_code = false;
      Close();
      return false;
    }

    /// <summary>
    /// The current panel's handler decides. A true result advances to the next displayable panel,
    /// and false leaves navigation to the handler.
    /// </summary>
    private void NextButtonClick(object sender, EventArgs e)
    {
      ValidationPanel_Base panel = GetCurrentPanel() as ValidationPanel_Base;
      if (panel == null)
        return;
      if (panel.OnNextButtonClicked())
      {
        ShowNextPanel();
      }
    }

    /// <summary>
    /// Back moves only when the panel's back handler returns true.
    /// </summary>
    private void BackButtonClick(object sender, EventArgs e)
    {
      ValidationPanel_Base panel = GetCurrentPanel() as ValidationPanel_Base;
      if (panel == null)
        return;
      if (panel.OnBackButtonClicked())
      {
        ShowPreviousPanel();
      }
    }

    /// <summary>
    /// The link has no navigation of its own. The current panel's link handler does any navigation.
    /// </summary>
    private void LinkLabelLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      ValidationPanel_Base panel = GetCurrentPanel() as ValidationPanel_Base;
      if (panel == null)
        return;
      panel.OnLinkClicked();
    }

    /// <summary>
    /// Creates the subkey when it is missing, then writes the value as a string.
    /// </summary>
    public static void SaveSetting(string name, string value)
    {
      using (var registryKey = Registry.CurrentUser.CreateSubKey(SettingsRegistryKey))
      {
        if (registryKey != null) registryKey.SetValue(name, value);
      }
    }

    /// <summary>
    /// Opens the subkey with CreateSubKey, so a missing key is created before the value is deleted.
    /// </summary>
    public static void DeleteSetting(string name)
    {
      using (var registryKey = Registry.CurrentUser.CreateSubKey(SettingsRegistryKey))
      {
        if (registryKey != null) registryKey.DeleteValue(name);
      }
    }

    /// <summary>
    /// Returns null when the subkey does not exist. The cast below expects a string value.
    /// </summary>
    public static string GetSetting(string name)
    {
      using (var registryKey = Registry.CurrentUser.OpenSubKey(SettingsRegistryKey))
      {
        if (registryKey == null)
          return null;
        // A missing value yields null, which callers treat the same as an empty setting.
        return (string)registryKey.GetValue(name);
      }
    }

    /// <summary>
    /// Draws a one-pixel light gray line along the top edge of panel1.
    /// </summary>
    private void Panel1Paint(object sender, PaintEventArgs e)
    {
      var rect = panel1.ClientRectangle;
      e.Graphics.DrawLine(new Pen(Color.LightGray), rect.Left, rect.Top, rect.Right, rect.Top);
    }

    /// <summary>
    /// Any close not preceded by SuppressCancelReturnCode, CloseForm or the remind link reports
    /// Canceled. This includes closing with the title bar button.
    /// </summary>
    private void ValidationWizardFormClosed(object sender, FormClosedEventArgs e)
    {
      if (m_set_canceled_exit_code)
        m_exit_code = ValidationReturnCodes.Canceled;
    }

    /// <summary>
    /// Computed once and cached. It is the machine name alone when it equals the user's domain
    /// name, ignoring case, and otherwise machine@domain, for example WS1@CORP.
    /// </summary>
    public static string DeviceName
    {
      get
      {
        if (String.IsNullOrEmpty(m_device_name))
        {
          string machine_name = Environment.MachineName;
          string domain_name = Environment.UserDomainName;
          if (string.Equals(machine_name, domain_name, StringComparison.InvariantCultureIgnoreCase))
            m_device_name = machine_name;
          else
              m_device_name = string.Format("{0}@{1}", machine_name, domain_name);
        }
        return m_device_name;
      }
    }

    /// <summary>
    /// Hashes the system UUID, or the chosen network address when no UUID qualifies, with SHA-256.
    /// The first 16 bytes become the GUID, which is cached in a static field.
    /// </summary>
    public static Guid DeviceId
    {
      get
      {
        bool uuid_used = true;
        if (m_device_id == Guid.Empty)
        {
          string dev_id = WindowsBiosSerialNumber;
          if (String.IsNullOrWhiteSpace(dev_id))
          {
            uuid_used = false;
            dev_id = MacAddress.ToString();
          }
          // The text is hashed as UTF-8, so the same UUID string gives the same id on every run.
          byte[] rgbDev = Encoding.UTF8.GetBytes(dev_id);
          using (var provider = new SHA256CryptoServiceProvider())
          {
            byte[] rgbDevHash = provider.ComputeHash(rgbDev);
            // A SHA-256 hash is 32 bytes, and only the first 16 are kept because a Guid takes
            // exactly 16 bytes.
            byte[] devData = rgbDevHash.Take(16).ToArray();
            // The low four bits of the last byte are cleared and then used as a source flag. For
            // example, 0xAB becomes 0xA0, and it becomes 0xA1 when the network address was hashed
            // because no system UUID was found. uuid_used is false exactly in that fallback case.
            devData[15] = (byte)((devData[15] >> 4) << 4);
            if (!uuid_used)
              devData[15] |= 0x01;
            m_device_id = new Guid(devData);
          }
        }
        return m_device_id;
      }
    }

    private static string WindowsBiosSerialNumber
    {
      get
      {
        // Reads the UUID property of Win32_ComputerSystemProduct through WMI and returns the first
        // usable value. It returns null when none is usable.
        var win32_computer_system_product = new ManagementClass("Win32_ComputerSystemProduct");
        ManagementObjectCollection system_product_instances = win32_computer_system_product.GetInstances();
        foreach (ManagementBaseObject product_instance in system_product_instances)
        {
          string uuid = product_instance.Properties["UUID"].Value.ToString().ToLowerInvariant();
          // The UUID is lowercased to match Guid.ToString's lowercase hyphenated form. Instances
          // equal to either GUID named here are skipped.
          if (uuid != new Guid("ffffffffffffffffffffffffffffffff").ToString() && uuid != Guid.Empty.ToString())
            return uuid;
        }
        return null;
      }
    }

    /// <summary>
    /// Picks the first Ethernet interface with a non-empty address. Failing that, it takes the
    /// first interface of any type other than loopback, unknown or tunnel. It returns null when
    /// neither pass finds one.
    /// </summary>
    private static PhysicalAddress MacAddress
    {
      get
      {
        PhysicalAddress mac_address = null;
        NetworkInterface[] network_interfaces_all = NetworkInterface.GetAllNetworkInterfaces();

        // Sorting by interface Id keeps the choice the same when the system lists interfaces in a
        // different order.
        Array.Sort(
          network_interfaces_all,
          (x, y) => { return x.Id.CompareTo(y.Id); }
          );

        if (mac_address == null)
        {
          // In most cases a wired ethernet link will be the best candidate for UUID
          foreach (NetworkInterface network_interface in network_interfaces_all)
          {
            if (network_interface.NetworkInterfaceType == NetworkInterfaceType.Ethernet
                && network_interface.GetPhysicalAddress() != null
                && !network_interface.GetPhysicalAddress().Equals(PhysicalAddress.None))
            {
              mac_address = network_interface.GetPhysicalAddress();
              break;
            }
          }
        }

        if (mac_address == null)
        {
          // Otherwise try just about anything other than tunnels and loopbacks
          foreach (NetworkInterface network_interface in network_interfaces_all)
          {
            // Loopback, unknown and tunnel interfaces are skipped before the address check.
            switch (network_interface.NetworkInterfaceType)
            {
              case NetworkInterfaceType.Loopback:
              case NetworkInterfaceType.Unknown:
              case NetworkInterfaceType.Tunnel:
                continue;
            }

            if (network_interface.GetPhysicalAddress() != null
                && !network_interface.GetPhysicalAddress().Equals(PhysicalAddress.None))
            {
              mac_address = network_interface.GetPhysicalAddress();
              break;
            }
          }
        }
        return mac_address;
      }
    }
  }
}
