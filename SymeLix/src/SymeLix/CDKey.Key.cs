using System;
using UnmanagedHelpers = Module1;

namespace SymeLix
{
  /// <summary>
  /// What a CD key tells, read through the engine from the native key. A key the engine refuses
  /// throws InvalidCdKeyException.
  /// </summary>
  public partial class CDKey
  {
    public unsafe string KeyString
    {
      get { return (this.m_CDKey == null) ? String.Empty : UnmanagedHelpers.GetKeyString(this.m_CDKey); }
      set
      {
        if (this.m_CDKey == null || !UnmanagedHelpers.SetKeyString(this.m_CDKey, value))
          throw new InvalidCdKeyException();
      }
    }

    /// <summary>
    /// The form in which a key is stored in a license file and passed between programs.
    /// </summary>
    public unsafe string TransportFormat
    {
      get { return (this.m_CDKey == null) ? String.Empty : UnmanagedHelpers.GetTransportFormat(this.m_CDKey); }
      set
      {
        if (this.m_CDKey == null || !UnmanagedHelpers.SetTransportFormat(this.m_CDKey, value))
          throw new InvalidCdKeyException();
      }
    }

    public unsafe string SerialNumber
    {
      get { return (this.m_CDKey == null) ? String.Empty : UnmanagedHelpers.GetSerialNumber(this.m_CDKey); }
    }

    public unsafe string ProductName
    {
      get { return (this.m_CDKey == null) ? String.Empty : UnmanagedHelpers.GetProductName(this.m_CDKey); }
    }

    public unsafe double Version
    {
      get { return (this.m_CDKey == null) ? 0 : UnmanagedHelpers.GetVersion(this.m_CDKey); }
    }

    public unsafe bool Upgrade
    {
      get { return (this.m_CDKey != null) && UnmanagedHelpers.GetUpgrade(this.m_CDKey); }
    }

    public unsafe Editions Edition
    {
      get { return (this.m_CDKey == null) ? Editions.Undefined : (Editions)UnmanagedHelpers.GetEdition(this.m_CDKey); }
    }

    public string EditionName
    {
      get { return Edition.ToString(); }
    }

    public unsafe bool IsValidated
    {
      get { return (this.m_CDKey != null) && UnmanagedHelpers.IsValidated(this.m_CDKey); }
    }

    public unsafe int DaysUntilActivationExpiration
    {
      get { return (this.m_CDKey == null) ? 0 : UnmanagedHelpers.GetDaysUntilActivationExpiration(this.m_CDKey); }
    }

    /// <summary>
    /// Checks validationCode against the key in transportFormat. On success this key holds the
    /// validated key, and TransportFormat gives its new transport format.
    /// </summary>
    public unsafe MgdValidationReturnCodes InstallValidationCode(string transportFormat, string validationCode)
    {
      if (this.m_CDKey == null)
        return MgdValidationReturnCodes.KeyNotInitialized;
      return UnmanagedHelpers.InstallValidationCode(this.m_CDKey, transportFormat, validationCode);
    }
  }
}
