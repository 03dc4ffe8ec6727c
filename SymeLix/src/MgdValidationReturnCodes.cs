/// <summary>
/// Result codes for license validation, with Success at 200, codes in the 300s for local key,
/// checksum, hash and file failures, 400 for connection failure, and 700 to 912 for invalid
/// responses, licenses and rejections.
/// </summary>
public enum MgdValidationReturnCodes
{
  WrongEdition = 912,
  WrongVersion = 911,
  WrongProduct = 910,
  LicenseIsExpired = 909,
  InvalidTimeZone = 908,
  InvalidLocaleID = 907,
  InvalidMachineID = 906,
  ValidationServerError = 905,
  InvalidExpirationDate = 904,
  InvalidValidationCode = 903,
  TooManyValidations = 902,
  InvalidCdKey = 901,
  UnknownFailure = 900,
  InvalidLicense = 800,
  InvalidResponse = 700,
  HttpConnectionFailure = 400,
  WriteToFileFailed = 308,
  SetValidationCodeFailed = 307,
  ValidationCodeTooNew = 306,
  ValidationCodeTooOld = 305,
  InvalidHash = 304,
  InvalidChecksum = 303,
  InvalidVersion = 302,
  KeyNotInitialized = 301,
  Success = 200,
}
