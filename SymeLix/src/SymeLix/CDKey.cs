/*
 * Wraps a native key object held through the pointer m_CDKey. The constructor allocates 656 bytes,
 * passes them to acf and keeps the result, and Dispose later passes the pointer to wg and nulls
 * it. Each constructor first calls wf with the calling assembly. The string constructor chains to
 * the parameterless one, so the native object exists before KeyString is set.
 */
using System;
using System.Runtime.InteropServices;
using UnmanagedHelpers = Module1;

namespace SymeLix
{
  public partial class CDKey : IDisposable
  {
    public enum Editions
    {
      Undefined,
      Commercial,
      NFR,
      Educational,
      Lab,
      Preview,
      Beta,
      BetaLab,
      Eval,
      Obsolete,
      NFRLab,
      Corporate,
      CorporateNeverLocked
    }

    /// <summary>
    /// Null if allocation returned null or after release, and every member shown checks for null
    /// before use.
    /// </summary>
    private unsafe CRmaCdKey3* m_CDKey;

    public CDKey(string keyString) : this()
    {
      UnmanagedHelpers.wf(System.Reflection.Assembly.GetCallingAssembly());
      KeyString = keyString;
    }

    public unsafe CDKey()
    {
      UnmanagedHelpers.wf(System.Reflection.Assembly.GetCallingAssembly());
      CRmaCdKey3* newCRmaCdKey3 = (CRmaCdKey3*)UnmanagedHelpers.@new(656u);
      checked
      {
        // If acf throws, this stays false and the finally deletes the raw 656-byte block, and the
        // exception still propagates.
        bool constructed = false;
        CRmaCdKey3* created;
        try
        {
          if (newCRmaCdKey3 != null)
          {
            created = UnmanagedHelpers.acf(newCRmaCdKey3);
            constructed = true;
          }
          else
          {
            // A null allocation leaves m_CDKey null, so later calls such as the Locale setter do
            // nothing.
            created = null;
            constructed = true;
          }
        }
        finally
        {
          if (!constructed)
          {
            UnmanagedHelpers.delete(newCRmaCdKey3);
          }
        }
        this.m_CDKey = created;
      }
    }

    private unsafe void ReleaseNativeKey()
    {
      CRmaCdKey3* ptr = this.m_CDKey;
      if (ptr != null)
      {
        // Releases the native key through wg and clears the pointer, so it is released only once.
        UnmanagedHelpers.wg(ptr, 1u);
        this.m_CDKey = null;
      }
    }

    public unsafe uint Locale
    {
      set
      {
        CRmaCdKey3* ptr = this.m_CDKey;
        if (ptr != null)
        {
          UnmanagedHelpers.adb(ptr, value);
        }
      }
    }

    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool includesManaged)
    {
      // With includesManaged false, nothing is released here.
      if (includesManaged)
      {
        CRmaCdKey3* ptr = this.m_CDKey;
        if (ptr != null)
        {
          UnmanagedHelpers.wg(ptr, 1u);
          this.m_CDKey = null;
        }
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
