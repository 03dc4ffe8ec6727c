namespace InstallLicense
{
  partial class ValidationPanel_EnterUpgradeKey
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidationPanel_EnterUpgradeKey));
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.textUpgradeFromCdKey = new System.Windows.Forms.TextBox();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.textUpgradeFromCdKey, 1, 1);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.tableLayoutPanel1.SetColumnSpan(this.label2, 2);
      this.label2.Name = "label2";
      // 
      // textUpgradeFromCdKey
      // 
      resources.ApplyResources(this.textUpgradeFromCdKey, "textUpgradeFromCdKey");
      this.textUpgradeFromCdKey.Name = "textUpgradeFromCdKey";
      // 
      // ValidationPanel_EnterUpgradeKey
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "ValidationPanel_EnterUpgradeKey";
      this.Load += new System.EventHandler(this.ValidationPanel_EnterUpgradeKey_Load);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    public System.Windows.Forms.TextBox textUpgradeFromCdKey;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
  }
}
