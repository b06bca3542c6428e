/// <summary>
/// Dialog showing the properties of a slot or a token object in a property grid.
/// </summary>
public sealed class ObjectPropertiesDialog : System.Windows.Forms.Form
{
    /// <summary>
    /// Creates the dialog for the object given.
    /// </summary>
    /// <param name="item">The slot or token object to show.</param>
    public ObjectPropertiesDialog(object item)
    {
        // The controls must exist before propertyGrid can take a SelectedObject.
        InitializeComponent();
        // PropertyGrid discovers item's public properties at run time, so an object of any type
        // can be shown. With the toolbar and help pane hidden, only the property list appears.
        propertyGrid.SelectedObject = item;
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the dialog's controls.
    /// </summary>
    private void InitializeComponent()
    {
        this.propertyGrid = new System.Windows.Forms.PropertyGrid();
        this.okButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // propertyGrid
        // 
        this.propertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.propertyGrid.HelpVisible = false;
        this.propertyGrid.Location = new System.Drawing.Point(12, 12);
        this.propertyGrid.Name = "propertyGrid";
        this.propertyGrid.Size = new System.Drawing.Size(400, 330);
        this.propertyGrid.TabIndex = 0;
        this.propertyGrid.ToolbarVisible = false;
        // 
        // okButton
        // 
        this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.okButton.Location = new System.Drawing.Point(337, 352);
        this.okButton.Name = "okButton";
        this.okButton.Size = new System.Drawing.Size(75, 25);
        this.okButton.TabIndex = 1;
        this.okButton.Text = "Close";
        this.okButton.UseVisualStyleBackColor = true;
        // 
        // ObjectPropertiesDialog
        // 
        this.AcceptButton = this.okButton;
        this.CancelButton = this.okButton;
        this.ClientSize = new System.Drawing.Size(424, 389);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.propertyGrid);
        this.MinimizeBox = false;
        this.Name = "ObjectPropertiesDialog";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Properties";
        this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.PropertyGrid propertyGrid;
    /// <summary>
    /// Its anchors keep it at the bottom right while the sizable form is resized.
    /// </summary>
    private System.Windows.Forms.Button okButton;
}
