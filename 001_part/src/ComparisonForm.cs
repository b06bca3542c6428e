/// <summary>
/// Dialog that resets the user PIN. MainForm logs in as security officer with soPinTextBox
/// (the SO PIN) and sets newPinTextBox (the new user PIN) with Session.InitPIN.
/// </summary>
public sealed class ComparisonForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Creates the dialog.
    /// </summary>
    public ComparisonForm()
    {
        // InitializeComponent sets UseSystemPasswordChar on both text boxes, so each PIN is masked
        // as it is typed.
        InitializeComponent();
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the dialog's controls.
    /// </summary>
    private void InitializeComponent()
    {
        this.soPinLabel = new System.Windows.Forms.Label();
        this.soPinTextBox = new System.Windows.Forms.TextBox();
        this.newPinLabel = new System.Windows.Forms.Label();
        this.newPinTextBox = new System.Windows.Forms.TextBox();
        this.okButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // soPinLabel
        // 
        this.soPinLabel.Location = new System.Drawing.Point(12, 18);
        this.soPinLabel.Name = "soPinLabel";
        this.soPinLabel.Size = new System.Drawing.Size(112, 17);
        this.soPinLabel.TabIndex = 0;
        this.soPinLabel.Text = "SO PIN:";
        // 
        // soPinTextBox
        // 
        this.soPinTextBox.Location = new System.Drawing.Point(130, 15);
        this.soPinTextBox.Name = "soPinTextBox";
        this.soPinTextBox.Size = new System.Drawing.Size(232, 21);
        this.soPinTextBox.TabIndex = 1;
        this.soPinTextBox.UseSystemPasswordChar = true;
        // 
        // newPinLabel
        // 
        this.newPinLabel.Location = new System.Drawing.Point(12, 48);
        this.newPinLabel.Name = "newPinLabel";
        this.newPinLabel.Size = new System.Drawing.Size(112, 17);
        this.newPinLabel.TabIndex = 2;
        this.newPinLabel.Text = "New user PIN:";
        // 
        // newPinTextBox
        // 
        this.newPinTextBox.Location = new System.Drawing.Point(130, 45);
        this.newPinTextBox.Name = "newPinTextBox";
        this.newPinTextBox.Size = new System.Drawing.Size(232, 21);
        this.newPinTextBox.TabIndex = 3;
        this.newPinTextBox.UseSystemPasswordChar = true;
        // 
        // okButton
        // 
        this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.okButton.Location = new System.Drawing.Point(206, 85);
        this.okButton.Name = "okButton";
        this.okButton.Size = new System.Drawing.Size(75, 25);
        this.okButton.TabIndex = 4;
        this.okButton.Text = "OK";
        this.okButton.UseVisualStyleBackColor = true;
        // 
        // cancelButton
        // 
        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cancelButton.Location = new System.Drawing.Point(287, 85);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new System.Drawing.Size(75, 25);
        this.cancelButton.TabIndex = 5;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.UseVisualStyleBackColor = true;
        // 
        // ComparisonForm
        // 
        this.AcceptButton = this.okButton;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new System.Drawing.Size(374, 122);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.newPinTextBox);
        this.Controls.Add(this.newPinLabel);
        this.Controls.Add(this.soPinTextBox);
        this.Controls.Add(this.soPinLabel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ComparisonForm";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Reset PIN";
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label soPinLabel;
    /// <summary>
    /// Internal so MainForm can read the SO PIN after the dialog closes; the value is held as an
    /// ordinary string in the text box.
    /// </summary>
    internal System.Windows.Forms.TextBox soPinTextBox;
    private System.Windows.Forms.Label newPinLabel;
    internal System.Windows.Forms.TextBox newPinTextBox;
    private System.Windows.Forms.Button okButton;
    /// <summary>
    /// As the form's CancelButton, pressing Esc closes the dialog with DialogResult.Cancel.
    /// </summary>
    private System.Windows.Forms.Button cancelButton;
}
