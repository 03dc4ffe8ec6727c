using System;
using System.ServiceModel;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using Microsoft.Win32;
using System.Xml;
using System.Windows.Forms;

namespace ZooCommon
{
  public class ZooClientSettings
  {
    // Current version info
    const string APP_COMPANY = "TelteRa";
    const string APP_NAME = "Rhinoceros";
    const string APP_VERSION = "5.0";
    const string APP_TITLE = "License Manager";
    const string APP_FOLDER = "Licenses";
    const string APP_EXTENSION = "lic";
    const string CHK_EXTENSION = "chk";
    const string APP_KEY_NAME = "Server";

    const int UPDATE_INTERVAL = 1; // 1 minute

    const string DEFAULT_SERVER_NAME = "__teltera.__zoo5";
    const string LICENSE_URL = "http://www.product.example/licenses/";

    /// <summary>
    /// Where to find the license website
    /// </summary>
    public static string LicenseUrl()
    {
      return LICENSE_URL;
    }

    /// <summary>
    /// Returns the default application title.
    /// </summary>
    public static string AppTitle()
    {
      return APP_TITLE;
    }

    // This is how often we automatically try to check the network
    // if we have a lease on a network license

    /// <summary>
    /// Update Interval in milliseconds
    /// </summary>
    public static int UpdateInterval()
    {
      // The result is in milliseconds. For example, 1 minute gives 1 * 1000 * 60 = 60000.
      return UPDATE_INTERVAL * 1000 * 60; // one minute
    }

    // Name and path of license folder

    // Typically
    //  C:\Users\<user>\AppData\Roaming\TelteRa\Rhinoceros\5.0\License Manager\Licenses
    //  C:\ProgramData\TelteRa\Rhinoceros\5.0\License Manager\Licenses
    // or
    //  C:\Documents and Settings\<user>\Application Data\TelteRa\Rhinoceros\5.0\License Manager\Licenses
    //  C:\Documents and Settings\All Users\Application Data\TelteRa\Rhinoceros\5.0\License Manager\Licenses

    /// <summary>
    /// Default license folder.
    /// User license folder:
    /// %APPDATA%\McNeel\Rhinoceros\5.0\License Manager\Licenses
    /// Machine license folder:
    /// %PROGRAMDATA%\McNeel\Rhinoceros\5.0\License Manager\Licenses
    /// </summary>
    /// <param name="bUser"></param>
    /// <returns></returns>
    public static string LicenseFolder(bool bUser)
    {
      string lm_parent = Environment.GetFolderPath(bUser ? Environment.SpecialFolder.ApplicationData : Environment.SpecialFolder.CommonApplicationData);
      StringBuilder lm_path_builder = new StringBuilder(lm_parent);
      // For example, the user folder is %APPDATA%\TelteRa\Rhinoceros\5.0\License Manager\Licenses.
      // The company segment comes from APP_COMPANY, not from the name in the summary above.
      lm_path_builder.AppendFormat("{0}{1}{0}{2}{0}{3}{0}{4}{0}{5}", System.IO.Path.DirectorySeparatorChar, APP_COMPANY, APP_NAME, APP_VERSION, APP_TITLE, APP_FOLDER);

      return lm_path_builder.ToString();
    }

    public static bool CreateLicenseFolder(bool bUser)
    {
      string license_folder = LicenseFolder(bUser);

      bool rc = Directory.Exists(license_folder);
      if (!rc)
      {
        // try to create it...
        try
        {
          Directory.CreateDirectory(license_folder);
        }
        catch
        {
          // whatever the reason for the failure we'll catch it below
        }

        // Existence is re-checked instead of trusting CreateDirectory, so any failure, including a
        // race with another creator, is judged by the final state.
        rc = Directory.Exists(license_folder);
      }
      return rc;
    }

    /// <summary>
    /// Full path to license file. Same name & location everywhere
    /// </summary>
    /// <param name="header"></param>
    /// <param name="bUser"></param>
    /// <returns></returns>
    public static string LicensePath(ZooLicenseHeader header, bool bUser)
    {
      string license_folder = LicenseFolder(bUser);

      StringBuilder path_builder = new StringBuilder(license_folder);
      // For example, a client file name "abc" gives <folder>\abc.lic. The checkout path below uses
      // the same name with .chk and always in the user folder.
      path_builder.AppendFormat("{0}{1}.{2}", System.IO.Path.DirectorySeparatorChar, header.ClientFileName(), LicenseExtension());

      return path_builder.ToString();
    }

    public static string LicenseCheckoutPath(ZooLicenseHeader header)
    {
      string license_folder = LicenseFolder(true);

      StringBuilder path_builder = new StringBuilder(license_folder);
      path_builder.AppendFormat("{0}{1}.{2}", System.IO.Path.DirectorySeparatorChar, header.ClientFileName(), LicenseCheckoutExtension());

      return path_builder.ToString();
    }

    public static string LicenseExtension()
    {
      return APP_EXTENSION;
    }

    public static string LicenseCheckoutExtension()
    {
      return CHK_EXTENSION; 
    }

    public static bool FindLicensePath(string path)
    {
      bool rc = false;
      if (!string.IsNullOrEmpty(path))
      {
        rc = File.Exists(path);
      }
      return rc;
    }

    public static string RegistrySubKey()
    {
      StringBuilder key_builder = new StringBuilder("Software");
      // This gives Software\TelteRa\Rhinoceros\5.0\License Manager. The same string becomes the
      // XML element name after ToXmlKeyName.
      key_builder.AppendFormat("{0}{1}{0}{2}{0}{3}{0}{4}", System.IO.Path.DirectorySeparatorChar, APP_COMPANY, APP_NAME, APP_VERSION, APP_TITLE);

      return key_builder.ToString();
    }

    public static string RegistryValueName()
    {
      return APP_KEY_NAME;
    }

    const int WINDOWS_VERSION_VISTA = 6;
    public static bool IsWindowsVistaOrHigher()
    {
      return (Environment.OSVersion.Version.Major >= WINDOWS_VERSION_VISTA);
    }

    public static bool IsRunningAsAdministrator()
    {
      // See
      // http://stackoverflow.com/questions/130617/c-sharp-check-if-the-logged-in-user-is-administrator
      bool rc = false;
      try
      {
        WindowsIdentity id = WindowsIdentity.GetCurrent();
        if (id != null)
        {
          WindowsPrincipal principal = new WindowsPrincipal(id);
          rc = principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
      }
      catch
      {
        rc = false;
      }
      return rc;
    }

    public static string RegisteredOwner()
    {
      string reg_owner = String.Empty;
      try
      {
        RegistryKey HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        string subkey = "SOFTWARE\\TelteRa\\Registration";

        RegistryKey regKey = HKLM.OpenSubKey(subkey);
        // A missing key gives null, while a missing value or an exception gives an empty string or
        // null. Callers should treat both as "no owner".
        if (regKey == null)
          return null;

        reg_owner = (string)regKey.GetValue("name");
        regKey.Close();
      }
      catch {}
      
      return reg_owner;
    }

    public static string RegisteredOrganization()
    {
      string reg_organization = String.Empty;
      try
      {
        RegistryKey HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        string subkey = "SOFTWARE\\TelteRa\\Registration";

        RegistryKey regKey = HKLM.OpenSubKey(subkey);
        if (regKey == null)
          return null;

        reg_organization = (string)regKey.GetValue("organization");
        regKey.Close();
      }
      catch { }

      return reg_organization;
    }

    private static string g_local_host_name = String.Empty;
    private static string g_local_user_name = String.Empty;
    private static int g_local_process_id = 0;
    private static string g_zoo_server_name = String.Empty;

    public static string LocalUserName()
    {
      if (string.IsNullOrEmpty(g_local_user_name))
      {
        g_local_user_name = Environment.UserName;
      }
      return g_local_user_name;
    }

    public static string LocalHostName()
    {
      // Each fallback runs only while the cached value is still empty. The order is the DNS name,
      // then the first IPv4 address, then the NetBIOS machine name. Once a non-empty value is
      // found, it is cached for the life of the process.
      if (string.IsNullOrEmpty(g_local_host_name))
      {
        g_local_host_name = LookupHostName();
      }
      if (string.IsNullOrEmpty(g_local_host_name))
      {
        g_local_host_name = LocalIPAddress();
      }
      if (string.IsNullOrEmpty(g_local_host_name))
      {
        g_local_host_name = Environment.MachineName;
      }
      return g_local_host_name;
    }

    public static string LocalIPAddress()
    {
      string ipv4 = null;
      try
      {
        IPHostEntry host_entry = Dns.GetHostEntry(Dns.GetHostName());
        foreach (IPAddress ip in host_entry.AddressList)
        {
          if (ip.AddressFamily == AddressFamily.InterNetwork)
          {
            ipv4 = ip.ToString();
            break;
          }
        }
      }
      catch {}
      return ipv4;
    }

    public static int LocalProcessId()
    {
      if (0 == g_local_process_id)
      {
        g_local_process_id = Process.GetCurrentProcess().Id;
      }
      return g_local_process_id;
    }

    public static ZooLicenseUser LocalLicenseUser()
    {
      ZooLicenseUser user = new ZooLicenseUser();
      user.UserName = LocalUserName();
      user.HostName = LocalHostName();
      user.ProcessId = LocalProcessId();

      return user;
    }

    public static string LookupHostName()
    {
      string dns_name = String.Empty;
      try
      {
        // Get the local computer host name.
        string host = Dns.GetHostName();
        dns_name = LookupHostName(host);
      }
      catch {}

      return dns_name;
    }

    public static bool IsIpAddress(string ipString)
    {
      if (string.IsNullOrEmpty(ipString))
      {
        return false;
      }
      IPAddress ipBogus;
      bool rc = IPAddress.TryParse(ipString, out ipBogus);
      return rc;
    }

    public static string LookupHostName(string host)
    {
      if (string.IsNullOrEmpty(host))
      {
        return null;
      }

      // If it already is an ip then get outta here
      if (IsIpAddress(host))
      {
        return host;
      }
      
      string dns_name = String.Empty;
      try
      {
        // Get the IP.
        IPHostEntry host_entry = Dns.GetHostEntry(host);

        // Read the host name.
        dns_name = host_entry.HostName;
      }
      catch {}

      return dns_name;
    }

    public static string LookupIpAddress(string host)
    {
      string ipv4 = String.Empty;
      try
      {
        // Get the IP.
        IPHostEntry host_entry = Dns.GetHostEntry(host);
        
        // Read the first IPv4 address.
        foreach (IPAddress ip in host_entry.AddressList)
        {
          if (ip.AddressFamily == AddressFamily.InterNetwork)
          {
            ipv4 = ip.ToString();
            break;
          }
        }
      }
      catch {}

      return ipv4;
    }

    public static string ZooServerName()
    {
      // The registry is only re-read while no name is cached. SetZooServerName overrides it in
      // memory without touching the registry.
      if (string.IsNullOrEmpty(g_zoo_server_name))
      {
        ReadZooServerKey();
      }
      return g_zoo_server_name;
    }

    public static string DefaultServerName()
    {
      return DEFAULT_SERVER_NAME;
    }

    public static void SetZooServerName(string zooServerName)
    {
      g_zoo_server_name = zooServerName;
    }

    public static string ZooHostName()
    {
      string zoo_host = string.Empty;
      string zoo_server_name = ZooServerName();
      if (!string.IsNullOrEmpty(zoo_server_name))
      {
        zoo_host = ZooClientSettings.LookupHostName(zoo_server_name);
      }
      return zoo_host;
    }

    public static string DefaultHostName()
    {
      // There is no local machine setting or zoo server
      // Build up the default zoo host name
      // DNS names are supposed to be case insensitive. But do
      // a conversion to lower case anyway

      // 1. Get the domain name. DNS names are OS dependant....
      //    Windows: IPGlobalProperties.DomainName
      //    MacOS:   Apparently, that function isn't supported
      // Make the DNS name
      // <server_name>.<this machine's domain>

      // "example.com" for example....

      try
      {
        string server_name = DefaultServerName();
        string domain_name = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().DomainName;
        // For example, a domain "Example.COM" gives "__teltera.__zoo5.example.com". When the
        // domain is empty, the trailing dot remains and the lookup most likely fails, returning an
        // empty string rather than throwing.
        string default_dns_name = String.Format("{0}.{1}", server_name, domain_name.ToLowerInvariant());
        string default_host = LookupHostName(default_dns_name);

        // This returns even when the lookup is empty, so the second block only runs if the domain
        // query is not supported.
        return default_host;
      }
      catch (NotSupportedException)
      {
        // At the time of this writing, this was only called on the right
        // platform.
      }

      try
      {
        // We'll go for the least known case on Windows as far as I have seen
        // On mac if it turns out that the domain is part of the machine name
        // then we'll see... Probably works...
        // "foo.example.com" -> "example.com"
        string domain_name = System.Environment.UserDomainName;
        // Only the first label is dropped, and only when the dot is not the first character. For
        // example, "foo.example.com" gives "example.com", while "CORP" is returned unchanged. This
        // result is a bare domain, not a server host name.
        int index_of_first_dot = domain_name.IndexOf('.');
        if (index_of_first_dot > 0)
        {
          domain_name = domain_name.Substring(index_of_first_dot + 1);
        }
        return domain_name;

      }
      catch (InvalidOperationException)
      {
      }
      catch (PlatformNotSupportedException)
      {
        // at the time of this writing it was used properly. That could change
        // in the future though.
      }

      // IF that didn't work.... we'll come up empty.
      return string.Empty;
    }

    public static string ChannelHostName()
    {
      string zoo_host = ZooClientSettings.ZooHostName();
      if (string.IsNullOrEmpty(zoo_host))
      {
        zoo_host = ZooClientSettings.DefaultHostName();
      }
      return zoo_host;
    }

    public static string ChannelIpAddress()
    {
      string zoo_ip_address = string.Empty;
      string zoo_host = ChannelHostName();
      if (!string.IsNullOrEmpty(zoo_host))
      {
        zoo_ip_address = ZooClientSettings.LookupIpAddress(zoo_host);
      }
      return zoo_ip_address;
    }

    public static bool VerifyZooServerExists()
    {
      // First see if the zoo server name is set and is accessible
      string zoo_server_name = ZooClientSettings.ZooServerName();
      if (!string.IsNullOrEmpty(zoo_server_name))
      {
        string zoo_host_name = ZooHostName();
        if (!string.IsNullOrEmpty(zoo_host_name) && PingZooServer(zoo_host_name))
        {
          return true;
        }
      }

      // This fallback is reached when no server name is configured or the configured one does not
      // answer. If the domain default answers, a configured name is removed, from the registry and
      // the cache, so later lookups fall through to the default.
      string default_host_name = DefaultHostName();
      if (!string.IsNullOrEmpty(default_host_name) && PingZooServer(default_host_name))
      {
        if (!string.IsNullOrEmpty(zoo_server_name))
        {
          RemoveZooServerKey();
          SetZooServerName(String.Empty);
        }
        return true;
      }
      return false;
    }

    public static bool ReadZooServerKey()
    {
      bool rc = false;
      RegistryKey baseKey = null;
      RegistryKey zooServerKey = null;
      string subkey = RegistrySubKey();
      string valueName = RegistryValueName();
      // The current user is read before the local machine, so a per-user server setting wins. The
      // loop stops at the first non-empty name. Both hives use the 32-bit view, so a 64-bit
      // process sees the same keys as a 32-bit one.
      for (int i = 0; i < 2; i++)
      {
        try
        {
          // A name cached by an earlier call stays in place if a pass finds nothing, so a failed
          // re-read does not clear it.
          if (0 == i)
          {
            // Current user
            baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
          }
          else
          {
            // Local machine
            baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
          }
          if (baseKey != null)
          {
            zooServerKey = baseKey.OpenSubKey(subkey);
            if (zooServerKey != null)
            {
              string tempZooServerName = (string)zooServerKey.GetValue(valueName);
              // A missing value leaves the name as it was and the loop moves on to the local
              // machine hive.
              if (tempZooServerName != null)
                g_zoo_server_name = tempZooServerName.Trim();
              zooServerKey.Close();
            }
            baseKey.Close();
          }
        }
        // Something went wrong but we'll just ignore it
        catch { }

        if (!string.IsNullOrEmpty(g_zoo_server_name))
        {
          rc = true;
          break;
        }
      }
      return rc;
    }

    public static bool WriteZooServerKey()
    {
      return WriteZooServerKey(g_zoo_server_name);
    }

    public static bool WriteZooServerKey(string zooServerName)
    {
      // First delete the existing value
      RemoveZooServerKey();

      bool rc = false;
      if (!string.IsNullOrEmpty(zooServerName))
      {
        RegistryKey baseKey = null;
        RegistryKey zooServerKey = null;
        string subkey = RegistrySubKey();
        string valueName = RegistryValueName();
        // The local machine is tried first and current user second. This is the reverse of the
        // read order. The loop stops after the first hive that accepts the value. An empty name
        // therefore only clears the setting and returns false.
        for (int i = 0; i < 2; i++)
        {
          try
          {
            if (0 == i)
            {
              // Local machine
              baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }
            else
            {
              // Current user
              baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
            }
            if (baseKey != null)
            {
              zooServerKey = baseKey.CreateSubKey(subkey);
              if (zooServerKey != null)
              {
                zooServerKey.SetValue(valueName, zooServerName);
                zooServerKey.Close();
                rc = true;
              }
              baseKey.Close();
            }
          }
          catch { }

          if (rc)
            break;
        }
      }
      return rc;
    }

    public static void RemoveZooServerKey()
    {
      RegistryKey baseKey = null;
      RegistryKey zooServerKey = null;
      string subkey = RegistrySubKey();
      string valueName = RegistryValueName();
      for (int i = 0; i < 2; i++)
      {
        try
        {
          if (0 == i)
          {
            // Local machine
            baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
          }
          else
          {
            // Current user
            baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
          }
          if (baseKey != null)
          {
            // DeleteValue is called with throwOnMissingValue false, so a missing value is not an
            // error. A hive that cannot be opened for writing is silently skipped by the catch.
            zooServerKey = baseKey.OpenSubKey(subkey, true);
            if (zooServerKey != null)
            {
              zooServerKey.DeleteValue(valueName, false);
              zooServerKey.Close();
            }
            baseKey.Close();
          }
        }
        catch { }
      }
    }

    /// <summary>
    /// The channel factory, and with it the channel, is aborted once the call ends. Any failure,
    /// including a timeout, just yields false. The server counts as reachable only if the Echo
    /// call returns.
    /// </summary>
    public static bool PingZooServer(string hostName)
    {
      // NOTE: I strongly suggest you use http and not https. The amount of
      // time that we are allocating here to verify that the server is usable
      // may be too short and it's likely that reopening an https binding
      // immediately after aborting the communications will fail.
      if (string.IsNullOrEmpty(hostName))
      {
        return false;
      }
      bool rc = false;
      ChannelFactory<IZooClientService> channel_factory = null;
      try
      {
        // Create a binding and an endpoint to create a channel to communicate to the zoo host
        BasicHttpBinding binding = new BasicHttpBinding();
        string zoo_url = String.Format("http://{0}:80/teltera/zoo/5/client/basic", hostName);
        EndpointAddress endpoint = new EndpointAddress(zoo_url);

        channel_factory = new ChannelFactory<IZooClientService>(binding, endpoint);
        IZooClientService zoo_client = channel_factory.CreateChannel();

        // Make the call
        zoo_client.Echo(hostName);
        rc = true;
      }

      // Something in communications failed. Return false
      catch { }
      finally
      {
        if (channel_factory != null)
          channel_factory.Abort();
      }

      return rc;
    }

  }

  /// <summary>
  /// This wraps ZooClient.settings in the user or machine license folder. When IsValid is false,
  /// Root and Doc must not be used.
  /// </summary>
  class ZooClientSettingsXmlFile
  {
    private readonly bool m_user;
    private readonly string m_file_name;
    private readonly System.Xml.XmlNode m_root;
    private readonly System.Xml.XmlDocument m_doc;

    public ZooClientSettingsXmlFile(bool user, bool createIfNotFoundOrInvalid)
    {
      m_user = user;
      m_doc = GetXmlDocument(user, out m_file_name, out m_root, createIfNotFoundOrInvalid);
    }

    public bool IsValid { get { return (m_doc != null && null != m_root); } }
    public bool IsUser { get { return m_user; } }
    public string FileName { get { return m_file_name; } }
    public System.Xml.XmlNode Root { get { return m_root; } }
    public System.Xml.XmlDocument Doc { get { return m_doc; } }

    public bool Save()
    {
      if (!this.IsValid)
        return false;
      try
      {
        this.Doc.Save(this.FileName);
        return true;
      }
      catch (Exception ex)
      {
        ExceptionReport(ex);
        return false;
      }
    }

    private System.Xml.XmlDocument GetXmlDocument(bool user, out string fileName, out System.Xml.XmlNode root, bool createIfNotFoundOrInvalid)
    {
      root = null;
      fileName = null;

      ///////////////////////////////////////////////////////////////////////////////
      // Check licenses folder exists
      //
      string license_folder = ZooClientSettings.LicenseFolder(user);
      if (string.IsNullOrWhiteSpace(license_folder))
      {
        // This is really surprising!
        return null;
      }
      // Check if licenses folder exists
      if (!System.IO.Directory.Exists(license_folder))
      {
        if (!createIfNotFoundOrInvalid)
        {
          // Target file parent folder doesn't exists
          return null;
        }
        // Create licenses folder
        try
        {
          System.IO.Directory.CreateDirectory(license_folder);
        }
        catch
        {
          // whatever the reason for the failure we'll catch it below
        }
        if (!System.IO.Directory.Exists(license_folder))
        {
          // Faled to create licenses folder. Target file parent folder doesn't exists
          return null;
        }
      }


      ///////////////////////////////////////////////////////////////////////////////
      // Try to load local client settings xml file
      //
      // Possible scenarios:
      //  1. ZooClient.settings file does not exists
      //
      // If file doesn't exists, and createIfNotFoundOrInvalid is true, write a dummy
      // empty xml file in the folder so that the Doc points to a document we can
      // check. Also, the Root is null if the file doesn't exists.
      //
      //  2. ZooClient.settings file is not valid xml
      //
      // Catch the error here, delete the file and return null (or a newly written
      // empty document if createIfNotFoundOrInvalid is true).
      //
      //  3. ZooClient.settings xml file is valid but does not contain the ZooClient root
      //
      // In this case, if createIfNotFoundOrInvalid is true we'll create a ZooClient
      // root. Otherwise, we delete the file and return null as Doc.

      fileName = System.IO.Path.Combine(license_folder, "ZooClient.settings");

      // Default return
      System.Xml.XmlDocument doc = null;

      // Check if target file already exists
      if (System.IO.File.Exists(fileName))
      {
        // Load xml file
        doc = new System.Xml.XmlDocument();
        // With the resolver set to null, no external DTDs or entities are fetched while loading
        // the settings file.
        doc.XmlResolver = null;
        try
        {
          doc.Load(fileName);

          // Check if the ZooClient root exists
          root = doc.SelectSingleNode("ZooClient");
          // A missing root is created when requested and takes the place of the document's
          // element, so later changes are saved with the document.
          if (root == null && createIfNotFoundOrInvalid != false)
          {
            // Create the ZooClient root entry
            root = doc.CreateNode(System.Xml.XmlNodeType.Element, "ZooClient", null);
            doc.ReplaceChild(root, doc.DocumentElement);
          }
          else if (root == null)
          {
            // Loaded xml file, does not contain the ZooClient root. Return empty doc
            // (!createIfNotFoundOrInvalid) and delete the file.
            doc = null;
            // A file without the expected root is deleted, so a read-only open can remove the
            // settings file.
            try { System.IO.File.Delete(fileName); }
            catch { }
          }
        }
        catch (Exception ex)
        {
          ExceptionReport(ex);
          // Failed to load the xml file as an xml document. Delete the file; it is
          // rewritten below if createIfNotFoundOrInvalid.
          doc = null;
          try { System.IO.File.Delete(fileName); }
          catch { }
        }
      }


      ///////////////////////////////////////////////////////////////////////////////
      // Should we create the file?
      //
      if (doc != null || !createIfNotFoundOrInvalid)
      {
        // Loaded doc a client settings xml file. Done.
        // or
        // Returning doc == null, nothing more needed.
        return doc;
      }

      // Write client settings file skeleton
      System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings
      {
        Encoding = System.Text.Encoding.UTF8,
        Indent = true,
        IndentChars = "  ",
      };
      // This step is reached only when creation is allowed and there is no usable document. It
      // overwrites any existing file with an empty ZooClient root, then reloads it so Root is
      // attached to Doc.
      using (System.Xml.XmlWriter file = System.Xml.XmlWriter.Create(fileName, settings))
      {
        file.WriteStartDocument();
        file.WriteComment("Zoo client settings file writen by Rhino");
        file.WriteStartElement("ZooClient");
        file.WriteEndElement();
        file.WriteEndDocument();
      }
      doc = new System.Xml.XmlDocument();
      doc.XmlResolver = null;
      doc.Load(fileName);

      // Check if the ZooClient root exists
      root = doc.SelectSingleNode("ZooClient");

      // Return the newly created document
      return doc;
    }

    public static void ExceptionReport(Exception exception)
    {
      // The report is forwarded only when the host's HostUtils type can be resolved by name.
      // Otherwise the exception is dropped silently.
      Type rhino_host_utils = Type.GetType("Rhino.Runtime.HostUtils");
      if (null == rhino_host_utils)
        return;
      System.Reflection.MethodInfo mi = rhino_host_utils.GetMethod("ExceptionReport", new Type[] { typeof(Exception) });
      if (null == mi)
        return;
      mi.Invoke(null, new object[] { exception });
    }

    public static bool ReadZooServerKey(out string value)
    {
      value = null;

      // Convert registry settings to xml names
      string key = ToXmlKeyName(ZooClientSettings.RegistrySubKey());
      string attribute = ToXmlKeyName(ZooClientSettings.RegistryValueName());

      // Try read local machine client settings, then local user client settings
      for (int pass = 0; pass < 2; pass++)
      {
        // Pass 0 reads the machine file and pass 1 the user file. An empty attribute counts as not
        // found.
        if (GetAttributeValue(1 == pass, key, attribute, out value) && !string.IsNullOrEmpty(value))
          return true;
      }

      return false;
    }

    public static bool WriteZooServerKey(string zooServerName)
    {
      // Convert registry settings to xml names
      string key = ToXmlKeyName(ZooClientSettings.RegistrySubKey());
      string attribute = ToXmlKeyName(ZooClientSettings.RegistryValueName());

      // First try to set local machine client settings and if it fails, try local user client settings
      return WriteAttributeValue(false, key, attribute, zooServerName) || WriteAttributeValue(true, key, attribute, zooServerName);
    }

    public static void RemoveZooServerKey()
    {
      // Convert registry settings to xml names
      string key = ToXmlKeyName(ZooClientSettings.RegistrySubKey());
      string attribute = ToXmlKeyName(ZooClientSettings.RegistryValueName());

      // Try removing local user and local machine client settings
      for (int pass = 0; pass < 2; pass++)
      {
        // Files are opened without creation, so an absent or invalid file is skipped, although an
        // invalid one is deleted by the open itself. The attribute is removed from every matching
        // element.
        ZooClientSettingsXmlFile csFile = new ZooClientSettingsXmlFile(0 == pass, false);
        if (csFile.IsValid)
        {
          XmlNodeList elements = csFile.Root.SelectNodes(key);
          if (elements != null)
          {
            foreach (XmlNode element in elements)
            {
              if (element.Attributes != null)
              {
                element.Attributes.RemoveNamedItem(attribute);
              }
            }
          }
          csFile.Save();
        }
      }
    }

    public static string ToXmlKeyName(string value)
    {
      // For example, "Software\TelteRa\Rhinoceros\5.0\License Manager" becomes
      // "Software_TelteRa_Rhinoceros_5.0_License_Manager". A null value throws.
      string ret = value.Replace(' ', '_').Replace('/', '_').Replace('\\', '_');
      return ret;
    }

    public static bool GetAttributeValue(bool user, string key, string attribute, out string value)
    {
      value = null;
      ZooClientSettingsXmlFile csFile = new ZooClientSettingsXmlFile(user, false);
      if (!csFile.IsValid)
        return false;

      // Find key
      XmlNode keyNode = csFile.Root.SelectSingleNode(key);
      if (keyNode == null)
        return false;

      // Find attribute
      if (keyNode.Attributes != null)
      {
        XmlNode attNode = keyNode.Attributes.GetNamedItem(attribute);
        if (attNode == null)
          return false;
        value = attNode.Value;
      }

      // The result is true even when the element has no attribute collection, in which case value
      // stays null.
      return true;
    }

    public static bool WriteAttributeValue(bool user, string key, string attribute, string value)
    {
      try
      {
        ZooClientSettingsXmlFile csFile = new ZooClientSettingsXmlFile(user, true);
        if (!csFile.IsValid)
          return false;

        // Find or add element node
        XmlNode keyNode = csFile.Root.SelectSingleNode(key);
        if (keyNode == null)
        {
          keyNode = csFile.Doc.CreateNode(XmlNodeType.Element, key, null);
          csFile.Root.AppendChild(keyNode);
        }

        // Find or add attribute and write the value
        XmlNode attNode;
        if (keyNode.Attributes != null)
        {
          attNode = keyNode.Attributes.GetNamedItem(attribute);
          if (attNode == null)
          {
            attNode = csFile.Doc.CreateNode(XmlNodeType.Attribute, attribute, null);
            keyNode.Attributes.Append(attNode as XmlAttribute);
          }
          attNode.Value = value;
        }

        // A file that could not be written reports failure, so WriteZooServerKey falls back to
        // the user file.
        return csFile.Save();
      }
      catch (Exception ex)
      {
        ExceptionReport(ex);
        return false;
      }
    }
  }

  public static class Log
  {
    public delegate void LogHandler(string Message);
    public static event LogHandler Logger;
    public static void Message(string message)
    {
      // Messages are dropped when no handler is attached.
      if (null != Logger)
        Logger(message);
    }
    public static void Message(string message, params object[] args)
    {
      // The message is used as a format string, so literal braces in it must be doubled.
      Message(string.Format(message, args));
    }
  }

  /// <summary>
  /// Zoo license class
  /// </summary>
  [System.Runtime.Serialization.DataContractAttribute()]
  public class ZooLicense : System.Runtime.Serialization.IExtensibleDataObject 
  {
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData
    {
      get;
      set;
    }

    /// <summary>
    /// License owner as entered by client
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute()]
    public string Owner
    {
      get;
      set;
    }
    /// <summary>
    /// NodeType: local or network
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute()]
    public LicenseNodeType NodeType
    {
      get;
      set;
    }

    [System.Runtime.Serialization.DataMemberAttribute()]
    public ZooLicenseHeader Header
    {
      get;
      set;
    }

    [System.Runtime.Serialization.DataMemberAttribute()]
    public ZooLicenseData Data
    {
      get;
      set;
    }

    [System.Runtime.Serialization.DataMemberAttribute()]
    public ZooLicenseStatus Status
    {
      get;
      set;
    }

    public ZooLicense()
    {
      this.Owner = String.Empty;
      this.NodeType = LicenseNodeType.Standalone;
      this.Header = new ZooLicenseHeader();
      this.Data = new ZooLicenseData();
      this.Status = new ZooLicenseStatus();
      this.Initialize();
    }

    public ZooLicense(ZooLicense src)
    {
      this.Owner = String.Empty;
      this.NodeType = LicenseNodeType.Standalone;
      this.Header = new ZooLicenseHeader();
      this.Data = new ZooLicenseData();
      this.Status = new ZooLicenseStatus();
      this.Create(src);
    }

    public bool Create(ZooLicense src)
    {
      if (null != src && src.IsValid())
      {
        this.Owner = src.Owner;
        this.NodeType = src.NodeType;
        // Header, Data and Status are shared with the source rather than copied.
        this.Header = src.Header;
        this.Data = src.Data;
        this.Status = src.Status;
        return true;
      }
      return false;
    }

    public void Initialize()
    {
      this.Owner = string.Empty;
      this.NodeType = LicenseNodeType.Standalone;
      this.Header.Initialize();
      this.Data.Initialize();
      this.Status.Initialize();
    }

    public bool IsValid()
    {
      bool rc = false;
      try
      {
        rc = !(string.IsNullOrEmpty(this.Owner));
        if (rc)
        {
          rc = Enum.IsDefined(typeof(LicenseNodeType), this.NodeType);
        }
        if (rc)
        {
          rc = Header.IsValid();
        }
        // A network license only needs an owner, a defined node type and a valid header. Data and
        // Status are checked only for local licenses.
        if (rc && LicenseNodeType.Network != NodeType)
        {
          // Local licenses should have valid data and state
          rc = Data.IsValid();
          if (rc)
          {
            rc = Status.IsValid();
          }
        }
      }
      catch
      {
        rc = false;
      }
      return rc;
    }

    public static bool IsNotValid(ZooLicense src)
    {
      if (null == src || false == src.IsValid())
      {
        return true;
      }
      return false;
    }

    public static bool IsValid(ZooLicense src)
    {
      if (null != src && src.IsValid())
      {
        return true;
      }
      return false;
    }

    public override bool Equals(object obj)
    {
      bool rc = (null != obj);
      if (rc)
      {
        ZooLicense lic = obj as ZooLicense;
        rc = (null != lic);
        if (rc)
        {
          // Owner is compared case-insensitively, and a null Owner on this instance throws.
          rc = this.Owner.Equals(lic.Owner, StringComparison.OrdinalIgnoreCase);
        }
        if (rc)
        {
          rc = this.NodeType.Equals(lic.NodeType);
        }
        if (rc)
        {
          rc = Header.Equals(lic.Header);
        }
        if (rc)
        {
          rc = this.Data.Equals(lic.Data);
        }
        if (rc)
        {
          rc = this.Status.Equals(lic.Status);
        }
      }
      return rc;
    }

    public override int GetHashCode()
    {
      int hash = this.Header.GetHashCode();
      // The hash uses only the header and the license count. Both are also part of Equals, so
      // equal licenses hash alike.
      int hash2 = this.Data.LicenseCount.GetHashCode();

      return (hash ^ hash2);
    }

    public override string ToString()
    {
      return this.Data.LicenseTitle;
    }

    public bool IsStandalone()
    {
      if (LicenseNodeType.Standalone == this.NodeType)
      {
        return true;
      }
      return false;
    }

    public bool IsNetwork()
    {
      // This is true only while the network license is not checked out. Loaned-out and checked-out
      // states have their own tests.
      if (LicenseNodeType.Network == this.NodeType && LicenseStateType.Available == this.Status.StateType)
      {
        return true;
      }
      return false;
    }

    public bool IsNetworkLoanedOut()
    {
      if (LicenseNodeType.Network == this.NodeType && LicenseStateType.LoanedOut == this.Status.StateType)
      {
        return true;
      }
      return false;
    }

    public bool IsNetworkCheckedOut()
    {
      if (LicenseNodeType.Network == this.NodeType && LicenseStateType.CheckedOut == this.Status.StateType)
      {
        return true;
      }
      return false;
    }

    public virtual bool Write()
    {
      if (!IsValid())
      {
        return false;
      }

      // First try to save to the machine license folder. If that fails, try to save
      // to the user license folder. If that fails then fail entirely. 

      bool rc = false;

      // Restrict access to computer
      bool bUserDirectory = false;
      // The machine folder is tried first. It is only reached by standalone and not-checked-out
      // network licenses. A loaned-out license matches neither branch and is never written, so
      // Write returns false for it.
      string path = ZooClientSettings.LicensePath(this.Header, bUserDirectory);

      if (IsStandalone())
      {
        rc = ZooLicenseHelper.WriteEncryptedFile(this, path, bUserDirectory);
      }
      else if (IsNetwork())
      {
        rc = ZooLicenseHelper.WriteClearFile(this, path);
      }

      if (rc)
      {
        Log.Message(string.Format("ZooLicense.Write() saved license to {0}", path));
        // On success delete the one in the user directory
        bUserDirectory = true;
        path = ZooClientSettings.LicensePath(this.Header, bUserDirectory);
        // After a successful machine save, a user-folder copy with the same name is removed.
        // Otherwise Read would find that copy first and prefer it over the new machine file.
        if (FileExists(path))
        {
          ZooLicense.Delete(path);
          Log.Message(string.Format("ZooLicense.Write() deleted {0}", path));
        }
        return true;
      }

      // Restore access to user folders
      bUserDirectory = true;
      path = ZooClientSettings.LicensePath(this.Header, bUserDirectory);

      // Save encrypted file to user licenses directory
      if (IsStandalone())
      {
        rc = ZooLicenseHelper.WriteEncryptedFile(this, path, bUserDirectory);
      }
      else if (IsNetwork())
      {
        rc = ZooLicenseHelper.WriteClearFile(this, path);
      }
      else if (IsNetworkCheckedOut())
      {
        path = System.IO.Path.ChangeExtension(path, ZooClientSettings.LicenseCheckoutExtension());

        // Save encrypted file to user licenses directory with chk
        rc = ZooLicenseHelper.WriteEncryptedFile(this, path, bUserDirectory);
      }

      if (rc)
      {
        Log.Message("ZooLicense.Write() saved license to {0}", path);
      }
      else
      {
        Log.Message("ZooLicense.Write() failed to save license");
      }

      // Delete any old license
      if (rc && (IsStandalone() || IsNetwork()))
      {
        path = ZooClientSettings.LicensePath(this.Header, bUserDirectory);
        path = System.IO.Path.ChangeExtension(path, ZooClientSettings.LicenseCheckoutExtension());

        if (FileExists(path))
        {
          ZooLicense.Delete(path);
        }
      }

      return rc;
    }

    public virtual bool Read()
    {
      ZooLicense lic = null;

      // First look in the user license folder
      string filename = ZooClientSettings.LicensePath(this.Header, true);

      lic = ReadFile(filename, true);
      if (null == lic)
      {
        // If that fails look at the machine license folder
        filename = ZooClientSettings.LicensePath(this.Header, false);
        lic = ReadFile(filename, false);
      }

      if (null == lic)
        return false;

      // Create copies nothing unless the loaded license passes IsValid, so a file that parses but
      // is invalid still makes Read return false.
      return Create(lic);
    }

    public static ZooLicense ReadFile(string filename, bool bUser)
    {
      ZooLicense lic = null;
      // The encrypted format is tried first. A clear-text file is accepted only when it is a
      // network license that is not checked out, so a clear-text standalone license is rejected.
      lic = ZooLicenseHelper.ReadEncryptedFile(filename, bUser);
      if (null != lic)
        return lic;

      lic = ZooLicenseHelper.ReadClearFile(filename);
      if (null != lic && lic.IsNetwork())
        return lic;

      return null;
    }

    public static bool Delete(string filename)
    {
      bool rc = false;
      try
      {
        if (File.Exists(filename))
        {
          File.Delete(filename);
          // The result is true only when the file existed and is gone afterwards. A missing file
          // gives false.
          rc = (!File.Exists(filename));
        }
      }
      catch
      {
        rc = false;
      }
      return rc;
    }

    public static bool FileExists(string filename)
    {
      return File.Exists(filename);
    }
  }
}
