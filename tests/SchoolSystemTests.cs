/*
 * Runs the program against a separate school system server process (SchoolSystem.exe under mono)
 * that serves and updates a JSON data file. SchoolSystem picks a free port, writes a copy of the
 * sample data, changed by an edit function when one is given, then starts the process, waits for
 * its "listening" line and stores the address in Settings.db's Options. Because it writes
 * Settings.db in the current directory, it must be created after a ProgramFolder, as every using
 * pair here does. Tests seed logins and remembered credentials, start MainForm, queue answers for
 * the sign-in and school windows, then click menu items. The last test drives DatabaseSession
 * directly and waits for IsCompleted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Functions;
using Mono.Data.Sqlite;
using Xunit;

namespace StudentRecords.Tests
{
    /// <summary>
    /// The school system stand-in (stubs/Server) on a free port with a copy of its sample data,
    /// and the program's folder pointed at it (Options.ServerAddress).
    /// </summary>
    public sealed class SchoolSystem : IDisposable
    {
        /// <summary>
        /// Each instance gets its own data file. It is deleted on Dispose, and one test reads it to
        /// see what the server stored.
        /// </summary>
        public readonly string DataFile = Path.Combine(Path.GetTempPath(), "school-system-" + Guid.NewGuid().ToString("N") + ".json");
        private readonly Process process;

        /// <summary>Starts the stand-in on the sample data, changed by edit where given.</summary>
        public SchoolSystem(Func<string, string> edit = null)
        {
            string built = AppDomain.CurrentDomain.BaseDirectory;
            string data = File.ReadAllText(Path.Combine(built, "SchoolSystem.json"));
            File.WriteAllText(DataFile, edit == null ? data : edit(data));
            // Binding to port 0 lets the system choose a free port; it is released at once so the
            // server process can bind it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            ManualResetEvent listening = new ManualResetEvent(false);
            // Standard output must be redirected for OutputDataReceived to fire. The server gets
            // the port and the quoted data path as arguments and runs in the build folder.
            process = new Process { StartInfo = new ProcessStartInfo("mono", "SchoolSystem.exe " + port + " \"" + DataFile + "\"") { WorkingDirectory = built, UseShellExecute = false, RedirectStandardOutput = true } };
            process.OutputDataReceived += (sender, e) => { if (e.Data != null && e.Data.StartsWith("listening")) listening.Set(); };
            process.Start();
            // Without BeginOutputReadLine no output events are raised, and the wait below would
            // always time out.
            process.BeginOutputReadLine();
            Assert.True(listening.WaitOne(20000), "the school system stand-in did not start");
            // The trailing slash is part of the stored address.
            ProgramFolder.Sql("Settings.db", "update Options set ServerAddress = 'http://127.0.0.1:" + port + "/'");
        }

        /// <summary>Registers a school login bound to a session of the school system, with its new school database.</summary>
        public static void AddSchool(string login, string databaseName, string navigate)
        {
            File.Copy("SchoolTemplate.db", databaseName);
            // The session is encrypted with the program's own Hashing, as the program stores it,
            // and tests decrypt it with DecryptBytes. Parameters keep quoted school names intact.
            Sql("insert into TcSchoolLogin (SchoolLogin, Navigate, DataBaseName) values (@0, @1, @2)", login, AppDatabase.Hashing.EncryptToBytes(navigate), databaseName);
        }

        /// <summary>Stores the server sign-in as "remember" does.</summary>
        public static void Remember(string userName, string password)
        {
            // The update touches every Preferences row, so it has no effect when the table is
            // empty.
            Sql("update Preferences set UserName = @0, ServerPassword = @1", AppDatabase.Hashing.EncryptToBytes(userName), AppDatabase.Hashing.EncryptToBytes(password));
        }

        public static void Sql(string sql, params object[] values)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=Settings.db"))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    // Values are bound by position: the first becomes @0, the second @1, and so
                    // on.
                    for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@" + i, values[i]);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Runs answer once ready holds, polling from the message loop.</summary>
        public static void When(Func<bool> ready, Action answer)
        {
            // A WinForms timer is used so the ticks run on the UI thread, inside whatever modal
            // loop is running. The timer is stopped before answer because answer may itself open a
            // modal loop, during which further ticks would run answer again.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                if (!ready()) return;
                timer.Stop();
                timer.Dispose();
                answer();
            };
            timer.Start();
        }

        /// <summary>Answers the server sign-in (LoginForm), which closes itself once the server accepts.</summary>
        public static void SignIn(string userName, string password, bool remember = false)
        {
            // Nothing here waits: the answer is queued, and it fires once a job opens the sign-in
            // window from inside its own loop.
            Dialogs.WhenShown<LoginForm>(login =>
            {
                Dialogs.Field<TextBox>(login, "userNameTextBox").Text = userName;
                Dialogs.Field<TextBox>(login, "passwordTextBox").Text = password;
                Dialogs.Field<CheckBox>(login, "rememberCheckBox").Checked = remember;
                Dialogs.Field<Button>(login, "loginButton").PerformClick();
            });
        }

        public static MainForm StartMainForm()
        {
            // Unlike the report tests, DatabaseReady is asserted right after Start, with no
            // InitTask wait. A SchoolSelectForm opened during start-up must have its answer queued
            // before this call.
            AppDatabase.Startup.Start();
            Assert.True(AppDatabase.Startup.DatabaseReady);
            MainForm main = new MainForm();
            main.Show();
            // DoEvents lets the newly shown window process its pending messages before the test
            // clicks any menu item.
            Application.DoEvents();
            return main;
        }

        public static string Query(string database, string sql)
        {
            // Convert.ToString turns a null result into an empty string and a count into text such
            // as "0".
            return Convert.ToString(ProgramFolder.Sql(database, sql));
        }

        public void Dispose()
        {
            // The process is killed and waited on before its data file is deleted, so the file is
            // not in use when it is removed.
            process.Kill();
            process.WaitForExit();
            process.Dispose();
            File.Delete(DataFile);
        }
    }

    public class SchoolSystemTests
    {
        /// <summary>The sample data with its second school named with quotes, as a name may be written.</summary>
        private static string QuotedName(string data)
        {
            // The expected logins and sessions keep the quotes, so the name has to pass through
            // every save unchanged.
            return data.Replace("مدرسة الأمل الابتدائية", "مدرسة 'الأمل' الابتدائية");
        }

        /// <summary>
        /// First run from the program's start, with Preferences emptied as the factory reset leaves
        /// them: the sign-in refuses a wrong password, takes the right one with "remember", the
        /// school chosen becomes the first login with its new database, and after the start-up
        /// login the main window opens on it.
        /// </summary>
        [Fact]
        public void FirstRunSignsInAndAddsTheChosenSchool()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (SchoolSystem server = new SchoolSystem())
            {
                // With Preferences empty there are no remembered credentials, so the program's
                // start asks for the server sign-in.
                ProgramFolder.Sql("Settings.db", "delete from Preferences");
                string refused = null;
                Dialogs.WhenShown<LoginForm>(login =>
                {
                    Dialogs.Field<TextBox>(login, "userNameTextBox").Text = "principal";
                    Dialogs.Field<TextBox>(login, "passwordTextBox").Text = "wrong";
                    // The message answer for the wrong password is queued before the click. Inside
                    // it, the password is corrected and sign-in is pressed again, while the login
                    // window is still open.
                    Dialogs.WhenMessage(text =>
                    {
                        refused = text;
                        Dialogs.Field<TextBox>(login, "passwordTextBox").Text = "Noor1446";
                        Dialogs.Field<CheckBox>(login, "rememberCheckBox").Checked = true;
                        Dialogs.Field<Button>(login, "loginButton").PerformClick();
                    });
                    Dialogs.Field<Button>(login, "loginButton").PerformClick();
                });
                string[] offered = null;
                // The setup form is answered only once its school list has items, because the list
                // fills after the server replies; index 1 picks the second school.
                Dialogs.WhenShown<MainForm10>(setup =>
                {
                    ListBox schools = Dialogs.Field<ListBox>(setup, "schoolsListBox");
                    offered = schools.Items.Cast<string>().ToArray();
                    schools.SelectedIndex = 1;
                    setup.AcceptButton.PerformClick();
                }, setup => Dialogs.Field<ListBox>(setup, "schoolsListBox").Items.Count > 0);
                Dialogs.WhenShown<LoginForm2>(login =>
                {
                    Dialogs.Field<TextBox>(login, "userNameTextBox").Text = "1";
                    Dialogs.Field<TextBox>(login, "passwordTextBox").Text = "1";
                    Dialogs.Field<Button>(login, "loginButton").PerformClick();
                });
                string title = null;
                Dialogs.WhenShown<MainForm>(main => { title = main.Text; main.Close(); });
                // Program.Main is private and static and runs the whole start-up. It returns only
                // after the MainForm answer above has closed the main window.
                typeof(MainForm).Assembly.GetType("StudentRecords.Program")
                    .GetMethod("Main", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, null);

                Assert.Equal("اسم المستخدم أو كلمة المرور غير صحيحة.", refused);
                Assert.Equal(new[] { "مدرسة النور الابتدائية", "مدرسة الأمل الابتدائية" }, offered);
                Assert.EndsWith(" - مدرسة الأمل الابتدائية", title);
                Assert.Equal("School1.sdb", MainFunctions.LoginDetails[0].DataBaseName);
                // A count of 0 in T004 shows the new database is still empty; the database name
                // asserted just above shows the chosen school became the first login.
                Assert.Equal("0", SchoolSystem.Query("School1.sdb", "select count(*) from T004"));
                Assert.Equal("10235/1446-2", AppDatabase.Hashing.DecryptBytes((byte[])ProgramFolder.Sql("Settings.db", "select Navigate from TcSchoolLogin")));
                Assert.Equal("principal", AppDatabase.Hashing.DecryptBytes((byte[])ProgramFolder.Sql("Settings.db", "select UserName from Preferences")));
                Assert.True(AppDatabase.ConnectionConfig.RememberCredentials);
            }
        }

        /// <summary>
        /// Import › Import Attendance: after the sign-in the classes and sections come from the
        /// server; the class table is rewritten with the section chosen for each class.
        /// </summary>
        [Fact]
        public void ClassesAndSectionsRewriteTheClassTable()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (SchoolSystem server = new SchoolSystem())
            {
                SchoolSystem.AddSchool("مدرسة النور الابتدائية", "School1.sdb", "10234/1446-2");
                // This old class row should disappear, because the save rewrites the class table
                // from the server's classes.
                ProgramFolder.Sql("School1.sdb", "insert into T004 (ClassID, ClassName, ClassValue, SectionName) values (9, 'قديم', '9', 'أ')");
                using (MainForm main = SchoolSystem.StartMainForm())
                {
                    SchoolSystem.SignIn("principal", "Noor1446");
                    string[] classNames = null;
                    string done = null, refused = null;
                    // The form is answered only once its save button is enabled, which happens
                    // after the classes arrive.
                    Dialogs.WhenShown<ClassSectionForm>(form =>
                    {
                        // The server has three classes, so the fourth label stays empty.
                        classNames = new[] { "classLabel1", "classLabel2", "classLabel3", "classLabel4" }.Select(name => Dialogs.Field<Label>(form, name).Text).ToArray();
                        // Section index 1 for the first class gives the section the T004 and
                        // ClassSections assertions expect.
                        Dialogs.Field<ComboBox>(form, "sectionComboBox1").SelectedIndex = 1;
                        // A class the database does not take is reported, and the form stays open.
                        ProgramFolder.Sql("School1.sdb", "create trigger refused before insert on T004 when new.ClassValue = '2' begin select raise(abort, 'refused'); end");
                        Dialogs.WhenMessage(text => refused = text);
                        Dialogs.Field<Button>(form, "saveButton").PerformClick();
                        ProgramFolder.Sql("School1.sdb", "drop trigger refused");
                        Dialogs.WhenMessage(text => done = text);
                        Dialogs.Field<Button>(form, "saveButton").PerformClick();
                    }, form => Dialogs.Field<Button>(form, "saveButton").Enabled);
                    Dialogs.Field<ToolStripMenuItem>(main, "importAttendanceItem").PerformClick();
                    main.Close();
                    Assert.Equal(new[] { "الصف الأول", "الصف الثاني", "الصف الثالث", "" }, classNames);
                    Assert.Equal("تعذر حفظ بعض الصفوف وفصولها.", refused);
                    Assert.Equal("تمت العملية بنجاح", done);
                }
                // The old class 9 row is gone, and class 1 carries section value 2 from the choice
                // above. The other classes keep value 1.
                Assert.Equal("1|1|الصف الأول|ب|2;2|2|الصف الثاني|أ|1;3|3|الصف الثالث|أ|1",
                    SchoolSystem.Query("School1.sdb", "select group_concat(ClassID || '|' || ClassValue || '|' || ClassName || '|' || SectionName || '|' || SectionValue, ';') from (select * from T004 order by ClassID)"));
                Assert.Equal("ب", AppDatabase.Startup.ClassSections["الصف الأول"]);
                Assert.Equal(3, AppDatabase.Startup.ClassSections.Count);
                // Signed in without "remember": the credentials are forgotten after the job.
                Assert.Null(AppDatabase.ConnectionConfig.UserName);
            }
        }

        /// <summary>
        /// Import › Import Exam Results: MainForm2 opens SchoolLoginForm2, which lists the
        /// account's schools not yet registered and adds one with its new database; then
        /// LoginManagerForm deletes it again.
        /// </summary>
        [Fact]
        public void SchoolLoginsAreAddedFromTheServerAndDeleted()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (SchoolSystem server = new SchoolSystem(QuotedName))
            {
                SchoolSystem.AddSchool("مدرسة النور الابتدائية", "School1.sdb", "10234/1446-2");
                // With credentials remembered, no sign-in window is queued; the jobs use the
                // stored ones.
                SchoolSystem.Remember("principal", "Noor1446");
                using (MainForm main = SchoolSystem.StartMainForm())
                {
                    string[] offered = null, added = null, messages = new string[3];
                    string[] left = null;
                    // The hub chooses its window by loginTypeComboBox: index 0 opens
                    // SchoolLoginForm2 and index 1 opens LoginManagerForm, each answered by the
                    // callbacks queued here.
                    Dialogs.WhenShown<MainForm2>(hub =>
                    {
                        ComboBox type = Dialogs.Field<ComboBox>(hub, "loginTypeComboBox");
                        Dialogs.WhenShown<SchoolLoginForm2>(form =>
                        {
                            ListBox available = Dialogs.Field<ListBox>(form, "availableListBox");
                            // When is registered before the fetch click and polls until the
                            // fetched schools fill the list.
                            SchoolSystem.When(() => available.Items.Count > 0, () =>
                            {
                                // Only the second school is offered, because the first is already
                                // registered.
                                offered = available.Items.Cast<string>().ToArray();
                                available.SelectedIndex = 0;
                                Dialogs.WhenMessage(text =>
                                {
                                    messages[0] = text;
                                    // The new login and its database are read inside the message
                                    // callback, after the add has finished; the copied template
                                    // has no students.
                                    added = new[] { SchoolSystem.Query("Settings.db", "select group_concat(SchoolLogin || '|' || DataBaseName, ';') from TcSchoolLogin"),
                                        SchoolSystem.Query("School2.sdb", "select count(*) from T001") };
                                    form.Close();
                                });
                                Dialogs.Field<Button>(form, "addButton").PerformClick();
                            });
                            Dialogs.Field<Button>(form, "fetchButton").PerformClick();
                        });
                        type.SelectedIndex = 0;
                        Dialogs.Field<Button>(hub, "loginButton").PerformClick();

                        Dialogs.WhenShown<LoginManagerForm>(manager =>
                        {
                            ListBox users = Dialogs.Field<ListBox>(manager, "lstUsers");
                            // The school open now can't be deleted.
                            users.SelectedIndex = 0;
                            Dialogs.WhenMessage(text =>
                            {
                                messages[1] = text;
                                users.SelectedIndex = 1;
                                Dialogs.WhenMessage(done => { messages[2] = done; left = users.Items.Cast<string>().ToArray(); manager.Close(); });
                                Dialogs.Field<Button>(manager, "cmdDelete").PerformClick();
                            });
                            Dialogs.Field<Button>(manager, "cmdDelete").PerformClick();
                        });
                        type.SelectedIndex = 1;
                        Dialogs.Field<Button>(hub, "loginButton").PerformClick();
                        hub.Close();
                    });
                    Dialogs.Field<ToolStripMenuItem>(main, "importExamResultsItem").PerformClick();
                    main.Close();

                    Assert.Equal(new[] { "مدرسة 'الأمل' الابتدائية" }, offered);
                    Assert.Equal(new[] { "مدرسة النور الابتدائية|School1.sdb;مدرسة 'الأمل' الابتدائية|School2.sdb", "0" }, added);
                    Assert.Equal(new[] { "تمت العملية بنجاح", "لا يمكن حذف هذا المستخدم", "تمت العملية بنجاح" }, messages);
                    Assert.Equal(new[] { "مدرسة النور الابتدائية" }, left);
                }
                Assert.Equal("مدرسة النور الابتدائية", SchoolSystem.Query("Settings.db", "select group_concat(SchoolLogin) from TcSchoolLogin"));
                // With remembered credentials, the user name is still set after the job, unlike
                // the sign-in without "remember" in the class test.
                Assert.Equal("principal", AppDatabase.ConnectionConfig.UserName);
            }
        }

        /// <summary>
        /// LoginManagerForm with the second of two schools open: once the first is deleted, the open
        /// one is still the one that can't be deleted.
        /// </summary>
        [Fact]
        public void TheOpenSchoolStaysUndeletableAfterAnEarlierOneIsDeleted()
        {
            // No server process is started: deleting a login needs only Settings.db.
            using (ProgramFolder folder = new ProgramFolder())
            {
                SchoolSystem.AddSchool("مدرسة النور", "School1.sdb", "10234/1446-1");
                SchoolSystem.AddSchool("مدرسة الأمل", "School2.sdb", "10235/1446-1");
                SchoolSystem.Remember("principal", "Noor1446");
                // Index 1 opens the second school at start-up. Its answer is queued before
                // StartMainForm because Start shows the form.
                Dialogs.WhenShown<SchoolSelectForm>(form =>
                {
                    Dialogs.Field<ComboBox>(form, "schoolComboBox").SelectedIndex = 1;
                    form.AcceptButton.PerformClick();
                });
                using (MainForm main = SchoolSystem.StartMainForm())
                {
                    string[] messages = new string[2];
                    Dialogs.WhenShown<MainForm2>(hub =>
                    {
                        Dialogs.WhenShown<LoginManagerForm>(manager =>
                        {
                            ListBox users = Dialogs.Field<ListBox>(manager, "lstUsers");
                            // Deleting index 0 removes the first school, which is not the one
                            // open. The list then shifts, so index 0 is the open school and the
                            // second delete is refused.
                            users.SelectedIndex = 0;
                            Dialogs.WhenMessage(done =>
                            {
                                messages[0] = done;
                                users.SelectedIndex = 0;
                                Dialogs.WhenMessage(text => { messages[1] = text; manager.Close(); });
                                Dialogs.Field<Button>(manager, "cmdDelete").PerformClick();
                            });
                            Dialogs.Field<Button>(manager, "cmdDelete").PerformClick();
                        });
                        Dialogs.Field<Button>(hub, "loginButton").PerformClick();
                        hub.Close();
                    });
                    Dialogs.Field<ToolStripMenuItem>(main, "importExamResultsItem").PerformClick();
                    main.Close();

                    Assert.Equal(new[] { "تمت العملية بنجاح", "لا يمكن حذف هذا المستخدم" }, messages);
                }
                Assert.Equal("مدرسة الأمل", SchoolSystem.Query("Settings.db", "select group_concat(SchoolLogin) from TcSchoolLogin"));
            }
        }

        /// <summary>
        /// Import › Import Students: SchoolLoginForm binds each school login to a school's current
        /// session on the server (the old one is refused there), then the program restarts.
        /// </summary>
        [Fact]
        public void SchoolsAreReboundToTheirCurrentSessionsAndTheProgramRestarts()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (SchoolSystem server = new SchoolSystem(QuotedName))
            {
                SchoolSystem.AddSchool("مدرسة النور", "School1.sdb", "10234/1446-1");
                SchoolSystem.AddSchool("مدرسة الأمل", "School2.sdb", "10235/1446-1");
                // The default selection is accepted at start-up.
                Dialogs.WhenShown<SchoolSelectForm>(form => form.AcceptButton.PerformClick());
                using (MainForm main = SchoolSystem.StartMainForm())
                {
                    SchoolSystem.SignIn("principal", "Noor1446");
                    string[] sessions = null;
                    // The form is answered only once its link group is enabled, after the server's
                    // sessions arrive.
                    Dialogs.WhenShown<SchoolLoginForm>(form =>
                    {
                        ComboBox serverSchools = Dialogs.Field<ComboBox>(form, "cmbSchoolSessions");
                        sessions = serverSchools.Items.Cast<string>().ToArray();
                        // Each save binds the first login left to the first school left.
                        Dialogs.Field<Button>(form, "btnSave").PerformClick();
                        Dialogs.Field<Button>(form, "btnSave").PerformClick();
                    }, form => Dialogs.Field<GroupBox>(form, "grpLinkSchool").Enabled);
                    string restart = null;
                    Dialogs.WhenMessage(text => restart = text);
                    // ShutDown.exe is not in this folder, so starting the restart fails here (the
                    // factory reset's test runs it).
                    Xunit.Record.Exception(() => Dialogs.Field<ToolStripMenuItem>(main, "importStudentsItem").PerformClick());
                    main.Close();

                    // The sessions come from the server's data with the quoted second name, and
                    // the logins below are renamed to them.
                    Assert.Equal(new[] { "مدرسة النور الابتدائية", "مدرسة 'الأمل' الابتدائية" }, sessions);
                    Assert.True(SchoolLoginForm.isEditable);
                    Assert.Equal("تم ربط المدرسة بحسابها في نظام الوزارة، وسيعاد تشغيل البرنامج الآن.", restart);
                }
                // Rows are ordered by database name so that the concatenation is stable.
                Assert.Equal("مدرسة النور الابتدائية|School1.sdb;مدرسة 'الأمل' الابتدائية|School2.sdb",
                    SchoolSystem.Query("Settings.db", "select group_concat(SchoolLogin || '|' || DataBaseName, ';') from (select * from TcSchoolLogin order by DataBaseName)"));
                // The second school's login now carries its current session from the server data.
                Assert.Equal("10235/1446-2", AppDatabase.Hashing.DecryptBytes((byte[])ProgramFolder.Sql("Settings.db", "select Navigate from TcSchoolLogin where DataBaseName = 'School2.sdb'")));
            }
        }

        /// <summary>
        /// A remembered password the server no longer takes (or an old session) reaches each job's
        /// own message: no classes, no school list.
        /// </summary>
        [Fact]
        public void ARefusedSignInShowsEachJobsOwnMessage()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (SchoolSystem server = new SchoolSystem())
            {
                SchoolSystem.AddSchool("مدرسة النور الابتدائية", "School1.sdb", "10234/1446-2");
                // The remembered password is one the server refuses, so every job below fails at
                // sign-in.
                SchoolSystem.Remember("principal", "changed");
                List<string> messages = new List<string>();
                using (MainForm main = SchoolSystem.StartMainForm())
                {
                    // Each window is answered by closing its message, then the window itself, so
                    // every job returns to the test.
                    Dialogs.WhenShown<ClassSectionForm>(form => Dialogs.WhenMessage(text => { messages.Add(text); form.Close(); }));
                    Dialogs.Field<ToolStripMenuItem>(main, "importAttendanceItem").PerformClick();

                    Dialogs.WhenShown<SchoolLoginForm>(form => Dialogs.WhenMessage(text => { messages.Add(text); form.Close(); }));
                    Xunit.Record.Exception(() => Dialogs.Field<ToolStripMenuItem>(main, "importStudentsItem").PerformClick());

                    Dialogs.WhenShown<MainForm2>(hub =>
                    {
                        Dialogs.WhenShown<SchoolLoginForm2>(form =>
                        {
                            Dialogs.WhenMessage(text => { messages.Add(text); form.Close(); });
                            Dialogs.Field<Button>(form, "fetchButton").PerformClick();
                        });
                        Dialogs.Field<ComboBox>(hub, "loginTypeComboBox").SelectedIndex = 0;
                        Dialogs.Field<Button>(hub, "loginButton").PerformClick();
                        hub.Close();
                    });
                    Dialogs.Field<ToolStripMenuItem>(main, "importExamResultsItem").PerformClick();

                    // The right password but a school login still bound to an old session.
                    AppDatabase.ConnectionConfig.Password = "Noor1446";
                    // The changed entry is written back into the list, so LoginDetail and
                    // LoginDetails[0] both carry the old session, whether the element is copied or
                    // shared.
                    MainFunctions.LoginDetail = MainFunctions.LoginDetails[0];
                    MainFunctions.LoginDetail.Navigate = "10234/1446-1";
                    MainFunctions.LoginDetails[0] = MainFunctions.LoginDetail;
                    Dialogs.WhenShown<ClassSectionForm>(form => Dialogs.WhenMessage(text => { messages.Add(text); form.Close(); }));
                    Dialogs.Field<ToolStripMenuItem>(main, "importAttendanceItem").PerformClick();
                    main.Close();
                }
                // The messages come in the order the jobs ran; the last one is for the old
                // session.
                Assert.Equal(new[]
                {
                    "تعذر الحصول على الصفوف وفصولها من نظام الوزارة.",
                    "تعذر الحصول على مدارس حسابك من نظام الوزارة.",
                    "تعذر الحصول على مدارس حسابك من نظام الوزارة.",
                    "تعذر الحصول على الصفوف وفصولها من نظام الوزارة.",
                }, messages);
                // The refusals are expected to leave isEditable false. It is a static flag, and
                // the rebinding test expects it true.
                Assert.False(SchoolLoginForm.isEditable);
            }
        }

        /// <summary>
        /// The client operations the server data jobs use: LoadAllData receives the classes not yet
        /// received and the school's staff; LoadExtendedInfo the students' details; Start names the
        /// students in English from the translations, stores them on the server and reports the
        /// students it could not name.
        /// </summary>
        [Fact]
        public void TheSessionReceivesTheSchoolsDataAndStoresEnglishNames()
        {
            using (ProgramFolder folder = new ProgramFolder())
            using (SchoolSystem server = new SchoolSystem())
            {
                // This is the address the SchoolSystem constructor wrote, read back from Options.
                string address = SchoolSystem.Query("Settings.db", "select ServerAddress from Options");
                // Run disposes each session, so each operation gets a new one from this factory.
                Func<DatabaseSession> open = () => new DatabaseSession("principal", "Noor1446", address, "10234/1446-2");

                MainFunctions.AllData allData = new MainFunctions.AllData();
                // The pre-added class 1 entry is kept as it is: the assertions expect no students
                // under it and classes 2 and 3 appended with their students, items and skills.
                allData.Ditailses.Add(new MainFunctions.Ditails { ClassName = "الصف الأول", ClassValue = "1" });
                // LoadAllData reports success as CommunicationSucceeded, while LoadExtendedInfo
                // reports it as Success.
                Assert.Equal(MainFunctions.ErrorsTypes.CommunicationSucceeded, Run(open(), session => session.LoadAllData(allData, true)));
                Assert.Equal(new[] { "1", "2", "3" }, allData.Ditailses.Select(d => d.ClassValue));
                Assert.Empty(allData.Ditailses[0].Students);
                Assert.Equal("يوسف إبراهيم ناصر الدوسري|1;سعد محمد عبدالرحمن الشهري|1", string.Join(";", allData.Ditailses[1].Students.Select(s => s.StudentName + "|" + s.Room)));
                Assert.Equal("لغتي:يقرأ جملة قصيرة قراءة سليمة,يكتب جملة بخط واضح;الرياضيات:يطرح عددين ضمن 20",
                    string.Join(";", allData.Ditailses[1].Items.Select(i => i.ItemName + ":" + string.Join(",", i.Skills.Select(k => k.SkillName)))));
                Assert.Equal(3, allData.Employees.Count);
                Assert.Equal("الصف الثالث|العلوم", allData.Teachings.Select(t => t.ClassName + "|" + t.ItemName).Last());

                MainFunctions.StudentsInfoExtList extended = new MainFunctions.StudentsInfoExtList { ClassValue = "1" };
                Assert.Equal(MainFunctions.ErrorsTypes.Success, Run(open(), session => session.LoadExtendedInfo(extended)));
                Assert.Equal(new[] { "1122334455", "1122334456", "1122334457" }, extended.StudentsInfoExts.Select(s => s.IdentificationNumber));

                MainFunctions.StudentsInfoExtList named = new MainFunctions.StudentsInfoExtList { ClassValue = "1" };
                // The dictionary translates only some name parts, so some students cannot be named
                // in English.
                Dictionary<string, string> translations = new Dictionary<string, string>
                {
                    { "خالد", "Khalid" }, { "سعد", "Saad" }, { "فهد", "Fahad" }, { "العتيبي", "Alotaibi" }, { "عمر", "Omar" },
                };
                // The result is Unsuccess, yet the data file is checked to contain one translation
                // and to lack another. A failed result therefore does not mean nothing was stored.
                Assert.Equal(MainFunctions.ErrorsTypes.Unsuccess, Run(open(), session => session.Start(named, translations)));
                Assert.Equal(3, named.StudentsInfoExts.Count);
                string data = File.ReadAllText(server.DataFile);
                Assert.Contains("\"Alotaibi\"", data);
                Assert.DoesNotContain("\"Omar\"", data);

                // A wrong password with no session gives AuthFailed, but the same password on
                // Start gives Unsuccess.
                Assert.Equal(MainFunctions.ErrorsTypes.AuthFailed, Run(new DatabaseSession("principal", "x", address, null), session => session.LoadSchoolLogins(new Dictionary<string, string>())));
                Assert.Equal(MainFunctions.ErrorsTypes.Unsuccess, Run(new DatabaseSession("principal", "x", address, "10234/1446-2"), session => session.Start(named, translations)));
                // A valid account signing in with a session of another school gives
                // LoginDetailsError.
                Assert.Equal(MainFunctions.ErrorsTypes.LoginDetailsError, Run(new DatabaseSession("amal", "Amal1446", address, "10234/1446-2"), session => session.LoadClasses(new List<MainFunctions.CClasses>())));
            }
        }

        /// <summary>
        /// The operations finish in the background, so Run polls IsCompleted every 50 ms. It gives
        /// up after 400 polls (20 s), when the assertion fails, and then returns the session's
        /// ErrorTypes. The using block disposes the session on every path.
        /// </summary>
        private static MainFunctions.ErrorsTypes Run(DatabaseSession session, Action<DatabaseSession> operation)
        {
            using (session)
            {
                operation(session);
                for (int wait = 0; !session.IsCompleted && wait < 400; wait++) Thread.Sleep(50);
                Assert.True(session.IsCompleted);
                return session.ErrorTypes;
            }
        }
    }
}
