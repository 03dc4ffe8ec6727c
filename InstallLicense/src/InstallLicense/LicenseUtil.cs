using System;

using SymeLix;

namespace InstallLicense
{
  /// <summary>
  /// Reads CD keys and their transport formats through SymeLix. Empty or invalid input gives "",
  /// false or 0, and never throws, because callers ask before they know a key is valid.
  /// </summary>
  static class LicenseUtil
  {
    public static string GetKeyTransportFormat(string cdKey)
    {
      return Answer(() => { using (CDKey key = new CDKey(cdKey)) return key.TransportFormat; }, "");
    }

    public static string GetKeyProductName(string cdKey)
    {
      return Answer(() => Util.GetKeyProductName(cdKey), "");
    }

    public static string GetKeySerialNumber(string cdKey)
    {
      return Answer(() => Util.GetKeySerialNumber(cdKey), "");
    }

    public static bool GetKeyUpgrade(string cdKey)
    {
      return Answer(() => Util.GetKeyUpgrade(cdKey), false);
    }

    public static string GetKeyFromTransportFormat(string transportFormat)
    {
      return FromTransportFormat(transportFormat, key => key.KeyString, "");
    }

    public static bool LicenseIsValidated(string transportFormat)
    {
      return FromTransportFormat(transportFormat, key => key.IsValidated, false);
    }

    public static int GetDaysUntilActivationExpiration(string transportFormat)
    {
      return FromTransportFormat(transportFormat, key => key.DaysUntilActivationExpiration, 0);
    }

    /// <summary>
    /// Reads one thing of the key in transportFormat.
    /// </summary>
    private static T FromTransportFormat<T>(string transportFormat, Func<CDKey, T> read, T refused)
    {
      return Answer(() => { using (CDKey key = new CDKey { TransportFormat = transportFormat }) return read(key); }, refused);
    }

    /// <summary>
    /// Returns what ask answers, or refused when the engine refuses the key.
    /// </summary>
    private static T Answer<T>(Func<T> ask, T refused)
    {
      try
      {
        return ask();
      }
      catch (InvalidCdKeyException)
      {
        return refused;
      }
    }

    /// <summary>
    /// Installs validationCode for the key in transportFormat. On success validatedTransportFormat
    /// receives the validated key's transport format; otherwise it is left as it was.
    /// </summary>
    public static ValidationReturnCodes InstallValidationCode(string transportFormat, string validationCode, ref string validatedTransportFormat)
    {
      using (CDKey key = new CDKey())
      {
        // MgdValidationReturnCodes and ValidationReturnCodes share their numbers.
        ValidationReturnCodes rc = (ValidationReturnCodes)key.InstallValidationCode(transportFormat, validationCode);
        if (ValidationReturnCodes.Success == rc)
          validatedTransportFormat = key.TransportFormat;
        return rc;
      }
    }

    public static string ValidationReturnCodeDescription(ValidationReturnCodes code)
    {
      return ValidationReturnCodeDescription(code, null);
    }

    /// <summary>
    /// Describes a return code to the user; a code with no description gives fallback, or the
    /// code's name when fallback is empty.
    /// </summary>
    public static string ValidationReturnCodeDescription(ValidationReturnCodes code, string fallback)
    {
      switch (code)
      {
        case ValidationReturnCodes.Success: return "Your license has been successfully validated.";
        case ValidationReturnCodes.KeyNotInitialized:
        case ValidationReturnCodes.InvalidCdKey: return "The license key is not valid.";
        case ValidationReturnCodes.InvalidValidationCode: return "The validation code is incorrect.";
        case ValidationReturnCodes.ValidationCodeTooOld:
        case ValidationReturnCodes.ValidationCodeTooNew: return "The validation code has expired.";
        case ValidationReturnCodes.WriteToFileFailed: return "The validated license could not be saved to the license file.";
        case ValidationReturnCodes.HttpConnectionFailure: return "Unable to connect to the validation server.";
        case ValidationReturnCodes.InvalidLicense: return "The license file could not be read.";
        case ValidationReturnCodes.TooManyValidations: return "This license key has been validated too many times.";
        case ValidationReturnCodes.LicenseIsExpired: return "This license has expired.";
        case ValidationReturnCodes.WrongProduct:
        case ValidationReturnCodes.WrongVersion:
        case ValidationReturnCodes.WrongEdition: return "This validation code is for another product, version or edition.";
      }
      return String.IsNullOrEmpty(fallback) ? code.ToString() : fallback;
    }
  }
}
