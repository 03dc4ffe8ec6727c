using System;
using System.Globalization;
using System.Reflection;

using ZooCommon;

namespace InstallLicense
{
  /// <summary>
  /// Carries out the console verbs /install, /uninstall and /isinstalled. Each returns a ZooCommon
  /// ExitCode as int; what it reports goes to the console.
  /// </summary>
  static class ZooLicenseInstaller
  {
    static ZooLicenseInstaller()
    {
      Log.Logger += Console.WriteLine;
    }

    public static string AssemblyName()
    {
      return Assembly.GetExecutingAssembly().GetName().Name;
    }

    public static string AssemblyCopyright()
    {
      var copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute));
      return (null == copyright) ? "" : copyright.Copyright;
    }

    /// <summary>
    /// Writes a standalone license from ID LICENSE SN TITLE BUILD [OWNER [ORG [COUNT [DATE]]]], or
    /// a network license from ID BUILD [ZOO], saving ZOO as the Zoo server name.
    /// </summary>
    public static int InstallLicense(string[] args)
    {
      bool network = (2 == args.Length || 3 == args.Length);
      if (!network && (args.Length < 5 || args.Length > 9))
        return Fail("Wrong number of arguments. For details, run '/help install'");

      Guid product_id;
      if (!Guid.TryParse(args[0], out product_id))
        return Fail("Invalid product ID: {0}", args[0]);

      string build = network ? args[1] : args[4];
      LicenseBuildType build_type;
      if (!TryParseBuildType(build, out build_type))
        return Fail("Unknown build type: {0}", build);

      ZooLicense license = new ZooLicense();
      license.Owner = (args.Length > 5) ? args[5] : DefaultOwner();
      license.Header.ProductId = product_id;
      license.Header.LicenseBuildType = build_type;
      if (network)
      {
        license.NodeType = LicenseNodeType.Network;
      }
      else
      {
        license.Data.ProductLicense = args[1];
        license.Data.SerialNumber = args[2];
        license.Data.LicenseTitle = args[3];
        license.Data.LicenseCount = 1;
        if (args.Length > 6)
          license.Data.Organization = args[6];

        int count;
        if (args.Length > 7)
        {
          if (!int.TryParse(args[7], NumberStyles.Integer, CultureInfo.InvariantCulture, out count) || count < 1)
            return Fail("Invalid count: {0}", args[7]);
          license.Data.LicenseCount = count;
        }

        DateTime expiration_date;
        if (args.Length > 8)
        {
          if (!DateTime.TryParse(args[8], CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out expiration_date))
            return Fail("Invalid expiration date: {0}", args[8]);
          license.Data.ExpirationDate = expiration_date;
        }
      }

      if (!license.Write())
        return Fail("Unable to install the license for product {0}", product_id);

      if (3 == args.Length)
      {
        ZooClientSettings.SetZooServerName(args[2]);
        ZooClientSettings.WriteZooServerKey();
      }
      return (int)ExitCode.Success;
    }

    /// <summary>
    /// Removes the product's license files from the user and machine license folders.
    /// </summary>
    public static int UninstallLicense(string productId)
    {
      Guid product_id;
      if (!Guid.TryParse(productId, out product_id))
        return Fail("Invalid product ID: {0}", productId);

      ZooLicenseHeader header = new ZooLicenseHeader { ProductId = product_id };
      bool removed = false;
      foreach (string path in new[] { ZooClientSettings.LicensePath(header, true), ZooClientSettings.LicensePath(header, false), ZooClientSettings.LicenseCheckoutPath(header) })
      {
        if (ZooLicense.Delete(path))
        {
          Log.Message("Removed {0}", path);
          removed = true;
        }
      }
      if (!removed)
        return Fail("No license is installed for product {0}", product_id);
      return (int)ExitCode.Success;
    }

    public static int IsInstalled(string productId, string build)
    {
      Guid product_id;
      if (!Guid.TryParse(productId, out product_id))
        return Fail("Invalid product ID: {0}", productId);
      LicenseBuildType build_type;
      if (!TryParseBuildType(build, out build_type))
        return Fail("Unknown build type: {0}", build);

      ZooLicense license = new ZooLicense { Header = { ProductId = product_id } };
      if (license.Read() && license.Header.LicenseBuildType == build_type)
        return (int)ExitCode.Success;
      return (int)ExitCode.Failure;
    }

    /// <summary>
    /// BUILD is a LicenseBuildType name, in any case, or its number, e.g. "Release" or "100".
    /// </summary>
    private static bool TryParseBuildType(string build, out LicenseBuildType buildType)
    {
      return Enum.TryParse(build, true, out buildType) && Enum.IsDefined(typeof(LicenseBuildType), buildType);
    }

    /// <summary>
    /// A license needs an owner: the registered owner, else the user installing it.
    /// </summary>
    private static string DefaultOwner()
    {
      string owner = ZooClientSettings.RegisteredOwner();
      return string.IsNullOrEmpty(owner) ? ZooClientSettings.LocalUserName() : owner;
    }

    private static int Fail(string message, params object[] args)
    {
      Log.Message(message, args);
      return (int)ExitCode.Failure;
    }
  }
}
