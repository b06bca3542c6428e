/// <summary>
/// Dialog that resets the user PIN. MainForm logs in as security officer with rightTextBox
/// (the SO PIN) and sets leftTextBox (the new user PIN) with Session.InitPIN.
/// </summary>
public sealed class ComparisonForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Creates the dialog.
    /// </summary>
    public ComparisonForm()
    {
        InitializeComponent();
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the dialog's controls.
    /// </summary>
    private void InitializeComponent()
    {
        this.rightLabel = new System.Windows.Forms.Label();
        this.rightTextBox = new System.Windows.Forms.TextBox();
        this.leftLabel = new System.Windows.Forms.Label();
        this.leftTextBox = new System.Windows.Forms.TextBox();
        this.okButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // rightLabel
        // 
        this.rightLabel.Location = new System.Drawing.Point(12, 18);
        this.rightLabel.Name = "rightLabel";
        this.rightLabel.Size = new System.Drawing.Size(112, 17);
        this.rightLabel.TabIndex = 0;
        this.rightLabel.Text = "SO PIN:";
        // 
        // rightTextBox
        // 
        this.rightTextBox.Location = new System.Drawing.Point(130, 15);
        this.rightTextBox.Name = "rightTextBox";
        this.rightTextBox.Size = new System.Drawing.Size(232, 21);
        this.rightTextBox.TabIndex = 1;
        this.rightTextBox.UseSystemPasswordChar = true;
        // 
        // leftLabel
        // 
        this.leftLabel.Location = new System.Drawing.Point(12, 48);
        this.leftLabel.Name = "leftLabel";
        this.leftLabel.Size = new System.Drawing.Size(112, 17);
        this.leftLabel.TabIndex = 2;
        this.leftLabel.Text = "New user PIN:";
        // 
        // leftTextBox
        // 
        this.leftTextBox.Location = new System.Drawing.Point(130, 45);
        this.leftTextBox.Name = "leftTextBox";
        this.leftTextBox.Size = new System.Drawing.Size(232, 21);
        this.leftTextBox.TabIndex = 3;
        this.leftTextBox.UseSystemPasswordChar = true;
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
        this.Controls.Add(this.leftTextBox);
        this.Controls.Add(this.leftLabel);
        this.Controls.Add(this.rightTextBox);
        this.Controls.Add(this.rightLabel);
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

    private System.Windows.Forms.Label rightLabel;
    internal System.Windows.Forms.TextBox rightTextBox;
    private System.Windows.Forms.Label leftLabel;
    internal System.Windows.Forms.TextBox leftTextBox;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
}
