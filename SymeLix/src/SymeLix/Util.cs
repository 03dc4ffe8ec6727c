/*
 * Static helpers that each build a CDKey from a key string and return one property of it: serial
 * number, upgrade flag, product name or version. Each first calls wf with the calling assembly.
 */
using System;
using UnmanagedHelpers = Module1;

namespace SymeLix
{
  public class Util
  {
    internal static string GetKeySerialNumber(string cdKey)
    {
      UnmanagedHelpers.wf(System.Reflection.Assembly.GetCallingAssembly());
      return new CDKey(cdKey).SerialNumber;
    }

    internal static bool GetKeyUpgrade(string cdKey)
    {
      UnmanagedHelpers.wf(System.Reflection.Assembly.GetCallingAssembly());
      return new CDKey(cdKey).Upgrade;
    }

    internal static string GetKeyProductName(string cdKey)
    {
      UnmanagedHelpers.wf(System.Reflection.Assembly.GetCallingAssembly());
      return new CDKey(cdKey).ProductName;
    }

    internal static double GetKeyVersion(string cdKey)
    {
      UnmanagedHelpers.wf(System.Reflection.Assembly.GetCallingAssembly());
      return new CDKey(cdKey).Version;
    }
  }
}
