/*
 * Base user control for the validation wizard's pages. It exposes title, button, link and
 * sidebar-image properties, plus On... methods that the owning wizard can call. Each On... method
 * forwards to a delegate that subclasses assign, for example the email and upgrade-key pages set
 * PanelShown in their constructors. The constructor needs the owning wizard, because the sidebar
 * image is chosen from its ProductToValidate.
 */
using System;
using System.Windows.Forms;

using ZooCommon;

namespace InstallLicense
{
  public partial class ValidationPanel_Base : UserControl
  {
    private ButtonClickedHandler m_next_button_handler;
    private ButtonClickedHandler m_back_button_handler;
    private LinkClickedHandler m_link_clicked_handler;
    private PanelShownHandler m_panel_shown_handler;
    protected bool is_localized;

    public ButtonClickedHandler NextButtonClicked
    {
      get { return m_next_button_handler; }
      set { m_next_button_handler = value; }
    }

    /// <summary>
    /// With no handler the result is true, so a missing Next handler counts as allowed; otherwise
    /// the handler's return value decides.
    /// </summary>
    public bool OnNextButtonClicked()
    {
      return (null == m_next_button_handler || m_next_button_handler.Invoke());
    }

    public ButtonClickedHandler BackButtonClicked
    {
      get { return m_back_button_handler; }
      set { m_back_button_handler = value; }
    }

    public bool OnBackButtonClicked()
    {
      return (null == m_back_button_handler || m_back_button_handler.Invoke());
    }

    public LinkClickedHandler LinkClicked
    {
      get { return m_link_clicked_handler; }
      set { m_link_clicked_handler = value; }
    }

    /// <summary>
    /// Does nothing when no handler is set; the same holds for OnPanelShown.
    /// </summary>
    public void OnLinkClicked()
    {
      if (null != m_link_clicked_handler)
        m_link_clicked_handler.Invoke();
    }

    public PanelShownHandler PanelShown
    {
      get { return m_panel_shown_handler; }
      set { m_panel_shown_handler = value; }
    }

    public void OnPanelShown()
    {
      if (null != m_panel_shown_handler)
        m_panel_shown_handler.Invoke();
    }

    public System.Drawing.Image PanelSidebarImage { get; set; }
    public bool ShouldDisplay { get; set; }

    public String Title { get; set; }
    /// <summary>
    /// Text reads and writes the designer's m_text label rather than the control's own text.
    /// </summary>
    public override String Text { get { return this.m_text.Text; } set { m_text.Text = value; } }
    public String NextButtonText { get; set; }
    public String BackButtonText { get; set; }
    public String LinkText { get; set; }

    ValidationPanel_Base() {}
    public ValidationPanel_Base(ValidationWizard parentWizard)
    {
      ShouldDisplay = true;
      InitializeComponent();
      Wizard = parentWizard;
      // Only Bongo2 and Rhino5 get a pending sidebar image; any other product leaves
      // PanelSidebarImage null.
      switch (Wizard.ProductToValidate)
      {
        case Product.Bongo2: PanelSidebarImage = InstallLicense.Properties.Resources.Sidebar_BongoValidationPending; break;
        case Product.Rhino5: PanelSidebarImage = InstallLicense.Properties.Resources.Sidebar_RhinoValidationPending; break;
      }
      // If this panel is 'ValidationPanel_Base', then m_text is displayed. Otherwise, if child controls have been loaded, hide this generic message system.
      if ("InstallLicense.ValidationPanel_Base" != this.GetType().ToString() && this.Controls.Count > 1 && null != m_text)
        m_text.Visible = false;
       }

    protected ValidationWizard Wizard { get; set; }

    /// <summary>
    /// Runs on the Load event and localizes the page unless is_localized has been set to true.
    /// </summary>
    private void ValidationPanel_Base_Load(object sender, EventArgs e)
    {
      if (false == is_localized)
        Rhino.UI.Localization.LocalizeForm(this);
    }
  }
}
