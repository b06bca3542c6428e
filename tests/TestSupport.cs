/*
 * Test support that builds the environment the tests run in, answers the program's modal windows,
 * and drives the main form. TestEnvironment is an NUnit setup fixture. It creates a per-process
 * temporary folder, points SoftHSM and the code under test at files in it through environment
 * variables, and has openssl generate one certificate and PFX for the whole run. It also sets the
 * program's settings file aside and restores it afterwards. Dialogs runs a Windows Forms timer
 * that hands each newly shown modal form to the next queued answer, so tests call Expect before
 * the action that opens a window and AssertAnswered after it. Window wraps a MainForm, reaches its
 * private fields and handlers by reflection, and pumps messages so the timer can run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cryptware.NCryptoki;
using Cryptware.Util;
using NUnit.Framework;

namespace Tests
{
    /// <summary>
    /// The stand-in token, a fresh SoftHSM token for each test, and the files the tests import.
    /// </summary>
    [SetUpFixture]
    public class TestEnvironment
    {
        /// <summary>
        /// These PINs are the ones AddToken sets; the tests log in with both.
        /// </summary>
        internal const string UserPin = "1234";
        internal const string SoPin = "87654321";
        internal const string PfxPassword = "secret";
        /// <summary>The settings key and file name the program uses (hidden strings' placeholders).</summary>
        internal const string LibraryKey = "2070874335|*";
        internal const string SettingsFileName = "2070876082|*";

        /// <summary>
        /// Set by Create; every helper that builds a path from these depends on the setup fixture
        /// having run first.
        /// </summary>
        internal static string Folder;
        internal static string ModulePath;
        /// <summary>
        /// Only named here and exported through environment variables for the code under test;
        /// NewToken deletes RemovedFile.
        /// </summary>
        internal static string RemovedFile;
        internal static string ReportFile;
        internal static string CertificateFile;
        internal static string PfxFile;

        /// <summary>
        /// Lives beside the built program assembly, not in the temp folder, so Remove must delete
        /// it and put back any kept copy.
        /// </summary>
        internal static string SettingsFile
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), SettingsFileName); }
        }

        /// <summary>The settings file that `make run` keeps beside the program, set aside while the tests run.</summary>
        private static byte[] keptSettings;

        [SetUp]
        public void Create()
        {
            // Read before any test writes its own settings, so Remove can restore it byte for
            // byte.
            keptSettings = File.Exists(SettingsFile) ? File.ReadAllBytes(SettingsFile) : null;
            string build = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
            // The process id keeps concurrent runs from sharing a folder.
            Folder = Path.Combine(Path.GetTempPath(), "token-tests-" + Process.GetCurrentProcess().Id);
            Directory.CreateDirectory(Folder);
            ModulePath = Path.Combine(build, "libtokenmodule.so");
            RemovedFile = Path.Combine(Folder, "removed");
            ReportFile = Path.Combine(Folder, "cryptui-report");
            CertificateFile = Path.Combine(Folder, "test.cer");
            PfxFile = Path.Combine(Folder, "test.pfx");
            // SoftHSM finds this configuration through SOFTHSM2_CONF, and the file backend keeps
            // tokens under the tokens directory that NewToken recreates.
            File.WriteAllText(Path.Combine(Folder, "softhsm2.conf"),
                "directories.tokendir = " + Path.Combine(Folder, "tokens") + "\nobjectstore.backend = file\n");
            Environment.SetEnvironmentVariable("SOFTHSM2_CONF", Path.Combine(Folder, "softhsm2.conf"));
            Environment.SetEnvironmentVariable("TOKEN_REMOVED_FILE", RemovedFile);
            Environment.SetEnvironmentVariable("CRYPTUI_REPORT", ReportFile);

            string key = Path.Combine(Folder, "key.pem"), pem = Path.Combine(Folder, "cert.pem");
            // One self-signed RSA key and certificate serve the whole run: PutCertificate stores
            // the DER copy, ImportKeyPair imports key.pem, and the PFX bundles both under
            // PfxPassword.
            Run("openssl", "req -x509 -newkey rsa:2048 -nodes -days 30 -set_serial 258 -subj /CN=Test -keyout " + key + " -out " + pem);
            Run("openssl", "x509 -in " + pem + " -outform DER -out " + CertificateFile);
            Run("openssl", "pkcs12 -export -legacy -in " + pem + " -inkey " + key + " -out " + PfxFile + " -passout pass:" + PfxPassword);
        }

        [TearDown]
        public void Remove()
        {
            // Deletes the folder, tokens included, then the settings the tests wrote, restoring
            // the kept file only after that delete.
            Directory.Delete(Folder, true);
            File.Delete(SettingsFile);
            if (keptSettings != null)
            {
                File.WriteAllBytes(SettingsFile, keptSettings);
            }
        }

        /// <summary>
        /// A new token, in the first slot, with the test PINs.
        /// </summary>
        internal static void NewToken()
        {
            // Removing every earlier token leaves all slots free, so --free in AddToken puts the
            // new token first.
            string tokens = Path.Combine(Folder, "tokens");
            if (Directory.Exists(tokens))
            {
                Directory.Delete(tokens, true);
            }
            Directory.CreateDirectory(tokens);
            // File.Delete tolerates an absent file, so this also works before anything created it.
            File.Delete(RemovedFile);
            AddToken("Test");
        }

        internal static void AddToken(string label)
        {
            // The label is passed unquoted, so it must be a single word.
            Run("softhsm2-util", "--init-token --free --label " + label + " --so-pin " + SoPin + " --pin " + UserPin);
        }

        internal static void ImportKeyPair(string label)
        {
            // Imports the key written by Create, with id 01, into the token labelled Test.
            Run("softhsm2-util", "--import " + Path.Combine(Folder, "key.pem") + " --token Test --label " + label + " --id 01 --pin " + UserPin);
        }

        /// <summary>
        /// Puts the test certificate on the token.
        /// </summary>
        internal static void PutCertificate(Session session, string label)
        {
            // PKCS#11 template: class 1 (certificate), token set so the object persists on the
            // token, the label, certificate type 0 (X.509), a minimal subject, and the DER
            // certificate as value.
            CryptokiCollection template = new CryptokiCollection();
            template.Add(new ObjectAttribute(0x0, 1));
            template.Add(new ObjectAttribute(0x1, true));
            template.Add(new ObjectAttribute(0x3, label));
            template.Add(new ObjectAttribute(0x80, 0));
            template.Add(new ObjectAttribute(0x101, new byte[] { 0x30, 0 }));
            template.Add(new ObjectAttribute(0x11, File.ReadAllBytes(CertificateFile)));
            session.Objects.Create(template);
        }

        /// <summary>
        /// Replaces the settings file beside the program with one that holds only the module path
        /// under LibraryKey.
        /// </summary>
        internal static void WriteSettings(string modulePath)
        {
            NProperties settings = new NProperties();
            settings.SetProperty(LibraryKey, modulePath);
            using (FileStream file = new FileStream(SettingsFile, FileMode.Create))
            {
                settings.Store(file, "tests");
            }
        }

        private static void Run(string program, string arguments)
        {
            // Both streams are redirected so a failing command's messages reach the assertion
            // text.
            ProcessStartInfo start = new ProcessStartInfo(program, arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                // Anything but exit code 0 fails the test, with the command line and its combined
                // output in the message.
                Assert.AreEqual(0, process.ExitCode, program + " " + arguments + ": " + output);
            }
        }
    }

    /// <summary>
    /// Answers the program's modal windows the way a user does: each answer takes the next modal
    /// window that opens, fills its fields and presses a button. The captions of the windows
    /// answered are kept in Seen.
    /// </summary>
    internal static class Dialogs
    {
        /// <summary>
        /// Used in the order they were queued; each answer serves exactly one modal window.
        /// </summary>
        private static readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread only while messages are pumped, which is
        /// why the helpers call Application.DoEvents; a modal ShowDialog pumps its own loop, so
        /// Answer also runs while a dialog blocks a test.
        /// </summary>
        private static readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Seen records every modal form handled, expected or not; Unexpected records only those
        /// that found no answer queued.
        /// </summary>
        internal static readonly List<string> Seen = new List<string>();
        internal static readonly List<string> Unexpected = new List<string>();

        static Dialogs()
        {
            // Started on first use of Dialogs and never stopped; each 50 ms tick handles at most
            // one new window.
            timer.Interval = 50;
            timer.Tick += Answer;
            timer.Start();
        }

        internal static void Expect(params Action<Form>[] steps)
        {
            foreach (Action<Form> step in steps)
            {
                answers.Enqueue(step);
            }
        }

        internal static void Reset()
        {
            answers.Clear();
            Seen.Clear();
            Unexpected.Clear();
        }

        /// <summary>
        /// Fails unless every expected window came, and no other.
        /// </summary>
        internal static void AssertAnswered()
        {
            Assert.IsEmpty(Unexpected, "windows nobody expected");
            Assert.AreEqual(0, answers.Count, "windows that did not open; seen: " + string.Join(", ", Seen.ToArray()));
        }

        private static void Answer(object sender, EventArgs e)
        {
            // The loop runs over a copy, since an answer can close forms and change OpenForms
            // meanwhile.
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                // The Tag mark keeps a window that stays open across ticks from being answered
                // twice; comparing by reference works because both sides use the same interned
                // literal.
                if (!form.Modal || !form.Visible || form.Tag == (object)"answered")
                {
                    continue;
                }
                form.Tag = "answered";
                Seen.Add(form.Text);
                if (answers.Count > 0)
                {
                    answers.Dequeue()(form);
                }
                else
                {
                    Unexpected.Add(form.Text);
                    // An unexpected window is cancelled so the test is not left stuck in its modal
                    // loop, and AssertAnswered reports it later.
                    form.DialogResult = DialogResult.Cancel;
                }
                // Stops after one window, so nested dialogs are handled on later ticks, in the
                // order they appear.
                return;
            }
        }

        /// <summary>
        /// Presses the button showing this text (a message box's OK, Yes or No).
        /// </summary>
        internal static Action<Form> Press(string text)
        {
            // Find returns null when no button shows the text, and the click then throws.
            return form => Find<Button>(form, c => c.Text == text).PerformClick();
        }

        /// <summary>
        /// Fills the named fields (name, value pairs; a check box takes "true" or "false") and
        /// presses OK.
        /// </summary>
        internal static Action<Form> Fill(params string[] fields)
        {
            return form =>
            {
                // Names and values alternate, so fields must have an even count.
                for (int i = 0; i < fields.Length; i += 2)
                {
                    Control field = Find<Control>(form, c => c.Name == fields[i]);
                    if (field is CheckBox)
                    {
                        ((CheckBox)field).Checked = bool.Parse(fields[i + 1]);
                    }
                    else
                    {
                        field.Text = fields[i + 1];
                    }
                }
                // OK is found by the control name okButton, so only forms with that button can be
                // filled this way.
                Find<Button>(form, c => c.Name == "okButton").PerformClick();
            };
        }

        /// <summary>
        /// Types a path into a file dialog and presses its Open or Save button.
        /// </summary>
        internal static Action<Form> ChooseFile(string path)
        {
            return form =>
            {
                // A file dialog's form is the internal nested DialogForm of CommonDialog, whose
                // private owner field leads to the FileDialog; that dialog's private combo box and
                // button are then set and clicked.
                object dialog = Field(form, typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic), "owner");
                ((ComboBox)Field(dialog, typeof(FileDialog), "fileNameComboBox")).Text = path;
                ((Button)Field(dialog, typeof(FileDialog), "openSaveButton")).PerformClick();
            };
        }

        private static object Field(object owner, Type type, string name)
        {
            return type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        internal static Action<Form> Cancel()
        {
            // Setting DialogResult on a modal form closes it.
            return form => form.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Depth-first search: a matching child is returned before its own children are searched,
        /// and the result is null when nothing matches.
        /// </summary>
        internal static T Find<T>(Control parent, Predicate<Control> match) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T && match(child))
                {
                    return (T)child;
                }
                T found = Find<T>(child, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The program's main window, shown and driven through its own controls and handlers.
    /// </summary>
    internal sealed class Window : IDisposable
    {
        /// <summary>The licence notice the token library shows when it loads a module.</summary>
        internal static readonly Action<Form> LicenceNotice = Dialogs.Press("OK");

        /// <summary>
        /// Created together with the Window, so Open writes the settings before this constructor
        /// runs.
        /// </summary>
        internal readonly MainForm Form = new MainForm();

        /// <summary>
        /// Starts the program with the stand-in module set in its settings.
        /// </summary>
        internal static Window Open()
        {
            // Settings come first, so the form finds the module path when it starts.
            TestEnvironment.WriteSettings(TestEnvironment.ModulePath);
            Dialogs.Expect(LicenceNotice);
            Window window = new Window();
            window.Show();
            Dialogs.AssertAnswered();
            // Cleared so tests see only the captions from their own steps.
            Dialogs.Seen.Clear();
            return window;
        }

        internal void Show()
        {
            Form.Show();
            // Pumps messages until the form is visible, which also lets the timer answer the
            // licence notice.
            WaitFor(() => Form.Visible);
        }

        internal T Get<T>(string field)
        {
            // Reads a private instance field of MainForm by name; with a wrong name GetField
            // returns null and the call throws.
            return (T)typeof(MainForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
        }

        internal void Click(string control)
        {
            // The named field must be a Button or a ToolStripItem such as a toolbar button;
            // anything else fails the cast.
            object item = Get<object>(control);
            if (item is Button)
            {
                ((Button)item).PerformClick();
            }
            else
            {
                ((ToolStripItem)item).PerformClick();
            }
            // One pump lets handlers queued by the click run before the test reads the form.
            Application.DoEvents();
        }

        /// <summary>
        /// Runs a handler of the window, as its control or menu would.
        /// </summary>
        internal void Call(string handler)
        {
            // Invoked with a null sender and empty arguments, so only handlers that ignore both
            // can be called this way.
            typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Form, new object[] { null, EventArgs.Empty });
            Application.DoEvents();
        }

        internal ListView Table
        {
            get { return Get<ListView>("viewTable"); }
        }

        internal string Status
        {
            get { return Get<ToolStripStatusLabel>("lblStatus").Text; }
        }

        /// <summary>
        /// The texts of a column, one per row.
        /// </summary>
        internal List<string> Column(int column)
        {
            List<string> texts = new List<string>();
            foreach (ListViewItem item in Table.Items)
            {
                // SubItems index 0 is the item's own text, and later indexes are the further
                // columns.
                texts.Add(item.SubItems[column].Text);
            }
            return texts;
        }

        internal void Select(int row)
        {
            // Adds to any existing selection; rows already selected stay selected.
            Table.Items[row].Selected = true;
            Application.DoEvents();
        }

        internal void Login(string pin)
        {
            Get<TextBox>("pinText").Text = pin;
            Click("loginButton");
        }

        public void Dispose()
        {
            // Pumps after Close and Dispose so messages from the closed form are handled before
            // the next test.
            Form.Close();
            Form.Dispose();
            Application.DoEvents();
        }

        /// <summary>
        /// Lets the window work (and the monitoring thread reach it) until the condition holds.
        /// </summary>
        internal static void WaitFor(Func<bool> condition)
        {
            // A 20-second limit: on timeout Assert.Less fails the test instead of looping forever.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.Less(DateTime.Now, end, "timed out");
                Application.DoEvents();
                // The short sleep between pumps keeps the loop from spinning, while the 50 ms
                // timer still fires within a few rounds.
                Thread.Sleep(20);
            }
        }
    }
}
