/// <summary>
/// Dialog showing the program's name and version, read from its assembly.
/// </summary>
public sealed class AboutForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Creates the dialog, filling in the name and version of the program's assembly.
    /// </summary>
    public AboutForm()
    {
        // InitializeComponent must run first, because it creates nameLabel and versionLabel;
        // setting their Text before it would use null fields.
        InitializeComponent();
        // GetName reads the assembly that defines AboutForm, so both labels follow whatever name
        // and version that assembly was built with.
        System.Reflection.AssemblyName name = typeof(AboutForm).Assembly.GetName();
        nameLabel.Text = name.Name;
        versionLabel.Text = "Version " + name.Version;
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the dialog's controls.
    /// </summary>
    private void InitializeComponent()
    {
        this.nameLabel = new System.Windows.Forms.Label();
        this.versionLabel = new System.Windows.Forms.Label();
        this.okButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // nameLabel
        // 
        this.nameLabel.Font = new System.Drawing.Font(System.Windows.Forms.Control.DefaultFont, System.Drawing.FontStyle.Bold);
        this.nameLabel.Location = new System.Drawing.Point(12, 15);
        this.nameLabel.Name = "nameLabel";
        this.nameLabel.Size = new System.Drawing.Size(270, 20);
        this.nameLabel.TabIndex = 0;
        // 
        // versionLabel
        // 
        this.versionLabel.Location = new System.Drawing.Point(12, 40);
        this.versionLabel.Name = "versionLabel";
        this.versionLabel.Size = new System.Drawing.Size(270, 20);
        this.versionLabel.TabIndex = 1;
        // 
        // okButton
        // 
        this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.okButton.Location = new System.Drawing.Point(207, 72);
        this.okButton.Name = "okButton";
        this.okButton.Size = new System.Drawing.Size(75, 25);
        this.okButton.TabIndex = 2;
        this.okButton.Text = "OK";
        this.okButton.UseVisualStyleBackColor = true;
        // 
        // AboutForm
        // 
        this.AcceptButton = this.okButton;
        this.CancelButton = this.okButton;
        this.ClientSize = new System.Drawing.Size(294, 109);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.versionLabel);
        this.Controls.Add(this.nameLabel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "AboutForm";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "About";
        this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Label nameLabel;
    private System.Windows.Forms.Label versionLabel;
    private System.Windows.Forms.Button okButton;
}
