/*
 * Holds the DataContract parts of a license: the header naming product and build, the standalone
 * data, the loan status and the requesting user. Each part implements IExtensibleDataObject, so
 * XML elements these contracts don't name are kept in ExtensionData and written back out on the
 * next save. The header, data and status parts set their defaults in Initialize, which their
 * constructors call. DataContractSerializer runs no constructor when it reads, so a member missing
 * from the XML stays at its type's default, such as null for a string. Equality is by value.
 */
using System;
using System.Runtime.Serialization;

namespace ZooCommon
{
  /// <summary>
  /// Which product and build a license is for. The license file is named after the product id
  /// alone, so Read() and /uninstall find it knowing only the id.
  /// </summary>
  [DataContract]
  public class ZooLicenseHeader : IExtensibleDataObject
  {
    /// <summary>
    /// Keeps any element read that these contracts don't name, so a read followed by a write loses
    /// nothing.
    /// </summary>
    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember]
    public Guid ProductId { get; set; }

    [DataMember]
    public LicenseBuildType LicenseBuildType { get; set; }

    public ZooLicenseHeader()
    {
      Initialize();
    }

    public void Initialize()
    {
      ProductId = Guid.Empty;
      LicenseBuildType = LicenseBuildType.Unspecified;
    }

    public bool IsValid()
    {
      // Guid.Empty is never valid. Enum.IsDefined rejects a number cast to LicenseBuildType that
      // has no named member, so a fresh header fails only because of its empty id.
      return ProductId != Guid.Empty && Enum.IsDefined(typeof(LicenseBuildType), LicenseBuildType);
    }

    public string ClientFileName()
    {
      // The "D" format is 32 hex digits in hyphenated groups with no braces. Uppercasing it makes
      // the file name the same for any casing of the id.
      return ProductId.ToString("D").ToUpperInvariant();
    }

    public override bool Equals(object obj)
    {
      ZooLicenseHeader header = obj as ZooLicenseHeader;
      // Only product and build are compared, so two headers for the same product but different
      // builds are not equal.
      return null != header && ProductId == header.ProductId && LicenseBuildType == header.LicenseBuildType;
    }

    public override int GetHashCode()
    {
      // Headers that are equal share both fields, so they always get the same hash, which keeps
      // this consistent with Equals.
      return ProductId.GetHashCode() ^ (int)LicenseBuildType;
    }
  }

  /// <summary>
  /// What a standalone license holds: the key in its transport format and what /install stores.
  /// </summary>
  [DataContract]
  public class ZooLicenseData : IExtensibleDataObject
  {
    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember]
    public string ProductLicense { get; set; }

    [DataMember]
    public string SerialNumber { get; set; }

    [DataMember]
    public string LicenseTitle { get; set; }

    [DataMember]
    public string Organization { get; set; }

    [DataMember]
    public int LicenseCount { get; set; }

    /// <summary>
    /// In Coordinated Universal Time; null when the license does not expire.
    /// </summary>
    [DataMember]
    public DateTime? ExpirationDate { get; set; }

    public ZooLicenseData()
    {
      Initialize();
    }

    public void Initialize()
    {
      ProductLicense = string.Empty;
      SerialNumber = string.Empty;
      LicenseTitle = string.Empty;
      Organization = string.Empty;
      LicenseCount = 0;
      ExpirationDate = null;
    }

    public bool IsValid()
    {
      // SerialNumber, Organization and ExpirationDate are not checked. A fresh instance fails
      // because its count is 0, and /install sets the count to 1.
      return !string.IsNullOrEmpty(ProductLicense) && !string.IsNullOrEmpty(LicenseTitle) && LicenseCount > 0;
    }

    public override bool Equals(object obj)
    {
      ZooLicenseData data = obj as ZooLicenseData;
      // Nullable == treats two nulls as equal and a null and a date as unequal. DateTime ==
      // compares ticks only and ignores Kind.
      return null != data
        && ProductLicense == data.ProductLicense
        && SerialNumber == data.SerialNumber
        && LicenseTitle == data.LicenseTitle
        && Organization == data.Organization
        && LicenseCount == data.LicenseCount
        && ExpirationDate == data.ExpirationDate;
    }

    public override int GetHashCode()
    {
      // Equal objects always share LicenseCount, so hashing on it alone is consistent with Equals,
      // though many licenses share a hash.
      return LicenseCount;
    }
  }

  [DataContract]
  public class ZooLicenseStatus : IExtensibleDataObject
  {
    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember]
    public LicenseStateType StateType { get; set; }

    public ZooLicenseStatus()
    {
      Initialize();
    }

    public void Initialize()
    {
      StateType = LicenseStateType.Available;
    }

    public bool IsValid()
    {
      // Every value not cast from outside the enum passes, including the Available default.
      return Enum.IsDefined(typeof(LicenseStateType), StateType);
    }

    public override bool Equals(object obj)
    {
      ZooLicenseStatus status = obj as ZooLicenseStatus;
      return null != status && StateType == status.StateType;
    }

    public override int GetHashCode()
    {
      return (int)StateType;
    }
  }

  /// <summary>
  /// Who asks the Zoo server for a license.
  /// </summary>
  [DataContract]
  public class ZooLicenseUser : IExtensibleDataObject
  {
    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember]
    public string UserName { get; set; }

    [DataMember]
    public string HostName { get; set; }

    [DataMember]
    public int ProcessId { get; set; }
  }
}
