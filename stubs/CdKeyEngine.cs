// Stand-in for the native CD-key engine that SymeLix calls as Module1 on a CRmaCdKey3*.
// The engine is the licence check and is not available here, so this stand-in refuses: it
// decodes no CD key and no transport format, and accepts no validation code. It only keeps the
// native key object's memory and locale, so that CDKey's allocation and disposal run for real.
using System;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// The native key object. The stand-in keeps only its locale; no key is ever loaded into it.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct CRmaCdKey3
{
  public uint Locale;
}

internal static unsafe class Module1
{
  /// <summary>
  /// Receives the assembly that called into SymeLix. The stand-in has nothing to check it against.
  /// </summary>
  internal static void wf(Assembly caller)
  {
  }

  internal static void* @new(uint size)
  {
    return (void*)Marshal.AllocHGlobal((int)size);
  }

  internal static void delete(void* memory)
  {
    if (memory != null)
      Marshal.FreeHGlobal((IntPtr)memory);
  }

  /// <summary>
  /// Constructs an empty key object in place.
  /// </summary>
  internal static CRmaCdKey3* acf(CRmaCdKey3* key)
  {
    key->Locale = 1033;
    return key;
  }

  /// <summary>
  /// Destroys the key object; bit 1 of flags also frees its memory.
  /// </summary>
  internal static void wg(CRmaCdKey3* key, uint flags)
  {
    if ((flags & 1u) != 0)
      delete(key);
  }

  internal static void adb(CRmaCdKey3* key, uint locale)
  {
    key->Locale = locale;
  }

  /// <summary>
  /// Loads a CD key into the key object. The stand-in decodes no key, so it always refuses.
  /// </summary>
  internal static bool SetKeyString(CRmaCdKey3* key, string keyString)
  {
    return false;
  }

  /// <summary>
  /// Loads a key from its transport format. The stand-in decodes no transport format.
  /// </summary>
  internal static bool SetTransportFormat(CRmaCdKey3* key, string transportFormat)
  {
    return false;
  }

  // The getters below read a key object into which no key was ever loaded.

  internal static string GetKeyString(CRmaCdKey3* key)
  {
    return String.Empty;
  }

  internal static string GetTransportFormat(CRmaCdKey3* key)
  {
    return String.Empty;
  }

  internal static string GetSerialNumber(CRmaCdKey3* key)
  {
    return String.Empty;
  }

  internal static string GetProductName(CRmaCdKey3* key)
  {
    return String.Empty;
  }

  internal static double GetVersion(CRmaCdKey3* key)
  {
    return 0;
  }

  internal static bool GetUpgrade(CRmaCdKey3* key)
  {
    return false;
  }

  internal static int GetEdition(CRmaCdKey3* key)
  {
    return 0;
  }

  internal static bool IsValidated(CRmaCdKey3* key)
  {
    return false;
  }

  internal static int GetDaysUntilActivationExpiration(CRmaCdKey3* key)
  {
    return 0;
  }

  /// <summary>
  /// Checks a validation code for the key in transportFormat and, when it fits, loads the
  /// validated key. The stand-in accepts no validation code.
  /// </summary>
  internal static MgdValidationReturnCodes InstallValidationCode(CRmaCdKey3* key, string transportFormat, string validationCode)
  {
    return MgdValidationReturnCodes.InvalidValidationCode;
  }
}
