/*
 * These tests drive the license-validation wizard in this process, starting each one behind the
 * key check through the Ui helpers, then clicking Next, pumping messages and reading private
 * controls by reflection. Each test uses its own product id, but the wizard settings they touch
 * have fixed names, so Dispose clears them after every test. The assembly attribute that turns off
 * parallel runs keeps two tests from sharing those settings at once. Several tests install a
 * license or point the wizard at a port where nothing listens, to reach the screens that follow a
 * failed server search.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using InstallLicense;
using Xunit;

namespace InstallLicense.Tests
{
  /// <summary>
  /// The wizard's screens, begun behind the key check: its CD key is text the engine refuses.
  /// </summary>
  public class WizardTests : IDisposable
  {
    /// <summary>
    /// xUnit builds a new instance for each test, so every test installs and uninstalls its license
    /// under a fresh id.
    /// </summary>
    private readonly Guid m_id = Guid.NewGuid();

    /// <summary>
    /// Runs after each test: a leftover server address, manual-validation flag or reminder date
    /// would change which panel the next wizard opens on, or whether it opens at all.
    /// </summary>
    public void Dispose()
    {
      Ui.ClearSetting("ValidationServer");
      Ui.ClearSetting("ManualValidationInProgress");
      Ui.ClearSetting("RemindAfter");
      ZooLicenseInstaller.UninstallLicense(m_id.ToString());
    }

    /// <summary>
    /// Binding port 0 lets the system pick an unused port, which is then released; it is handed
    /// either to the test server or, with nothing listening, to the wizard so its server search
    /// fails.
    /// </summary>
    private static int FreePort()
    {
      var listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      return port;
    }

    /// <summary>
    /// The error panel keeps its message in a private label, so it is read by reflection.
    /// </summary>
    private static string ErrorMessage(ValidationWizard wizard)
    {
      return Ui.Field<Label>(wizard.PanelError, "friendly_error_message").Text;
    }

    /// <summary>
    /// Searches nested containers too; any label with no matching check box is ignored.
    /// </summary>
    private static void Tick(Control panel, params string[] labels)
    {
      foreach (CheckBox box in Ui.All(panel).OfType<CheckBox>().Where(b => labels.Contains(b.Text)))
        box.Checked = true;
    }

    [Fact]
    public void ValidateOpensOnTheErrorPanelAndCloseExits900()
    {
      // Runs Program.Main; the callback notes the message only if the wizard opened on the error
      // panel, then clicks Next, and every run must exit with 900.
      Func<string[], string> error_shown = args =>
      {
        string shown = null;
        Assert.Equal(900, Ui.Main(w => { shown = (Ui.Current(w) == w.PanelError) ? ErrorMessage(w) : null; Ui.Next(w); }, args));
        return shown;
      };
      Assert.Equal("Unable to read license file for product " + m_id, error_shown(new[] { "/validate", m_id.ToString() }));
      Assert.Equal("Invalid product ID: not-a-guid", error_shown(new[] { "/validate", "not-a-guid" }));

      // With a license installed, the failure moves past reading the license file to the empty-key
      // check.
      ZooLicenseInstaller.InstallLicense(new[] { m_id.ToString(), "TRANSPORT-TEXT", "SN", "Title", "Release" });
      Assert.Equal("License validation initiated with empty CD-Key", error_shown(new[] { "/validate", m_id.ToString() }));
    }

    [Fact]
    public void OnlineValidationPostsEveryFieldAndShowsTheRefusal()
    {
      int port = FreePort();
      using (var server = new ValidationServer.ValidationServer("http://127.0.0.1:" + port + "/"))
      {
        // The setting has no trailing slash, unlike the address the server listens on.
        ValidationWizard.SaveSetting("ValidationServer", "http://127.0.0.1:" + port);
        ValidationWizard wizard = Ui.Wizard(m_id);
        Assert.Contains("requires a valid license to run", wizard.PanelWelcome.Text);
        Ui.Next(wizard);
        // The first Next goes through the server search, so the test pumps until the email panel
        // shows.
        Ui.Pump(() => Ui.Current(wizard) == wizard.PanelEnterEmail);

        var email = (ValidationPanel_EnterEmail)wizard.PanelEnterEmail;
        email.textEmailAddress.Text = "";
        // An empty address shows one message box and keeps the wizard on the same panel.
        Assert.Equal(1, Ui.Next(wizard));
        Assert.Same(email, Ui.Current(wizard));
        email.textEmailAddress.Text = "user@example.com";
        Assert.Equal(0, Ui.Next(wizard));

        var registration1 = (ValidationPanel_Registration1)wizard.PanelRegistration1;
        Assert.Same(registration1, Ui.Current(wizard));
        registration1.textName.Text = "Ann Example";
        registration1.textZip.Text = "12345";
        registration1.textZip2.Text = "6789";
        Ui.All(registration1).OfType<ComboBox>().Single().SelectedItem = "Canada";
        Ui.Next(wizard);
        Ui.All(wizard.PanelRegistration2).OfType<ComboBox>().Single().SelectedItem = "Student";
        Tick(wizard.PanelRegistration2, "Dental", "Marine Design");
        Ui.Next(wizard);
        Tick(wizard.PanelRegistration3, "Blender", "VRay");
        Ui.Next(wizard);
        Assert.Same(wizard.PanelReadyToValidate, Ui.Current(wizard));
        Ui.Next(wizard);
        Ui.Pump(() => Ui.Current(wizard) == wizard.PanelError);

        // The server records the last form it received; the two ticked boxes on each panel arrive
        // as one comma-joined value.
        var posted = server.LastValidation;
        Assert.Equal("TEXT-THE-ENGINE-REFUSES", posted["cdkey"]);
        Assert.Equal("user@example.com", posted["email"]);
        Assert.Equal("Ann Example", posted["name"]);
        // The two zip boxes are joined with a hyphen: 12345 and 6789 give 12345-6789.
        Assert.Equal("12345-6789", posted["zip"]);
        Assert.Equal("39", posted["country"]);
        Assert.Equal("3", posted["profession"]);
        Assert.Equal("25,2", posted["p"]);
        Assert.Equal("35,51", posted["s"]);
        Assert.Contains("TEXT-THE-ENGINE-REFUSES for user@example.com was not validated", ErrorMessage(wizard));
        wizard.Close();
      }
    }

    [Fact]
    public void SkipRegistrationGoesStraightToReady()
    {
      ValidationWizard wizard = Ui.Wizard(m_id);
      wizard.ShowPanel(wizard.PanelRegistration1);
      // The link on the first registration panel jumps past the other two.
      wizard.PanelRegistration1.OnLinkClicked();
      Assert.Same(wizard.PanelReadyToValidate, Ui.Current(wizard));
      wizard.Close();
    }

    [Fact]
    public void ManualValidationIsRememberedAndRefusesTheCode()
    {
      ZooLicenseInstaller.InstallLicense(new[] { m_id.ToString(), "TRANSPORT-TEXT", "SN", "Title", "Release" });
      // Nothing listens on this port, so the search ends on the server-not-found panel.
      ValidationWizard.SaveSetting("ValidationServer", "http://127.0.0.1:" + FreePort());
      ValidationWizard wizard = Ui.Wizard(m_id);
      Ui.Next(wizard);
      Ui.Pump(() => Ui.Current(wizard) == wizard.PanelServerNotFound);
      Ui.Next(wizard);
      Assert.Same(wizard.PanelValidateManually, Ui.Current(wizard));
      Assert.Equal("true", ValidationWizard.GetSetting("ManualValidationInProgress"));
      Assert.Equal(wizard.CdKey, Ui.Field<Label>(wizard.PanelValidateManually, "labelCdKey").Text);

      // An empty validation code brings up one message box; a wrong code leads to the error panel.
      Assert.Equal(1, Ui.Next(wizard));
      Assert.Same(wizard.PanelValidateManually, Ui.Current(wizard));
      Ui.Field<TextBox>(wizard.PanelValidateManually, "textValidationCode").Text = "123-456";
      Ui.Next(wizard);
      Assert.Same(wizard.PanelError, Ui.Current(wizard));
      Assert.Contains("incorrect", ErrorMessage(wizard));
      wizard.Close();

      // The saved flag makes a new wizard open on manual validation, and its link returns to the
      // welcome panel and deletes the flag.
      ValidationWizard again = Ui.Wizard(m_id);
      Assert.Same(again.PanelValidateManually, Ui.Current(again));
      again.PanelValidateManually.OnLinkClicked();
      Assert.Same(again.PanelWelcome, Ui.Current(again));
      Assert.Null(ValidationWizard.GetSetting("ManualValidationInProgress"));
      again.Close();
    }

    [Fact]
    public void RemindMeTomorrowSkipsTheWizardForToday()
    {
      ValidationWizard wizard = Ui.Wizard(m_id);
      // The welcome link ends with Success and saves today's date as RemindAfter.
      wizard.PanelWelcome.OnLinkClicked();
      Assert.Equal(ValidationReturnCodes.Success, wizard.ExitCode);
      Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), ValidationWizard.GetSetting("RemindAfter"));

      // With today's reminder saved, Main exits with 0; /always_show still opens the wizard, which
      // then exits with 900 like the first test.
      Assert.Equal(0, Ui.Main(w => w.Close(), "/validate", m_id.ToString()));
      Assert.Equal(900, Ui.Main(w => Ui.Next(w), "/validate", m_id.ToString(), "/always_show"));
    }

    [Fact]
    public void GetHelpShowsTheDetailsAndCopyPutsThemOnTheClipboard()
    {
      ValidationWizard wizard = Ui.Wizard(m_id);
      wizard.m_email_address = "user@example.com";
      ((ValidationPanel_Registration1)wizard.PanelRegistration1).textPhone.Text = "555-0100";
      var error = (ValidationPanel_Error)wizard.PanelError;
      error.SetError("Refused.", "Write to sales@vendor.example", "901");
      wizard.ShowPanel(error);

      Ui.Field<Button>(error, "btn_GetHelp").PerformClick();
      var details = Ui.Field<TextBox>(error, "textErrorDetails");
      Assert.True(details.Visible);
      // Each detail is written as name, colon, value, semicolon, newline; country is 0 because
      // none was chosen.
      Assert.Equal("to: sales@vendor.example;\r\nmessage: Refused.;\r\ncode: 901;\r\ncountry: 0;\r\nemail: user@example.com;\r\nphone: 555-0100;\r\n", details.Text);
      Ui.Field<Button>(error, "btn_CopyToClipboard").PerformClick();
      Assert.Equal(details.Text, Clipboard.GetText());
      wizard.Close();
    }

    [Fact]
    public void EveryPanelShowsAndClosingBeforeCompleteOrErrorCancels()
    {
      ValidationWizard.SaveSetting("ValidationServer", "http://127.0.0.1:" + FreePort());
      ValidationWizard early = Ui.Wizard(m_id);
      early.Close();
      // Closing the wizard straight away gives Canceled.
      Assert.Equal(ValidationReturnCodes.Canceled, early.ExitCode);

      ValidationWizard wizard = Ui.Wizard(m_id);
      foreach (ValidationPanel_Base panel in wizard.Panels)
      {
        wizard.ShowPanel(panel);
        Assert.Same(panel, Ui.Current(wizard));
        // Showing the search panel starts a lookup that switches to server-not-found, so the loop
        // waits for that switch before it goes on.
        if (panel == wizard.PanelSearchingForServer)
          Ui.Pump(() => Ui.Current(wizard) == wizard.PanelServerNotFound);
      }
      wizard.Close();
      // Once every panel has been shown, closing gives UnknownFailure instead of Canceled.
      Assert.Equal(ValidationReturnCodes.UnknownFailure, wizard.ExitCode);
    }
  }
}
