/*
 * NUnit tests that drive the PKCS#11 wrapper library against a freshly initialised SoftHSM token,
 * and check how the program's main window builds its object popup menu. Every LibraryTests test
 * begins in OpenSession. It recreates the token, loads the module while Dialogs answers the
 * licence notice, and logs the user into a read-write session, and CloseLibrary finalizes the
 * library afterwards. The popup test opens the full main window through Window.Open instead. It
 * then reads each menu item's availability after invoking the form's private opening handler by
 * reflection.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Cryptware.NCryptoki;
using NUnit.Framework;

namespace Tests
{
    /// <summary>
    /// The token library's rules, run against the stand-in token.
    /// </summary>
    [TestFixture]
    public class LibraryTests
    {
        /// <summary>
        /// PKCS#11 attribute type codes used to build templates; 0x100 is the key type attribute.
        /// </summary>
        private const int CKA_CLASS = 0x0, CKA_LABEL = 0x3, CKA_VALUE = 0x11;
        private const int CKA_KEY_TYPE = 0x100;

        /// <summary>
        /// Reassigned by ALoadedModuleShowsTheLicenceNoticeAndGoesOn, so CloseLibrary finalizes
        /// whichever instance is current.
        /// </summary>
        private Cryptoki cryptoki;
        private Session session;

        [SetUp]
        public void OpenSession()
        {
            // A new token per test means objects created by one test never show up in another
            // test's Find counts.
            TestEnvironment.NewToken();
            // Clears answers and captions left by earlier tests, so AssertAnswered below judges
            // only this setup.
            Dialogs.Reset();
            // Constructing Cryptoki raises the licence notice as a modal window, and this queued
            // answer presses its OK from the Dialogs timer.
            Dialogs.Expect(Window.LicenceNotice);
            cryptoki = new Cryptoki(TestEnvironment.ModulePath);
            Dialogs.AssertAnswered();
            // 0 is CKR_OK.
            Assert.AreEqual(0, cryptoki.Initialize());
            // Flags 6 combine the PKCS#11 serial (4) and read-write (2) session flags; slot 0
            // holds the token NewToken created.
            session = cryptoki.Slots[0].Token.OpenSession(6);
            // User type 1 is the PKCS#11 normal user, checked against the user PIN that AddToken
            // set.
            Assert.AreEqual(0, session.Login(1, TestEnvironment.UserPin));
        }

        [TearDown]
        public void CloseLibrary()
        {
            // IntPtr.Zero is the reserved argument C_Finalize expects.
            cryptoki.Finalize(IntPtr.Zero);
        }

        /// <summary>
        /// Wraps attributes in the collection type that Create and Find take as a template; with no
        /// attributes it is empty, and Find then matches every object.
        /// </summary>
        private static CryptokiCollection Template(params ObjectAttribute[] attributes)
        {
            CryptokiCollection template = new CryptokiCollection();
            template.AddRange(attributes);
            return template;
        }

        [Test]
        public void FoundObjectsTakeTheKindOfTheirClass()
        {
            // One object of each kind: a data object (class 0) with a non-ASCII label, a
            // certificate, and a 16-byte generic secret key (class 4, key type 0x10).
            session.Objects.Create(Template(new ObjectAttribute(CKA_CLASS, 0), new ObjectAttribute(CKA_LABEL, "Schlüssel")));
            TestEnvironment.PutCertificate(session, "certificate");
            session.Objects.Create(Template(new ObjectAttribute(CKA_CLASS, 4), new ObjectAttribute(CKA_KEY_TYPE, 0x10),
                new ObjectAttribute(CKA_VALUE, new byte[16])));

            // An empty template with a limit of 10 returns all three, each wrapped in the subclass
            // that matches its class.
            CryptokiCollection found = session.Objects.Find(new CryptokiCollection(), 10);
            Assert.AreEqual(3, found.Count);
            foreach (CryptokiObject o in found)
            {
                if (o is Data)
                {
                    Assert.AreEqual("Schlüssel", o.Label);
                    Assert.AreEqual("CKO_DATA", o.ClassName);
                }
                else if (o is Certificate)
                {
                    Assert.AreEqual("CKC_X_509", ((Certificate)o).CertificateTypeName);
                }
                else
                {
                    Assert.AreEqual("CKK_GENERIC_SECRET", ((Key)o).KeyTypeName);
                    Assert.AreEqual("CKO_SECRET_KEY", o.ClassName);
                }
            }
            // Filtering on class 4 leaves only the secret key.
            Assert.AreEqual(1, session.Objects.Find(Template(new ObjectAttribute(CKA_CLASS, 4)), 10).Count);
            // With a limit of 2, Find stops at two of the three objects.
            Assert.AreEqual(2, session.Objects.Find(new CryptokiCollection(), 2).Count, "at most max objects");
        }

        [Test]
        public void AnEmptyValueReadsAsEmpty()
        {
            // A zero-length value must come back as an empty array, not null.
            Data data = (Data)session.Objects.Create(Template(new ObjectAttribute(CKA_CLASS, 0), new ObjectAttribute(CKA_VALUE, new byte[0])));
            Assert.IsNotNull(data.DataValue);
            Assert.AreEqual(0, data.DataValue.Length);
        }

        [Test]
        public void ErrorCodesRaiseExceptionsWithTheirNames()
        {
            // A template with no class is incomplete for the token.
            Assert.AreEqual("CKR_TEMPLATE_INCOMPLETE",
                Assert.Throws<CryptokiException>(() => session.Objects.Create(new CryptokiCollection())).ErrorString);
            // 99 is not an object class, so the value itself is rejected.
            Assert.AreEqual("CKR_ATTRIBUTE_VALUE_INVALID",
                Assert.Throws<CryptokiException>(() => session.Objects.Create(Template(new ObjectAttribute(CKA_CLASS, 99)))).ErrorString);
            // Flag 1 makes the wait non-blocking, and with no slot event pending it raises
            // CKR_NO_EVENT.
            Assert.AreEqual("CKR_NO_EVENT", Assert.Throws<CryptokiException>(() => cryptoki.WaitForSlotEvent(1)).ErrorString);

            CryptokiObject data = session.Objects.Create(Template(new ObjectAttribute(CKA_CLASS, 0)));
            // Destroy returns the code instead of throwing: 0 the first time, then
            // CKR_OBJECT_HANDLE_INVALID once the handle is gone.
            Assert.AreEqual(0, session.Objects.Destroy(data));
            Assert.AreEqual("CKR_OBJECT_HANDLE_INVALID", CryptokiException.GetErrorString(session.Objects.Destroy(data)));
            // A code with no PKCS#11 name is rendered in hexadecimal.
            Assert.AreEqual("0x80004005", CryptokiException.GetErrorString(unchecked((int)0x80004005)));

            // Once closed, the session's handle no longer works, and after Finalize even reading
            // the library info fails.
            session.Close();
            Assert.AreEqual("CKR_SESSION_HANDLE_INVALID",
                Assert.Throws<CryptokiException>(() => session.Objects.Find(new CryptokiCollection(), 1)).ErrorString);
            cryptoki.Finalize(IntPtr.Zero);
            Assert.AreEqual("CKR_CRYPTOKI_NOT_INITIALIZED", Assert.Throws<CryptokiException>(() => { CryptokiInfo info = cryptoki.Info; }).ErrorString);
            // Initialising again leaves a live library for CloseLibrary to finalize in TearDown.
            cryptoki.Initialize();
        }

        [Test]
        public void UserAndSecurityOfficerCountAsLoggedIn()
        {
            // Login type 0 is the security officer; IsLoggedIn is expected true for either user
            // type.
            Assert.IsTrue(session.IsLoggedIn);
            Assert.AreEqual(0, session.Logout());
            Assert.IsFalse(session.IsLoggedIn);
            Assert.AreEqual(0, session.Login(0, TestEnvironment.SoPin));
            Assert.IsTrue(session.IsLoggedIn);
        }

        [Test]
        public void ALoadedModuleShowsTheLicenceNoticeAndGoesOn()
        {
            // Finalizes the instance from OpenSession before loading the module again.
            cryptoki.Finalize(IntPtr.Zero);
            Dialogs.Expect(Window.LicenceNotice);
            cryptoki = new Cryptoki(TestEnvironment.ModulePath);
            Dialogs.AssertAnswered();
            // The licence notice's caption, as recorded in Seen, is "License error".
            Assert.AreEqual("License error", Dialogs.Seen[0]);
            Assert.AreEqual(0, cryptoki.Initialize());

            // A missing module throws, and no notice opens, so AssertAnswered finds neither an
            // unexpected window nor a leftover answer.
            Assert.Throws<CryptokiException>(() => new Cryptoki(Path.Combine(TestEnvironment.Folder, "missing.so")));
            Dialogs.AssertAnswered();
        }
    }

    /// <summary>
    /// Rules of the program part: the object popup menu of each view.
    /// </summary>
    [TestFixture]
    public class ProgramRuleTests
    {
        [Test]
        public void PopupMenuOffersWhatEachViewCanDo()
        {
            // Imports into the token labelled Test that NewToken creates, so the key view has a
            // row to select.
            TestEnvironment.NewToken();
            TestEnvironment.ImportKeyPair("pair");
            Dialogs.Reset();
            // Open writes settings naming the module, shows the main form, and answers its licence
            // notice.
            using (Window window = Window.Open())
            {
                // popupMenu is a private field of MainForm, read by reflection.
                ContextMenuStrip popup = window.Get<ContextMenuStrip>("popupMenu");
                // The items in order (info, save, open, view certificate, delete), then whether the
                // menu is cancelled, in a view with the given row selected (-1: none).
                Func<string, Predicate<ListViewItem>, bool[]> open = (view, row) =>
                {
                    // Clicking the view's button fills the table before rows are selected.
                    window.Click(view);
                    foreach (ListViewItem item in window.Table.Items)
                    {
                        // The predicate sets selection on every row, so the menu sees exactly the
                        // chosen rows and nothing left from the previous view.
                        item.Selected = row(item);
                    }
                    CancelEventArgs e = new CancelEventArgs();
                    // Calls the private Opening handler directly with a fresh CancelEventArgs, so
                    // availability is computed without the menu being shown.
                    typeof(MainForm).GetMethod("popupMenu_Opening", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window.Form, new object[] { popup, e });
                    // Index 5 carries e.Cancel after the five item flags.
                    bool[] shown = new bool[6];
                    for (int i = 0; i < 5; i++)
                    {
                        shown[i] = popup.Items[i].Available;
                    }
                    shown[5] = e.Cancel;
                    return shown;
                };
                // any selects only the first row; none clears the selection.
                Predicate<ListViewItem> any = item => item.Index == 0, none = item => false;

                // With a key row selected, every item except view certificate is available; with
                // nothing selected, only open remains.
                CollectionAssert.AreEqual(new[] { true, true, true, false, true, false }, open("listKeysButton", any));
                CollectionAssert.AreEqual(new[] { false, false, true, false, false, false }, open("listKeysButton", none));
                CollectionAssert.AreEqual(new[] { false, false, true, false, false, false }, open("listDataButton", none));
                // In the slot info view, a slot row allows only info.
                CollectionAssert.AreEqual(new[] { true, false, false, false, false, false }, open("slotInfoButton", item => item.Tag is Slot));
                // Rows without a Tag, an empty selection, and any row of the mechanism list all
                // cancel the menu.
                Assert.IsTrue(open("slotInfoButton", item => item.Tag == null)[5], "library and token rows have no object");
                Assert.IsTrue(open("slotInfoButton", none)[5]);
                Assert.IsTrue(open("listMechanismsButton", any)[5]);

                // Once a certificate exists on the token, selecting it in the certificate view
                // makes all five items available.
                TestEnvironment.PutCertificate(window.Form.GetCurrentSession(), "certificate");
                CollectionAssert.AreEqual(new[] { true, true, true, true, true, false }, open("listCertificatesButton", any));
            }
        }
    }
}
