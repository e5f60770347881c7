/*
 * Drives the settings and administration jobs of the File menu end to end against a real main
 * window. Each test builds a ProgramFolder and opens MainForm through OpenMainWindow. It queues
 * dialog handlers with Dialogs.WhenShown, Dialogs.WhenMessage, Answer or SignIn, then fires a menu
 * handler through Click. The values those handlers capture are asserted right after Click returns,
 * so every handler is queued before the Click that shows its dialog. Outcomes are read back from
 * the database files through ProgramFolder.Sql and from static state on AppDatabase and
 * MainFunctions, which Dispose clears after each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Functions;
using Xunit;

namespace StudentRecords.Tests
{
    /// <summary>The settings and administration jobs of the File menu, each run from the main window.</summary>
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// The success message that several jobs show after saving; tests compare captured message
        /// text against it.
        /// </summary>
        private const string Done = "تمت العملية بنجاح";

        /// <summary>
        /// A start that finds no school details keeps the ones in memory, which a new process does not
        /// have: forget those these tests saved.
        /// </summary>
        public void Dispose()
        {
            // xUnit creates a new instance for each test and calls Dispose after it, so this reset
            // runs between every pair of tests in the process.
            AppDatabase.Startup.SchoolName = AppDatabase.Startup.SchoolCity = AppDatabase.Startup.SchoolCountry = null;
            AppDatabase.Startup.SchoolPrincipal = AppDatabase.Startup.SchoolLogo = AppDatabase.Startup.SchoolFooter = null;
            AppDatabase.Startup.ShowHeader = AppDatabase.Startup.ShowLabels = false;
        }

        /// <summary>
        /// Registers one school database before Startup.Start so the start finds it. DoEvents then
        /// processes the pending window messages, letting the shown form finish loading before a
        /// test clicks anything.
        /// </summary>
        private static MainForm OpenMainWindow(ProgramFolder folder)
        {
            folder.AddSchool("مدرسة النور", "School1.sdb");
            AppDatabase.Startup.Start();
            MainForm main = new MainForm();
            main.Show();
            Application.DoEvents();
            return main;
        }

        /// <summary>Runs a menu item's handler as a click on it does.</summary>
        private static void Click(MainForm main, string handler)
        {
            // Looks the handler up by name among non-public instance methods and passes a null
            // sender. A misspelt name makes GetMethod return null, so Invoke fails. An exception
            // thrown inside the handler comes back wrapped by reflection.
            typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Answers the next message box with one of its buttons and gives its text.</summary>
        private static void Answer(DialogResult button, Action<string> read)
        {
            // Only forms whose runtime type is named MessageBoxForm match, and the button is found
            // by comparing its caption with the enum name, such as "OK" or "Cancel". First throws
            // if no button has that caption.
            Dialogs.WhenShown<Form>(box =>
            {
                string text = Dialogs.Field<string>(box, "msgbox_text");
                box.Controls.OfType<Button>().First(b => b.Text == button.ToString()).PerformClick();
                // read runs only after the box has been closed. A WhenMessage queued inside read
                // (as the exit and reset tests do) is therefore waiting for the next message
                // rather than this one.
                read(text);
            }, box => box.GetType().Name == "MessageBoxForm");
        }

        /// <summary>Signs in at the password gate (LoginForm5).</summary>
        private static void SignIn(string user, string password, Action<LoginForm5> then = null)
        {
            Dialogs.WhenShown<LoginForm5>(login =>
            {
                Dialogs.Field<TextBox>(login, "txtUser").Text = user;
                Dialogs.Field<TextBox>(login, "txtPass").Text = password;
                // then runs before the login button is pressed, so a message handler it queues is
                // in place for any message that press raises.
                if (then != null) then(login);
                Dialogs.Field<Button>(login, "cmdLogin").PerformClick();
            });
        }

        [Fact]
        public void TheSchoolDetailsAreSavedAndTheMainWindowFollowsTheSchoolsGender()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = OpenMainWindow(folder))
            {
                // Each variable is filled by a handler during Click and checked once Click
                // returns.
                string refused = null, saved = null, firstCaption = null, secondCaption = null;
                Dialogs.WhenShown<RecordEditorForm>(form =>
                {
                    firstCaption = Dialogs.Field<Label>(form, "cityLabel").Text;
                    Dialogs.Field<TextBox>(form, "schoolNameTextBox").Text = "مدرسة النور الابتدائية";
                    // Queued before the first save, which has only the name filled in and is
                    // refused. The rest of the form is filled and saved again from inside this
                    // handler, so the second save happens while the first message is being
                    // answered.
                    Dialogs.WhenMessage(text =>
                    {
                        refused = text;
                        // Index 1 of the header box is what ends up stored as ShowHeader 1 in the
                        // row checked below.
                        Dialogs.Field<ComboBox>(form, "headerComboBox").SelectedIndex = 1;
                        Dialogs.Field<TextBox>(form, "logoTextBox").Text = "مكة المكرمة";
                        Dialogs.Field<TextBox>(form, "principalTextBox").Text = "123456";
                        Dialogs.Field<TextBox>(form, "cityTextBox").Text = "فاطمة أحمد";
                        Dialogs.Field<TextBox>(form, "countryTextBox").Text = "سارة علي";
                        Dialogs.Field<TextBox>(form, "footerTextBox").Text = "العام الدراسي 1446هـ";
                        // This layout choice is stored as GirlsSchool 1. The alternate one chosen
                        // on the second opening stores 0.
                        Dialogs.Field<RadioButton>(form, "defaultLayoutRadioButton").Checked = true;
                        // Queued before the second save so the success message is captured rather
                        // than left open.
                        Dialogs.WhenMessage(done => saved = done);
                        Dialogs.Field<Button>(form, "saveButton").PerformClick();
                    });
                    Dialogs.Field<Button>(form, "saveButton").PerformClick();
                });
                // One click runs the whole nested sequence: refusal, refill, save, success.
                Click(main, "SchoolInfoItem_Click");
                Assert.Equal("مدير المدرسة", firstCaption);
                Assert.Equal("يرجى تعبئة جميع الحقول.", refused);
                Assert.Equal(Done, saved);
                // The row is joined in column order
                // name|city|country|principal|logo|footer|ShowHeader|GirlsSchool. Each part traces
                // back to the text box that was filled, ending in 1|1 from the header index and
                // the layout button.
                Assert.Equal("مدرسة النور الابتدائية|فاطمة أحمد|سارة علي|123456|مكة المكرمة|العام الدراسي 1446هـ|1|1",
                    ProgramFolder.Sql("Settings.db", "select SchoolName || '|' || City || '|' || Country || '|' || Principal || '|' || Logo || '|' || Footer || '|' || ShowHeader || '|' || GirlsSchool from SchoolInfo"));
                // Saving also updates the in-memory gender flag and the window title without a
                // restart.
                Assert.True(MainFunctions.Labels.Gender);
                Assert.Equal("برنامج متابعة مهارات الطالبات - الإصدار 1.0.0.0 - مدرسة النور", main.Text);

                // Opened again, the form edits the same row, now with the girls' school captions.
                Dialogs.WhenShown<RecordEditorForm>(form =>
                {
                    secondCaption = Dialogs.Field<Label>(form, "cityLabel").Text;
                    Dialogs.Field<TextBox>(form, "cityTextBox").Text = "نورة خالد";
                    Dialogs.Field<RadioButton>(form, "alternateLayoutRadioButton").Checked = true;
                    // An empty handler still answers the success message so the save can finish.
                    Dialogs.WhenMessage(done => { });
                    Dialogs.Field<Button>(form, "saveButton").PerformClick();
                });
                Click(main, "SchoolInfoItem_Click");
                Assert.Equal("مديرة المدرسة", secondCaption);
                // A count of 1 shows the second save updated the existing row instead of adding
                // one. The city and the 0 flag come from that second save.
                Assert.Equal("1|نورة خالد|0", ProgramFolder.Sql("Settings.db", "select count(*) || '|' || max(City) || '|' || max(GirlsSchool) from SchoolInfo"));
                Assert.Equal("برنامج متابعة مهارات الطلاب - الإصدار 1.0.0.0 - مدرسة النور", main.Text);
            }
        }

        [Fact]
        public void TheBackupSettingsAreStoredAndABackupGoesToTheChosenFile()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = OpenMainWindow(folder))
            {
                string refused = null;
                Dialogs.WhenShown<BackupForm2>(form =>
                {
                    // 300 is refused; the handler below replaces it with 5 and saves again.
                    Dialogs.Field<TextBox>(form, "tbCountBackup").Text = "300";
                    Dialogs.WhenMessage(text =>
                    {
                        refused = text;
                        Dialogs.Field<TextBox>(form, "tbCountBackup").Text = "5";
                        Dialogs.Field<Button>(form, "btnSave").PerformClick();
                    });
                    Dialogs.Field<Button>(form, "btnSave").PerformClick();
                });
                Click(main, "BackupSettingsItem_Click");
                Assert.Equal("Неверное количество резервных копий", refused);
                // EndBackup 0 and CountBackup 5 are the values stored by the accepted save.
                Assert.Equal("0|5", ProgramFolder.Sql("Settings.db", "select EndBackup || '|' || CountBackup from Config"));
                // The in-memory backup flag follows the saved settings straight away.
                Assert.True(MainFunctions.MustBackup);

                // Switched off: stored so that the next start reads it back as off.
                Dialogs.WhenShown<BackupForm2>(form =>
                {
                    // Only the checkbox is changed, so this save stores the switched-off state.
                    Dialogs.Field<CheckBox>(form, "cbBackup").Checked = false;
                    Dialogs.Field<Button>(form, "btnSave").PerformClick();
                });
                Click(main, "BackupSettingsItem_Click");
                Assert.False(MainFunctions.MustBackup);
                // The query text comes from the string table by number. Its integer result comes
                // back as a long, hence 0L.
                Assert.Equal(0L, ProgramFolder.Sql("Settings.db", StringTable.Resolve(1461)));

                // "Backup now" into a file the user names: the settings and the school database.
                string target = Path.Combine(folder.Root, "نسخة المدرسة");
                Dialogs.WhenShown<BackupForm2>(form =>
                {
                    // The form's own save dialog is taken from its field so the handler below can
                    // fill in its internal controls.
                    SaveFileDialog dialog = Dialogs.Field<SaveFileDialog>(form, "saveFileDialog");
                    // The file dialog's window is recognised by its runtime type name. A name is
                    // typed into its file name box and its save button pressed, as a user would.
                    Dialogs.WhenShown<Form>(box =>
                    {
                        Dialogs.Field<ComboBox>(dialog, "fileNameComboBox").Text = target;
                        Dialogs.Field<Button>(dialog, "openSaveButton").PerformClick();
                    }, box => box.GetType().Name == "DialogForm");
                    Dialogs.Field<Button>(form, "btnChooseStorage").PerformClick();
                    // Chosen again but cancelled: the file just written stays as it is.
                    File.SetLastWriteTimeUtc(target + ".s3db", new DateTime(2020, 1, 1));
                    Dialogs.WhenShown<Form>(box => Dialogs.Field<Button>(dialog, "cancelButton").PerformClick(), box => box.GetType().Name == "DialogForm");
                    Dialogs.Field<Button>(form, "btnChooseStorage").PerformClick();
                    // Closing with Cancel leaves the stored backup settings from the previous
                    // opening untouched.
                    Dialogs.Field<Button>(form, "btnCancel").PerformClick();
                });
                Click(main, "BackupSettingsItem_Click");
                // An unchanged write time means cancelling the dialog wrote nothing.
                Assert.Equal(new DateTime(2020, 1, 1), File.GetLastWriteTimeUtc(target + ".s3db"));
                // The backup file is itself a database holding a Files table. Both the settings
                // file and the school file must be present with non-empty data.
                Assert.Equal(2L, ProgramFolder.Sql(target + ".s3db", "select count(*) from Files where Name in ('Settings.db', 'School1.sdb') and length(Data) > 0"));
                Assert.Equal(0, AppDatabase.Startup.CountRecords("001"));
            }
        }

        [Fact]
        public void TheAdminAccountChangesOnlyForTheCurrentAdmin()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = OpenMainWindow(folder))
            {
                string refused = null, saved = null;
                Dialogs.WhenShown<LoginForm4>(form =>
                {
                    // The current account the form checks against is the shipped one, name "1" and
                    // password "1", which the reset test also expects.
                    Dialogs.Field<TextBox>(form, "txtUserName").Text = "1";
                    Dialogs.Field<TextBox>(form, "txtPassword").Text = "wrong";
                    // Full access checked here is what makes SignatureValid true below.
                    Dialogs.Field<CheckBox>(form, "chkFullAccess").Checked = true;
                    Dialogs.Field<TextBox>(form, "txtUserNameAdd").Text = "مدير";
                    Dialogs.Field<TextBox>(form, "txtPasswordAdd").Text = "سر123";
                    // A wrong current password is refused. The handler corrects it and accepts
                    // again, queuing the success handler first.
                    Dialogs.WhenMessage(text =>
                    {
                        refused = text;
                        Dialogs.Field<TextBox>(form, "txtPassword").Text = "1";
                        Dialogs.WhenMessage(done => saved = done);
                        Dialogs.Field<Button>(form, "btnAccept").PerformClick();
                    });
                    Dialogs.Field<Button>(form, "btnAccept").PerformClick();
                });
                Click(main, "UpgradeItem_Click");
                Assert.Equal("اسم المستخدم أو كلمة المرور الحالية غير صحيحة.", refused);
                Assert.Equal(Done, saved);
                // The next start reads the new account back, with the access the admin chose.
                Assert.True(AppDatabase.Startup.VerifySignature());
                // The stored name and password are kept encrypted; decrypting them must give back
                // the new account.
                Assert.Equal("مدير", AppDatabase.Hashing.DecryptBytes(AppDatabase.Startup.ProtectedData));
                Assert.Equal("سر123", AppDatabase.Hashing.DecryptBytes(AppDatabase.Startup.KeyMaterial));
                Assert.True(AppDatabase.Startup.SignatureValid);

                // With the access left as it is, the new name and password are saved all the same.
                Dialogs.WhenShown<LoginForm4>(form =>
                {
                    Dialogs.Field<TextBox>(form, "txtUserName").Text = "مدير";
                    Dialogs.Field<TextBox>(form, "txtPassword").Text = "سر123";
                    Dialogs.Field<TextBox>(form, "txtUserNameAdd").Text = "وكيل";
                    Dialogs.Field<TextBox>(form, "txtPasswordAdd").Text = "سر456";
                    // The second round signs in with the account saved in the first, showing that
                    // the change took effect.
                    Dialogs.WhenMessage(done => saved = done);
                    Dialogs.Field<Button>(form, "btnAccept").PerformClick();
                });
                Click(main, "UpgradeItem_Click");
                Assert.True(AppDatabase.Startup.VerifySignature());
                Assert.Equal("وكيل", AppDatabase.Hashing.DecryptBytes(AppDatabase.Startup.ProtectedData));
                Assert.Equal("سر456", AppDatabase.Hashing.DecryptBytes(AppDatabase.Startup.KeyMaterial));
                // SignatureValid stays true although the checkbox was not touched this time.
                Assert.True(AppDatabase.Startup.SignatureValid);
            }
        }

        [Fact]
        public void ThePasswordGateOpensOnlyForTheAdmin()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                // Written before the main window opens so Startup.Start reads the password gate as
                // on.
                ProgramFolder.Sql("Settings.db", "update Options set CheckPassword = 1");
                using (MainForm main = OpenMainWindow(folder))
                {
                    Assert.True(AppDatabase.AppSettings.Enabled);
                    int opened = 0;
                    string refused = null;
                    // Counts editor openings and closes the editor at once. The refused attempt
                    // must leave the count at 0 and the accepted one raise it to 1.
                    Dialogs.WhenShown<PageEditorForm>(form => { opened++; form.Close(); });
                    // The refusal message is answered by pressing the gate's cancel button, which
                    // ends the attempt without opening the editor.
                    SignIn("1", "wrong", login => Dialogs.WhenMessage(text =>
                    {
                        refused = text;
                        Dialogs.Field<Button>(login, "cmdCancel").PerformClick();
                    }));
                    Click(main, "PropertiesItem_Click");
                    Assert.Equal("مدیر یافت نشد", refused);
                    Assert.Equal(0, opened);

                    // With the shipped account the gate lets the properties editor open.
                    SignIn("1", "1");
                    Click(main, "PropertiesItem_Click");
                    Assert.Equal(1, opened);
                }
            }
        }

        [Fact]
        public void ThePropertiesEditTheOptionsOfTheSettings()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = OpenMainWindow(folder))
            {
                string shown = null, refused = null, saved = null;
                Dialogs.WhenShown<PageEditorForm>(form =>
                {
                    // Single fails if the form has more or fewer than one text box, so the test
                    // also fixes the form's layout.
                    TextBox address = form.Controls.OfType<TextBox>().Single();
                    shown = address.Text;
                    // A single space is refused as empty, just as a blank field would be.
                    address.Text = " ";
                    Dialogs.WhenMessage(text =>
                    {
                        refused = text;
                        address.Text = "http://127.0.0.1:9000/";
                        form.Controls.OfType<CheckBox>().Single().Checked = true;
                        Dialogs.WhenMessage(done => saved = done);
                        // AcceptButton is the form's save button; pressing it again from inside
                        // the refusal handler makes the second save.
                        form.AcceptButton.PerformClick();
                    });
                    form.AcceptButton.PerformClick();
                });
                Click(main, "PropertiesItem_Click");
                // The editor first shows the default server address stored in Options.
                Assert.Equal("http://127.0.0.1:8765/", shown);
                Assert.Equal("يرجى إدخال عنوان الخادم.", refused);
                Assert.Equal(Done, saved);
                // The checkbox sets CheckPassword to 1, and the new address is stored beside it.
                Assert.Equal("1|http://127.0.0.1:9000/", ProgramFolder.Sql("Settings.db", "select CheckPassword || '|' || ServerAddress from Options"));
                Assert.True(AppDatabase.AppSettings.Enabled);
                // The in-memory settings change at once, with no restart.
                Assert.Equal("http://127.0.0.1:9000/", AppDatabase.AppSettings.Value);
            }
        }

        [Fact]
        public void TheExitItemWipesTheSchoolsDataAfterThePasswordAndTheConfirmation()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (MainForm main = OpenMainWindow(folder))
            {
                // One row goes into each listed school table so the wipe can be checked table by
                // table.
                string[] codes = { "001", "004", "008", "010", "064", "204", "070", "081", "096", "101", "108" };
                foreach (string code in codes)
                    ProgramFolder.Sql("School1.sdb", "insert into T" + code + " default values");
                // Relative paths are resolved against the current directory, the same one the
                // assertions below read.
                File.WriteAllText("ExamResult.RPT", "");
                File.WriteAllText("Backup/Del1.rtf", "");
                File.WriteAllText("Backup/2024-01-01_10-00-00.s3db", "");
                Assert.Equal(1, AppDatabase.Startup.CountRecords("001"));

                // Cancelled at the confirmation: nothing is touched.
                string question = null;
                // The exit job asks for the password on every run, so each attempt signs in first.
                SignIn("1", "1");
                Answer(DialogResult.Cancel, text => question = text);
                Click(main, "ExitItem_Click");
                Assert.StartsWith("سيتم حذف جميع بيانات المدرسة الحالية", question);
                Assert.Equal(1, AppDatabase.Startup.CountRecords("001"));

                string done = null;
                SignIn("1", "1");
                // The success message follows the confirmation, so its handler is queued from
                // inside the answer.
                Answer(DialogResult.OK, text => Dialogs.WhenMessage(message => done = message));
                Click(main, "ExitItem_Click");
                Assert.Equal(Done, done);
                Assert.All(codes, code => Assert.Equal(0, AppDatabase.Startup.CountRecords(code)));
                Assert.False(File.Exists("ExamResult.RPT"));
                // The wipe empties the backup folder of both the report file and the dated backup.
                Assert.Empty(Directory.GetFiles("Backup"));
                MenuStrip menu = main.Controls.OfType<MenuStrip>().Single();
                // After the wipe the second top-level menu is disabled.
                Assert.False(menu.Items[1].Enabled);
            }
        }

        [Fact]
        public void TheFactoryResetEmptiesTheSettingsAndRestartsTheProgram()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                // The reset launches ShutDown.exe from the program folder, so it is copied there
                // first.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShutDown.exe"), "ShutDown.exe");
                // Every table the reset touches gets a non-default value first, so returning to
                // defaults can be seen.
                ProgramFolder.Sql("Settings.db", "update Config set EndBackup = 1, CountBackup = 7; update Options set ServerAddress = 'http://127.0.0.1:9000/'; update Preferences set LoginState = 1; insert into SchoolInfo (SchoolName) values ('مدرسة النور')");
                // Not in a using block because the reset itself disposes the window, as asserted
                // below.
                MainForm main = OpenMainWindow(folder);
                // Gives the admin a different name and password without full access, so the reset
                // must restore the shipped account.
                Assert.True(AppDatabase.Startup.UpdateSignature("مدير", "سر123", false));
                File.WriteAllText("Backup/2024-01-01_10-00-00.s3db", "");

                string message = null;
                Answer(DialogResult.OK, text => Dialogs.WhenMessage(done => message = done));
                Click(main, "ClearConnectionsItem_Click");
                Assert.True(main.IsDisposed);
                Assert.Equal("أعيد البرنامج إلى إعداداته الأولى، وسيعاد تشغيله الآن.", message);
                // Config is left as a single row with id 1, backup off and a count of 3.
                Assert.Equal("1|0|3", ProgramFolder.Sql("Settings.db", "select Id || '|' || EndBackup || '|' || CountBackup from Config"));
                Assert.Equal("0|http://127.0.0.1:8765/", ProgramFolder.Sql("Settings.db", "select CheckPassword || '|' || ServerAddress from Options"));
                // Preferences, TcSchoolLogin and SchoolInfo must all be empty, so the sum of their
                // counts is 0.
                Assert.Equal(0L, ProgramFolder.Sql("Settings.db", "select (select count(*) from Preferences) + (select count(*) from TcSchoolLogin) + (select count(*) from SchoolInfo)"));
                Assert.False(File.Exists("School1.sdb"));
                Assert.Empty(Directory.GetFiles("Backup"));
                // The shipped administrator again, without full access.
                Assert.True(AppDatabase.Startup.VerifySignature());
                Assert.Equal("1", AppDatabase.Hashing.DecryptBytes(AppDatabase.Startup.ProtectedData));
                Assert.Equal("1", AppDatabase.Hashing.DecryptBytes(AppDatabase.Startup.KeyMaterial));
                // The shipped account comes back without full access, so SignatureValid is false.
                Assert.False(AppDatabase.Startup.SignatureValid);
                // The start-up login can still be remembered in the emptied Preferences.
                AppDatabase.Startup.SaveCredentials(true);
                Assert.Equal(1L, ProgramFolder.Sql("Settings.db", "select LoginState from Preferences"));
                // The restart helper runs, given this folder; it would start the program once this one ends.
                Process helper = RunningShutDown(folder.Root);
                Assert.NotNull(helper);
                // Killed so the helper does not outlive the test and start the program.
                helper.Kill();
            }
        }

        private static Process RunningShutDown(string programFolder)
        {
            // Polls up to 50 times, 100 ms apart, about five seconds in all, because the helper
            // may start shortly after the reset returns.
            for (int attempt = 0; attempt < 50; attempt++)
            {
                // Process ids are the all-digit directory names under /proc.
                foreach (string process in Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(name => name.All(char.IsDigit)))
                {
                    string commandLine;
                    // A process can exit between listing and reading, and its cmdline then fails
                    // to read; that process is skipped.
                    try { commandLine = File.ReadAllText("/proc/" + process + "/cmdline"); }
                    catch (IOException) { continue; }
                    // cmdline holds the arguments separated by NUL bytes. Substring tests on the
                    // raw text still match the helper's name and the folder path.
                    if (commandLine.Contains("ShutDown.exe") && commandLine.Contains(programFolder)) return Process.GetProcessById(int.Parse(process));
                }
                Thread.Sleep(100);
            }
            // null means no matching helper appeared within the polling window.
            return null;
        }
    }
}
