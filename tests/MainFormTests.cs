/*
 * Drives the main window through its named controls, handlers and private fields, and checks what
 * it shows and what lands on the token. Before each test, SetUp gives a new token and an empty
 * dialog script. A test queues scripted answers with Dialogs.Expect, one per modal window, in the
 * order they open, then checks them with Dialogs.AssertAnswered. Dialogs.Seen keeps the captions
 * in the order the windows appeared, across every Expect in the same test. Work done by the
 * monitor thread is awaited with Window.WaitFor instead of being asserted at once.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Cryptware.NCryptoki;
using NUnit.Framework;

namespace Tests
{
    /// <summary>
    /// One test per action of the main window, driven through its own controls and handlers against
    /// the stand-in token.
    /// </summary>
    [TestFixture]
    public class MainFormTests
    {
        // Captions of the program's message boxes (placeholders of hidden strings).
        internal const string ErrorCaption = "2070874891|*";
        internal const string InfoCaption = "2070875256|*";
        internal const string PrivateQuestionCaption = "2070872216|*";
        internal const string DeleteQuestionCaption = "2070872766|*";
        internal const string TokenRemovedStatus = "2070875191|*";
        internal const string TokenPresentStatus = "2070875168|*";
        internal const string LogoutText = "2070875574|*";

        /// <summary>
        /// Each test assigns this; tests that dispose the window themselves set it to null so
        /// TearDown does not dispose it twice.
        /// </summary>
        private Window window;

        [SetUp]
        public void NewToken()
        {
            // A new token and a reset script keep a test from seeing objects, PINs or unanswered
            // dialogs left by the one before.
            TestEnvironment.NewToken();
            Dialogs.Reset();
        }

        [TearDown]
        public void CloseWindow()
        {
            if (window != null)
            {
                window.Dispose();
                window = null;
            }
        }

        private Session Session
        {
            // Can be null, as after the token is taken out.
            get { return window.Form.GetCurrentSession(); }
        }

        private string TempFile(string name)
        {
            return Path.Combine(TestEnvironment.Folder, name);
        }

        /// <summary>
        /// Puts a data object on the token through the window's own session.
        /// </summary>
        private void PutData(string label, bool isPrivate, params ObjectAttribute[] more)
        {
            // Uses the window's session, so the window must be open, and private objects need a
            // login first. The label goes under 0x3 and the private flag under 0x2; "app" under
            // 0x10 is what the data list shows in its second column, and the bytes 1, 2, 3 under
            // 0x11 are what export writes.
            CryptokiCollection template = new CryptokiCollection();
            template.Add(new ObjectAttribute(0x0, 0));
            template.Add(new ObjectAttribute(0x1, true));
            template.Add(new ObjectAttribute(0x2, isPrivate));
            template.Add(new ObjectAttribute(0x3, label));
            template.Add(new ObjectAttribute(0x10, "app"));
            template.Add(new ObjectAttribute(0x11, new byte[] { 1, 2, 3 }));
            // Extra attributes are added after the defaults.
            template.AddRange(more);
            Session.Objects.Create(template);
        }

        [Test]
        public void FirstStartAsksForTheLibraryAndKeepsIt()
        {
            // Without the settings file, the first start opens three windows in turn: one answered
            // with OK, one where the library path is filled in, and the licence notice.
            File.Delete(TestEnvironment.SettingsFile);
            Dialogs.Expect(Dialogs.Press("OK"), Dialogs.Fill("pathTextBox", TestEnvironment.ModulePath), Window.LicenceNotice);
            window = new Window();
            window.Show();
            Dialogs.AssertAnswered();
            Assert.AreEqual(2, window.Get<ComboBox>("slotComboBox").Items.Count);
            window.Dispose();

            Dialogs.Reset();
            // The second start asks only for the licence notice, which shows that the path was
            // kept.
            Dialogs.Expect(Window.LicenceNotice);
            window = new Window();
            window.Show();
            Dialogs.AssertAnswered();
            Assert.AreEqual(2, window.Get<ComboBox>("slotComboBox").Items.Count);
        }

        [Test]
        public void SlotInfoShowsLibrarySlotAndToken()
        {
            window = Window.Open();
            window.Click("slotInfoButton");
            // The window shows the module path, the library text and the token label "Test";
            // values are trimmed before comparing, so surrounding spaces in the shown text do not
            // matter.
            Assert.Contains(TestEnvironment.ModulePath, window.Column(1));
            Assert.Contains("Implementation of PKCS11", window.Column(1).ConvertAll(s => s.Trim()));
            Assert.Contains("Test", window.Column(1).ConvertAll(s => s.Trim()));
            // At least one row must carry the Slot itself, which the properties test later opens.
            Assert.IsTrue(window.Table.Items.Cast<ListViewItem>().Any(i => i.Tag is Slot));
        }

        [Test]
        public void MechanismsAreListedByName()
        {
            window = Window.Open();
            window.Click("listMechanismsButton");
            Assert.Contains("CKM_RSA_PKCS", window.Column(0));
            Assert.Contains("CKM_SHA256", window.Column(0));
        }

        [Test]
        public void KeysAreListedPrivateOnesAfterLogin()
        {
            TestEnvironment.ImportKeyPair("pair");
            window = Window.Open();
            window.Click("listKeysButton");
            // Before login only the public half is listed.
            CollectionAssert.AreEqual(new[] { "CKO_PUBLIC_KEY" }, window.Column(1));
            window.Login(TestEnvironment.UserPin);
            // AreEquivalent is used because the order of the two halves is not fixed, while label
            // and key type are the same for both.
            CollectionAssert.AreEquivalent(new[] { "CKO_PUBLIC_KEY", "CKO_PRIVATE_KEY" }, window.Column(1));
            CollectionAssert.AreEqual(new[] { "pair", "pair" }, window.Column(0));
            CollectionAssert.AreEqual(new[] { "CKK_RSA", "CKK_RSA" }, window.Column(2));
        }

        [Test]
        public void CertificatesAreListed()
        {
            window = Window.Open();
            TestEnvironment.PutCertificate(Session, "cert");
            window.Click("listCertificatesButton");
            CollectionAssert.AreEqual(new[] { "cert" }, window.Column(0));
            CollectionAssert.AreEqual(new[] { "CKO_CERTIFICATE" }, window.Column(1));
            CollectionAssert.AreEqual(new[] { "CKC_X_509" }, window.Column(2));
        }

        [Test]
        public void DataObjectsAreListedPrivateOnesAfterLogin()
        {
            window = Window.Open();
            // Logging in first lets PutData create the private object; the following click logs
            // out again, because the button toggles.
            window.Login(TestEnvironment.UserPin);
            PutData("public", false);
            PutData("private", true);
            window.Click("loginButton");
            window.Click("listDataButton");
            CollectionAssert.AreEqual(new[] { "public" }, window.Column(0));
            CollectionAssert.AreEqual(new[] { "app" }, window.Column(1));
            // The export button is enabled once the data list is shown.
            Assert.IsTrue(window.Get<Button>("exportObjectButton").Enabled);
            window.Login(TestEnvironment.UserPin);
            // Logging in again shows both objects, private first, as AreEqual requires.
            CollectionAssert.AreEqual(new[] { "private", "public" }, window.Column(0));
        }

        [Test]
        public void LoginRefusesAWrongPinAndLogsOut()
        {
            window = Window.Open();
            // The wrong PIN opens one error box, answered with OK, and the status shows the
            // token's code.
            Dialogs.Expect(Dialogs.Press("OK"));
            window.Login("9999");
            Dialogs.AssertAnswered();
            Assert.AreEqual(ErrorCaption, Dialogs.Seen[0]);
            Assert.AreEqual("CKR_PIN_INCORRECT", window.Status);
            Assert.IsFalse(Session.IsLoggedIn);

            // No answer is queued here, so the empty PIN must be refused without opening a dialog.
            window.Login("");
            Assert.IsFalse(Session.IsLoggedIn, "an empty PIN logs nobody in");

            window.Login(TestEnvironment.UserPin);
            Assert.IsTrue(Session.IsLoggedIn);
            // After a login the button shows the logout text and the PIN box is locked.
            Assert.AreEqual(LogoutText, window.Get<Button>("loginButton").Text);
            Assert.IsFalse(window.Get<TextBox>("pinText").Enabled);

            window.Click("loginButton");
            Assert.IsFalse(Session.IsLoggedIn);
            Assert.IsTrue(window.Get<TextBox>("pinText").Enabled);
        }

        [Test]
        public void CertificateImportStoresTheFile()
        {
            window = Window.Open();
            window.Click("listCertificatesButton");
            // The three steps are choosing the file, filling the options, and confirming the
            // result box; that box is the third window, so its caption is Seen[2].
            Dialogs.Expect(Dialogs.ChooseFile(TestEnvironment.CertificateFile),
                Dialogs.Fill("idTextBox", "01", "nameTextBox", "imported", "privateCheckBox", "false", "modifiableCheckBox", "true"),
                Dialogs.Press("OK"));
            window.Click("saveObjectButton");
            Dialogs.AssertAnswered();
            Assert.AreEqual(InfoCaption, Dialogs.Seen[2]);
            CollectionAssert.AreEqual(new[] { "imported" }, window.Column(0));
            CollectionAssert.AreEqual(File.ReadAllBytes(TestEnvironment.CertificateFile), ((Certificate)window.Table.Items[0].Tag).CertificateValue);
            CryptokiCollection issuerAndSerial = new CryptokiCollection();
            issuerAndSerial.Add(new ObjectAttribute(0x81, new X509Certificate2(TestEnvironment.CertificateFile).IssuerName.RawData));
            issuerAndSerial.Add(new ObjectAttribute(0x82, new byte[] { 2, 2, 1, 2 }));
            // The search allows up to 2 hits, so a result of 1 shows that exactly one certificate
            // matches and that the count was not cut off.
            Assert.AreEqual(1, Session.Objects.Find(issuerAndSerial, 2).Count, "issuer and serial number are stored DER-encoded");
        }

        [Test]
        public void KeyImportFromPfxStoresPrivateKeyAndCertificate()
        {
            window = Window.Open();
            // The login comes first so the private key can be stored as private.
            window.Login(TestEnvironment.UserPin);
            window.Click("listKeysButton");
            Dialogs.Expect(Dialogs.ChooseFile(TestEnvironment.PfxFile), Dialogs.Fill("passwordTextBox", TestEnvironment.PfxPassword),
                Dialogs.Fill("idTextBox", "01", "nameTextBox", "pair", "privateCheckBox", "true", "modifiableCheckBox", "true"),
                Dialogs.Press("OK"));
            window.Click("saveObjectButton");
            Dialogs.AssertAnswered();
            CollectionAssert.AreEqual(new[] { "pair" }, window.Column(0));
            CollectionAssert.AreEqual(new[] { "CKO_PRIVATE_KEY" }, window.Column(1));
            window.Click("listCertificatesButton");
            // The certificate from the file is stored under the same label, "pair".
            CollectionAssert.AreEqual(new[] { "pair" }, window.Column(0));
        }

        [Test]
        public void PrivateImportWhileLoggedOutIsStoredPublicOrDropped()
        {
            window = Window.Open();
            window.Click("listKeysButton");
            Action<Form> options = Dialogs.Fill("idTextBox", "01", "nameTextBox", "pair", "privateCheckBox", "true", "modifiableCheckBox", "true");
            // While logged out, the private option brings a fourth window, a question. Answering
            // No stores nothing.
            Dialogs.Expect(Dialogs.ChooseFile(TestEnvironment.PfxFile), Dialogs.Fill("passwordTextBox", TestEnvironment.PfxPassword), options, Dialogs.Press("No"));
            window.Click("saveObjectButton");
            Dialogs.AssertAnswered();
            Assert.AreEqual(PrivateQuestionCaption, Dialogs.Seen[3]);
            Assert.AreEqual(0, window.Table.Items.Count);

            // Answering Yes followed by OK stores the key, which is then listed while logged out.
            Dialogs.Expect(Dialogs.ChooseFile(TestEnvironment.PfxFile), Dialogs.Fill("passwordTextBox", TestEnvironment.PfxPassword), options,
                Dialogs.Press("Yes"), Dialogs.Press("OK"));
            window.Click("saveObjectButton");
            Dialogs.AssertAnswered();
            CollectionAssert.AreEqual(new[] { "CKO_PRIVATE_KEY" }, window.Column(1), "stored public, so seen while logged out");
        }

        [Test]
        public void DataImportStoresTheFile()
        {
            string file = TempFile("data.bin");
            // 4500 bytes from seed 1 give the same content on each run.
            byte[] bytes = new byte[4500];
            new Random(1).NextBytes(bytes);
            File.WriteAllBytes(file, bytes);
            window = Window.Open();
            window.Click("listDataButton");
            Dialogs.Expect(Dialogs.ChooseFile(file),
                Dialogs.Fill("nameTextBox", "label", "applicationTextBox", "application", "privateCheckBox", "false", "modifiableCheckBox", "true"),
                Dialogs.Press("OK"));
            window.Click("saveObjectButton");
            Dialogs.AssertAnswered();
            CollectionAssert.AreEqual(new[] { "label" }, window.Column(0));
            CollectionAssert.AreEqual(new[] { "application" }, window.Column(1));
            CollectionAssert.AreEqual(bytes, ((Data)window.Table.Items[0].Tag).DataValue);
        }

        [Test]
        public void ExportWritesDataAndCertificateValues()
        {
            window = Window.Open();
            PutData("data", false);
            window.Click("listDataButton");
            window.Select(0);
            // A cancelled save window writes nothing; the second click picks a file and confirms.
            Dialogs.Expect(Dialogs.Cancel());
            window.Click("exportObjectButton");
            Dialogs.AssertAnswered();
            string exported = TempFile("data.out");
            Dialogs.Expect(Dialogs.ChooseFile(exported), Dialogs.Press("OK"));
            window.Click("exportObjectButton");
            Dialogs.AssertAnswered();
            // The data value written by PutData is what gets exported.
            CollectionAssert.AreEqual(new byte[] { 1, 2, 3 }, File.ReadAllBytes(exported));

            TestEnvironment.PutCertificate(Session, "cert");
            window.Click("listCertificatesButton");
            window.Select(0);
            // Certificates export the same way, and the output must match the original file byte
            // for byte.
            Dialogs.Expect(Dialogs.Cancel());
            window.Click("exportObjectButton");
            Dialogs.AssertAnswered();
            exported = TempFile("cert.out");
            Dialogs.Expect(Dialogs.ChooseFile(exported), Dialogs.Press("OK"));
            window.Click("exportObjectButton");
            Dialogs.AssertAnswered();
            CollectionAssert.AreEqual(File.ReadAllBytes(TestEnvironment.CertificateFile), File.ReadAllBytes(exported));
        }

        [Test]
        public void DeleteAsksFirst()
        {
            window = Window.Open();
            PutData("data", false);
            window.Click("listDataButton");
            window.Select(0);
            // Answering No keeps the row.
            Dialogs.Expect(Dialogs.Press("No"));
            window.Click("deleteObjectButton");
            Assert.AreEqual(1, window.Table.Items.Count);

            window.Select(0);
            // The earlier No question is Seen[0], so this question is Seen[1]; OK confirms the
            // result.
            Dialogs.Expect(Dialogs.Press("Yes"), Dialogs.Press("OK"));
            window.Click("deleteObjectButton");
            Dialogs.AssertAnswered();
            Assert.AreEqual(DeleteQuestionCaption, Dialogs.Seen[1]);
            Assert.AreEqual(0, window.Table.Items.Count);

            // With 0x172 set to false, the test expects the token to refuse the delete. Only the
            // question is answered, and no result box follows.
            PutData("kept", false, new ObjectAttribute(0x172, false));
            window.Click("listDataButton");
            window.Select(0);
            Dialogs.Expect(Dialogs.Press("Yes"));
            window.Click("deleteObjectButton");
            Dialogs.AssertAnswered();
            Assert.AreEqual("CKR_ACTION_PROHIBITED", window.Status, "a refused delete reports no success");
            Assert.AreEqual(1, window.Table.Items.Count);
        }

        [Test]
        public void PropertiesShowTheObjectOrTheSlot()
        {
            window = Window.Open();
            PutData("data", false);
            window.Click("listDataButton");
            window.Select(0);
            object shown = null;
            // Records the object shown in the property grid and closes the window.
            Action<Form> look = form => { shown = Dialogs.Find<PropertyGrid>(form, c => true).SelectedObject; form.Close(); };
            Dialogs.Expect(look);
            window.Call("popupInfoMenuItem_Click");
            Assert.IsInstanceOf<Data>(shown);

            window.Click("slotInfoButton");
            window.Select(window.Table.Items.Cast<ListViewItem>().First(i => i.Tag is Slot).Index);
            Dialogs.Expect(look);
            window.Call("popupViewMenuItem_Click");
            Assert.IsInstanceOf<Slot>(shown);

            // A row with no object in its tag must open nothing, so Seen stays at the two property
            // windows.
            window.Select(window.Table.Items.Cast<ListViewItem>().First(i => i.Tag == null).Index);
            window.Call("popupViewMenuItem_Click");
            Dialogs.AssertAnswered();
            Assert.AreEqual(2, Dialogs.Seen.Count, "a row without an object opens nothing");
        }

        [Test]
        public void ViewCertificateReachesTheDialog()
        {
            window = Window.Open();
            TestEnvironment.PutCertificate(Session, "cert");
            window.Click("listCertificatesButton");
            window.Select(0);
            // The report is deleted first, so its text can only come from this click.
            File.Delete(TestEnvironment.ReportFile);
            window.Click("viewToolStripMenu");
            StringAssert.Contains("title \"2070872782|*\"", File.ReadAllText(TestEnvironment.ReportFile));
        }

        [Test]
        public void ChangePinTakesTheCurrentOne()
        {
            window = Window.Open();
            // The new PIN is filled in before the current one, and the result box is the second
            // window.
            Dialogs.Expect(Dialogs.Fill("newPinTextBox", "5678", "currentPinTextBox", TestEnvironment.UserPin), Dialogs.Press("OK"));
            window.Click("setPINToolStripMenu");
            Dialogs.AssertAnswered();
            Assert.AreEqual(InfoCaption, Dialogs.Seen[1]);
            // A login with the new PIN returns 0.
            Assert.AreEqual(0, Session.Login(1, "5678"));
        }

        [Test]
        public void ResetPinTakesTheSoPin()
        {
            window = Window.Open();
            // The test logs in first to show that a reset leaves the session logged out.
            window.Login(TestEnvironment.UserPin);
            Dialogs.Expect(Dialogs.Fill("newPinTextBox", "2468", "soPinTextBox", TestEnvironment.SoPin), Dialogs.Press("OK"));
            window.Click("resetPINToolStripMenu");
            Dialogs.AssertAnswered();
            Assert.AreEqual(InfoCaption, Dialogs.Seen[1]);
            Assert.IsFalse(Session.IsLoggedIn);
            Assert.AreEqual(0, Session.Login(1, "2468"));
        }

        [Test]
        public void SetLibraryStoresThePathAndReloads()
        {
            window = Window.Open();
            string link = TempFile("module.so");
            // A copy of the module at a new path shows that the window loads the path it was
            // given.
            File.Copy(TestEnvironment.ModulePath, link);
            string shown = null;
            // Reads the path the dialog shows before replacing it, so the current path can be
            // checked.
            Dialogs.Expect(form => { shown = Dialogs.Find<TextBox>(form, c => c.Name == "pathTextBox").Text; Dialogs.Fill("pathTextBox", link)(form); },
                Window.LicenceNotice);
            window.Click("setLibraryToolStripMenu");
            Dialogs.AssertAnswered();
            Assert.AreEqual(TestEnvironment.ModulePath, shown);
            // The new path is written to the settings and is shown in the slot info after the
            // reload.
            StringAssert.Contains(link, File.ReadAllText(TestEnvironment.SettingsFile));
            window.Click("slotInfoButton");
            Assert.Contains(link, window.Column(1));
            Assert.AreEqual(2, window.Get<ComboBox>("slotComboBox").Items.Count);
        }

        [Test]
        public void RefreshReloadsTheSlots()
        {
            window = Window.Open();
            Thread monitor = window.Get<Thread>("monitorThread");
            Button refresh = window.Get<Button>("refreshButton");
            Assert.AreEqual(FlatStyle.Flat, refresh.FlatStyle);
            // OnMouseEnter and OnMouseLeave are protected, so they are raised through reflection.
            MethodInfo raise = typeof(Control).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic);
            raise.Invoke(refresh, new object[] { EventArgs.Empty });
            Assert.AreEqual(1, refresh.FlatAppearance.BorderSize, "the button shows its border under the mouse");
            typeof(Control).GetMethod("OnMouseLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(refresh, new object[] { EventArgs.Empty });
            Assert.AreEqual(0, refresh.FlatAppearance.BorderSize);

            Dialogs.Expect(Window.LicenceNotice);
            // Refresh reloads the library, which shows the licence notice again, and it starts a
            // new monitor thread; the old one must end.
            window.Click("refreshButton");
            Dialogs.AssertAnswered();
            Assert.AreEqual(2, window.Get<ComboBox>("slotComboBox").Items.Count);
            Assert.AreNotSame(monitor, window.Get<Thread>("monitorThread"));
            Window.WaitFor(() => !monitor.IsAlive);
        }

        [Test]
        public void ChoosingTheOtherSlotUsesItsToken()
        {
            // A second token gives another slot with a token present.
            TestEnvironment.AddToken("Second");
            window = Window.Open();
            SlotList slots = window.Get<SlotList>("slotList");
            ComboBox slotBox = window.Get<ComboBox>("slotComboBox");
            Session first = Session;
            // Picks the first slot that has a token and is not the selected one.
            int other = slots.FindIndex(slot => slot.IsTokenPresent && slot != slots[slotBox.SelectedIndex]);
            PutData("first", false);
            window.Click("listDataButton");
            CollectionAssert.AreEqual(new[] { "first" }, window.Column(0));

            slotBox.SelectedIndex = other;
            // Lets pending window messages run before the table and session are checked.
            Application.DoEvents();
            Assert.AreEqual(0, window.Table.Items.Count, "the other token holds no data");
            Assert.AreNotSame(first, Session);
            // Switching slots uses the session kept for that slot's index in sessionList.
            Assert.AreSame(Session, window.Get<System.Collections.Generic.List<Session>>("sessionList")[other]);
        }

        [Test]
        public void RemovedTokenClosesTheSessionAndComesBack()
        {
            window = Window.Open();
            Assert.IsNotNull(Session);
            Thread monitor = window.Get<Thread>("monitorThread");
            // Writing RemovedFile, and later deleting it, is how this test takes the token out and
            // puts it back.
            File.WriteAllText(TestEnvironment.RemovedFile, "");
            // The slots are read again, and a new monitoring thread waits.
            Window.WaitFor(() => window.Status == TokenRemovedStatus && window.Get<Thread>("monitorThread") != monitor);
            // While the token is out, login is disabled and there is no current session.
            Assert.IsFalse(window.Get<Button>("loginButton").Enabled);
            Assert.IsNull(Session);

            File.Delete(TestEnvironment.RemovedFile);
            // The status changes on the monitor thread, so the test waits for it.
            Window.WaitFor(() => window.Status == TokenPresentStatus);
            Assert.IsTrue(window.Get<Button>("loginButton").Enabled);
            Assert.IsNotNull(Session);
        }

        [Test]
        public void ContextMenuIsTheWindowsOwn()
        {
            window = Window.Open();
            ContextMenuStrip menu = window.Get<ContextMenuStrip>("ObjectContextMenu");
            Assert.AreSame(menu, window.Form.ContextMenuStrip);

            // The About box is answered with OK, and both PIN windows are cancelled; Seen lists
            // their captions in order.
            Dialogs.Expect(Dialogs.Press("OK"), Dialogs.Cancel(), Dialogs.Cancel());
            window.Click("aboutContextToolStripMenu");
            window.Click("setPINContextToolStripMenu");
            window.Click("resetPINContextToolStripMenu");
            Dialogs.AssertAnswered();
            CollectionAssert.AreEqual(new[] { "About", "Set PIN", "Reset PIN" }, Dialogs.Seen);

            Thread monitor = window.Get<Thread>("monitorThread");
            window.Click("reinitializeToolStripMenu");
            // A successful reinitialize leaves the window enabled and starts a new monitor thread,
            // which must be alive once the old one has ended.
            Assert.IsTrue(window.Form.Enabled);
            Assert.AreEqual(2, window.Get<ComboBox>("slotComboBox").Items.Count);
            Assert.AreNotSame(monitor, window.Get<Thread>("monitorThread"), "the slots are read again");
            Window.WaitFor(() => !monitor.IsAlive);
            Assert.IsTrue(window.Get<Thread>("monitorThread").IsAlive);

            string config = Environment.GetEnvironmentVariable("SOFTHSM2_CONF");
            // Moving the library's configuration away makes the next reinitialize fail; finally
            // puts it back so later tests still find it.
            File.Move(config, config + ".away");
            try
            {
                window.Click("reinitializeToolStripMenu");
            }
            finally
            {
                File.Move(config + ".away", config);
            }
            Assert.AreEqual("CKR_GENERAL_ERROR", window.Status);
            Assert.IsTrue(window.Form.Enabled, "a library that fails to start leaves the window usable");
        }

        [Test]
        public void AboutNamesTheProgram()
        {
            window = Window.Open();
            string shown = null;
            // Reads the program name from the About window and closes it.
            Dialogs.Expect(form => { shown = Dialogs.Find<Label>(form, c => c.Name == "nameLabel").Text; form.Close(); });
            window.Click("aboutToolStripMenu");
            Dialogs.AssertAnswered();
            Assert.AreEqual("TokenManager", shown);
        }

        [Test]
        public void ExitEndsTheProgram()
        {
            window = Window.Open();
            Thread monitor = window.Get<Thread>("monitorThread");
            window.Click("exitToolStripMenu");
            // Exit disposes the form, and the monitor has already ended when the click returns;
            // window is set to null so TearDown skips it.
            Assert.IsTrue(window.Form.IsDisposed);
            Assert.IsFalse(monitor.IsAlive);
            window = null;
        }

        [Test]
        public void ClosingTheWindowEndsTheMonitor()
        {
            window = Window.Open();
            Thread monitor = window.Get<Thread>("monitorThread");
            window.Dispose();
            window = null;
            // Here the thread ends some time after disposal, so the test waits instead of
            // asserting at once.
            Window.WaitFor(() => !monitor.IsAlive);
        }
    }
}
