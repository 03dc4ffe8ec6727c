namespace InstallLicense
{
  partial class ValidationPanel_ConnectingToServer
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidationPanel_ConnectingToServer));
      this.progressBar1 = new System.Windows.Forms.ProgressBar();
      this.SuspendLayout();
      // 
      // progressBar1
      // 
      resources.ApplyResources(this.progressBar1, "progressBar1");
      this.progressBar1.MarqueeAnimationSpeed = 25;
      this.progressBar1.Name = "progressBar1";
      this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
      // 
      // ValidationPanel_ConnectingToServer
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.progressBar1);
      this.Name = "ValidationPanel_ConnectingToServer";
      this.Controls.SetChildIndex(this.progressBar1, 0);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.ProgressBar progressBar1;
  }
}
