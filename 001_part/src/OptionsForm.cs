/// <summary>
/// Dialog giving the attributes of an imported certificate or key. MainForm writes idTextBox
/// to CKA_ID, nameTextBox to CKA_LABEL, privateCheckBox to CKA_PRIVATE and modifiableCheckBox to
/// CKA_MODIFIABLE.
/// </summary>
public sealed class OptionsForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Creates the dialog.
    /// </summary>
    public OptionsForm()
    {
        // InitializeComponent creates every control that MainForm reads once the dialog closes.
        InitializeComponent();
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the dialog's controls.
    /// </summary>
    private void InitializeComponent()
    {
        this.idLabel = new System.Windows.Forms.Label();
        this.idTextBox = new System.Windows.Forms.TextBox();
        this.nameLabel = new System.Windows.Forms.Label();
        this.nameTextBox = new System.Windows.Forms.TextBox();
        this.privateCheckBox = new System.Windows.Forms.CheckBox();
        this.modifiableCheckBox = new System.Windows.Forms.CheckBox();
        this.okButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // idLabel
        // 
        this.idLabel.Location = new System.Drawing.Point(12, 18);
        this.idLabel.Name = "idLabel";
        this.idLabel.Size = new System.Drawing.Size(112, 17);
        this.idLabel.TabIndex = 0;
        this.idLabel.Text = "Object ID:";
        // 
        // idTextBox
        // 
        this.idTextBox.Location = new System.Drawing.Point(130, 15);
        this.idTextBox.Name = "idTextBox";
        this.idTextBox.Size = new System.Drawing.Size(232, 21);
        this.idTextBox.TabIndex = 1;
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
        // privateCheckBox
        // 
        this.privateCheckBox.Location = new System.Drawing.Point(130, 75);
        this.privateCheckBox.Name = "privateCheckBox";
        this.privateCheckBox.Size = new System.Drawing.Size(232, 20);
        this.privateCheckBox.TabIndex = 4;
        this.privateCheckBox.Text = "Private";
        this.privateCheckBox.UseVisualStyleBackColor = true;
        // 
        // modifiableCheckBox
        // 
        this.modifiableCheckBox.Location = new System.Drawing.Point(130, 101);
        this.modifiableCheckBox.Name = "modifiableCheckBox";
        this.modifiableCheckBox.Size = new System.Drawing.Size(232, 20);
        this.modifiableCheckBox.TabIndex = 5;
        this.modifiableCheckBox.Text = "Modifiable";
        this.modifiableCheckBox.UseVisualStyleBackColor = true;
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
        this.Controls.Add(this.modifiableCheckBox);
        this.Controls.Add(this.privateCheckBox);
        this.Controls.Add(this.nameTextBox);
        this.Controls.Add(this.nameLabel);
        this.Controls.Add(this.idTextBox);
        this.Controls.Add(this.idLabel);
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

    private System.Windows.Forms.Label idLabel;
    /// <summary>
    /// The dialog accepts any text here; turning that text into the CKA_ID value is left to
    /// MainForm.
    /// </summary>
    internal System.Windows.Forms.TextBox idTextBox;
    private System.Windows.Forms.Label nameLabel;
    internal System.Windows.Forms.TextBox nameTextBox;
    /// <summary>
    /// Checked is never set in InitializeComponent, so both check boxes start cleared and an
    /// untouched dialog gives false.
    /// </summary>
    internal System.Windows.Forms.CheckBox privateCheckBox;
    internal System.Windows.Forms.CheckBox modifiableCheckBox;
    /// <summary>
    /// Enter presses okButton through AcceptButton and Esc presses cancelButton through
    /// CancelButton, closing the dialog with OK or Cancel.
    /// </summary>
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
}
