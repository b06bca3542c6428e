/// <summary>
/// Dialog asking for the path of the token's native module. The path is kept in
/// MainForm.Settings, which the caller stores afterwards.
/// </summary>
public sealed class PropertyViewForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Creates the dialog, showing the path kept in the settings.
    /// </summary>
    public PropertyViewForm()
    {
        // InitializeComponent has to run first, since it creates pathTextBox; filling the box
        // before it would hit a null field.
        InitializeComponent();
        // The default of string.Empty leaves the box blank until a path has been saved once.
        pathTextBox.Text = MainForm.Settings.GetProperty(StringTable.Get(2070874335), string.Empty);
    }

    /// <summary>
    /// Keeps the path in the settings, under the key MainForm reads it from.
    /// </summary>
    private void okButton_Click(object sender, System.EventArgs e)
    {
        // This uses the same id as the constructor, so the saved text reappears next time; Cancel
        // skips this handler, leaving the stored path unchanged.
        MainForm.Settings.SetProperty(StringTable.Get(2070874335), pathTextBox.Text);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the dialog's controls.
    /// </summary>
    private void InitializeComponent()
    {
        this.pathLabel = new System.Windows.Forms.Label();
        this.pathTextBox = new System.Windows.Forms.TextBox();
        this.okButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // pathLabel
        // 
        this.pathLabel.Location = new System.Drawing.Point(12, 18);
        this.pathLabel.Name = "pathLabel";
        this.pathLabel.Size = new System.Drawing.Size(112, 17);
        this.pathLabel.TabIndex = 0;
        this.pathLabel.Text = "Module path:";
        // 
        // pathTextBox
        // 
        this.pathTextBox.Location = new System.Drawing.Point(130, 15);
        this.pathTextBox.Name = "pathTextBox";
        this.pathTextBox.Size = new System.Drawing.Size(332, 21);
        this.pathTextBox.TabIndex = 1;
        // 
        // okButton
        // 
        this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.okButton.Location = new System.Drawing.Point(306, 55);
        this.okButton.Name = "okButton";
        this.okButton.Size = new System.Drawing.Size(75, 25);
        this.okButton.TabIndex = 2;
        this.okButton.Text = "OK";
        this.okButton.UseVisualStyleBackColor = true;
        this.okButton.Click += new System.EventHandler(this.okButton_Click);
        // 
        // cancelButton
        // 
        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cancelButton.Location = new System.Drawing.Point(387, 55);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new System.Drawing.Size(75, 25);
        this.cancelButton.TabIndex = 3;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.UseVisualStyleBackColor = true;
        // 
        // PropertyViewForm
        // 
        this.AcceptButton = this.okButton;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new System.Drawing.Size(474, 92);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.pathTextBox);
        this.Controls.Add(this.pathLabel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "PropertyViewForm";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Token module";
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label pathLabel;
    private System.Windows.Forms.TextBox pathTextBox;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
}
