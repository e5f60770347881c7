/*
 * Tests AppDatabase.Startup by building a throwaway program folder with ProgramFolder, adding
 * schools and then calling Startup.Start. Afterwards they check the static results on Startup,
 * MainFunctions.CurSchool and the AppDatabase.Context connection. Modal dialogs and message boxes
 * are answered through Dialogs handlers, which must be registered before Start runs. The private
 * CheckFiles method is reached through reflection. Plain relative file names such as "Stray.sdb"
 * are used on the assumption that they land inside the program folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Functions;
using Xunit;

namespace StudentRecords.Tests
{
    public class StartupTests
    {
        /// <summary>
        /// CheckFiles is a static non-public member, so it is found by name and invoked with a null
        /// target and no arguments; renaming it makes GetMethod return null and Invoke throw.
        /// </summary>
        private static bool CheckFiles()
        {
            MethodInfo method = typeof(AppDatabase.Startup).GetMethod("CheckFiles", BindingFlags.Static | BindingFlags.NonPublic);
            return (bool)method.Invoke(null, null);
        }

        [Fact]
        public void StartOpensTheOnlySchoolAndTheMainWindowShowsIt()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                folder.AddSchool("مدرسة النور", "School1.sdb");
                // No SchoolSelectForm handler is registered, so Start is expected to open the
                // single school without asking.
                AppDatabase.Startup.Start();
                Assert.True(AppDatabase.Startup.DatabaseReady);
                Assert.Equal(0, MainFunctions.CurSchool);
                Assert.Equal(System.Data.ConnectionState.Open, AppDatabase.Context.Connection.State);
                Assert.Equal("برنامج متابعة مهارات الطلاب - الإصدار 1.0.0.0", AppDatabase.Startup.WindowTitle);
                Assert.Equal(1, AppDatabase.Startup.ReportData.Tables[1].Rows.Count);
                Assert.False(AppDatabase.Startup.SignatureValid);

                using (MainForm form = new MainForm())
                {
                    form.Show();
                    // DoEvents lets queued window messages run, so the title and menu state are
                    // read after the form has finished showing.
                    Application.DoEvents();
                    Assert.Equal("برنامج متابعة مهارات الطلاب - الإصدار 1.0.0.0 - مدرسة النور", form.Text);
                    MenuStrip menu = form.Controls.OfType<MenuStrip>().Single();
                    // Only items with Available set count, and the expected order must match
                    // exactly.
                    Assert.Equal(new[] { "File", "Administration", "Help", "Server" }, menu.Items.Cast<ToolStripItem>().Where(item => item.Available).Select(item => item.Text));
                    // No students yet: class administration and reports stay closed.
                    Assert.False(menu.Items[1].Enabled);
                    Assert.False(menu.Items[2].Enabled);
                    form.Close();
                }
            }
        }

        [Fact]
        public void WithTwoSchoolsTheUserPicksOneOrNone()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                folder.AddSchool("مدرسة النور", "School1.sdb");
                folder.AddSchool("مدرسة الأمل", "School2.sdb");
                // This empty .sdb file belongs to no login, so Start should delete it.
                File.WriteAllText("Stray.sdb", "");
                // Start blocks while the selection dialog is open, so the answer is registered
                // first; index 1 is the second school added, which gives CurSchool 1 and
                // School2.sdb.
                Dialogs.WhenShown<SchoolSelectForm>(form =>
                {
                    form.Controls.OfType<ComboBox>().Single().SelectedIndex = 1;
                    form.AcceptButton.PerformClick();
                });
                AppDatabase.Startup.Start();
                Assert.True(AppDatabase.Startup.DatabaseReady);
                Assert.Equal(1, MainFunctions.CurSchool);
                Assert.Equal("School2.sdb", Path.GetFileName(AppDatabase.Context.Connection.DataSource));
                // A school database that no login names is removed at start.
                Assert.False(File.Exists("Stray.sdb"));
            }
            // A fresh folder keeps the cancel case free of the first case's files.
            using (ProgramFolder folder = new ProgramFolder())
            {
                folder.AddSchool("مدرسة النور", "School1.sdb");
                folder.AddSchool("مدرسة الأمل", "School2.sdb");
                Dialogs.WhenShown<SchoolSelectForm>(form => form.CancelButton.PerformClick());
                AppDatabase.Startup.Start();
                Assert.False(AppDatabase.Startup.DatabaseReady);
                // Leaving without a school still makes the exit backup of both schools and the settings.
                string backup = Directory.GetFiles("Backup", "*.s3db").Single();
                // SQLite returns count(*) as a 64-bit integer, hence 3L.
                Assert.Equal(3L, ProgramFolder.Sql(backup, "select count(*) from Files where Name in ('School1.sdb', 'School2.sdb', 'Settings.db')"));
            }
        }

        [Fact]
        public void CheckFilesNeedsTheSchoolTemplateAndTheLabels()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                File.WriteAllText("left.tmp", "");
                // A successful check also removes the leftover .tmp file.
                Assert.True(CheckFiles());
                Assert.False(File.Exists("left.tmp"));
                File.Delete("SchoolTemplate.db");
                Assert.False(CheckFiles());
            }
            using (ProgramFolder folder = new ProgramFolder())
            {
                // Replacing Labels.db with an empty file is enough to fail the check.
                File.WriteAllText("Labels.db", "");
                Assert.False(CheckFiles());
            }
        }

        [Fact]
        public void StartRefusesSettingsOfAnotherVersion()
        {
            using (ProgramFolder folder = new ProgramFolder())
            {
                folder.AddSchool("مدرسة النور", "School1.sdb");
                // Lowering the stored settings version makes it differ from the running version.
                ProgramFolder.Sql("Settings.db", "update DbVersion set Version = '0.9.0.0'");
                string message = null;
                // Captures the message box text instead of showing it.
                Dialogs.WhenMessage(text => message = text);
                AppDatabase.Startup.Start();
                Assert.False(AppDatabase.Startup.DatabaseReady);
                // Only the start of the message is compared.
                Assert.StartsWith("إصدار قاعدة بيانات الإعدادات لا يطابق", message);
            }
        }
    }
}
