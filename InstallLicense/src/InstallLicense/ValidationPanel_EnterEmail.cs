/*
 * Wizard page with an email text box. The box is prefilled from the "email" registration value
 * through Program.GetRegistryString, which checks the current user before the local machine, and
 * it gets focus each time the page is shown.
 */
using System.Windows.Forms;

using ZooCommon;

namespace InstallLicense
{
  public partial class ValidationPanel_EnterEmail : ValidationPanel_Base
  {
    public ValidationPanel_EnterEmail(ValidationWizard parentWizard)
      : base(parentWizard)
    {
      InitializeComponent();

      // Remove the banner title
      Text = "";
      // Restore any previous value 
      textEmailAddress.Text = Program.GetRegistryString("email");

      PanelShown = new PanelShownHandler(ThisPanelShown);
    }

    private void ThisPanelShown()
    {
      textEmailAddress.Focus();
    }
  }
}
