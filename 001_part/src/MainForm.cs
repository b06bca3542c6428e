/*
 * Runs the main window of a PKCS#11 token browser. It loads a library path from a settings file,
 * initialises the Cryptoki library, fills the slot drop-down and starts a background thread that
 * watches for slot events. The list buttons fill one shared ListView with info, mechanisms, keys,
 * certificates or data objects, and record the choice in viewMode so that login, slot changes,
 * import and deletion can rebuild the same view. Sessions are opened on demand per slot by
 * GetCurrentSession and cached in sessionList, whose indexes match slotList and the combo box
 * items. Import reads a file into memory and creates token objects from attribute templates, and
 * export writes an object's value to a file. Refresh, reinitialise, close and exit clear
 * slotWaiting and finalise the library first, which ends the monitoring thread's wait.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Cryptware.Util;
using Cryptware.NCryptoki;

/// <summary>
/// Cryptoki Explorer program application class.
/// </summary>
public sealed partial class MainForm : Form
{
    /// <summary>
    /// Records which list the shared table shows. SetTokenSelectStatus and loginItem_Click use it
    /// to rebuild the same list. saveButton_Click picks the import kind from it, and PopupView and
    /// popupMenu_Opening use it to decide what a selection allows. None means there is nothing to
    /// rebuild, and it cancels the context menu.
    /// </summary>
    private enum ViewMode
    {
        None,
        Slots,
        Keys,
        Certificates,
        Data,
        Mechanisms
    }

    /// <summary>
    /// These delegate types let the monitoring thread run UI work through Invoke, because the combo
    /// box and the other controls belong to the thread that owns the form. SelectedIndexGetter
    /// returns the combo index as a boxed int, which MonitorSlots unboxes.
    /// </summary>
    private delegate int SelectedIndexGetter();
    private delegate void ComboTextSetter(string text);
    private delegate void CursorSetter(Cursor cursor);
    private delegate void ControlsEnabledSetter(bool enabled);
    private delegate Exception ExceptionProvider();
    private delegate void SlotRefresher();

    // PKCS#11 values
    private const int CKR_OK = 0x0;
    /// <summary>
    /// setPINMenuItem_Click passes this to ExceptionManager, and resetPINMenuItem_Click passes it
    /// to CryptokiException.GetErrorString, to describe a missing session as a removed device.
    /// </summary>
    private const int CKR_DEVICE_REMOVED = 0x32;
    /// <summary>
    /// These are the user types for Login. resetPINMenuItem_Click logs in as the security officer
    /// to run InitPIN, and every other login uses the normal user.
    /// </summary>
    private const int CKU_SO = 0;
    private const int CKU_USER = 1;
    /// <summary>
    /// GetCurrentSession ORs these into 0x6, which asks for a read-write serial session so that
    /// objects can be created and destroyed.
    /// </summary>
    private const int CKF_RW_SESSION = 0x2;
    private const int CKF_SERIAL_SESSION = 0x4;
    /// <summary>
    /// These object classes are used as the single CKA_CLASS attribute in Find templates, and as
    /// the class of objects created on import.
    /// </summary>
    private const int CKO_DATA = 0;
    private const int CKO_CERTIFICATE = 1;
    private const int CKO_PUBLIC_KEY = 2;
    private const int CKO_PRIVATE_KEY = 3;
    private const int CKO_SECRET_KEY = 4;
    /// <summary>
    /// The two SaveCertificate overloads write these as CKA_CERTIFICATE_TYPE and CKA_KEY_TYPE, so
    /// only X.509 certificates and RSA private keys are created.
    /// </summary>
    private const int CKC_X_509 = 0;
    private const int CKK_RSA = 0;
    /// <summary>
    /// These attribute type codes fill the ObjectAttribute templates that Find and Create receive.
    /// </summary>
    private const int CKA_CLASS = 0x0;
    private const int CKA_TOKEN = 0x1;
    private const int CKA_PRIVATE = 0x2;
    private const int CKA_LABEL = 0x3;
    private const int CKA_APPLICATION = 0x10;
    private const int CKA_VALUE = 0x11;
    private const int CKA_CERTIFICATE_TYPE = 0x80;
    private const int CKA_ISSUER = 0x81;
    private const int CKA_SERIAL_NUMBER = 0x82;
    private const int CKA_KEY_TYPE = 0x100;
    private const int CKA_SUBJECT = 0x101;
    private const int CKA_ID = 0x102;
    private const int CKA_MODULUS = 0x120;
    private const int CKA_PUBLIC_EXPONENT = 0x122;
    private const int CKA_PRIVATE_EXPONENT = 0x123;
    private const int CKA_MODIFIABLE = 0x170;

    // Certificate dialog flag
    private const int CRYPTUI_DISABLE_ADDTOSTORE = 0x10;

    /// <summary>
    /// Holds the loaded settings. Form1_Load creates it, and the library path is read from it on
    /// load, on refresh and in the slot info view. It is public and static, so it can be reached
    /// without a MainForm instance.
    /// </summary>
    public static NProperties Settings = null;
    /// <summary>
    /// Set in Form1_Load and replaced by refresh_Click. InitializeCryptoki does nothing while it is
    /// null.
    /// </summary>
    private Cryptoki cryptoki = null;
    /// <summary>
    /// Holds the slots from the last successful InitializeCryptoki. The combo box index is used
    /// directly as an index into this list, so the two must stay in the same order.
    /// </summary>
    private SlotList slotList = null;
    /// <summary>
    /// Holds the open session for each slot, at the same index as slotList and the combo box. An
    /// entry is null until GetCurrentSession opens it, and goes back to null when the token is
    /// found missing.
    /// </summary>
    private List<Session> sessionList = null;
    private ViewMode viewMode = ViewMode.None;
    /// <summary>
    /// Loop flag for MonitorSlots. The thread sets it to true when it starts. Refresh,
    /// reinitialise, close and exit clear it, so the loop stops after the next wait returns or
    /// throws.
    /// </summary>
    private bool slotWaiting = false;
    /// <summary>
    /// Holds the most recently started monitoring thread. An older thread compares itself with this
    /// field to tell whether a newer thread now owns slotWaiting.
    /// </summary>
    private Thread monitorThread = null;

    /// <summary>
    /// Cryptoki Explorer class constructor.
    /// </summary>
    public MainForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Runs once when the form loads. It reads the settings file from the config directory; if
    /// opening it raises an IOException, it warns the user, shows PropertyViewForm and writes
    /// Settings out on OK. It then builds the Cryptoki object from the stored path and calls
    /// InitializeCryptoki. Any exception ends up in the status bar, so the form still opens when
    /// the library cannot load.
    /// </summary>
    private void Form1_Load(object sender, EventArgs e)
    {
        try
        {
            Settings = new NProperties();
            FileStream file;
            try
            {
                // FileMode.Open throws FileNotFoundException, which is an IOException, when the
                // file is missing. That sends control to the prompt below.
                file = new FileStream(ApplicationPaths.ConfigDirectory + StringTable.Get(2070876082), FileMode.Open);
                Settings.Load(file);
                file.Close();
            }
            catch (IOException) // If the file does not exist prompt for libary and save file.
            {
                MessageBox.Show(StringTable.Get(2070876036), StringTable.Get(2070876135), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                PropertyViewForm setLib = new PropertyViewForm();
                // The settings file is created only on OK. On cancel nothing is written to disk,
                // and loading continues with whatever Settings holds.
                if (setLib.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // FileMode.Create creates the file or truncates an existing one, so a
                        // later run finds it and skips this prompt.
                        FileStream file2 = new FileStream(ApplicationPaths.ConfigDirectory + StringTable.Get(2070876082), FileMode.Create);
                        Settings.Store(file2, StringTable.Get(2070876152));
                        file2.Close();
                    }
                    catch (IOException ex)
                    {
                        // A failure to save shows only in the status bar. Loading still continues
                        // with the settings held in memory.
                        lblStatus.Text = ex.Message;
                        lblStatus.Image = ImageResources.ErrorImage();
                    }
                }
            }

            // Get the library and setup the Cryptoki obj
            string path = Settings.GetProperty(StringTable.Get(2070874335), string.Empty);
            // One substring of the stored path is replaced before the library object is built.
            // refresh_Click builds its Cryptoki from the setting without this replacement.
            path = path.Replace(StringTable.Get(2070874412), StringTable.Get(2070874420));
            // If the constructor throws, cryptoki stays null and InitializeCryptoki returns at
            // once when called later.
            cryptoki = new Cryptoki(path);
            InitializeCryptoki();

            // Enable the high level objects. We may not have some setup yet.
            slotInfoButton.Enabled = true;
            // None keeps SetTokenSelectStatus and loginItem_Click from rebuilding any list until a
            // list button is pressed.
            viewMode = ViewMode.None;
        }
        catch (CryptokiException ex)
        {
            // CryptokiException is handled first, so its ErrorString is shown instead of the
            // generic Message. ExceptionManager then writes the same text and icon again.
            lblStatus.Text = ex.ErrorString;
            lblStatus.Image = ImageResources.ErrorImage();
            ExceptionManager(ex);
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Image = ImageResources.ErrorImage();
            ExceptionManager(ex);
        }
    }

    /// <summary>
    /// Get the current slot selected from the drop down.
    /// </summary>
    /// <returns>Selected slot as integer.</returns>
    private int GetSelectedSlot()
    {
        // Wrapped in SelectedIndexGetter so that MonitorSlots can read the index on the UI thread.
        return slotComboBox.SelectedIndex;
    }

    /// <summary>
    /// Set the selected slot from the drop down.
    /// </summary>
    /// <param name="text">Text to select from list.</param>
    private void SetSlotSelection(string text)
    {
        // Sets SelectedText, which replaces the selected part of the editable text rather than
        // choosing an item from the list.
        slotComboBox.SelectedText = text;
    }

    /// <summary>
    /// Set the token select status.
    /// </summary>
    /// <param name="flag">Flag state.</param>
    private void SetTokenSelectStatus(bool flag)
    {
        // Called with whether a token is present. The four list buttons, the login button and the
        // PIN box follow the flag. The three object buttons are always disabled until a list view
        // enables them again, and slot info stays available.
        listMechanismsButton.Enabled = flag;
        listCertificatesButton.Enabled = flag;
        listKeysButton.Enabled = flag;
        listDataButton.Enabled = flag;
        saveObjectButton.Enabled = false;
        exportObjectButton.Enabled = false;
        deleteObjectButton.Enabled = false;
        slotInfoButton.Enabled = true;
        // The login caption is reset along with an empty PIN, which matches the state
        // loginItem_Click leaves after a logout, even if the slot's session is still logged in.
        // slotComboBox_Changed restores the logout caption afterwards in that case.
        loginButton.Text = StringTable.Get(2070876116);
        loginButton.Enabled = flag;
        pinText.Text = string.Empty; // Forces login to enable.
        pinText.Enabled = flag;

        // If we are a valid slot, refetch the table.
        if (flag)
        {
            // Rebuilds the list the user was looking at, so it matches the newly selected or
            // inserted token. With viewMode None no list is rebuilt and the table keeps its rows.
            switch (viewMode)
            {
                case ViewMode.Certificates:
                    listCertsItem_Click(null, null);
                    break;
                case ViewMode.Data:
                    listDataItem_Click(null, null);
                    break;
                case ViewMode.Keys:
                    listKeysItem_Click(null, null);
                    break;
                case ViewMode.Mechanisms:
                    listMechsItem_Click(null, null);
                    break;
                case ViewMode.Slots:
                    listInfoItem_Click(null, null);
                    break;
            }
            lblStatus.Text = StringTable.Get(2070875168);
            lblStatus.Image = ImageResources.OkImage();
            stickPicture.Image = ImageResources.OkImage();
        }
        else
        {
            // Without a token the table is cleared, so no objects from a previous token stay
            // visible, and both pictures show the notify image.
            lblStatus.Text = StringTable.Get(2070875191);
            lblStatus.Image = ImageResources.NotifyImage();
            stickPicture.Image = ImageResources.NotifyImage();
            pinPicture.Image = ImageResources.NotifyImage();
            viewTable.Items.Clear();
        }
    }

    /// <summary>
    /// Dispose the main form of the application..
    /// </summary>
    private void DisposeMainForm()
    {
        // The flag is cleared first, so that when Finalize makes the monitoring thread's wait end,
        // the thread leaves its loop and its catch does not re-initialise.
        slotWaiting = false;
        // Close the Cryptoki library.
        if (cryptoki != null)
        {
            try
            {
                // Errors from Finalize are ignored so that shutdown continues.
                cryptoki.Finalize(IntPtr.Zero);
            }
            catch (Exception) { }
        }

        // Gives the monitoring thread two seconds to notice the cleared flag and end on its own
        // before Abort is used.
        Thread.Sleep(2000);
        if (monitorThread != null)
        {
            monitorThread.Abort();
        }

        // Close form and application.
        this.Dispose();
        // Ends the message loop for the whole application after the form is disposed.
        Application.Exit();
    }

    /*
     * Sets the UI cursor to the given type. Will manage applicaiton Enabled flags.
     */
    private void SetCursor(Cursor c)
    {
        // The form is enabled only while the default cursor is shown. Passing the wait cursor
        // therefore also blocks input until the default cursor is set again.
        this.Cursor = c;
        this.Enabled = c.Equals(Cursors.Default);
    }

    /// <summary>
    /// Initialize the cryptoki library and fill the slot list.
    /// </summary>
    private void InitializeCryptoki()
    {
        // This re-enables the form that reinitializeButton_Click disabled before calling in here,
        // whether or not the library starts.
        this.Enabled = true;
        // Nothing happens without a library object, which is the case when its construction in
        // Form1_Load threw.
        if (cryptoki == null)
        {
            return;
        }

        // A non-zero return leaves the combo box, slotList and sessionList as they were, and
        // starts no monitoring thread.
        int ret = cryptoki.Initialize();
        if (ret != CKR_OK)
        {
            lblStatus.Text = CryptokiException.GetErrorString(ret);
            lblStatus.Image = ImageResources.ErrorImage();
            return;
        }

        // Get the slot list.
        slotComboBox.Items.Clear();
        // Items.Clear drops the selection to -1 first, so the later SelectedIndex = 0 counts as a
        // change and raises slotComboBox_Changed.
        slotComboBox.Text = string.Empty;
        // slotList, sessionList and the combo items are filled from the same loop, which keeps
        // index i pointing at the same slot in all three.
        slotList = cryptoki.Slots;
        if (slotList.Count > 0)
        {
            // A fresh list with one null entry per slot replaces any sessions held from before the
            // last Finalize.
            sessionList = new List<Session>();
            foreach (Slot s in slotList)
            {
                slotComboBox.Items.Add(s.Info.Description);
                sessionList.Add(null);
            }
            // This raises slotComboBox_Changed, which sets the login controls for slot 0.
            // SetTokenSelectStatus then runs again explicitly.
            slotComboBox.SelectedIndex = 0;
            SetTokenSelectStatus(slotList[0].IsTokenPresent);
            refreshButton.Enabled = true;

            // A new thread is started after each successful initialisation and sets slotWaiting
            // itself. monitorThread is replaced, so an older thread that is still running can see
            // that it no longer owns the flag.
            monitorThread = new Thread(MonitorSlots);
            monitorThread.Name = StringTable.Get(2070875150);
            monitorThread.Start();
        }
        else
        {
            // With no slots, SetTokenSelectStatus(false) disables the token controls. slotList is
            // then the empty list, so GetCurrentSession returns null.
            SetTokenSelectStatus(false);
            lblStatus.Text = StringTable.Get(2070875233);
            lblStatus.Image = ImageResources.ErrorImage();
            stickPicture.Image = ImageResources.ErrorImage();

            // Clear the combo box and set to default.
            slotComboBox.Items.Clear();
            slotComboBox.SelectedIndex = -1;
            slotComboBox.Text = string.Empty;
            // The library is finalised again straight away, because no monitoring thread will use
            // it.
            cryptoki.Finalize(IntPtr.Zero);
        }
    }

    /// <summary>
    /// Async task for monitoring the slot list and processing changes.
    /// </summary>
    private void MonitorSlots()
    {
        // Runs on its own thread. Each slot event is compared with the slot selected in the combo
        // box, which is read on the UI thread through Invoke, and events on other slots are
        // ignored. A token insert rebuilds the token controls. A removal closes that slot's
        // session, finalises the library and re-initialises it on the UI thread, which starts a
        // replacement thread before this one returns.
        slotWaiting = true;
        try
        {
            while (slotWaiting)
            {
                // Returns the slot the event happened on. When another thread finalises the
                // library, the resulting CryptokiException is handled by the catch below.
                Slot slot = cryptoki.WaitForSlotEvent(0);
                // Invoke blocks until the UI thread has read the index, and returns it boxed, so
                // the cast unboxes an int.
                int index = (int) this.Invoke(new SelectedIndexGetter(GetSelectedSlot));

                if (slot.SlotID == slotList[index].SlotID)
                {
                    // Set to None before SetTokenSelectStatus so that this event rebuilds no list,
                    // and the user picks the view again.
                    viewMode = ViewMode.None;
                    if (slot.IsTokenPresent)
                    {
                        this.Invoke(new ControlsEnabledSetter(SetTokenSelectStatus), new object[] { true });
                    }
                    else
                    {
                        this.Invoke(new ControlsEnabledSetter(SetTokenSelectStatus), new object[] { false });

                        // Close the session
                        Session session = sessionList[index];
                        if (session != null)
                        {
                            session.Close();
                        }
                        // The entry is cleared so that GetCurrentSession opens a new session when
                        // a token comes back in this slot.
                        sessionList[index] = null;
                        // The library is finalised and then re-initialised on the UI thread to
                        // read a fresh slot list. That call to InitializeCryptoki starts another
                        // monitoring thread, so this one returns instead of looping.
                        cryptoki.Finalize(IntPtr.Zero);
                        this.Invoke(new SlotRefresher(InitializeCryptoki));
                        return;
                    }
                }
            }
        }
        catch (CryptokiException)
        {
            try
            {
                // When slotWaiting is false, the exception came from a deliberate shutdown
                // (refresh, close or exit finalised the library). In that case no
                // re-initialisation is done. Nor is it when a refresh has already started a new
                // monitoring thread, which then owns slotWaiting.
                if (slotWaiting && monitorThread == Thread.CurrentThread)
                {
                    this.Invoke(new ControlsEnabledSetter(SetTokenSelectStatus), new object[] { false });

                    cryptoki.Finalize(IntPtr.Zero);
                    this.Invoke(new SlotRefresher(InitializeCryptoki));
                }
            }
            catch (Exception) { }
            // This is cleared so that nothing treats this thread as still monitoring after it ends,
            // unless a newer monitoring thread has taken the flag over.
            if (monitorThread == Thread.CurrentThread) slotWaiting = false;
        }
        catch (Exception)
        {
            // Exceptions of other types take the same recovery path as library errors, and
            // failures during the recovery itself are swallowed by the inner catch.
            try
            {
                if (slotWaiting && monitorThread == Thread.CurrentThread)
                {
                    this.Invoke(new ControlsEnabledSetter(SetTokenSelectStatus), new object[] { false });

                    cryptoki.Finalize(IntPtr.Zero);
                    this.Invoke(new SlotRefresher(InitializeCryptoki));
                }
            }
            catch (Exception) { }
            if (monitorThread == Thread.CurrentThread) slotWaiting = false;
        }
    }

    /// <summary>
    /// Exception manager.
    /// </summary>
    /// <param name="error">Error number.</param>
    private void ExceptionManager(int error)
    {
        // Turns a Cryptoki return code into its error string for the status bar. It is used where
        // a call reports failure through a return value instead of an exception.
        lblStatus.Text = CryptokiException.GetErrorString(error);
        lblStatus.Image = ImageResources.ErrorImage();
    }

    /// <summary>
    /// Exception manager.
    /// </summary>
    /// <param name="ex">Exception.</param>
    private void ExceptionManager(CryptokiException ex)
    {
        // The overload for CryptokiException, which shows its ErrorString rather than Message.
        // Overload resolution picks it whenever the argument's static type is CryptokiException.
        lblStatus.Text = ex.ErrorString;
        lblStatus.Image = ImageResources.ErrorImage();
    }

    /// <summary>
    /// Exception manager.
    /// </summary>
    /// <param name="ex">Exception.</param>
    private void ExceptionManager(Exception ex)
    {
        // The fallback overload for any other exception type, which shows Message.
        lblStatus.Text = ex.Message;
        lblStatus.Image = ImageResources.ErrorImage();
    }

    /// <summary>
    /// Display error.
    /// </summary>
    /// <param name="error">Error string to display.</param>
    private void DisplayError(string error)
    {
        // Shows a modal box owned by the form with a stop icon. It is used for failures the user
        // must acknowledge, alongside or instead of the status bar.
        MessageBox.Show(this, error, StringTable.Get(2070874891), MessageBoxButtons.OK, MessageBoxIcon.Stop);
    }

    /// <summary>
    /// Display info
    /// </summary>
    /// <param name="info">Info string to display.</param>
    private void DisplayInfo(string info)
    {
        // Shows a modal information box owned by the form, used to confirm completed actions.
        MessageBox.Show(this, info, StringTable.Get(2070875256), MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /******************************************************
    **********************CORE ACTIONS*********************
    *******************************************************/

    /// <summary>
    /// List Info Item Click execute.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void listInfoItem_Click(object sender, EventArgs e)
    {
        // Builds a two-column name and value list. The rows are the library path from Settings,
        // the library info, the selected slot and, when a token is present, the token's label,
        // model and manufacturer. Import, export and delete are disabled afterwards, since none of
        // them applies to this view.
        viewMode = ViewMode.Slots;
        viewTable.Items.Clear();
        viewTable.Columns.Clear();
        viewTable.Columns.Add(StringTable.Get(2070875206));
        viewTable.Columns.Add(StringTable.Get(2070875222));
        viewTable.View = View.Details;

        CryptokiInfo info;
        try
        {
            // If reading Info throws, the library is initialised again and Info is read once more.
            // A second failure is not caught in this method.
            info = cryptoki.Info;
        }
        catch (CryptokiException)
        {
            cryptoki.Initialize();
            info = cryptoki.Info;
        }
        try
        {
            // The first row shows the stored library path, or a fallback text from the string
            // table when the setting is absent. Image index 1 marks the library rows.
            viewTable.Items.Add(new ListViewItem(new string[] { StringTable.Get(2070875298),
                Settings.GetProperty(StringTable.Get(2070874335), StringTable.Get(2070875319))}, 1));
            viewTable.Items.Add(new ListViewItem(new string[] { StringTable.Get(2070875272), info.LibDescription }, 1));
            viewTable.Items.Add(new ListViewItem(new string[] { StringTable.Get(2070875293), info.LibVersion }, 1));
            viewTable.Items.Add(new ListViewItem(new string[] { StringTable.Get(2070875379), info.ManufacturerID }, 1));
            viewTable.Items.Add(new ListViewItem(new string[] { StringTable.Get(2070875340), info.Version }, 1));

            if (slotList != null && slotList.Count > 0)
            {
                // The combo index selects the slot. The Count check above means this index is only
                // read when slots exist.
                Slot s = slotList[slotComboBox.SelectedIndex];
                // Add the slot info.
                ListViewItem slotItem = viewTable.Items.Add(new ListViewItem(new string[] { StringTable.Get(2070875426), s.Info.Description }, 0));
                // The Slot in Tag is what PopupView and popupMenu_Opening test for, so only this
                // row opens a properties dialog in this view.
                slotItem.Tag = s;

                if (s.IsTokenPresent)
                {
                    // Add the token info.
                    Token t = s.Token;
                    viewTable.Items.Add(new ListViewItem(new string[] { StringTable.Get(2070875441), t.Info.Label }, 6));
                    viewTable.Items.Add(new ListViewItem(new string[] { StringTable.Get(2070875395), t.Info.Model }, 6));
                    viewTable.Items.Add(new ListViewItem(new string[] { StringTable.Get(2070875413), t.Info.ManufacturerID }, 6));
                }
            }

            lblStatus.Text = StringTable.Get(2070875500);
            lblStatus.Image = ImageResources.OkImage();
        }
        catch (CryptokiException ex)
        {
            lblStatus.Text = ex.ErrorString;
            lblStatus.Image = ImageResources.ErrorImage();
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Image = ImageResources.ErrorImage();
        }
        // Columns are sized after the rows are added, so each width follows the longest text in
        // its column.
        viewTable.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

        // Disable buttons
        exportObjectButton.Enabled = false;
        saveObjectButton.Enabled = false;
        deleteObjectButton.Enabled = false;
    }

    /// <summary>
    /// List Mechanisms Click execution.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void listMechsItem_Click(object sender, EventArgs e)
    {
        // Lists the mechanism names of the token in the selected slot, with image 5. A slot
        // without a token gives an empty list that is still reported as done. A null name is shown
        // as an empty cell.
        viewMode = ViewMode.Mechanisms;
        viewTable.Items.Clear();
        viewTable.Columns.Clear();
        viewTable.Columns.Add(StringTable.Get(2070875514));
        viewTable.View = View.Details;

        try
        {
            // slotList is null before any successful initialisation. This access then throws, and
            // the general catch below reports the exception.
            if (slotList.Count > 0)
            {
                Slot s = slotList[slotComboBox.SelectedIndex];
                if (s.IsTokenPresent)
                {
                    Token t = s.Token;
                    MechanismList mechList = t.MechanismList;
                    foreach (MechanismInfo m in mechList)
                        viewTable.Items.Add(new ListViewItem(new string[]{ m.MechanismName ?? string.Empty }, 5));
                }
            }

            lblStatus.Text = StringTable.Get(2070875500);
            lblStatus.Image = ImageResources.OkImage();
        }
        catch (CryptokiException ex)
        {
            lblStatus.Text = ex.ErrorString;
            lblStatus.Image = ImageResources.ErrorImage();
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Image = ImageResources.ErrorImage();
        }
        viewTable.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

        // Disable buttons
        exportObjectButton.Enabled = false;
        saveObjectButton.Enabled = false;
        deleteObjectButton.Enabled = false;
    }

    /// <summary>
    /// List keys button executed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void listKeysItem_Click(object sender, EventArgs e)
    {
        // Lists the public, private and secret keys of the current session, with one Find per
        // class. Each row stores its Key in Tag for viewing and deletion. Private keys get image
        // 7, and the other two classes get image 3. Objects marked private are normally visible
        // only after a user login, which is why loginItem_Click rebuilds this list.
        viewMode = ViewMode.Keys;
        viewTable.Items.Clear();
        viewTable.Columns.Clear();
        viewTable.Columns.Add(StringTable.Get(2070874233));
        viewTable.Columns.Add(StringTable.Get(2070875466));
        viewTable.Columns.Add(StringTable.Get(2070875478));
        viewTable.View = View.Details;

        try
        {
            Session s = GetCurrentSession();
            // A null session means there are no slots or no token. The table is left empty with
            // its columns set, and this return skips the button updates at the end.
            if (s == null)
            {
                lblStatus.Text = StringTable.Get(2070875555);
                lblStatus.Image = ImageResources.ErrorImage();
                return;
            }

            // Create public key template and find objects
            CryptokiCollection template = new CryptokiCollection();
            template.Add(new ObjectAttribute(CKA_CLASS, CKO_PUBLIC_KEY));
            // 100 is passed to Find as the most objects to return for this class. A token with
            // more objects of one class shows only the first 100 found.
            CryptokiCollection keys = s.Objects.Find(template, 100);
            foreach (CryptokiObject o in keys)
            {
                // The cast relies on Find returning Key objects for key classes. Any other type
                // throws InvalidCastException, which the general catch reports.
                Key key = (Key)o;
                ListViewItem item = viewTable.Items.Add(new ListViewItem(new string[]{
                    key.Label, key.ClassName, key.KeyTypeName }, 3));
                item.Tag = key;
            }

            // Create private key template and find objects
            template = new CryptokiCollection();
            template.Add(new ObjectAttribute(CKA_CLASS, CKO_PRIVATE_KEY));
            keys = s.Objects.Find(template, 100);
            foreach (CryptokiObject o in keys)
            {
                Key key = (Key)o;
                ListViewItem item = viewTable.Items.Add(new ListViewItem(new string[]{
                    key.Label, key.ClassName, key.KeyTypeName }, 7));
                item.Tag = key;
            }

            // Create secret key template and find objects
            template = new CryptokiCollection();
            template.Add(new ObjectAttribute(CKA_CLASS, CKO_SECRET_KEY));
            keys = s.Objects.Find(template, 100);
            foreach (CryptokiObject o in keys)
            {
                Key key = (Key)o;
                ListViewItem item = viewTable.Items.Add(new ListViewItem(new string[]{
                    key.Label, key.ClassName, key.KeyTypeName }, 3));
                item.Tag = key;
            }

            lblStatus.Text = StringTable.Get(2070875500);
            lblStatus.Image = ImageResources.OkImage();
        }
        catch (CryptokiException ex)
        {
            lblStatus.Text = ex.ErrorString;
            lblStatus.Image = ImageResources.ErrorImage();
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Image = ImageResources.ErrorImage();
        }
        viewTable.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

        // Set buttons
        exportObjectButton.Enabled = false;
        // Import stays enabled even when the list is empty, because importing is how keys get
        // added. Export is off for keys, and delete needs at least one row.
        saveObjectButton.Enabled = true;
        deleteObjectButton.Enabled = viewTable.Items.Count > 0;
    }

    /// <summary>
    /// Login button executed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void loginItem_Click(object sender, EventArgs e)
    {
        // Toggles the session between logged in and logged out using the PIN box, then rebuilds
        // the current list, because what Find returns can change with login. An empty PIN skips
        // the login without a message, but the list is still rebuilt and the status is set to
        // done.
        try
        {
            Slot s = slotList[slotComboBox.SelectedIndex];
            Session session = GetCurrentSession();
            if (session == null)
            {
                lblStatus.Text = StringTable.Get(2070875555);
                lblStatus.Image = ImageResources.ErrorImage();
                return;
            }

            int retError;
            if (session.IsLoggedIn) // Logout
            {
                // After a successful logout the caption goes back to the login text, the PIN box
                // is enabled and the PIN picture shows the error image. The PIN text itself is
                // left in the box.
                retError = session.Logout();
                if (retError != CKR_OK)
                {
                    ExceptionManager(retError);
                    return;
                }
                else
                {
                    loginButton.Text = StringTable.Get(2070876116);
                    pinText.Enabled = true;
                    pinPicture.Image = ImageResources.ErrorImage();
                }
            }
            else // Login
            {
                if (pinText.Text.Length > 0)
                {
                    // Login here uses only the normal user. A failure is shown in the status bar
                    // and in a modal message, and the view is not rebuilt.
                    retError = session.Login(CKU_USER, pinText.Text);
                    if (retError != CKR_OK)
                    {
                        ExceptionManager(retError);
                        DisplayError(CryptokiException.GetErrorString(retError));
                        return;
                    }
                    else
                    {
                        // On success the button shows the logout caption, and the PIN box is
                        // locked while the user stays logged in.
                        loginButton.Text = StringTable.Get(2070875574);
                        pinText.Enabled = false;
                        pinPicture.Image = ImageResources.OkImage();
                    }
                }
            }

            // Update the view
            switch (viewMode)
            {
                case ViewMode.Certificates:
                    listCertsItem_Click(null, null);
                    break;
                case ViewMode.Data:
                    listDataItem_Click(null, null);
                    break;
                case ViewMode.Keys:
                    listKeysItem_Click(null, null);
                    break;
                case ViewMode.Mechanisms:
                    listMechsItem_Click(null, null);
                    break;
                case ViewMode.Slots:
                    listInfoItem_Click(null, null);
                    break;
            }

            lblStatus.Text = StringTable.Get(2070875500);
            lblStatus.Image = ImageResources.OkImage();
        }
        catch (CryptokiException ex)
        {
            lblStatus.Text = ex.ErrorString;
            lblStatus.Image = ImageResources.ErrorImage();
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Image = ImageResources.ErrorImage();
        }
    }

    /// <summary>
    /// Get the session on the selected slot, opening it if needed.
    /// </summary>
    /// <returns>Session if present.</returns>
    public Session GetCurrentSession()
    {
        // Returns the session for the combo selection. It opens a read-write serial session the
        // first time a token is seen and caches it in sessionList. If the token has gone, any
        // cached session is closed and null is returned, so callers treat null as having no usable
        // token. It also returns null with no slots or before initialisation. The combo index must
        // be valid for the list accesses below.
        if (slotList == null)
            return null;
        else if (slotList.Count > 0)
        {
            Slot s = slotList[slotComboBox.SelectedIndex];
            Session session = sessionList[slotComboBox.SelectedIndex];
            if (!s.IsTokenPresent)
            {
                if (session != null)
                {
                    session.Close();
                    sessionList[slotComboBox.SelectedIndex] = null;
                }
                return null;
            }
            else if (session == null)
            {
                // Opening can throw a CryptokiException, which passes to the caller.
                session = s.Token.OpenSession(CKF_RW_SESSION | CKF_SERIAL_SESSION);
                sessionList[slotComboBox.SelectedIndex] = session;
            }
            return session;
        }
        return null;
    }

    /// <summary>
    /// List Data button executed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void listDataItem_Click(object sender, EventArgs e)
    {
        // Lists data objects with label and application columns and image 4, and each row keeps
        // its Data object in Tag. Export and delete need at least one row, and import stays
        // enabled.
        viewMode = ViewMode.Data;
        viewTable.Items.Clear();
        viewTable.Columns.Clear();
        viewTable.Columns.Add(StringTable.Get(2070874233));
        viewTable.Columns.Add(StringTable.Get(2070875801));
        viewTable.View = View.Details;

        try
        {
            Session s = GetCurrentSession();
            if (s == null)
            {
                lblStatus.Text = StringTable.Get(2070875555);
                lblStatus.Image = ImageResources.ErrorImage();
                return;
            }

            // Create template and find objects
            CryptokiCollection template = new CryptokiCollection();
            template.Add(new ObjectAttribute(CKA_CLASS, CKO_DATA));
            CryptokiCollection data = s.Objects.Find(template, 100);
            foreach (CryptokiObject o in data)
            {
                Data dataObj = (Data)o;
                ListViewItem item = viewTable.Items.Add(new ListViewItem(new string[]{
                    dataObj.Label, dataObj.Application}, 4));
                item.Tag = dataObj;
            }

            lblStatus.Text = StringTable.Get(2070875500);
            lblStatus.Image = ImageResources.OkImage();
        }
        catch (CryptokiException ex)
        {
            lblStatus.Text = ex.ErrorString;
            lblStatus.Image = ImageResources.ErrorImage();
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Image = ImageResources.ErrorImage();
        }
        viewTable.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

        // Set buttons
        exportObjectButton.Enabled = viewTable.Items.Count > 0;
        saveObjectButton.Enabled = true;
        deleteObjectButton.Enabled = viewTable.Items.Count > 0;
    }

    /// <summary>
    /// List Certificates button executed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void listCertsItem_Click(object sender, EventArgs e)
    {
        // Follows the same pattern as the key list for certificate objects, showing label, class
        // name and certificate type with image 2. Export, view and delete read the Certificate
        // stored in each row's Tag.
        viewMode = ViewMode.Certificates;
        viewTable.Items.Clear();
        viewTable.Columns.Clear();
        viewTable.Columns.Add(StringTable.Get(2070874233));
        viewTable.Columns.Add(StringTable.Get(2070875466));
        viewTable.Columns.Add(StringTable.Get(2070875478));
        viewTable.View = View.Details;

        try
        {
            Session s = GetCurrentSession();
            if (s == null)
            {
                lblStatus.Text = StringTable.Get(2070875555);
                lblStatus.Image = ImageResources.ErrorImage();
                return;
            }

            // Create template and find objects
            CryptokiCollection template = new CryptokiCollection();
            template.Add(new ObjectAttribute(CKA_CLASS, CKO_CERTIFICATE));
            CryptokiCollection certs = s.Objects.Find(template, 100);
            foreach (CryptokiObject o in certs)
            {
                Certificate cert = (Certificate)o;
                ListViewItem item = viewTable.Items.Add(new ListViewItem(new string[]{
                    cert.Label, cert.ClassName, cert.CertificateTypeName }, 2));
                item.Tag = cert;
            }

            lblStatus.Text = StringTable.Get(2070875500);
            lblStatus.Image = ImageResources.OkImage();
        }
        catch (CryptokiException ex)
        {
            lblStatus.Text = ex.ErrorString;
            lblStatus.Image = ImageResources.ErrorImage();
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Image = ImageResources.ErrorImage();
        }
        viewTable.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);

        // Set buttons
        exportObjectButton.Enabled = viewTable.Items.Count > 0;
        saveObjectButton.Enabled = true;
        deleteObjectButton.Enabled = viewTable.Items.Count > 0;
    }

    /// <summary>
    /// Saves the selected object.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void popupSaveMenuItem_Click(object sender, EventArgs e)
    {
        // Exports the selected row. A Data object's value, or a certificate's encoded value, is
        // written unchanged to a file chosen in a save dialog. Keys match neither branch, so
        // nothing is written and the status still reports done.
        if (viewTable.SelectedItems.Count == 0)
        {
            DisplayError(StringTable.Get(2070875525));
            return;
        }

        try
        {
            // Reads back the Tag set by the list methods. A null Tag passes this cast and fails
            // both type tests, so nothing is written.
            CryptokiObject obj = (CryptokiObject)viewTable.SelectedItems[0].Tag;
            if (obj is Data)
            {
                SaveFileDialog dialog = new SaveFileDialog();
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    byte[] value = ((Data)obj).DataValue;
                    // OpenFile opens the chosen file for writing and replaces any existing
                    // content, and the whole byte array is written in one call.
                    Stream fs = dialog.OpenFile();
                    fs.Write(value, 0, value.Length);
                    fs.Close();
                    DisplayInfo(StringTable.Get(2070875623));
                }
                dialog.Dispose();
            }
            else if (obj is Certificate)
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.AddExtension = true;
                // Because AddExtension is set, this default extension is appended when the typed
                // name has none.
                dialog.DefaultExt = StringTable.Get(2070875590);
                dialog.Filter = StringTable.Get(2070875600);
                dialog.Title = StringTable.Get(2070872631);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    byte[] value = ((Certificate)obj).CertificateValue;
                    Stream fs = dialog.OpenFile();
                    fs.Write(value, 0, value.Length);
                    fs.Close();
                    DisplayInfo(StringTable.Get(2070872588));
                }
                dialog.Dispose();
            }

            lblStatus.Text = StringTable.Get(2070875500);
            lblStatus.Image = ImageResources.OkImage();
        }
        catch (CryptokiException ex)
        {
            lblStatus.Text = ex.ErrorString;
            lblStatus.Image = ImageResources.ErrorImage();
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Image = ImageResources.ErrorImage();
        }
    }

    /// <summary>
    /// Delete the selected object if it exists.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void popupDeleteMenuItem_Click(object sender, EventArgs e)
    {
        // Asks for confirmation, destroys the selected object in the current session and rebuilds
        // the list that matches its type. Anything that is neither a certificate nor a data object
        // is treated as a key.
        if (viewTable.SelectedItems.Count == 0)
        {
            DisplayError(StringTable.Get(2070872692));
            return;
        }

        if (MessageBox.Show(StringTable.Get(2070872662), StringTable.Get(2070872766),
            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
        {
            try
            {
                CryptokiObject obj = (CryptokiObject)viewTable.SelectedItems[0].Tag;
                Session s = GetCurrentSession();
                if (s == null)
                {
                    lblStatus.Text = StringTable.Get(2070875555);
                    lblStatus.Image = ImageResources.ErrorImage();
                    return;
                }
                // A failed Destroy only updates the status bar; the list and the success message
                // below are left alone.
                int retError = s.Objects.Destroy(obj);
                if (retError != CKR_OK)
                {
                    ExceptionManager(retError);
                    return;
                }

                // The list is chosen by the object's type, not by viewMode, so the refresh shows
                // the kind of object just removed.
                if (obj is Certificate)
                {
                    listCertsItem_Click(null, null);
                }
                else if (obj is Data)
                {
                    listDataItem_Click(null, null);
                }
                else
                {
                    listKeysItem_Click(null, null);
                }

                DisplayInfo(StringTable.Get(2070872717));
                lblStatus.Text = StringTable.Get(2070872815);
                lblStatus.Image = ImageResources.OkImage();
            }
            catch (CryptokiException ex)
            {
                lblStatus.Text = ex.ErrorString;
                lblStatus.Image = ImageResources.ErrorImage();
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.Message;
                lblStatus.Image = ImageResources.ErrorImage();
            }
        }
    }

    /// <summary>
    /// View the selected item.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void popupViewMenuItem_Click(object sender, EventArgs e)
    {
        // Double-clicking a row also lands here, through the DoubleClick handler set in the
        // designer.
        PopupView();
    }

    /// <summary>
    /// Show the properties of the selected object.
    /// </summary>
    private void PopupView()
    {
        // Opens ObjectPropertiesDialog for the selected row in the key, certificate and data
        // views, and in the slot view only for the row whose Tag is a Slot. With no selection
        // SelectedItems[0] throws, and the general catch reports it in the status bar. In the
        // Mechanisms and None views nothing opens, but the status still reports done.
        try
        {
            ObjectPropertiesDialog dialog;
            switch (viewMode)
            {
                case ViewMode.Keys:
                case ViewMode.Certificates:
                case ViewMode.Data:
                    dialog = new ObjectPropertiesDialog(viewTable.SelectedItems[0].Tag);
                    // ShowDialog is called without an owner, and the dialog is disposed as soon as
                    // it closes.
                    dialog.ShowDialog();
                    dialog.Dispose();
                    break;
                case ViewMode.Slots:
                    if (viewTable.SelectedItems[0].Tag is Slot)
                    {
                        dialog = new ObjectPropertiesDialog(viewTable.SelectedItems[0].Tag);
                        dialog.ShowDialog();
                        dialog.Dispose();
                    }
                    break;
            }

            lblStatus.Text = StringTable.Get(2070875500);
            lblStatus.Image = ImageResources.OkImage();
        }
        catch (CryptokiException ex)
        {
            lblStatus.Text = ex.ErrorString;
            lblStatus.Image = ImageResources.ErrorImage();
            ExceptionManager(ex);
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Image = ImageResources.ErrorImage();
            ExceptionManager(ex);
        }
    }

    /*
     * Helper method. Launch the certificate display dialog by
     * calling CryptUIDlgViewCertificate() from CryptUI.dll.
     */
    private void LaunchCertificateDialog(byte[] certBytes)
    {
        // Parses the encoded certificate and passes its native certificate context to the Windows
        // certificate viewer, modal to this form. The call's return value and the
        // properties-changed flag are not read.
        X509Certificate2 cert = new X509Certificate2(certBytes);

        // Prepare the CRYPTUI structure
        CertificateViewInfo structCertView;
        // default leaves every other field zero or null, so only the fields set below carry
        // values.
        structCertView = default(CertificateViewInfo);
        {
            // The native structure expects its own marshalled size in this first field.
            structCertView.StructSize = Marshal.SizeOf(structCertView);
            // cert.Handle is the native certificate context, and cert stays referenced by this
            // method until the viewer call returns.
            structCertView.CertificateContext = cert.Handle;
            structCertView.Title = StringTable.Get(2070872782);
            // Opens the viewer without its add-to-store option.
            structCertView.Flags = CRYPTUI_DISABLE_ADDTOSTORE;
            structCertView.StartPage = 0;
            // Parenting to this window makes the viewer modal to the form.
            structCertView.ParentWindow = this.Handle;
        }

        // Display the certificate dialog
        bool propertiesChanged = false;
        CryptUIDlgViewCertificate(ref structCertView, ref propertiesChanged);
    }

    private void aboutItem_Click(object sender, EventArgs e)
    {
        // Shown modally with this form as owner and disposed after it closes.
        // aboutContextItem_Click does the same.
        AboutForm aboutDialog = new AboutForm();
        aboutDialog.ShowDialog(this);
        aboutDialog.Dispose();
    }

    /// <summary>
    /// Changes the user PIN of the current session, using the old and new values typed into
    /// EntryForm. The result appears only as a modal message, and the status bar is set to done in
    /// both outcomes. Cancelling the dialog changes nothing.
    /// </summary>
    private void setPINMenuItem_Click(object sender, EventArgs e)
    {
        EntryForm dialog = new EntryForm();
        try
        {
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                Session session = GetCurrentSession();
                if (session == null)
                {
                    lblStatus.Text = StringTable.Get(2070875555);
                    lblStatus.Image = ImageResources.ErrorImage();
                    // This overwrites the status text just set with the device-removed error
                    // string.
                    ExceptionManager(CKR_DEVICE_REMOVED);
                    dialog.Dispose();
                    return;
                }

                // The return code is checked directly. An exception from this call goes to the
                // catches, which also dispose the dialog.
                int retError = session.SetPIN(dialog.currentPinTextBox.Text, dialog.newPinTextBox.Text);
                if (retError != CKR_OK)
                {
                    DisplayError(CryptokiException.GetErrorString(retError));
                }
                else
                {
                    DisplayInfo(StringTable.Get(2070872871));
                }
            }
            dialog.Dispose();

            lblStatus.Text = StringTable.Get(2070875500);
            lblStatus.Image = ImageResources.OkImage();
        }
        catch (CryptokiException ex)
        {
            dialog.Dispose();
            lblStatus.Text = ex.ErrorString;
            lblStatus.Image = ImageResources.ErrorImage();
            ExceptionManager(ex);
        }
        catch (Exception ex)
        {
            dialog.Dispose();
            lblStatus.Text = ex.Message;
            lblStatus.Image = ImageResources.ErrorImage();
            ExceptionManager(ex);
        }
    }

    /// <summary>
    /// Runs when the selection changes, including the SelectedIndex = 0 set by InitializeCryptoki.
    /// It updates the slot picture and login controls for the newly selected slot. A slot without a
    /// token disables login, and no list is rebuilt in that case.
    /// </summary>
    private void slotComboBox_Changed(object sender, EventArgs e)
    {
        try
        {
            if (slotList.Count > 0)
            {
                Slot s = slotList[slotComboBox.SelectedIndex];
                if (s.IsTokenPresent)
                {
                    stickPicture.Image = ImageResources.OkImage();
                    lblStatus.Text = StringTable.Get(2070872836);
                    lblStatus.Image = ImageResources.OkImage();

                    // Setup buttons
                    Session session = sessionList[slotComboBox.SelectedIndex];
                    if (session != null)
                    {
                        // A session that is already logged in disables the PIN entry.
                        // SetTokenSelectStatus below then enables both controls again for any
                        // present token, and the lines after it restore the logout state.
                        loginButton.Enabled = !session.IsLoggedIn;
                        pinText.Enabled = !session.IsLoggedIn;
                    }
                    else
                    {
                        loginButton.Enabled = true;
                        pinText.Enabled = true;

                    }
                    SetTokenSelectStatus(true);
                    if (session != null && session.IsLoggedIn)
                    {
                        loginButton.Text = StringTable.Get(2070875574);
                        pinText.Enabled = false;
                    }
                }
                else
                {
                    // Without a token the login controls are disabled, but the list buttons are
                    // left as they were.
                    stickPicture.Image = ImageResources.NotifyImage();
                    lblStatus.Text = StringTable.Get(2070872942);
                    lblStatus.Image = ImageResources.NotifyImage();

                    // Setup buttons
                    loginButton.Enabled = false;
                    pinText.Enabled = false;
                }
            }
            else
            {
                // With no slots, only the status text changes.
                lblStatus.Text = StringTable.Get(2070872924);
                lblStatus.Image = ImageResources.OkImage();
            }
        }
        catch (CryptokiException ex)
        {
            lblStatus.Text = ex.ErrorString;
            lblStatus.Image = ImageResources.ErrorImage();
            ExceptionManager(ex);
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Image = ImageResources.ErrorImage();
            ExceptionManager(ex);
        }
    }

    /// <summary>
    /// Imports a file into the current token according to viewMode. In the certificate view it
    /// imports a certificate file, with its private key when a password-protected format is chosen.
    /// In the data view a raw file becomes a data object, and in the key view a password-protected
    /// file becomes a key plus its certificate. Each branch gathers attributes from an option
    /// dialog, asks before dropping the private flag when no user is logged in, writes through
    /// Create and rebuilds the list. In other views only the final status update happens.
    /// </summary>
    private void saveButton_Click(object sender, EventArgs e)
    {
        // Without a session nothing is imported and no dialog is shown.
        Session session = GetCurrentSession();
        if (session == null)
        {
            lblStatus.Text = StringTable.Get(2070875555);
            lblStatus.Image = ImageResources.ErrorImage();
            return;
        }

        OpenFileDialog dialog = new OpenFileDialog();
        try
        {
            dialog.AddExtension = true;
            if (viewMode == ViewMode.Certificates)
            {
                dialog.DefaultExt = StringTable.Get(2070875590);
                dialog.Filter = StringTable.Get(2070873012);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Read the file into memory.
                    int retCount = 0;
                    // The file is copied in 2000-byte chunks. The loop runs while a read fills the
                    // buffer, and the last partial chunk is written after it. For a 4500-byte
                    // file, two full chunks are written in the loop, the third read returns 500
                    // and those 500 bytes follow. For exactly 4000 bytes, the third read returns 0
                    // and nothing more is written.
                    byte[] data = new byte[2000];
                    Stream file = dialog.OpenFile();
                    MemoryStream lines = new MemoryStream();
                    while ((retCount = file.Read(data, 0, data.Length)) == data.Length)
                    {
                        lines.Write(data, 0, data.Length);
                    }
                    if (retCount > 0) lines.Write(data, 0, retCount);
                    file.Close();

                    // Depends on file type if the certificate has a password.
                    X509Certificate2 cert;
                    bool encrypted = false;
                    // The text after the last dot picks the parsing route. A name with no dot
                    // yields the whole name, because LastIndexOf returns -1 and Substring then
                    // starts at 0.
                    string extension = dialog.FileName.Substring(dialog.FileName.LastIndexOf('.') + 1);
                    dialog.Dispose();

                    // Files with the two extensions compared here, in lower case, are read as
                    // password-protected containers. Any other extension is parsed as a plain
                    // certificate with no private key.
                    if (extension.ToLower().Equals(StringTable.Get(2070872088)) || extension.ToLower().Equals(StringTable.Get(2070872162)))
                    {
                        encrypted = true;
                        NoteForm pwDialog = new NoteForm();
                        if (pwDialog.ShowDialog() == DialogResult.OK)
                        {
                            // Exportable lets SaveCertificate call ExportParameters(true) on the
                            // private key. Without it, the private parameters could not be read.
                            cert = new X509Certificate2(lines.ToArray(), pwDialog.passwordTextBox.Text, X509KeyStorageFlags.Exportable);
                            pwDialog.Dispose();
                        }
                        else
                        {
                            pwDialog.Dispose();
                            return;
                        }
                    }
                    else
                    {
                        cert = new X509Certificate2(lines.ToArray());
                    }

                    // Get additional export information.
                    OptionsForm aiDialog = new OptionsForm();
                    if (aiDialog.ShowDialog() == DialogResult.Cancel)
                    {
                        aiDialog.Dispose();
                        return;
                    }

                    // Objects flagged private need a logged-in user. Answering Yes clears the flag
                    // and continues with a public object, and No cancels the import.
                    if (!GetCurrentSession().IsLoggedIn && aiDialog.privateCheckBox.Checked)
                    {
                        if (MessageBox.Show(StringTable.Get(2070872172),
                            StringTable.Get(2070872216), MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            aiDialog.privateCheckBox.Checked = false;
                        }
                        else
                        {
                            aiDialog.Dispose();
                            return;
                        }
                    }

                    // Write out the certificate to the session chosen
                    if (encrypted && !SaveCertificate(cert, aiDialog.idTextBox.Text,
                        aiDialog.nameTextBox.Text, aiDialog.privateCheckBox.Checked, aiDialog.modifiableCheckBox.Checked))
                    {
                        aiDialog.Dispose();
                        return;
                    }
                    else if (!SaveCertificate(cert, aiDialog.idTextBox.Text, aiDialog.nameTextBox.Text, aiDialog.modifiableCheckBox.Checked))
                    {
                        aiDialog.Dispose();
                        return;
                    }

                    // At this point the key, when the file was encrypted, and then the certificate
                    // have both been created. For plain files the first condition short-circuits,
                    // so only the certificate-only overload runs.
                    aiDialog.Dispose();
                    DisplayInfo(StringTable.Get(2070872297));
                    // Rebuilds the certificate list so the new object appears.
                    listCertsItem_Click(null, null);
                }
                else
                    dialog.Dispose();
            }
            else if (viewMode == ViewMode.Data)
            {
                // Here the option dialog comes before the file is read, so a cancelled dialog
                // leaves the file unread.
                dialog.DefaultExt = StringTable.Get(2070872264);
                dialog.Filter = StringTable.Get(2070872277);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    ChoiceForm aiDialog = new ChoiceForm();
                    if (aiDialog.ShowDialog() == DialogResult.Cancel)
                    {
                        aiDialog.Dispose();
                        return;
                    }

                    if (!GetCurrentSession().IsLoggedIn && aiDialog.privateCheckBox.Checked)
                    {
                        if (MessageBox.Show(StringTable.Get(2070872172),
                            StringTable.Get(2070872216), MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            aiDialog.privateCheckBox.Checked = false;
                        }
                        else
                        {
                            dialog.Dispose();
                            aiDialog.Dispose();
                            return;
                        }
                    }

                    // Read the file into memory.
                    int retCount = 0;
                    // Uses the same chunked copy as the certificate branch.
                    byte[] data = new byte[2000];
                    Stream file = dialog.OpenFile();
                    MemoryStream lines = new MemoryStream();
                    while ((retCount = file.Read(data, 0, data.Length)) == data.Length)
                    {
                        lines.Write(data, 0, data.Length);
                    }
                    if (retCount > 0) lines.Write(data, 0, retCount);
                    file.Close();
                    aiDialog.Dispose();
                    dialog.Dispose();

                    // Write out the data to the session chosen
                    CryptokiCollection template = new CryptokiCollection();
                    template.Add(new ObjectAttribute(CKA_CLASS, CKO_DATA));
                    template.Add(new ObjectAttribute(CKA_LABEL, aiDialog.nameTextBox.Text));
                    template.Add(new ObjectAttribute(CKA_APPLICATION, aiDialog.applicationTextBox.Text));
                    // CKA_TOKEN true makes the object persistent on the token, rather than a
                    // session object that would vanish when the session closes.
                    template.Add(new ObjectAttribute(CKA_TOKEN, true));
                    template.Add(new ObjectAttribute(CKA_PRIVATE, aiDialog.privateCheckBox.Checked));
                    template.Add(new ObjectAttribute(CKA_MODIFIABLE, aiDialog.modifiableCheckBox.Checked));
                    // The file bytes become CKA_VALUE unchanged.
                    template.Add(new ObjectAttribute(CKA_VALUE, lines.ToArray()));
                    session.Objects.Create(template);
                    DisplayInfo(StringTable.Get(2070872417));
                    listDataItem_Click(null, null);
                }
                else
                    dialog.Dispose();
            }
            else if (viewMode == ViewMode.Keys)
            {
                // Key import uses one of the password-container extensions as its default and
                // always asks for a password, because the key is read from the container.
                dialog.DefaultExt = StringTable.Get(2070872088);
                dialog.Filter = StringTable.Get(2070872384);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Read the file into memory.
                    int retCount = 0;
                    byte[] data = new byte[2000];
                    Stream file = dialog.OpenFile();
                    MemoryStream lines = new MemoryStream();
                    while ((retCount = file.Read(data, 0, data.Length)) == data.Length)
                    {
                        lines.Write(data, 0, data.Length);
                    }
                    if (retCount > 0) lines.Write(data, 0, retCount);
                    file.Close();
                    dialog.Dispose();

                    X509Certificate2 cert;
                    NoteForm pwDialog = new NoteForm();
                    if (pwDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Exportable lets the private RSA parameters be exported into the key
                        // template.
                        cert = new X509Certificate2(lines.ToArray(), pwDialog.passwordTextBox.Text, X509KeyStorageFlags.Exportable);
                    }
                    else
                    {
                        pwDialog.Dispose();
                        return;
                    }
                    pwDialog.Dispose();

                    // Get additional export information.
                    OptionsForm aiDialog = new OptionsForm();
                    if (aiDialog.ShowDialog() == DialogResult.Cancel)
                    {
                        aiDialog.Dispose();
                        return;
                    }

                    if (!GetCurrentSession().IsLoggedIn && aiDialog.privateCheckBox.Checked)
                    {
                        if (MessageBox.Show(StringTable.Get(2070872172),
                            StringTable.Get(2070872216), MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            aiDialog.privateCheckBox.Checked = false;
                        }
                        else
                        {
                            aiDialog.Dispose();
                            return;
                        }
                    }

                    // Write out the key and the certificate to the session chosen
                    if (!SaveCertificate(cert, aiDialog.idTextBox.Text,
                        aiDialog.nameTextBox.Text, aiDialog.privateCheckBox.Checked, aiDialog.modifiableCheckBox.Checked))
                    {
                        // The key is written first, then the certificate. A file without a private
                        // key stops here after the error message, before any object is written.
                        aiDialog.Dispose();
                        return;
                    }
                    else if (!SaveCertificate(cert, aiDialog.idTextBox.Text, aiDialog.nameTextBox.Text, aiDialog.modifiableCheckBox.Checked))
                    {
                        aiDialog.Dispose();
                        return;
                    }

                    aiDialog.Dispose();
                    DisplayInfo(StringTable.Get(2070872297));
                    listKeysItem_Click(null, null);
                }
            }

            lblStatus.Text = StringTable.Get(2070875500);
            lblStatus.Image = ImageResources.OkImage();
        }
        catch (CryptokiException ex)
        {
            lblStatus.Text = ex.ErrorString;
            lblStatus.Image = ImageResources.ErrorImage();
            ExceptionManager(ex);
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Image = ImageResources.ErrorImage();
            ExceptionManager(ex);
        }
    }

    /// <summary>
    /// Creates a persistent X.509 certificate object in the current session. Subject, issuer,
    /// serial and value come from the parsed certificate, and id and label come from the dialog. It
    /// returns true once Create returns, and sets no private flag on the certificate.
    /// </summary>
    private bool SaveCertificate(X509Certificate2 cert, string id, string label, bool isModifiable)
    {
        CryptokiCollection template = new CryptokiCollection();
        template.Add(new ObjectAttribute(CKA_CLASS, CKO_CERTIFICATE));
        template.Add(new ObjectAttribute(CKA_CERTIFICATE_TYPE, CKC_X_509));
        template.Add(new ObjectAttribute(CKA_SUBJECT, cert.SubjectName.RawData));
        template.Add(new ObjectAttribute(CKA_ISSUER, cert.IssuerName.RawData));
        // CKA_SERIAL_NUMBER holds the DER INTEGER: GetSerialNumber gives its content bytes in
        // reverse order.
        byte[] serial = cert.GetSerialNumber();
        Array.Reverse(serial);
        // A tag byte 0x02 and one length byte are prepended. For reversed serial bytes 0x01 0x2A,
        // the stored value is 0x02 0x02 0x01 0x2A. The single length byte is the short DER form,
        // which covers serials of up to 127 bytes.
        template.Add(new ObjectAttribute(CKA_SERIAL_NUMBER, new byte[] { 0x02, (byte)serial.Length }.Concat(serial).ToArray()));
        template.Add(new ObjectAttribute(CKA_ID, id));
        template.Add(new ObjectAttribute(CKA_LABEL, label));
        template.Add(new ObjectAttribute(CKA_TOKEN, true));
        // CKA_VALUE holds the whole DER encoding of the certificate.
        template.Add(new ObjectAttribute(CKA_VALUE, cert.RawData));
        template.Add(new ObjectAttribute(CKA_MODIFIABLE, isModifiable));
        GetCurrentSession().Objects.Create(template);
        return true;
    }

    /// <summary>
    /// Writes the certificate's RSA private key as a persistent private key object. It returns
    /// false, after an error message, only when the certificate has no private key. A key of
    /// another algorithm writes nothing and still returns true, so callers go on to store the
    /// certificate.
    /// </summary>
    private bool SaveCertificate(X509Certificate2 cert, string id, string label, bool isPrivate, bool isModifiable)
    {
        if (!cert.HasPrivateKey)
        {
            DisplayError(StringTable.Get(2070872550));
            return false;
        }
        AsymmetricAlgorithm privKey = cert.PrivateKey;

        // Check for RSA algorithm
        if (privKey is RSA)
        {
            // true asks for the private parameters. Modulus, Exponent and D are stored, while the
            // other private values in rsaParams are not written.
            RSAParameters rsaParams = ((RSA)privKey).ExportParameters(true);
            CryptokiCollection template = new CryptokiCollection();
            template.Add(new ObjectAttribute(CKA_CLASS, CKO_PRIVATE_KEY));
            template.Add(new ObjectAttribute(CKA_KEY_TYPE, CKK_RSA));
            template.Add(new ObjectAttribute(CKA_SUBJECT, cert.SubjectName.RawData));
            // The key takes the same ID as the certificate, so the two objects pair up.
            template.Add(new ObjectAttribute(CKA_ID, id));
            template.Add(new ObjectAttribute(CKA_LABEL, label));
            template.Add(new ObjectAttribute(CKA_TOKEN, true));
            template.Add(new ObjectAttribute(CKA_MODULUS, rsaParams.Modulus));
            template.Add(new ObjectAttribute(CKA_PUBLIC_EXPONENT, rsaParams.Exponent));
            template.Add(new ObjectAttribute(CKA_PRIVATE_EXPONENT, rsaParams.D));
            // CKA_PRIVATE comes from the option dialog, which the caller has already cleared when
            // no user is logged in.
            template.Add(new ObjectAttribute(CKA_PRIVATE, isPrivate));
            template.Add(new ObjectAttribute(CKA_MODIFIABLE, isModifiable));
            GetCurrentSession().Objects.Create(template);
        }

        return true;
    }

    /// <summary>
    /// Sets a new user PIN through the security officer. Any user login is ended first, then the SO
    /// PIN from ComparisonForm is used for an SO login. InitPIN writes the new user PIN, and the SO
    /// is logged out again. As in setPINMenuItem_Click, results go to modal messages and the status
    /// bar ends on done.
    /// </summary>
    private void resetPINMenuItem_Click(object sender, EventArgs e)
    {
        try
        {
            ComparisonForm dialog = new ComparisonForm();
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                Session session = GetCurrentSession();
                if (session == null)
                {
                    dialog.Dispose();
                    lblStatus.Text = StringTable.Get(2070875555);
                    lblStatus.Image = ImageResources.ErrorImage();
                    DisplayError(CryptokiException.GetErrorString(CKR_DEVICE_REMOVED));
                    return;
                }

                if (session.IsLoggedIn)
                {
                    // PKCS#11 allows only one user type to be logged in per application at a time.
                    // The normal user is therefore logged out first, and the login controls are
                    // reset to the logged-out state.
                    session.Logout();
                    pinText.Enabled = true;
                    pinText.Text = string.Empty;
                    loginButton.Enabled = true;
                    lblStatus.Text = string.Empty;
                    lblStatus.Image = null;
                    pinPicture.Image = ImageResources.ErrorImage();
                }

                // If the SO login fails, the method returns without a logout.
                int retError = session.Login(CKU_SO, dialog.soPinTextBox.Text);
                if (retError != CKR_OK)
                {
                    dialog.Dispose();
                    DisplayError(CryptokiException.GetErrorString(retError));
                    return;
                }

                retError = session.InitPIN(dialog.newPinTextBox.Text);
                if (retError != CKR_OK)
                {
                    DisplayError(CryptokiException.GetErrorString(retError));
                }
                else
                {
                    DisplayInfo(StringTable.Get(2070873635));
                }

                dialog.Dispose();
                // Logout runs whether InitPIN succeeded or not, leaving the session with no login.
                session.Logout();
            }

            lblStatus.Text = StringTable.Get(2070875500);
            lblStatus.Image = ImageResources.OkImage();
        }
        catch (CryptokiException ex)
        {
            lblStatus.Text = ex.ErrorString;
            lblStatus.Image = ImageResources.ErrorImage();
            ExceptionManager(ex);
        }
        catch (Exception ex)
        {
            lblStatus.Text = ex.Message;
            lblStatus.Image = ImageResources.ErrorImage();
            ExceptionManager(ex);
        }
    }

    private void reinitializeButton_Click(object sender, EventArgs e)
    {
        // The form stays disabled until InitializeCryptoki enables it again. As in
        // refresh_Click, the monitoring thread is told to stop and the library is finalised first,
        // so that Initialize does not find it still initialised.
        this.Enabled = false;
        pinText.Enabled = false;
        loginButton.Enabled = false;
        viewTable.Items.Clear();
        slotWaiting = false;
        if (cryptoki != null)
        {
            cryptoki.Finalize(IntPtr.Zero);
        }
        InitializeCryptoki();
        this.Show();
        this.WindowState = FormWindowState.Normal;
    }

    private void aboutContextItem_Click(object sender, EventArgs e)
    {
        AboutForm aboutDialog = new AboutForm();
        aboutDialog.ShowDialog(this);
        aboutDialog.Dispose();
    }

    /// <summary>
    /// The context-menu exit takes the same path as the File menu exit.
    /// </summary>
    private void exitToolStrip_Click(object sender, EventArgs e)
    {
        DisposeMainForm();
    }

    private void setPINContextItem_Click(object sender, EventArgs e)
    {
        // InitializeCryptoki runs before the PIN dialog. If its Initialize returns an error, it
        // only updates the status bar, and the PIN handler still runs with the existing slots and
        // sessions.
        InitializeCryptoki();
        setPINMenuItem_Click(sender, e);
    }

    private void resetPINContextItem_Click(object sender, EventArgs e)
    {
        InitializeCryptoki();
        resetPINMenuItem_Click(sender, e);
    }

    /// <summary>
    /// Stops the monitoring loop and finalises the library when the window closes, so the
    /// monitoring thread's wait ends. Unlike DisposeMainForm, it does not wait for the thread or
    /// abort it.
    /// </summary>
    private void Form1_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Close the Cryptoki library.
        this.slotWaiting = false;
        if (cryptoki != null)
        {
            cryptoki.Finalize(IntPtr.Zero);
        }
    }

    private void refreshButton_MouseEnter(object sender, EventArgs e)
    {
        // The flat refresh button shows a one-pixel border only while the pointer is over it, and
        // MouseLeave sets the border back to zero.
        refreshButton.FlatAppearance.BorderSize = 1;
    }

    private void refreshButton_MouseLeave(object sender, EventArgs e)
    {
        refreshButton.FlatAppearance.BorderSize = 0;
    }

    /// <summary>
    /// Rebuilds everything from the stored library path. It stops the monitor, finalises the
    /// library, clears the table, creates a new Cryptoki object and initialises it, which refills
    /// the slots and starts a new monitoring thread. The wait cursor covers the whole run on the UI
    /// thread.
    /// </summary>
    private void refresh_Click(object sender, EventArgs e)
    {
        // Stops the slot monitoring thread.
        this.Cursor = Cursors.WaitCursor;
        slotWaiting = false;

        // Close the Cryptoki library.
        if (cryptoki != null)
        {
            cryptoki.Finalize(IntPtr.Zero);
        }

        viewTable.Items.Clear();
        // The path is taken straight from the setting, without the substitution Form1_Load
        // applies, and a missing setting gives an empty path.
        cryptoki = new Cryptoki(Settings.GetProperty(StringTable.Get(2070874335), string.Empty));
        InitializeCryptoki();
        this.Cursor = Cursors.Default;
    }

    private void fileToolStrip_Exit_Click(object sender, EventArgs e)
    {
        DisposeMainForm();
    }

    private void pINToolStripMenu_DropDownOpening(object sender, EventArgs e)
    {
        // Both items follow whether a usable session exists. Calling GetCurrentSession can open a
        // session as a side effect.
        setPINToolStripMenu.Enabled = GetCurrentSession() != null;
        resetPINToolStripMenu.Enabled = GetCurrentSession() != null;
    }

    private void ObjectContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // The form's context menu uses the same rule, with the same side effect of opening a
        // session.
        setPINContextToolStripMenu.Enabled = GetCurrentSession() != null;
        resetPINContextToolStripMenu.Enabled = GetCurrentSession() != null;
    }

    private void loadLibraryToolStripButton_Click(object sender, EventArgs e)
    {
        // After PropertyViewForm returns OK, Settings is written to the config file and
        // refresh_Click reloads the library from it. On cancel nothing is saved or reloaded.
        PropertyViewForm dialog = new PropertyViewForm();
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
            FileStream file = new FileStream(ApplicationPaths.ConfigDirectory + StringTable.Get(2070876082), FileMode.Create);
            Settings.Store(file, StringTable.Get(2070876152));
            file.Close();
            refresh_Click(null, null);
        }
        dialog.Dispose();
    }

    private void popupMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // Decides for each view which context items to show, by their position in popupMenu: 0
        // info, 1 save, 2 open, 3 view certificate, 4 delete, matching the order the designer adds
        // them. In the slot view only info is shown, and only for the slot row. Any other row, or
        // no selection, cancels the menu.
        switch (viewMode)
        {
            case ViewMode.Slots:
                popupMenu.Items[0].Visible = false; // info
                popupMenu.Items[1].Visible = false; // save
                popupMenu.Items[3].Visible = false; // view certificate
                popupMenu.Items[4].Visible = false; // delete
                popupMenu.Items[2].Visible = false; // import

                // Check to see if the component is a slot.
                if (viewTable.SelectedItems.Count > 0)
                {
                    if (viewTable.SelectedItems[0].Tag is Slot)
                        popupMenu.Items[0].Visible = true;
                    else
                        e.Cancel = true;
                }
                else
                    e.Cancel = true;
                break;
            case ViewMode.Certificates:
                popupMenu.Items[0].Visible = viewTable.SelectedItems.Count > 0;
                popupMenu.Items[1].Visible = viewTable.SelectedItems.Count > 0;
                // Open runs the same import as the import button, so it stays visible without a
                // selection. The other items need a selected row.
                popupMenu.Items[2].Visible = true;
                popupMenu.Items[3].Visible = viewTable.SelectedItems.Count > 0;
                popupMenu.Items[4].Visible = viewTable.SelectedItems.Count > 0;
                break;
            case ViewMode.Data:
                popupMenu.Items[0].Visible = viewTable.SelectedItems.Count > 0;
                popupMenu.Items[1].Visible = viewTable.SelectedItems.Count > 0;
                popupMenu.Items[2].Visible = true;
                // The certificate viewer is hidden for data and keys, because
                // popupCertificateMenuItem_Click casts the Tag to Certificate.
                popupMenu.Items[3].Visible = false;
                popupMenu.Items[4].Visible = viewTable.SelectedItems.Count > 0;
                break;
            case ViewMode.Keys:
                popupMenu.Items[0].Visible = viewTable.SelectedItems.Count > 0;
                popupMenu.Items[1].Visible = viewTable.SelectedItems.Count > 0;
                popupMenu.Items[2].Visible = true;
                popupMenu.Items[3].Visible = false;
                popupMenu.Items[4].Visible = viewTable.SelectedItems.Count > 0;
                break;
            default:
                // The Mechanisms and None views have no actions, so the menu does not open.
                e.Cancel = true;
                break;
        }
    }

    private void popupInfoMenuItem_Click(object sender, EventArgs e)
    {
        PopupView();
    }

    private void saveToolStripMenu_Click(object sender, EventArgs e)
    {
        // Save in the context menu exports, through the same handler as the export button.
        popupSaveMenuItem_Click(sender, e);
    }

    private void popupCertificateMenuItem_Click(object sender, EventArgs e)
    {
        // popupMenu_Opening shows this item only in the certificate view with a row selected, so
        // the cast to Certificate holds.
        byte[] value = ((Certificate)viewTable.SelectedItems[0].Tag).CertificateValue;
        this.LaunchCertificateDialog(value);
    }

    private void viewTable_MouseClick(object sender, MouseEventArgs e)
    {
    }

    private void popupOpenMenuItem_Click(object sender, EventArgs e)
    {
        // Open in the context menu runs the import handler used by the import button.
        saveButton_Click(sender, e);
    }

    private void deleteToolStripMenu_Click(object sender, EventArgs e)
    {
        // Delete in the context menu shares the delete button's handler, including its
        // confirmation.
        popupDeleteMenuItem_Click(sender, e);
    }
}
