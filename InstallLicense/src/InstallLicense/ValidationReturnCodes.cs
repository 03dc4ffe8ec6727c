/*
 * Enumerations for product identity and for validation result codes, grouped by numeric range.
 */
namespace InstallLicense
{
  public enum Product
  {
    Unknown,
    Rhino5,
    Bongo2
  }

  public enum ValidationReturnCodes
  {
    Success = 200,
    KeyNotInitialized = 301,
    InvalidVersion = 302,
    InvalidChecksum = 303,
    InvalidHash = 304,
    ValidationCodeTooOld = 305,
    ValidationCodeTooNew = 306,
    SetValidationCodeFailed = 307,
    WriteToFileFailed = 308,
    HttpConnectionFailure = 400,
    InvalidResponse = 700,
    InvalidLicense = 800,
    UnknownFailure = 900,
    /// <summary>
    /// Members without explicit values count up from UnknownFailure, so InvalidCdKey is 901 and
    /// WrongEdition is 912, all below Canceled at 1000.
    /// </summary>
    InvalidCdKey,
    TooManyValidations,
    InvalidValidationCode,
    InvalidExpirationDate,
    ValidationServerError,
    InvalidMachineID,
    InvalidLocaleID,
    InvalidTimeZone,
    LicenseIsExpired,
    WrongProduct,
    WrongVersion,
    WrongEdition,
    Canceled = 1000
  }

}
