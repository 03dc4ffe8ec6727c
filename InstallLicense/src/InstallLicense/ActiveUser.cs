using ZooCommon;

namespace InstallLicense
{
  /// <summary>
  /// The rights of the user running the wizard.
  /// </summary>
  static class ActiveUser
  {
    public static bool IsAdministrator
    {
      get { return ZooClientSettings.IsRunningAsAdministrator(); }
    }

    /// <summary>
    /// Windows Vista and later can ask for administrator rights through UAC.
    /// </summary>
    public static bool CanElevateToAdministrator
    {
      get { return ZooClientSettings.IsWindowsVistaOrHigher(); }
    }
  }
}
