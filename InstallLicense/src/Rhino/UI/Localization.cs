using System.Windows.Forms;

namespace Rhino.UI
{
  /// <summary>
  /// Stands in for the host's localization. Only English ships, so every string and form keeps
  /// the English text it was written with, whatever language is set.
  /// </summary>
  public static class Localization
  {
    /// <summary>
    /// Takes the requested Windows language id, e.g. 1036 for French; with no translation to load,
    /// English stays.
    /// </summary>
    public static void SetLanguageId(int languageId)
    {
    }

    /// <summary>
    /// Returns the English string; the id names its translation in the languages that don't ship.
    /// </summary>
    public static string LocalizeString(string english, int id)
    {
      return english;
    }

    /// <summary>
    /// Leaves the form or control as designed, in English.
    /// </summary>
    public static void LocalizeForm(Control control)
    {
    }
  }
}
