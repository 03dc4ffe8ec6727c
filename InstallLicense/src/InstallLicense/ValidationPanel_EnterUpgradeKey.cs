/*
 * Wizard page holding a text box for a key from an earlier version. It focuses the box whenever
 * the page is shown, and on load fills the instruction label with localized text whose [PRODUCT]
 * placeholder is replaced by a product name.
 */
using System;
using System.Windows.Forms;

namespace InstallLicense
{
  public partial class ValidationPanel_EnterUpgradeKey : ValidationPanel_Base
  {
    public ValidationPanel_EnterUpgradeKey(ValidationWizard parentWizard)
        : base(parentWizard)
    {
      InitializeComponent();
      PanelShown = new PanelShownHandler(ThisPanelShown);
    }

    private void ThisPanelShown()
    {
      textUpgradeFromCdKey.Focus();
    }

  

    private void ValidationPanel_EnterUpgradeKey_Load(object sender, EventArgs e)
    {
      string s = Rhino.UI.Localization.LocalizeString("Enter a CD-Key from a previous version of [PRODUCT] to prove upgrade eligibility:", 36);
      // Bongo2 gets "Bongo"; Rhino5 and every other product get "Rhino".
      switch (Wizard.ProductToValidate)
      {
        case Product.Bongo2: s = s.Replace("[PRODUCT]", "Bongo"); break;
        case Product.Rhino5: 
        default:
          s = s.Replace("[PRODUCT]", "Rhino");
          break;

      }
      label2.Text = s; 
    }

    /// <summary>
    /// Instructions writes straight to the label, but the Load handler sets the label again, so a
    /// value set before the page loads is replaced.
    /// </summary>
    public string Instructions { get { return label2.Text; } set { label2.Text = value; } }
  }
}
