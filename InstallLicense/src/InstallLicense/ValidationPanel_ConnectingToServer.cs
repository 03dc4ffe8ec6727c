/*
 * Wizard page whose only content is a marquee progress bar from its designer part; it adds no
 * logic beyond the base panel.
 */
using System.Windows.Forms;

namespace InstallLicense
{
  public partial class ValidationPanel_ConnectingToServer : ValidationPanel_Base
  {
    public ValidationPanel_ConnectingToServer(ValidationWizard parentWizard)
      : base(parentWizard)
    {
      InitializeComponent();
    }
  }
}
