/*
 * Wizard page whose designer part adds no controls, so it shows only the base panel's text label.
 */
using System.Windows.Forms;

namespace InstallLicense
{
  public partial class ValidationPanel_EnterValidationCode : ValidationPanel_Base
  {
    public ValidationPanel_EnterValidationCode(ValidationWizard parentWizard)
        : base(parentWizard)
    {
      InitializeComponent();
    }
  }
}
