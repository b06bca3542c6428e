/// <summary>
/// Dialog giving the attributes of an imported data object. MainForm writes hostTextBox to
/// CKA_LABEL, portTextBox to CKA_APPLICATION, secureCheckBox to CKA_PRIVATE and
/// autoStartCheckBox to CKA_MODIFIABLE.
/// </summary>
public sealed class ChoiceForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Creates the dialog.
    /// </summary>
    public ChoiceForm()
    {
        InitializeComponent();
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the dialog's controls.
    /// </summary>
    private void InitializeComponent()
    {
        this.hostLabel = new System.Windows.Forms.Label();
        this.hostTextBox = new System.Windows.Forms.TextBox();
        this.portLabel = new System.Windows.Forms.Label();
        this.portTextBox = new System.Windows.Forms.TextBox();
        this.secureCheckBox = new System.Windows.Forms.CheckBox();
        this.autoStartCheckBox = new System.Windows.Forms.CheckBox();
        this.okButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // hostLabel
        // 
        this.hostLabel.Location = new System.Drawing.Point(12, 18);
        this.hostLabel.Name = "hostLabel";
        this.hostLabel.Size = new System.Drawing.Size(112, 17);
        this.hostLabel.TabIndex = 0;
        this.hostLabel.Text = "Label:";
        // 
        // hostTextBox
        // 
        this.hostTextBox.Location = new System.Drawing.Point(130, 15);
        this.hostTextBox.Name = "hostTextBox";
        this.hostTextBox.Size = new System.Drawing.Size(232, 21);
        this.hostTextBox.TabIndex = 1;
        // 
        // portLabel
        // 
        this.portLabel.Location = new System.Drawing.Point(12, 48);
        this.portLabel.Name = "portLabel";
        this.portLabel.Size = new System.Drawing.Size(112, 17);
        this.portLabel.TabIndex = 2;
        this.portLabel.Text = "Application:";
        // 
        // portTextBox
        // 
        this.portTextBox.Location = new System.Drawing.Point(130, 45);
        this.portTextBox.Name = "portTextBox";
        this.portTextBox.Size = new System.Drawing.Size(232, 21);
        this.portTextBox.TabIndex = 3;
        // 
        // secureCheckBox
        // 
        this.secureCheckBox.Location = new System.Drawing.Point(130, 75);
        this.secureCheckBox.Name = "secureCheckBox";
        this.secureCheckBox.Size = new System.Drawing.Size(232, 20);
        this.secureCheckBox.TabIndex = 4;
        this.secureCheckBox.Text = "Private";
        this.secureCheckBox.UseVisualStyleBackColor = true;
        // 
        // autoStartCheckBox
        // 
        this.autoStartCheckBox.Location = new System.Drawing.Point(130, 101);
        this.autoStartCheckBox.Name = "autoStartCheckBox";
        this.autoStartCheckBox.Size = new System.Drawing.Size(232, 20);
        this.autoStartCheckBox.TabIndex = 5;
        this.autoStartCheckBox.Text = "Modifiable";
        this.autoStartCheckBox.UseVisualStyleBackColor = true;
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
        // ChoiceForm
        // 
        this.AcceptButton = this.okButton;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new System.Drawing.Size(374, 174);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.autoStartCheckBox);
        this.Controls.Add(this.secureCheckBox);
        this.Controls.Add(this.portTextBox);
        this.Controls.Add(this.portLabel);
        this.Controls.Add(this.hostTextBox);
        this.Controls.Add(this.hostLabel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ChoiceForm";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Data object";
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label hostLabel;
    internal System.Windows.Forms.TextBox hostTextBox;
    private System.Windows.Forms.Label portLabel;
    internal System.Windows.Forms.TextBox portTextBox;
    internal System.Windows.Forms.CheckBox secureCheckBox;
    internal System.Windows.Forms.CheckBox autoStartCheckBox;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
}
