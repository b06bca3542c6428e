/// <summary>
/// Dialog giving the attributes of an imported certificate or key. MainForm writes valueTextBox
/// to CKA_ID, nameTextBox to CKA_LABEL, enableCheckBox to CKA_PRIVATE and verboseCheckBox to
/// CKA_MODIFIABLE.
/// </summary>
public sealed class OptionsForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Creates the dialog.
    /// </summary>
    public OptionsForm()
    {
        InitializeComponent();
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the dialog's controls.
    /// </summary>
    private void InitializeComponent()
    {
        this.valueLabel = new System.Windows.Forms.Label();
        this.valueTextBox = new System.Windows.Forms.TextBox();
        this.nameLabel = new System.Windows.Forms.Label();
        this.nameTextBox = new System.Windows.Forms.TextBox();
        this.enableCheckBox = new System.Windows.Forms.CheckBox();
        this.verboseCheckBox = new System.Windows.Forms.CheckBox();
        this.okButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // valueLabel
        // 
        this.valueLabel.Location = new System.Drawing.Point(12, 18);
        this.valueLabel.Name = "valueLabel";
        this.valueLabel.Size = new System.Drawing.Size(112, 17);
        this.valueLabel.TabIndex = 0;
        this.valueLabel.Text = "Object ID:";
        // 
        // valueTextBox
        // 
        this.valueTextBox.Location = new System.Drawing.Point(130, 15);
        this.valueTextBox.Name = "valueTextBox";
        this.valueTextBox.Size = new System.Drawing.Size(232, 21);
        this.valueTextBox.TabIndex = 1;
        // 
        // nameLabel
        // 
        this.nameLabel.Location = new System.Drawing.Point(12, 48);
        this.nameLabel.Name = "nameLabel";
        this.nameLabel.Size = new System.Drawing.Size(112, 17);
        this.nameLabel.TabIndex = 2;
        this.nameLabel.Text = "Label:";
        // 
        // nameTextBox
        // 
        this.nameTextBox.Location = new System.Drawing.Point(130, 45);
        this.nameTextBox.Name = "nameTextBox";
        this.nameTextBox.Size = new System.Drawing.Size(232, 21);
        this.nameTextBox.TabIndex = 3;
        // 
        // enableCheckBox
        // 
        this.enableCheckBox.Location = new System.Drawing.Point(130, 75);
        this.enableCheckBox.Name = "enableCheckBox";
        this.enableCheckBox.Size = new System.Drawing.Size(232, 20);
        this.enableCheckBox.TabIndex = 4;
        this.enableCheckBox.Text = "Private";
        this.enableCheckBox.UseVisualStyleBackColor = true;
        // 
        // verboseCheckBox
        // 
        this.verboseCheckBox.Location = new System.Drawing.Point(130, 101);
        this.verboseCheckBox.Name = "verboseCheckBox";
        this.verboseCheckBox.Size = new System.Drawing.Size(232, 20);
        this.verboseCheckBox.TabIndex = 5;
        this.verboseCheckBox.Text = "Modifiable";
        this.verboseCheckBox.UseVisualStyleBackColor = true;
        // 
        // okButton
        // 
        this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.okButton.Location = new System.Drawing.Point(206, 137);
        this.okButton.Name = "okButton";
        this.okButton.Size = new System.Drawing.Size(75, 25);
        this.okButton.TabIndex = 6;
        this.okButton.Text = "OK";
        this.okButton.UseVisualStyleBackColor = true;
        // 
        // cancelButton
        // 
        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cancelButton.Location = new System.Drawing.Point(287, 137);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new System.Drawing.Size(75, 25);
        this.cancelButton.TabIndex = 7;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.UseVisualStyleBackColor = true;
        // 
        // OptionsForm
        // 
        this.AcceptButton = this.okButton;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new System.Drawing.Size(374, 174);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.verboseCheckBox);
        this.Controls.Add(this.enableCheckBox);
        this.Controls.Add(this.nameTextBox);
        this.Controls.Add(this.nameLabel);
        this.Controls.Add(this.valueTextBox);
        this.Controls.Add(this.valueLabel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "OptionsForm";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Import options";
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label valueLabel;
    internal System.Windows.Forms.TextBox valueTextBox;
    private System.Windows.Forms.Label nameLabel;
    internal System.Windows.Forms.TextBox nameTextBox;
    internal System.Windows.Forms.CheckBox enableCheckBox;
    internal System.Windows.Forms.CheckBox verboseCheckBox;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
}
