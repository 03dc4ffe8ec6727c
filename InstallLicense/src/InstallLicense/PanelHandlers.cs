/*
 * Declares delegate signatures for panel events; only button clicks return bool.
 */
namespace InstallLicense
{
  public delegate bool ButtonClickedHandler();

  public delegate void LinkClickedHandler();

  public delegate void PanelShownHandler();
}
