using System;
using System.Runtime.InteropServices;
using System.Security; // for SuppressUnmanagedCodeSecurity
using System.Windows.Forms;

namespace InstallLicense
{
  static class UnsafeNativeMethods
  {
    #region Debugging support for Console apps
    // These functions are needed in order for Console.WriteLine calls to display their output
    [DllImport("kernel32.dll")]
    public static extern bool AllocConsole();
    #endregion

    #region Icons in Windows 6+
    // http://msdn.microsoft.com/en-us/library/bb760760.aspx
    // Adds the protected (elevation required) 'UAC shield' to a button.

    [DllImport("user32", CharSet = CharSet.Unicode)]
    private static extern IntPtr SendMessageW(HandleRef hWnd, uint msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// This adds the UAC shield to a button. Null or disposed buttons are ignored, and calls from
    /// other threads are marshalled to the button's UI thread.
    /// </summary>
    public static void EnableElevateIconBcmSetshield(Button b)
    {
      if (null == b)
        return;

      if (true == b.IsDisposed)
        return;

      if (true == b.InvokeRequired)
      {
        b.Invoke(new MethodInvoker(delegate() { EnableElevateIconBcmSetshield(b); }));
        return;
      }

      // The shield only draws on system-styled buttons, so this must come before the message is
      // sent.
      b.FlatStyle = System.Windows.Forms.FlatStyle.System;
      // Reading Handle creates the window handle if it does not exist yet.
      HandleRef hr = new HandleRef(b, b.Handle);
      SendMessageW(hr, 0x160C, new IntPtr(0), new IntPtr(1));
    }
    #endregion
  }
}
