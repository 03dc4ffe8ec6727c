/*
 * Command-line entry point that reads the first argument as a case-insensitive verb. It passes
 * install, uninstall and installed-check work to ZooLicenseInstaller, prints help, or runs a
 * Windows Forms validation wizard. Every verb except /validate allocates a console first so that
 * Console output can be seen. ValidateLicense splits the remaining arguments into key=value pairs
 * and bare options, then finds a product id and a license transport string, either from a cdkey
 * value or from the license stored for a product id. It then either returns early or runs the
 * wizard and returns the wizard's exit code. DebugLine writes to Trace only when the "Debug"
 * setting is on, and GetRegistryString reads registration values for the wizard pages.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Principal;

using ZooCommon;

namespace InstallLicense
{
  class Program
  {
    /// <summary>
    /// Called from Windows Installer when installing a new license and from
    /// Rhino and Bongo when running with no CD-Key on the command line.
    /// </summary>
    /// <param name="args">Usage InstallLicense.exe [/Install &lt;PRODUCT_ID&gt; &lt;LICENSE&gt; &lt;SERIAL_NUMBER&gt; &lt;TITLE&gt; [&lt;OWNER&gt; [&lt;ORGANIZATION&gt; [&lt;INSTALLED_COUNT&gt;]]]; InstallLicense.exe [/Uninstall &lt;PRODUCT_ID&gt;]</param>
    [STAThread]
    static int Main(string[] args)
    {
      // With no arguments the general help page is shown and the process exits with 1.
      if (args.Length == 0)
      {
        // This is needed to actually display error messages.
        UnsafeNativeMethods.AllocConsole();
        return PrintHelp(null);
      }


      // args[0] exists here because the empty case has already returned; lowercasing lets
      // "/Install", "/INSTALL" and "/install" reach the same case.
      string action = args[0].ToLowerInvariant();

      switch (action)
      {
        case "/isinstalled":
          UnsafeNativeMethods.AllocConsole();
          // Exactly three arguments are needed: the verb, the product id and the build. Any other
          // count breaks out to the help print after the switch, and this is the only case that
          // reaches it.
          if (3 == args.Length)
          {
            return ZooLicenseInstaller.IsInstalled(args[1], args[2]);
          }
          break;

        case "/uninstall":
          UnsafeNativeMethods.AllocConsole();
          // Only the verb plus one product id is accepted; any other count prints help and returns
          // 1.
          if (2 == args.Length)
          {
            return ZooLicenseInstaller.UninstallLicense(args[1]);
          }
          return PrintHelp(null);

        case "/install":
          UnsafeNativeMethods.AllocConsole();
          // The verb is dropped so the installer gets the parameters starting with the product id,
          // e.g. "/Install ID LICENSE SN TITLE BUILD" becomes ["ID", "LICENSE", "SN", "TITLE",
          // "BUILD"].
          List<string> args_for_installprocessor = new List<string>(args);
          args_for_installprocessor.RemoveAt(0);
          return ZooLicenseInstaller.InstallLicense(args_for_installprocessor.ToArray());

        // No console is allocated for /validate because it shows a window. The verb is stripped
        // before parsing, a Success result becomes exit code 0, and every other code becomes its
        // integer value.
        case "/validate":
          List<string> args_for_validation_wizard = new List<string>(args);
          args_for_validation_wizard.RemoveAt(0);
          ValidationReturnCodes rc = ValidateLicense(args_for_validation_wizard.ToArray());
          if (ValidationReturnCodes.Success == rc)
            return 0;
          else
            return (int)rc;

        // This is needed to actually display error messages.
        case "/help":
          UnsafeNativeMethods.AllocConsole();
          // The full argument array is passed so PrintHelp can read args[1] as the verb to
          // describe.
          return PrintHelp(args);

        default:
          // This is needed to actually display error messages.
          UnsafeNativeMethods.AllocConsole();
          return PrintHelp(null);
      }

      // unorthodox argument format suggests user error
      return PrintHelp(null);
    }

    /// <summary>
    /// Picks a help page from args[1] when at least two arguments are given, removing slashes and
    /// lowercasing, so "/help /Uninstall" and "/help uninstall" both select "uninstall". A null
    /// array, a missing subcommand or an unknown one all get the general page, and every path waits
    /// for a key and returns 1.
    /// </summary>
    private static int PrintHelp(string[] args)
    {
      string my_name = ZooLicenseInstaller.AssemblyName();
      string subcommand = "";

      if (null != args && args.Length >= 2)
      {
        // something went very wrong unless the arg is of the right form.
        subcommand = args[1].ToLowerInvariant().Replace("/", "");
      }

      switch (subcommand)
      {
        case "install":
          System.Console.WriteLine(string.Format("Syntax: {0} /Install ID LICENSE SN TITLE BUILD [OWNER [ORG [COUNT [DATE]]]]", my_name));
          System.Console.WriteLine("  or");
          System.Console.WriteLine(string.Format("Syntax: {0} /Install ID BUILD [ZOO]", my_name));
          System.Console.WriteLine("");
          System.Console.WriteLine("Parameters:");
          System.Console.WriteLine("  ID        Product id GUID");
          System.Console.WriteLine("  LICENSE   Product license string");
          System.Console.WriteLine("  SN        Product serial number");
          System.Console.WriteLine("  TITLE     Product title");
          System.Console.WriteLine("  BUILD     Build type");
          System.Console.WriteLine("  OWNER     Registered owner");
          System.Console.WriteLine("  ORG       Registered organization");
          System.Console.WriteLine("  COUNT     Number of supported instances");
          System.Console.WriteLine("  DATE      Expiration date in Coordinated Universal Time (UTC)");
          System.Console.WriteLine("  ZOO       Name of the Zoo server");
          break;

        case "isinstalled":
          System.Console.WriteLine(string.Format("Syntax: {0} /IsInstalled ID BUILD", my_name));
          System.Console.WriteLine("  returns 0 if ID/BUILD combination is installed");
          System.Console.WriteLine("  returns returns 1 otherwise");
          System.Console.WriteLine("");
          System.Console.WriteLine("Parameters:");
          System.Console.WriteLine("  ID        Product id GUID");
          System.Console.WriteLine("  BUILD     Build type");
          break;

        case "uninstall":
          System.Console.WriteLine(string.Format("Syntax: {0} /Uninstall ID", my_name));
          System.Console.WriteLine("returns 0 if uninstall succeeded");
          System.Console.WriteLine("returns 1 if uninstall failed");
          System.Console.WriteLine("");
          System.Console.WriteLine("Parameters:");
          System.Console.WriteLine("  ID        Product id GUID");
          break;

        case "validate":
          System.Console.WriteLine(string.Format("Syntax: {0} /Validate ID", my_name));
          System.Console.WriteLine("returns 0 if validation succeeded");
          System.Console.WriteLine("returns 1 if validation failed");
          System.Console.WriteLine("");
          System.Console.WriteLine("Parameters:");
          System.Console.WriteLine("  ID        Product id GUID");
          break;

        default:
          System.Console.WriteLine(ZooLicenseInstaller.AssemblyCopyright());

          System.Console.WriteLine("");
          System.Console.WriteLine(string.Format("{0} requires an action as the first command line argument. Possible verbs are:", my_name));
          System.Console.WriteLine("  /install     - Install a new license");
          System.Console.WriteLine("  /uninstall   - Uninstall an existing license");
          System.Console.WriteLine("  /isinstalled - Check if a license is installed");
          System.Console.WriteLine("  /validate    - Validate an installed license");
          System.Console.WriteLine("  /help        - show help");
          System.Console.WriteLine("");
          System.Console.WriteLine("For details on each action, run '/help [action]'");
          break;
      }
      // Blocks until a key is pressed, so the process does not exit straight after printing.
      System.Console.ReadKey();

      return 1;
    }

    /// <summary>
    /// Gets a registry string value from the local machine or from the current user
    /// </summary>
    /// <param name="valueName">name of the value to get from the registry</param>
    /// <returns>the value if a value is found; otherwise null.</returns>
    public static string GetRegistryString(string valueName)
    {
      // The current user's key is checked first, so a non-empty per-user value wins over the
      // machine-wide one. An empty or non-string value counts as missing and falls through to the
      // local machine, and a SecurityException while reading either key gives null.
      try
      {
        string keyName = @"Software\TelteRa\Registration";
        Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyName);
        if (null != rk)
        {
          string value = rk.GetValue(valueName) as string;
          if (!string.IsNullOrEmpty(value))
          {
            return value;
          }
        }
        rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName);
        if (null != rk)
        {
          string value = rk.GetValue(valueName) as string;
          if (!string.IsNullOrEmpty(value))
          {
            return value;
          }
        }
      }
      catch (System.Security.SecurityException)
      {
        return null;
      }

      return null;
    }



    #region Debugging Functions

    /// <summary>
    /// Tracing is on only when the "Debug" setting, after lowercasing, starts with '1', 'y' or 't'.
    /// So "1", "Yes" and "true" turn it on, while "0", "no" or an empty or missing setting leave it
    /// off.
    /// </summary>
    public static void DebugLine(string s, params object[] args)
    {
      string setting = ValidationWizard.GetSetting("Debug");
      if (string.IsNullOrEmpty(setting))
        return;

      setting = setting.ToLowerInvariant();

      if (setting[0] != '1')
        if (setting[0] != 'y')
          if (setting[0] != 't')
            return;

      const string h1 = ">>>>>>>>>>>>>> ";
      const string h2 = "               "; // same length as h1

      // Each line break in the message is followed by h2, so continuation lines line up under the
      // text that follows the h1 prefix.
      s = s.Replace(Environment.NewLine, Environment.NewLine + h2);

      string f;
      // A call with no extra arguments passes an empty params array, not null, so the message
      // still goes through string.Format and any braces in it must be valid format items. Only an
      // explicit null skips formatting.
      if (null != args)
      {
        f = string.Format(h1 + s, args);
        System.Diagnostics.Trace.WriteLine(f);
      }
      else
      {
        f = h1 + s;
        System.Diagnostics.Trace.WriteLine(f);
      }
    }
    #endregion

    /// <summary>
    /// Returns UnknownFailure for an empty argument list or a wizard that fails to construct. It
    /// returns InvalidCdKey when a cdkey gives no transport string, and Success for a network
    /// license, an already validated license or a reminder deferred to another day. In all other
    /// cases it returns the wizard's exit code.
    /// </summary>
    private static ValidationReturnCodes ValidateLicense(string[] args)
    {
      int locale = 1033; //English default
      System.Windows.Forms.Application.EnableVisualStyles();
      System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

      ValidationReturnCodes rc = ValidationReturnCodes.UnknownFailure;
      if (0 == args.Length)
        return rc;

      List<string> options = new List<string>();
      Dictionary<string, string> keyValues = new Dictionary<string, string>();


      // An argument containing '=' is split at the first '=' only, so "/CdKey=AB=C" gives key
      // "cdkey" and value "AB=C". Keys are lowercased with slashes trimmed from both ends, and a
      // repeated key keeps its last value. Other arguments are stored lowercased with their
      // slashes kept, so "/always_show" must be given with its slash and "elevated" without one.
      for (int i = 0; i < args.Length; i++)
      {
        if (args[i].IndexOf("=") > -1)
        {
          // key value pair
          char[] sep = { '=' };
          string[] kvp = args[i].Split(sep, 2);
          if (2 == kvp.Length)
          {
            keyValues[kvp[0].ToLowerInvariant().Trim(new char[] { '/' })] = kvp[1];
          }
        }
        else
        {
          // just an option
          options.Add(args[i].ToLowerInvariant());
        }
      }

      DebugLine("InstallLicense");
      string error_message = null;

      Guid productGuid = Guid.Empty;
      string transportFormat = "";
      bool saveLicenseToFile = false;


      // A cdkey value takes priority over a product id. The key's product name picks the GUID:
      // Rhinoceros, MacRhino and Flamingo give the Rhino 5 GUID, Bongo gives the Bongo 2 GUID, and
      // anything else gives Guid.Empty. The license is not saved to a file in this path.
      if (keyValues.ContainsKey("cdkey"))
      {
        DebugLine("options contains 'cdkey'");
        saveLicenseToFile = false;
        string cdkey = keyValues["cdkey"];
        DebugLine("Calling LicenseUtil.GetKeyTransportFormat(cdkey)\r\n");
        transportFormat = LicenseUtil.GetKeyTransportFormat(cdkey);
        string product_name = LicenseUtil.GetKeyProductName(cdkey);

        if (String.Compare(product_name, "Rhinoceros", StringComparison.OrdinalIgnoreCase) == 0)
        {
          productGuid = ValidationWizard.g_rhino_5_guid;
        }
        else if (String.Compare(product_name, "Bongo", StringComparison.OrdinalIgnoreCase) == 0)
        {
          productGuid = ValidationWizard.g_bongo_2_guid;
        }
        else if (String.Compare(product_name, "MacRhino", StringComparison.OrdinalIgnoreCase) == 0)
        {
          productGuid = ValidationWizard.g_rhino_5_guid;
        }
        else if (String.Compare(product_name, "Flamingo", StringComparison.OrdinalIgnoreCase) == 0)
        {
          productGuid = ValidationWizard.g_rhino_5_guid;
        }
        else
        {
          productGuid = Guid.Empty;
        }

        DebugLine("sTransportFormat: {0}", string.IsNullOrEmpty(transportFormat) ? "(empty)" : "(present)");
        // A cdkey that yields no transport string ends the run here with InvalidCdKey, before any
        // wizard is built.
        if (string.IsNullOrEmpty(transportFormat))
        {
          return ValidationReturnCodes.InvalidCdKey;
        }
      }
      else
      {
        DebugLine("options NOT contains 'cdkey'\r\n");
        // Without a cdkey the first argument must be the product GUID, and the wizard is told to
        // save its result to the license file.
        saveLicenseToFile = true;
        string arg = args[0];
        	// A first argument that is not a GUID does not stop the run. The message is kept and
        	// shown later in the wizard, with productGuid left at Guid.Empty and the transport
        	// string empty.
        	if (!Guid.TryParse(arg, out productGuid))
        	{
        		error_message = "Invalid product ID: " + arg;
        	}
        	else
        	{
            // An explicit transport=... value is used as given, and the stored license is not
            // read.
            if (keyValues.ContainsKey("transport"))
            {
              transportFormat = keyValues["transport"];
            }
            else
            {
        		  ZooLicense zooLicense = new ZooLicense {Header = {ProductId = productGuid}};
        		
    		      // A failed read only records an error for the wizard to show; it does not
    		      // return.
    		      if (!zooLicense.Read())
    		      {
    		        DebugLine("Unable to read license file for product.");
    		        error_message = "Unable to read license file for product " + arg;
                }

                // A network license returns Success here, before the remind-after check and
                // without building the wizard.
                if (zooLicense.IsNetwork())
                {
                    DebugLine("License IsNetwork()==True; returning Success.");
                    return ValidationReturnCodes.Success;
                }

        		  transportFormat = zooLicense.Data.ProductLicense;
            }
    		  DebugLine("sTransportFormat: {0}", string.IsNullOrEmpty(transportFormat) ? "(empty)" : "(present)");
        	}
      }

      bool is_elevated = options.Contains("elevated");

      if (keyValues.ContainsKey("locale"))
      {
        try
        {
          // A numeric locale is taken directly as a language id. Anything else is treated as a
          // culture name, such as "de-DE", and its LCID is used. An exception, such as one from an
          // unknown culture name, is only logged.
          if (int.TryParse(keyValues["locale"], out locale))
          {
            DebugLine("locale: {0}", locale);
            Rhino.UI.Localization.SetLanguageId(locale);
          }
          else
          {
            DebugLine("locale: {0}", keyValues["locale"]);
            System.Globalization.CultureInfo c = new System.Globalization.CultureInfo(keyValues["locale"]);
            Rhino.UI.Localization.SetLanguageId(c.LCID);
          }
        }
        catch
        {
          DebugLine("Exception: running in English\r\n");
        }
      }

      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      sb.Append("sTransportFormat: ").Append(string.IsNullOrEmpty(transportFormat) ? "(empty)" : "(present)").Append("\r\n");
      sb.Append("Time Zone: ").Append(System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now)).Append("\r\n");
      sb.Append("Now: ").Append(DateTime.Now).Append("\r\n");
      DebugLine(sb.ToString());

      // The "RemindAfter" setting is compared as text with today's local date in yyyy-MM-dd form.
      // An exact match defers validation and returns Success, unless /always_show is given.
      string s_remind_after = ValidationWizard.GetSetting("RemindAfter");
      string today = DateTime.Now.ToString("yyyy-MM-dd");
      if (!options.Contains("/always_show"))
      {
        if (today == s_remind_after)
        {
          DebugLine("Deferring for another day");
          return ValidationReturnCodes.Success;
        }
      }

      ValidationWizard dlg;

      DebugLine("Constructing ValidationWizard");
      // A wizard that throws while being constructed is logged and reported as UnknownFailure.
      try
      {
        dlg = new ValidationWizard(productGuid, transportFormat, is_elevated, locale);
      }
      catch (Exception ex)
      {
        DebugLine("Exception {0}", ex.Message);
        DebugLine(ex.StackTrace);
        return ValidationReturnCodes.UnknownFailure;
      }

      try
      {
        bool fIsValidated = LicenseUtil.LicenseIsValidated(transportFormat);
        // The wizard runs when the license is not yet validated or when /always_show forces it.
        // /zoo sets CalledFromZoo, and any error from argument parsing or license reading is shown
        // in the wizard before it opens.
        if (!fIsValidated || options.Contains("/always_show"))
        {
          DebugLine("License is NOT validated.");
          if (options.Contains("/zoo"))
          {
            dlg.CalledFromZoo = true;
          }

          dlg.SaveLicenseToFile = saveLicenseToFile;
          dlg.Locale = (uint)locale;
          {
            if (!string.IsNullOrWhiteSpace(error_message))
            {
              dlg.DisplayError(error_message);
            }
          }

          DebugLine("Starting validation wizard.");
          // Application.Run blocks until the wizard closes. In the cdkey path the validated
          // transport string is then written to standard output for the caller.
          Application.Run(dlg);

          if (!saveLicenseToFile)
          {
            System.Console.Out.WriteLine(dlg.ValidatedTransportFormat);
          }
        }
        else
        {
          DebugLine("License is validated.");
          // For a cdkey the already validated transport string is written to standard output, so
          // the caller still receives it without the wizard.
          if (!saveLicenseToFile)
          {
            System.Console.Out.WriteLine(transportFormat);
          }
          return ValidationReturnCodes.Success;
        }
      }
      catch (Exception ex)
      {
        // An exception while checking the license or running the wizard is only logged, and the
        // method still returns the wizard's ExitCode.
        DebugLine("Exception {0}", ex.Message);
      }

      DebugLine("Program Exiting with Exit Code {0}.\r\n", dlg.ExitCode);
      return dlg.ExitCode;
    }
  }
}
