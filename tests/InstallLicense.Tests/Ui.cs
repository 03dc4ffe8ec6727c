using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using InstallLicense;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InstallLicense.Tests
{
  /// <summary>
  /// Starts the program as a user does, or drives its wizard in this process.
  /// </summary>
  static class Ui
  {
    /// <summary>
    /// Runs `mono InstallLicense.exe ARGS` with no standard input; returns the exit code.
    /// </summary>
    public static int Run(out string output, params string[] args)
    {
      // CodeBase, not Location: the test host runs a shadow copy without the program's files.
      string exe = new Uri(typeof(ValidationWizard).Assembly.CodeBase).LocalPath;
      var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
      {
        UseShellExecute = false,
        RedirectStandardInput = true,
        RedirectStandardOutput = true,
      };
      using (Process process = Process.Start(info))
      {
        process.StandardInput.Close();
        output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return process.ExitCode;
      }
    }

    /// <summary>
    /// Calls Program.Main in this process; act runs once the wizard is shown, and must close it.
    /// </summary>
    public static int Main(Action<ValidationWizard> act, params string[] args)
    {
      Exception failure = null;
      var timer = new System.Windows.Forms.Timer { Interval = 100 };
      timer.Tick += (sender, e) =>
      {
        ValidationWizard wizard = Application.OpenForms.OfType<ValidationWizard>().FirstOrDefault(w => w.Visible);
        if (wizard == null)
          return;
        timer.Stop();
        try { act(wizard); }
        catch (Exception ex) { failure = ex; wizard.Close(); }
      };
      timer.Start();
      try
      {
        MethodInfo main = typeof(ValidationWizard).Assembly.EntryPoint;
        return (int)main.Invoke(null, new object[] { args });
      }
      finally
      {
        timer.Dispose();
        if (failure != null)
          throw failure;
      }
    }

    /// <summary>
    /// A wizard begun behind the key check: its key is text that the engine still refuses.
    /// </summary>
    public static ValidationWizard Wizard(Guid productId)
    {
      var wizard = new ValidationWizard(productId, "", false, 1033) { CdKey = "TEXT-THE-ENGINE-REFUSES" };
      wizard.Show();
      Pump(() => wizard.PanelWelcome != null);
      return wizard;
    }

    public static void Pump(Func<bool> done)
    {
      Stopwatch watch = Stopwatch.StartNew();
      while (!done())
      {
        if (watch.Elapsed.TotalSeconds > 30)
          throw new TimeoutException();
        Application.DoEvents();
        Thread.Sleep(10);
      }
    }

    public static T Field<T>(object owner, string name)
    {
      return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    public static Control Current(ValidationWizard wizard)
    {
      return wizard.Controls.OfType<UserControl>().First();
    }

    /// <summary>
    /// Clicks Next and returns how many message boxes it showed, closing each.
    /// </summary>
    public static int Next(ValidationWizard wizard)
    {
      int shown = 0;
      var timer = new System.Windows.Forms.Timer { Interval = 100 };
      timer.Tick += (sender, e) =>
      {
        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => !(f is ValidationWizard)).ToArray())
        {
          shown++;
          box.Close();
        }
      };
      timer.Start();
      Field<Button>(wizard, "m_NextButton").PerformClick();
      timer.Dispose();
      return shown;
    }

    public static IEnumerable<Control> All(Control parent)
    {
      foreach (Control child in parent.Controls)
      {
        yield return child;
        foreach (Control grandchild in All(child))
          yield return grandchild;
      }
    }

    public static void ClearSetting(string name)
    {
      if (ValidationWizard.GetSetting(name) != null)
        ValidationWizard.DeleteSetting(name);
    }
  }
}
