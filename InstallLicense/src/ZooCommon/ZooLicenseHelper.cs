using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace ZooCommon
{
  /// <summary>
  /// Reads and writes license files as DataContract XML. The encrypted form is that XML protected
  /// for the current user (user folder) or for the machine (machine folder). A read that fails
  /// gives null and a write that fails gives false.
  /// </summary>
  public static class ZooLicenseHelper
  {
    public static bool WriteEncryptedFile(ZooLicense license, string path, bool user)
    {
      try
      {
        return WriteFile(ProtectedData.Protect(Serialize(license), null, Scope(user)), path);
      }
      catch
      {
        return false;
      }
    }

    public static ZooLicense ReadEncryptedFile(string path, bool user)
    {
      try
      {
        return Deserialize(ProtectedData.Unprotect(File.ReadAllBytes(path), null, Scope(user)));
      }
      catch
      {
        return null;
      }
    }

    public static bool WriteClearFile(ZooLicense license, string path)
    {
      try
      {
        return WriteFile(Serialize(license), path);
      }
      catch
      {
        return false;
      }
    }

    public static ZooLicense ReadClearFile(string path)
    {
      try
      {
        return Deserialize(File.ReadAllBytes(path));
      }
      catch
      {
        return null;
      }
    }

    private static DataProtectionScope Scope(bool user)
    {
      return user ? DataProtectionScope.CurrentUser : DataProtectionScope.LocalMachine;
    }

    private static bool WriteFile(byte[] contents, string path)
    {
      Directory.CreateDirectory(Path.GetDirectoryName(path));
      File.WriteAllBytes(path, contents);
      return true;
    }

    private static byte[] Serialize(ZooLicense license)
    {
      using (MemoryStream stream = new MemoryStream())
      {
        new DataContractSerializer(typeof(ZooLicense)).WriteObject(stream, license);
        return stream.ToArray();
      }
    }

    private static ZooLicense Deserialize(byte[] xml)
    {
      using (MemoryStream stream = new MemoryStream(xml))
      {
        return (ZooLicense)new DataContractSerializer(typeof(ZooLicense)).ReadObject(stream);
      }
    }
  }
}
