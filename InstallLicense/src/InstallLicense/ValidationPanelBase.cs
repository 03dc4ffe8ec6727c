/*
 * Base user control for one page of a validation wizard. It holds a label shown as Text, a sidebar
 * image picked from the wizard's product, button and link captions, and optional callbacks that
 * callers run through the On... methods. The button methods return the callback's bool result, or
 * true when no callback is set. On Load the control is localized unless IsLocalized is already
 * true.
 */
using System;
using System.Windows.Forms;

namespace InstallLicense
{
    public partial class ValidationPanelBase : UserControl
    {
        public ValidationPanelBase(ValidationWizard parentWizard)
        {
            // Panels are displayed by default; a derived panel can clear this flag.
            ShouldDisplay = true;
            InitializeComponent();

            Wizard = parentWizard;
            // Any product not listed here leaves PanelSidebarImage null.
            switch (Wizard.ProductToValidate)
            {
                case Product.Flamingo:
                    PanelSidebarImage = Properties.Resources.Sidebar_FlamingoValidationPending;
                    break;
                case Product.Bongo2:
                    PanelSidebarImage = Properties.Resources.Sidebar_BongoValidationPending;
                    break;
                case Product.Rhino5:
                    PanelSidebarImage = Properties.Resources.Sidebar_RhinoValidationPending;
                    break;
                default:
                    break;
            }
        }

        private ButtonClickedHandler m_next_button_handler;
        public ButtonClickedHandler NextButtonClicked
        {
            get { return m_next_button_handler; }
            set { m_next_button_handler = value; }
        }

        public bool OnNextButtonClicked()
        {
            // With no handler set this returns true; otherwise the handler's own result is
            // returned.
            return m_next_button_handler == null ? true : m_next_button_handler();
        }

        private ButtonClickedHandler m_back_button_handler;
        public ButtonClickedHandler BackButtonClicked
        {
            get { return m_back_button_handler; }
            set { m_back_button_handler = value; }
        }

        public bool OnBackButtonClicked()
        {
            return m_back_button_handler == null ? true : m_back_button_handler();
        }

        private LinkClickedHandler m_link_clicked_handler;
        public LinkClickedHandler LinkClicked
        {
            get { return m_link_clicked_handler; }
            set { m_link_clicked_handler = value; }
        }

        /// <summary>
        /// Unlike the button methods this returns nothing, and a missing handler is silently
        /// skipped.
        /// </summary>
        public void OnLinkClicked()
        {
            if (m_link_clicked_handler != null)
            {
                m_link_clicked_handler();
            }
        }

        private PanelShownHandler m_panel_shown_handler;
        public PanelShownHandler PanelShown
        {
            get { return m_panel_shown_handler; }
            set { m_panel_shown_handler = value; }
        }

        public void OnPanelShown()
        {
            if (m_panel_shown_handler != null)
            {
                m_panel_shown_handler();
            }
        }

        protected ValidationWizard Wizard
        {
            get;
            set;
        }

        protected bool IsLocalized
        {
            get;
            set;
        }

        public System.Drawing.Image PanelSidebarImage
        {
            get;
            set;
        }

        public bool ShouldDisplay
        {
            get;
            set;
        }

        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Text reads and writes the designer label, not the control's own caption, so setting it
        /// changes the message the panel shows.
        /// </summary>
        public override string Text
        {
            get { return m_text.Text; }
            set { m_text.Text = value; }
        }

        public string NextButtonText
        {
            get;
            set;
        }

        public string BackButtonText
        {
            get;
            set;
        }

        public string LinkText
        {
            get;
            set;
        }

        /// <summary>
        /// The parameterless constructor is private, so derived panels must call the constructor
        /// that takes a wizard.
        /// </summary>
        private ValidationPanelBase()
        {
        }

        #region Event handlers

        private void ValidationPanel_Base_Load(object sender, EventArgs e)
        {
            // A derived panel that sets IsLocalized before Load skips this LocalizeForm call.
            if (!IsLocalized)
                Rhino.UI.Localization.LocalizeForm(this);
        }

        #endregion
    }
}
