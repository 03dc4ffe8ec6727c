/*
 * xUnit tests drive the console verbs through Ui.Run and ZooLicenseInstaller, then inspect the
 * license files they leave on disk. Each test makes a fresh product Guid, so its files don't
 * collide with those of another test. Exit code 0 means success and 1 means failure.
 */
using System;
using System.IO;
using System.Text;
using InstallLicense;
using ZooCommon;
using Xunit;

namespace InstallLicense.Tests
{
  public class ConsoleVerbTests
  {
    private static string LicenseFile(Guid productId, bool user)
    {
      // Only the product id is set. The build type doesn't matter here, so the path is found from
      // the id alone; user picks the user folder over the machine folder.
      return ZooClientSettings.LicensePath(new ZooLicenseHeader { ProductId = productId }, user);
    }

    [Theory]
    [InlineData(new string[0], "Copyright")]
    [InlineData(new[] { "/bogus" }, "Copyright")]
    [InlineData(new[] { "/help", "/install" }, "Syntax: InstallLicense /Install ID LICENSE")]
    [InlineData(new[] { "/help", "validate" }, "Syntax: InstallLicense /Validate ID")]
    [InlineData(new[] { "/isinstalled", "x" }, "Copyright")]
    [InlineData(new[] { "/uninstall" }, "Copyright")]
    public void HelpPrintsItsTextAndExitsOne(string[] args, string expected)
    {
      string output;
      Assert.Equal(1, Ui.Run(out output, args));
      Assert.StartsWith(expected, output);
    }

    [Fact]
    public void StandaloneLicenseInstallsEncryptedAndUninstalls()
    {
      Guid id = Guid.NewGuid();
      string output;
      Assert.Equal(0, Ui.Run(out output, "/install", id.ToString(), "TRANSPORT-TEXT", "SN-1", "Title", "Release"));
      // The machine file's raw bytes must not contain the key text, which shows it was written
      // encrypted.
      Assert.DoesNotContain("TRANSPORT-TEXT", Encoding.UTF8.GetString(File.ReadAllBytes(LicenseFile(id, false))));
      Assert.Equal(0, Ui.Run(out output, "/isinstalled", id.ToString(), "Release"));
      // IsInstalled also compares the build type, so the same product asked for as Beta fails.
      Assert.Equal(1, Ui.Run(out output, "/isinstalled", id.ToString(), "Beta"));
      Assert.Equal(0, Ui.Run(out output, "/uninstall", id.ToString()));
      Assert.Equal(1, Ui.Run(out output, "/isinstalled", id.ToString(), "Release"));
      // With no file left in any folder, UninstallLicense reports nothing removed and returns 1.
      Assert.Equal(1, Ui.Run(out output, "/uninstall", id.ToString()));
    }

    [Fact]
    public void OptionalArgumentsAreStored()
    {
      Guid id = Guid.NewGuid();
      // Nine arguments fill every optional slot. The build type is given as its number, 200, which
      // the test expects to be Evaluation. The date is read as UTC, so "2030-01-02" becomes
      // midnight with DateTimeKind.Utc.
      Assert.Equal(0, ZooLicenseInstaller.InstallLicense(new[] { id.ToString(), "T", "SN-2", "Title", "200", "Owner", "Org", "3", "2030-01-02" }));
      var license = new ZooLicense { Header = { ProductId = id } };
      Assert.True(license.Read());
      Assert.Equal(LicenseBuildType.Evaluation, license.Header.LicenseBuildType);
      Assert.Equal("Owner", license.Owner);
      Assert.Equal("Org", license.Data.Organization);
      Assert.Equal(3, license.Data.LicenseCount);
      Assert.Equal(new DateTime(2030, 1, 2, 0, 0, 0, DateTimeKind.Utc), license.Data.ExpirationDate);
      ZooLicenseInstaller.UninstallLicense(id.ToString());
    }

    [Theory]
    [InlineData("not-a-guid", "T", "SN", "Title", "Release", "Owner", "Org", "1", "2030-01-01")]
    [InlineData("{0}", "T", "SN", "Title", "Gold", "Owner", "Org", "1", "2030-01-01")]
    [InlineData("{0}", "T", "SN", "Title", "Release", "Owner", "Org", "zero", "2030-01-01")]
    [InlineData("{0}", "T", "SN", "Title", "Release", "Owner", "Org", "1", "someday")]
    [InlineData("{0}", "T", "SN", "Title", "Release", "", "Org", "1", "2030-01-01")]
    [InlineData("{0}", "T", "SN", "Title")]
    public void BadInstallArgumentsFail(params string[] args)
    {
      Guid id = Guid.NewGuid();
      // Each "{0}" row gets the fresh id, so the absence check below looks at that row's own file.
      // Format leaves "not-a-guid" unchanged.
      args[0] = string.Format(args[0], id);
      Assert.Equal(1, ZooLicenseInstaller.InstallLicense(args));
      Assert.False(File.Exists(LicenseFile(id, false)));
    }

    [Fact]
    public void NetworkLicenseInstallsInClearTextAndValidatesWithoutWindow()
    {
      Guid id = Guid.NewGuid();
      string output;
      // Three arguments, ID BUILD ZOO, select a network license and also store the Zoo server
      // name.
      Assert.Equal(0, Ui.Run(out output, "/install", id.ToString(), "Release", "zoo.example"));
      // A network license is written as clear XML, so its NodeType element can be read as text.
      Assert.Contains("<NodeType>Network</NodeType>", File.ReadAllText(LicenseFile(id, false)));
      ZooClientSettings.SetZooServerName(null);
      // After the name set in memory is cleared, the test expects the name stored during the
      // install to be read back.
      Assert.Equal("zoo.example", ZooClientSettings.ZooServerName());
      Assert.Equal(0, Ui.Run(out output, "/validate", id.ToString()));
      Assert.Equal(0, Ui.Run(out output, "/uninstall", id.ToString()));
    }

    [Fact]
    public void SettingsFileWithAnotherRootKeepsWhatIsWritten()
    {
      Directory.CreateDirectory(ZooClientSettings.LicenseFolder(true));
      string file = Path.Combine(ZooClientSettings.LicenseFolder(true), "ZooClient.settings");
      // The settings file starts with a root element named Settings, and writing then reading an
      // attribute must still succeed.
      File.WriteAllText(file, "<Settings/>");
      try
      {
        string value;
        Assert.True(ZooClientSettingsXmlFile.WriteAttributeValue(true, "Server", "Name", "zoo.example"));
        Assert.True(ZooClientSettingsXmlFile.GetAttributeValue(true, "Server", "Name", out value));
        Assert.Equal("zoo.example", value);
      }
      finally
      {
        File.Delete(file);
      }
    }

    [Fact]
    public void UnwritableMachineFolderFallsBackToUserFolder()
    {
      Guid id = Guid.NewGuid();
      string machine_file = LicenseFile(id, false);
      // A directory at the machine file's path makes writing that file fail. The install is
      // expected to succeed anyway by writing to the user folder.
      Directory.CreateDirectory(machine_file);
      try
      {
        Assert.Equal(0, ZooLicenseInstaller.InstallLicense(new[] { id.ToString(), "T", "SN", "Title", "Release" }));
        Assert.True(File.Exists(LicenseFile(id, true)));
        // "100" is parsed as a build number and is expected to match the Release build installed
        // above.
        Assert.Equal(0, ZooLicenseInstaller.IsInstalled(id.ToString(), "100"));
      }
      finally
      {
        // The directory is removed before uninstalling, so the uninstall can only find the user
        // file.
        Directory.Delete(machine_file);
        ZooLicenseInstaller.UninstallLicense(id.ToString());
      }
    }

    [Fact]
    public void OnlyAvailableNetworkLicensesReadInClearText()
    {
      string path = Path.GetTempFileName();
      var license = new ZooLicense { Owner = "Owner", NodeType = LicenseNodeType.Network, Header = { ProductId = Guid.NewGuid() } };
      Assert.True(ZooLicenseHelper.WriteClearFile(license, path));
      Assert.True(ZooLicense.ReadFile(path, true).IsNetwork());

      license.Status.StateType = LicenseStateType.LoanedOut;
      // Only an Available license counts as network. Once it is LoanedOut, the clear read below
      // returns null.
      Assert.False(license.IsNetwork());
      ZooLicenseHelper.WriteClearFile(license, path);
      Assert.Null(ZooLicense.ReadFile(path, true));

      license.NodeType = LicenseNodeType.Standalone;
      license.Status.StateType = LicenseStateType.Available;
      ZooLicenseHelper.WriteClearFile(license, path);
      Assert.Null(ZooLicense.ReadFile(path, true));
      File.Delete(path);
    }

    [Fact]
    public void CdKeyValidationRefusesEveryKeyWithoutWindow()
    {
      var output = new StringWriter();
      TextWriter stdout = Console.Out;
      Console.SetOut(output);
      try
      {
        // The window callback closes the wizard at once. Any key text is refused with exit code
        // 901, the same number the validation server's refusal carries.
        Assert.Equal(901, Ui.Main(w => w.Close(), "/validate", "/cdkey=ANY-TEXT-AT-ALL"));
      }
      finally
      {
        Console.SetOut(stdout);
      }
      Assert.Equal("", output.ToString());
    }

    [Fact]
    public void KeyDisposedTwiceReleasesItsNativeKeyOnce()
    {
      var key = new SymeLix.CDKey();
      key.Dispose();
      // A second Dispose must not throw or free the native key again.
      key.Dispose();
    }

    [Fact]
    public void KeyHelpersAnswerEmptyForKeysTheEngineRefuses()
    {
      // For null, empty and non-key text, each helper is expected to return its refused value
      // instead of throwing.
      foreach (string text in new[] { null, "", "NOT-A-KEY" })
      {
        Assert.Equal("", LicenseUtil.GetKeyTransportFormat(text));
        Assert.Equal("", LicenseUtil.GetKeyProductName(text));
        Assert.Equal("", LicenseUtil.GetKeyFromTransportFormat(text));
        Assert.False(LicenseUtil.LicenseIsValidated(text));
        Assert.Equal(0, LicenseUtil.GetDaysUntilActivationExpiration(text));
      }
      string validated = "unchanged";
      // The code isn't Success, so the ref argument keeps its old value.
      Assert.Equal(ValidationReturnCodes.InvalidValidationCode, LicenseUtil.InstallValidationCode("NOT-A-KEY", "CODE", ref validated));
      Assert.Equal("unchanged", validated);
    }
  }
}
