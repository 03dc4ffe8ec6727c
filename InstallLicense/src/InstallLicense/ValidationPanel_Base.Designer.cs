namespace InstallLicense
{
  partial class ValidationPanel_Base
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidationPanel_Base));
      this.m_text = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // m_text
      // 
      this.m_text.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.m_text, "m_text");
      this.m_text.Name = "m_text";
      // 
      // ValidationPanel_Base
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_text);
      this.Name = "ValidationPanel_Base";
      this.Load += new System.EventHandler(this.ValidationPanel_Base_Load);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Label m_text;
  }
}
