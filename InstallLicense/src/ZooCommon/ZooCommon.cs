/*
 * Defines the WCF service contract between license clients and the license service, plus the enums
 * for license build type, capability flags, node type and license state. Every operation except
 * Echo takes a ZooLicenseUser, and four of them also pass a ZooLicenseHeader naming the license.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZooCommon
{
  public enum ExitCode
  {
    Success = 0,
    Failure = 1
  }

  [ServiceContract]
  public interface IZooClientService
  {
    [OperationContract]
    string Echo(string message);

    [OperationContract]
    ZooLicense LoanOutLicense(ZooLicenseUser user, Guid productId, int productBuildType, string productTitle);

    [OperationContract]
    bool LoanInLicense(ZooLicenseUser user, ZooLicenseHeader header);

    [OperationContract]
    ZooLicenseStatus CheckOutLicense(ZooLicenseUser user, ZooLicenseHeader header);

    [OperationContract]
    ZooLicenseStatus CheckInLicense(ZooLicenseUser user, ZooLicenseHeader header);

    [OperationContract]
    bool UpdateLicense(ZooLicenseUser user, ZooLicenseHeader header);

    [OperationContract]
    bool IsCheckOutEnabled(ZooLicenseUser user);
  }

  /// <summary>
  /// EnumMember marks each value for data-contract serialization in service messages.
  /// </summary>
  [DataContract]
  public enum LicenseBuildType
  {
    [EnumMember]
    Unspecified = 0,
    [EnumMember]
    Release = 100,
    [EnumMember]
    Evaluation = 200,
    [EnumMember]
    Beta = 300
  }

  /// <summary>
  /// Values are bit flags: CanBePurchased | CanBeEvaluated is 5, and NoCapabilities (0) means no
  /// bit is set.
  /// </summary>
  [Flags]
  public enum LicenseCapabilities
  {
    NoCapabilities = 0,
    CanBePurchased = 1,
    CanBeSpecified = 2,
    CanBeEvaluated = 4,
    EvaluationIsExpired = 8
  }

  [DataContract]
  public enum LicenseNodeType
  {
    [EnumMember]
    Standalone = 0,
    [EnumMember]
    Network = 1
  }

  [DataContract]
  public enum LicenseStateType
  {
    [EnumMember]
    Available = 0,
    [EnumMember]
    LoanedOut = 1,
    [EnumMember]
    CheckedOut = 2
  }
}
