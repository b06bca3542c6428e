partial class MainForm
{
    /// <summary>
    /// Required for interop with native Windows
    /// </summary>
    [System.Runtime.InteropServices.DllImport("CryptUI.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    private static extern bool CryptUIDlgViewCertificate(ref CertificateViewInfo CertViewStruct, ref bool pfPropertiesChanged);

    /// <summary>
    /// Required designer variable
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        this.mainMenu = new System.Windows.Forms.MenuStrip();
        this.fileToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.exitToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.propertiesToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.setLibraryToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.pINToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.setPINToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.resetPINToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.helpToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.aboutToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.mainIcons = new System.Windows.Forms.ImageList(this.components);
        this.viewTable = new System.Windows.Forms.ListView();
        this.popupMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.infoToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.saveToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.viewToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.pinLabel = new System.Windows.Forms.Label();
        this.pinText = new System.Windows.Forms.TextBox();
        this.loginButton = new System.Windows.Forms.Button();
        this.slotComboBox = new System.Windows.Forms.ComboBox();
        this.slotLabel = new System.Windows.Forms.Label();
        this.deleteObjectButton = new System.Windows.Forms.Button();
        this.saveObjectButton = new System.Windows.Forms.Button();
        this.statusBar = new System.Windows.Forms.StatusStrip();
        this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
        this.ObjectContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.reinitializeToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.setPINContextToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.resetPINContextToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.aboutContextToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.exitContextToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.refreshButton = new System.Windows.Forms.Button();
        this.pinPicture = new System.Windows.Forms.PictureBox();
        this.stickPicture = new System.Windows.Forms.PictureBox();
        this.listDataButton = new System.Windows.Forms.Button();
        this.listMechanismsButton = new System.Windows.Forms.Button();
        this.exportObjectButton = new System.Windows.Forms.Button();
        this.slotInfoButton = new System.Windows.Forms.Button();
        this.listCertificatesButton = new System.Windows.Forms.Button();
        this.listKeysButton = new System.Windows.Forms.Button();
        this.logoPicture = new System.Windows.Forms.PictureBox();
        this.openToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.deleteToolStripMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.mainMenu.SuspendLayout();
        this.popupMenu.SuspendLayout();
        this.statusBar.SuspendLayout();
        this.ObjectContextMenu.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pinPicture)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.stickPicture)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).BeginInit();
        this.SuspendLayout();
        // 
        // mainMenu
        // 
        this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.fileToolStripMenu,
        this.propertiesToolStripMenu,
        this.pINToolStripMenu,
        this.helpToolStripMenu});
        resources.ApplyResources(this.mainMenu, StringTable.Get(2070873602));
        this.mainMenu.Name = StringTable.Get(2070873602);
        // 
        // fileToolStripMenu
        // 
        this.fileToolStripMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.exitToolStripMenu});
        this.fileToolStripMenu.Name = StringTable.Get(2070873621);
        resources.ApplyResources(this.fileToolStripMenu, StringTable.Get(2070873621));
        // 
        // exitToolStripMenu
        // 
        this.exitToolStripMenu.Image = ImageResources.DeleteImage();
        this.exitToolStripMenu.Name = StringTable.Get(2070873713);
        resources.ApplyResources(this.exitToolStripMenu, StringTable.Get(2070873713));
        this.exitToolStripMenu.Click += new System.EventHandler(this.fileToolStrip_Exit_Click);
        // 
        // propertiesToolStripMenu
        // 
        this.propertiesToolStripMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.setLibraryToolStripMenu});
        this.propertiesToolStripMenu.Name = StringTable.Get(2070873677);
        resources.ApplyResources(this.propertiesToolStripMenu, StringTable.Get(2070873677));
        // 
        // setLibraryToolStripMenu
        // 
        this.setLibraryToolStripMenu.Image = ImageResources.LibraryImage();
        this.setLibraryToolStripMenu.Name = StringTable.Get(2070873773);
        resources.ApplyResources(this.setLibraryToolStripMenu, StringTable.Get(2070873773));
        this.setLibraryToolStripMenu.Click += new System.EventHandler(this.loadLibraryToolStripButton_Click);
        // 
        // pINToolStripMenu
        // 
        this.pINToolStripMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.setPINToolStripMenu,
        this.resetPINToolStripMenu});
        this.pINToolStripMenu.Name = StringTable.Get(2070873740);
        resources.ApplyResources(this.pINToolStripMenu, StringTable.Get(2070873740));
        this.pINToolStripMenu.DropDownOpening += new System.EventHandler(this.pINToolStripMenu_DropDownOpening);
        // 
        // setPINToolStripMenu
        // 
        this.setPINToolStripMenu.Image = ImageResources.SetupImage();
        this.setPINToolStripMenu.Name = StringTable.Get(2070873833);
        resources.ApplyResources(this.setPINToolStripMenu, StringTable.Get(2070873833));
        this.setPINToolStripMenu.Click += new System.EventHandler(this.setPINMenuItem_Click);
        // 
        // resetPINToolStripMenu
        // 
        this.resetPINToolStripMenu.Image = ImageResources.ResetImage();
        this.resetPINToolStripMenu.Name = StringTable.Get(2070873800);
        resources.ApplyResources(this.resetPINToolStripMenu, StringTable.Get(2070873800));
        this.resetPINToolStripMenu.Click += new System.EventHandler(this.resetPINMenuItem_Click);
        // 
        // helpToolStripMenu
        // 
        this.helpToolStripMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.aboutToolStripMenu});
        this.helpToolStripMenu.Name = StringTable.Get(2070873897);
        resources.ApplyResources(this.helpToolStripMenu, StringTable.Get(2070873897));
        // 
        // aboutToolStripMenu
        // 
        this.aboutToolStripMenu.Image = ImageResources.QuestionImage();
        this.aboutToolStripMenu.Name = StringTable.Get(2070873861);
        resources.ApplyResources(this.aboutToolStripMenu, StringTable.Get(2070873861));
        this.aboutToolStripMenu.Click += new System.EventHandler(this.aboutItem_Click);
        // 
        // mainIcons
        // 
        this.mainIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.Get(2070873952))));
        this.mainIcons.TransparentColor = System.Drawing.Color.Transparent;
        this.mainIcons.Images.SetKeyName(0, StringTable.Get(2070873980));
        this.mainIcons.Images.SetKeyName(1, StringTable.Get(2070873945));
        this.mainIcons.Images.SetKeyName(2, StringTable.Get(2070874031));
        this.mainIcons.Images.SetKeyName(3, StringTable.Get(2070873990));
        this.mainIcons.Images.SetKeyName(4, StringTable.Get(2070874004));
        this.mainIcons.Images.SetKeyName(5, StringTable.Get(2070874086));
        this.mainIcons.Images.SetKeyName(6, StringTable.Get(2070874100));
        this.mainIcons.Images.SetKeyName(7, StringTable.Get(2070874056));
        // 
        // viewTable
        // 
        resources.ApplyResources(this.viewTable, StringTable.Get(2070874073));
        this.viewTable.ContextMenuStrip = this.popupMenu;
        this.viewTable.FullRowSelect = true;
        this.viewTable.HideSelection = false;
        this.viewTable.MultiSelect = false;
        this.viewTable.Name = StringTable.Get(2070874073);
        this.viewTable.ShowItemToolTips = true;
        this.viewTable.SmallImageList = this.mainIcons;
        this.viewTable.Sorting = System.Windows.Forms.SortOrder.Ascending;
        this.viewTable.UseCompatibleStateImageBehavior = false;
        this.viewTable.View = System.Windows.Forms.View.Details;
        this.viewTable.MouseClick += new System.Windows.Forms.MouseEventHandler(this.viewTable_MouseClick);
        this.viewTable.DoubleClick += new System.EventHandler(this.popupViewMenuItem_Click);
        // 
        // popupMenu
        // 
        this.popupMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.infoToolStripMenu,
        this.saveToolStripMenu,
        this.openToolStripMenu,
        this.viewToolStripMenu,
        this.deleteToolStripMenu});
        this.popupMenu.Name = StringTable.Get(2070873135);
        resources.ApplyResources(this.popupMenu, StringTable.Get(2070873095));
        this.popupMenu.Opening += new System.ComponentModel.CancelEventHandler(this.popupMenu_Opening);
        // 
        // infoToolStripMenu
        // 
        this.infoToolStripMenu.Image = ImageResources.InfoImage();
        this.infoToolStripMenu.Name = StringTable.Get(2070873119);
        resources.ApplyResources(this.infoToolStripMenu, StringTable.Get(2070873119));
        this.infoToolStripMenu.Click += new System.EventHandler(this.popupInfoMenuItem_Click);
        // 
        // saveToolStripMenu
        // 
        this.saveToolStripMenu.Image = ImageResources.SaveImage();
        this.saveToolStripMenu.Name = StringTable.Get(2070873212);
        resources.ApplyResources(this.saveToolStripMenu, StringTable.Get(2070873212));
        this.saveToolStripMenu.Click += new System.EventHandler(this.saveToolStripMenu_Click);
        // 
        // viewToolStripMenu
        // 
        this.viewToolStripMenu.Image = ImageResources.CertificateImage();
        this.viewToolStripMenu.Name = StringTable.Get(2070873178);
        resources.ApplyResources(this.viewToolStripMenu, StringTable.Get(2070873178));
        this.viewToolStripMenu.Click += new System.EventHandler(this.popupCertificateMenuItem_Click);
        // 
        // pinLabel
        // 
        resources.ApplyResources(this.pinLabel, StringTable.Get(2070873270));
        this.pinLabel.Name = StringTable.Get(2070873270);
        // 
        // pinText
        // 
        resources.ApplyResources(this.pinText, StringTable.Get(2070873218));
        this.pinText.Name = StringTable.Get(2070873218);
        this.pinText.UseSystemPasswordChar = true;
        // 
        // loginButton
        // 
        resources.ApplyResources(this.loginButton, StringTable.Get(2070873237));
        this.loginButton.Name = StringTable.Get(2070873237);
        this.loginButton.UseVisualStyleBackColor = true;
        this.loginButton.Click += new System.EventHandler(this.loginItem_Click);
        // 
        // slotComboBox
        // 
        this.slotComboBox.FormattingEnabled = true;
        resources.ApplyResources(this.slotComboBox, StringTable.Get(2070873318));
        this.slotComboBox.Name = StringTable.Get(2070873318);
        this.slotComboBox.SelectedIndexChanged += new System.EventHandler(this.slotComboBox_Changed);
        // 
        // slotLabel
        // 
        resources.ApplyResources(this.slotLabel, StringTable.Get(2070874645));
        this.slotLabel.Name = StringTable.Get(2070874645);
        // 
        // deleteObjectButton
        // 
        this.deleteObjectButton.BackColor = System.Drawing.SystemColors.ButtonHighlight;
        resources.ApplyResources(this.deleteObjectButton, StringTable.Get(2070873341));
        this.deleteObjectButton.Image = ImageResources.DeleteImage();
        this.deleteObjectButton.Name = StringTable.Get(2070873341);
        this.deleteObjectButton.UseVisualStyleBackColor = false;
        this.deleteObjectButton.Click += new System.EventHandler(this.popupDeleteMenuItem_Click);
        // 
        // saveObjectButton
        // 
        this.saveObjectButton.BackColor = System.Drawing.SystemColors.ButtonHighlight;
        resources.ApplyResources(this.saveObjectButton, StringTable.Get(2070873293));
        this.saveObjectButton.Image = ImageResources.OpenImage();
        this.saveObjectButton.Name = StringTable.Get(2070873293);
        this.saveObjectButton.UseVisualStyleBackColor = false;
        this.saveObjectButton.Click += new System.EventHandler(this.saveButton_Click);
        // 
        // statusBar
        // 
        this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.lblStatus});
        resources.ApplyResources(this.statusBar, StringTable.Get(2070873309));
        this.statusBar.Name = StringTable.Get(2070873309);
        // 
        // lblStatus
        // 
        this.lblStatus.Name = StringTable.Get(2070873391);
        resources.ApplyResources(this.lblStatus, StringTable.Get(2070873391));
        // 
        // ObjectContextMenu
        // 
        this.ObjectContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.reinitializeToolStripMenu,
        this.setPINContextToolStripMenu,
        this.resetPINContextToolStripMenu,
        this.aboutContextToolStripMenu,
        this.exitContextToolStripMenu});
        this.ObjectContextMenu.Name = StringTable.Get(2070873135);
        resources.ApplyResources(this.ObjectContextMenu, StringTable.Get(2070873352));
        this.ObjectContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ObjectContextMenu_Opening);
        // 
        // reinitializeToolStripMenu
        // 
        this.reinitializeToolStripMenu.Image = ImageResources.ReinitializeImage();
        resources.ApplyResources(this.reinitializeToolStripMenu, StringTable.Get(2070873441));
        this.reinitializeToolStripMenu.Name = StringTable.Get(2070873441);
        this.reinitializeToolStripMenu.Click += new System.EventHandler(this.reinitializeButton_Click);
        // 
        // setPINContextToolStripMenu
        // 
        this.setPINContextToolStripMenu.Image = ImageResources.SetupImage();
        this.setPINContextToolStripMenu.Name = StringTable.Get(2070873408);
        resources.ApplyResources(this.setPINContextToolStripMenu, StringTable.Get(2070873408));
        this.setPINContextToolStripMenu.Click += new System.EventHandler(this.setPINContextItem_Click);
        // 
        // resetPINContextToolStripMenu
        // 
        this.resetPINContextToolStripMenu.Image = ImageResources.ResetImage();
        this.resetPINContextToolStripMenu.Name = StringTable.Get(2070873506);
        resources.ApplyResources(this.resetPINContextToolStripMenu, StringTable.Get(2070873506));
        this.resetPINContextToolStripMenu.Click += new System.EventHandler(this.resetPINContextItem_Click);
        // 
        // aboutContextToolStripMenu
        // 
        this.aboutContextToolStripMenu.Image = ImageResources.QuestionImage();
        this.aboutContextToolStripMenu.Name = StringTable.Get(2070873476);
        resources.ApplyResources(this.aboutContextToolStripMenu, StringTable.Get(2070873476));
        this.aboutContextToolStripMenu.Click += new System.EventHandler(this.aboutContextItem_Click);
        // 
        // exitContextToolStripMenu
        // 
        this.exitContextToolStripMenu.Image = ImageResources.DeleteImage();
        this.exitContextToolStripMenu.Name = StringTable.Get(2070873570);
        resources.ApplyResources(this.exitContextToolStripMenu, StringTable.Get(2070873570));
        this.exitContextToolStripMenu.Click += new System.EventHandler(this.exitToolStrip_Click);
        // 
        // refreshButton
        // 
        this.refreshButton.FlatAppearance.BorderSize = 0;
        resources.ApplyResources(this.refreshButton, StringTable.Get(2070873537));
        this.refreshButton.Image = ImageResources.RefreshImage();
        this.refreshButton.Name = StringTable.Get(2070873537);
        this.refreshButton.UseVisualStyleBackColor = true;
        this.refreshButton.Click += new System.EventHandler(this.refresh_Click);
        this.refreshButton.MouseEnter += new System.EventHandler(this.refreshButton_MouseEnter);
        this.refreshButton.MouseLeave += new System.EventHandler(this.refreshButton_MouseLeave);
        // 
        // pinPicture
        // 
        this.pinPicture.Image = ImageResources.ErrorImage();
        resources.ApplyResources(this.pinPicture, StringTable.Get(2070873552));
        this.pinPicture.Name = StringTable.Get(2070873552);
        this.pinPicture.TabStop = false;
        // 
        // stickPicture
        // 
        this.stickPicture.Image = ImageResources.ErrorImage();
        resources.ApplyResources(this.stickPicture, StringTable.Get(2070878756));
        this.stickPicture.Name = StringTable.Get(2070878756);
        this.stickPicture.TabStop = false;
        // 
        // listDataButton
        // 
        this.listDataButton.BackColor = System.Drawing.SystemColors.ButtonHighlight;
        resources.ApplyResources(this.listDataButton, StringTable.Get(2070878781));
        this.listDataButton.ImageList = this.mainIcons;
        this.listDataButton.Name = StringTable.Get(2070878781);
        this.listDataButton.UseVisualStyleBackColor = false;
        this.listDataButton.Click += new System.EventHandler(this.listDataItem_Click);
        // 
        // listMechanismsButton
        // 
        this.listMechanismsButton.BackColor = System.Drawing.SystemColors.ButtonHighlight;
        resources.ApplyResources(this.listMechanismsButton, StringTable.Get(2070878731));
        this.listMechanismsButton.ImageList = this.mainIcons;
        this.listMechanismsButton.Name = StringTable.Get(2070878731);
        this.listMechanismsButton.UseVisualStyleBackColor = false;
        this.listMechanismsButton.Click += new System.EventHandler(this.listMechsItem_Click);
        // 
        // exportObjectButton
        // 
        this.exportObjectButton.BackColor = System.Drawing.SystemColors.ButtonHighlight;
        resources.ApplyResources(this.exportObjectButton, StringTable.Get(2070878748));
        this.exportObjectButton.Image = ImageResources.SaveImage();
        this.exportObjectButton.Name = StringTable.Get(2070878748);
        this.exportObjectButton.UseVisualStyleBackColor = false;
        this.exportObjectButton.Click += new System.EventHandler(this.popupSaveMenuItem_Click);
        // 
        // slotInfoButton
        // 
        this.slotInfoButton.BackColor = System.Drawing.SystemColors.ButtonHighlight;
        resources.ApplyResources(this.slotInfoButton, StringTable.Get(2070878828));
        this.slotInfoButton.ImageList = this.mainIcons;
        this.slotInfoButton.Name = StringTable.Get(2070878828);
        this.slotInfoButton.UseVisualStyleBackColor = false;
        this.slotInfoButton.Click += new System.EventHandler(this.listInfoItem_Click);
        // 
        // listCertificatesButton
        // 
        this.listCertificatesButton.BackColor = System.Drawing.SystemColors.ButtonHighlight;
        resources.ApplyResources(this.listCertificatesButton, StringTable.Get(2070878842));
        this.listCertificatesButton.ImageList = this.mainIcons;
        this.listCertificatesButton.Name = StringTable.Get(2070878842);
        this.listCertificatesButton.UseVisualStyleBackColor = false;
        this.listCertificatesButton.Click += new System.EventHandler(this.listCertsItem_Click);
        // 
        // listKeysButton
        // 
        this.listKeysButton.BackColor = System.Drawing.SystemColors.ButtonHighlight;
        resources.ApplyResources(this.listKeysButton, StringTable.Get(2070878801));
        this.listKeysButton.ImageList = this.mainIcons;
        this.listKeysButton.Name = StringTable.Get(2070878801);
        this.listKeysButton.UseVisualStyleBackColor = false;
        this.listKeysButton.Click += new System.EventHandler(this.listKeysItem_Click);
        // 
        // logoPicture
        // 
        this.logoPicture.Image = ImageResources.LogoImage();
        resources.ApplyResources(this.logoPicture, StringTable.Get(2070874627));
        this.logoPicture.Name = StringTable.Get(2070874627);
        this.logoPicture.TabStop = false;
        // 
        // openToolStripMenu
        // 
        this.openToolStripMenu.Image = ImageResources.OpenImage();
        this.openToolStripMenu.Name = StringTable.Get(2070878812);
        resources.ApplyResources(this.openToolStripMenu, StringTable.Get(2070878812));
        this.openToolStripMenu.Click += new System.EventHandler(this.popupOpenMenuItem_Click);
        // 
        // deleteToolStripMenu
        // 
        this.deleteToolStripMenu.Image = ImageResources.DeleteImage();
        this.deleteToolStripMenu.Name = StringTable.Get(2070878906);
        resources.ApplyResources(this.deleteToolStripMenu, StringTable.Get(2070878906));
        this.deleteToolStripMenu.Click += new System.EventHandler(this.deleteToolStripMenu_Click);
        // 
        // MainForm
        // 
        resources.ApplyResources(this, StringTable.Get(2070878872));
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.ContextMenuStrip = this.ObjectContextMenu;
        this.Controls.Add(this.statusBar);
        this.Controls.Add(this.saveObjectButton);
        this.Controls.Add(this.refreshButton);
        this.Controls.Add(this.pinPicture);
        this.Controls.Add(this.stickPicture);
        this.Controls.Add(this.listDataButton);
        this.Controls.Add(this.listMechanismsButton);
        this.Controls.Add(this.deleteObjectButton);
        this.Controls.Add(this.exportObjectButton);
        this.Controls.Add(this.slotInfoButton);
        this.Controls.Add(this.listCertificatesButton);
        this.Controls.Add(this.listKeysButton);
        this.Controls.Add(this.slotLabel);
        this.Controls.Add(this.slotComboBox);
        this.Controls.Add(this.pinLabel);
        this.Controls.Add(this.pinText);
        this.Controls.Add(this.logoPicture);
        this.Controls.Add(this.loginButton);
        this.Controls.Add(this.viewTable);
        this.Controls.Add(this.mainMenu);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MainMenuStrip = this.mainMenu;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringTable.Get(2070878948);
        this.Load += new System.EventHandler(this.Form1_Load);
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
        this.mainMenu.ResumeLayout(false);
        this.mainMenu.PerformLayout();
        this.popupMenu.ResumeLayout(false);
        this.statusBar.ResumeLayout(false);
        this.statusBar.PerformLayout();
        this.ObjectContextMenu.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.pinPicture)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.stickPicture)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion

    private System.Windows.Forms.MenuStrip mainMenu;
    private System.Windows.Forms.ToolStripMenuItem fileToolStripMenu;
    private System.Windows.Forms.ToolStripMenuItem exitToolStripMenu;
    private System.Windows.Forms.ToolStripMenuItem pINToolStripMenu;
    private System.Windows.Forms.ToolStripMenuItem setPINToolStripMenu;
    private System.Windows.Forms.ToolStripMenuItem resetPINToolStripMenu;
    private System.Windows.Forms.ToolStripMenuItem helpToolStripMenu;
    private System.Windows.Forms.ListView viewTable;
    private System.Windows.Forms.ImageList mainIcons;
    private System.Windows.Forms.Label pinLabel;
    private System.Windows.Forms.TextBox pinText;
    private System.Windows.Forms.Button loginButton;
    private System.Windows.Forms.PictureBox logoPicture;
    private System.Windows.Forms.ComboBox slotComboBox;
    private System.Windows.Forms.Label slotLabel;
    private System.Windows.Forms.Button listKeysButton;
    private System.Windows.Forms.Button listCertificatesButton;
    private System.Windows.Forms.Button slotInfoButton;
    private System.Windows.Forms.Button exportObjectButton;
    private System.Windows.Forms.Button deleteObjectButton;
    private System.Windows.Forms.Button listMechanismsButton;
    private System.Windows.Forms.Button listDataButton;
    private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenu;
    private System.Windows.Forms.PictureBox pinPicture;
    private System.Windows.Forms.PictureBox stickPicture;
    private System.Windows.Forms.Button saveObjectButton;
    private System.Windows.Forms.StatusStrip statusBar;
    private System.Windows.Forms.ToolStripStatusLabel lblStatus;
    private System.Windows.Forms.ContextMenuStrip ObjectContextMenu;
    private System.Windows.Forms.ToolStripMenuItem reinitializeToolStripMenu;
    private System.Windows.Forms.ToolStripMenuItem aboutContextToolStripMenu;
    private System.Windows.Forms.ToolStripMenuItem exitContextToolStripMenu;
    private System.Windows.Forms.ToolStripMenuItem setPINContextToolStripMenu;
    private System.Windows.Forms.ToolStripMenuItem resetPINContextToolStripMenu;
    private System.Windows.Forms.Button refreshButton;
    private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenu;
    private System.Windows.Forms.ToolStripMenuItem setLibraryToolStripMenu;
    private System.Windows.Forms.ContextMenuStrip popupMenu;
    private System.Windows.Forms.ToolStripMenuItem infoToolStripMenu;
    private System.Windows.Forms.ToolStripMenuItem saveToolStripMenu;
    private System.Windows.Forms.ToolStripMenuItem viewToolStripMenu;
    private System.Windows.Forms.ToolStripMenuItem openToolStripMenu;
    private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenu;

    #region Certificate Dialog Interop Structures
    /// <summary>
    /// Struct for the certificate view dialog
    /// </summary>
    private struct CertificateViewInfo
    {
        public int StructSize;
        public System.IntPtr ParentWindow;
        public int Flags;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
        public string Title;
        public System.IntPtr CertificateContext;
        public System.IntPtr Purposes;
        public int PurposeCount;
        public System.IntPtr ProviderData;
        public bool ProviderDataTrustedUsage;
        public int SignerIndex;
        public int CertificateIndex;
        public bool CounterSigner;
        public int CounterSignerIndex;
        public int StoreCount;
        public System.IntPtr Stores;
        public int PropertyPageCount;
        public System.IntPtr PropertyPages;
        public int StartPage;
    }
    #endregion
}
