/// <summary>
/// Dialog that changes the user PIN. MainForm passes secondaryTextBox (the current PIN) and
/// primaryTextBox (the new PIN) to Session.SetPIN.
/// </summary>
public sealed class EntryForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Creates the dialog.
    /// </summary>
    public EntryForm()
    {
        InitializeComponent();
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the dialog's controls.
    /// </summary>
    private void InitializeComponent()
    {
        this.secondaryLabel = new System.Windows.Forms.Label();
        this.secondaryTextBox = new System.Windows.Forms.TextBox();
        this.primaryLabel = new System.Windows.Forms.Label();
        this.primaryTextBox = new System.Windows.Forms.TextBox();
        this.okButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // secondaryLabel
        // 
        this.secondaryLabel.Location = new System.Drawing.Point(12, 18);
        this.secondaryLabel.Name = "secondaryLabel";
        this.secondaryLabel.Size = new System.Drawing.Size(112, 17);
        this.secondaryLabel.TabIndex = 0;
        this.secondaryLabel.Text = "Current PIN:";
        // 
        // secondaryTextBox
        // 
        this.secondaryTextBox.Location = new System.Drawing.Point(130, 15);
        this.secondaryTextBox.Name = "secondaryTextBox";
        this.secondaryTextBox.Size = new System.Drawing.Size(232, 21);
        this.secondaryTextBox.TabIndex = 1;
        this.secondaryTextBox.UseSystemPasswordChar = true;
        // 
        // primaryLabel
        // 
        this.primaryLabel.Location = new System.Drawing.Point(12, 48);
        this.primaryLabel.Name = "primaryLabel";
        this.primaryLabel.Size = new System.Drawing.Size(112, 17);
        this.primaryLabel.TabIndex = 2;
        this.primaryLabel.Text = "New PIN:";
        // 
        // primaryTextBox
        // 
        this.primaryTextBox.Location = new System.Drawing.Point(130, 45);
        this.primaryTextBox.Name = "primaryTextBox";
        this.primaryTextBox.Size = new System.Drawing.Size(232, 21);
        this.primaryTextBox.TabIndex = 3;
        this.primaryTextBox.UseSystemPasswordChar = true;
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
        // EntryForm
        // 
        this.AcceptButton = this.okButton;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new System.Drawing.Size(374, 122);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.primaryTextBox);
        this.Controls.Add(this.primaryLabel);
        this.Controls.Add(this.secondaryTextBox);
        this.Controls.Add(this.secondaryLabel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "EntryForm";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Set PIN";
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label secondaryLabel;
    internal System.Windows.Forms.TextBox secondaryTextBox;
    private System.Windows.Forms.Label primaryLabel;
    internal System.Windows.Forms.TextBox primaryTextBox;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
}
